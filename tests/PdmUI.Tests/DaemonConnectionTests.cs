/*
 * The window's connection to the download service (job 1), against the stand-in service: the
 * store follows a real download from the snapshot and the event long-poll to the file on disk and
 * shows Reconnecting when the service goes away; a refusal reaches ActionError with the service's
 * message; nothing answering ends in Down, and Retry tries again.
 */
using Pdm.UI.Services;

namespace Pdm.UI.Tests;

public class DaemonConnectionTests
{
    private static (List<DaemonLinkState> States, CancellationTokenSource Stop, DaemonConnection Connection) Connect(
        DaemonClient client, AppStateStore store)
    {
        var states = new List<DaemonLinkState>();
        var stop = new CancellationTokenSource();
        var connection = new DaemonConnection(client, store, () => false, s => { lock (states) states.Add(s); });
        _ = Task.Run(() => connection.RunAsync(stop.Token));
        return (states, stop, connection);
    }

    [Fact]
    public async Task StoreFollowsARealDownloadToDiskAndReconnectsWhenTheServiceGoes()
    {
        var service = new ServiceFixture();
        var store = new AppStateStore();
        var (states, stop, _) = Connect(service.Client, store);
        ServiceFixture.Until(() => store.IsConnected);

        var capture = await service.Client.AddUrlAsync(service.Url("data.bin", 300_000));
        await service.Client.ConfirmDownloadAsync(capture.GetProperty("capture_id").GetUInt64());
        ServiceFixture.Until(() => store.Downloads.Any(d => d.IsCompleted));

        var row = store.Downloads.Single();
        Assert.Equal(("data.bin", 300_000L, (long?)300_000), (row.Filename, row.DownloadedBytes, row.TotalBytes));
        var bytes = await File.ReadAllBytesAsync(Path.Combine(service.DownloadDir, "data.bin"));
        Assert.Equal(Enumerable.Range(0, 300_000).Select(i => ServiceFixture.Body(i)), bytes);

        service.Dispose();
        ServiceFixture.Until(() => !store.IsConnected && states.Last() == DaemonLinkState.Reconnecting);
        stop.Cancel();
    }

    [Fact]
    public async Task ARefusalReachesActionErrorWithTheServicesMessage()
    {
        using var service = new ServiceFixture();
        var store = new AppStateStore();
        var capture = await service.Client.AddUrlAsync(service.Url("done.bin", 1000));
        await service.Client.ConfirmDownloadAsync(capture.GetProperty("capture_id").GetUInt64());
        ServiceFixture.Until(() => { store.LoadSnapshot(service.Client.GetSnapshotAsync().Result); return store.Downloads.Single().IsCompleted; });
        var vm = TestApp.NewViewModel(service.Client, store);

        vm.PauseCommand.Execute(store.Downloads.Single());

        ServiceFixture.Until(() => vm.ActionError == "download is not running");
    }

    [Fact]
    public async Task NothingAnsweringEndsInDownAndRetryTriesAgain()
    {
        var client = new DaemonClient("pdm-nowhere-" + Guid.NewGuid().ToString("N")[..6], TimeSpan.FromMilliseconds(200));
        await Assert.ThrowsAsync<DaemonUnavailableException>(() => client.SendAsync("ping"));

        var (states, stop, connection) = Connect(client, new AppStateStore());
        ServiceFixture.Until(() => states.Contains(DaemonLinkState.Down));
        Assert.Equal(new[] { DaemonLinkState.Preparing, DaemonLinkState.Down }, states);

        // Retry goes back to Preparing and, with still nothing to start, to Down again.
        connection.Retry();
        ServiceFixture.Until(() => states.Count == 4);
        Assert.Equal(new[] { DaemonLinkState.Preparing, DaemonLinkState.Down }, states.Skip(2));
        stop.Cancel();
    }
}
