/*
 * Keeps the window connected to the download service for as long as the app runs. It pings the
 * service and, on the first attempt or after Retry, starts it when nothing answers; it then loads
 * the full snapshot into the store and follows the event long-poll into it. A dropped link turns
 * into Reconnecting and the loop keeps asking until the service answers again; a service that
 * cannot be started turns into Down and waits for Retry.
 */
using Pdm.UI.Models;

namespace Pdm.UI.Services;

/// <summary>Where the window stands with the download service.</summary>
public enum DaemonLinkState { Preparing, Connected, Reconnecting, Down }

public sealed class DaemonConnection
{
    private readonly DaemonClient _client;
    private readonly AppStateStore _store;
    private readonly Func<bool> _startDaemon;
    private readonly Action<DaemonLinkState> _report;
    private readonly TimeSpan _startWait;
    private TaskCompletionSource _retry = new(TaskCreationOptions.RunContinuationsAsynchronously);

    /// <param name="startDaemon">Starts the service process; false when it cannot be found or run.</param>
    /// <param name="report">Hears every state change (called off the UI thread).</param>
    public DaemonConnection(DaemonClient client, AppStateStore store, Func<bool> startDaemon,
        Action<DaemonLinkState> report, TimeSpan? startWait = null)
    {
        _client = client;
        _store = store;
        _startDaemon = startDaemon;
        _report = report;
        _startWait = startWait ?? TimeSpan.FromSeconds(15);
    }

    /// <summary>Lets a Down connection try to start the service again.</summary>
    public void Retry() => _retry.TrySetResult();

    public async Task RunAsync(CancellationToken ct)
    {
        var mayStart = true;
        var state = DaemonLinkState.Preparing;
        while (!ct.IsCancellationRequested)
        {
            _report(state);
            if (!await _client.PingAsync().ConfigureAwait(false))
            {
                if (!mayStart)
                {
                    // A dropped link waits for the service to come back rather than starting another.
                    await Task.Delay(1000, ct).ConfigureAwait(false);
                    continue;
                }
                if (!await StartAndWaitAsync(ct).ConfigureAwait(false))
                {
                    _report(DaemonLinkState.Down);
                    await _retry.Task.WaitAsync(ct).ConfigureAwait(false);
                    _retry = new(TaskCreationOptions.RunContinuationsAsynchronously);
                    state = DaemonLinkState.Preparing;
                    continue;
                }
            }
            try
            {
                // The current event position is taken before the snapshot, so nothing that happens
                // in between is lost; events already in the snapshot apply again harmlessly.
                var (_, next) = await _client.PollEventsAsync(0, 0, ct).ConfigureAwait(false);
                _store.LoadSnapshot(await _client.GetSnapshotAsync().ConfigureAwait(false));
                _report(DaemonLinkState.Connected);
                while (true)
                {
                    var (events, after) = await _client.PollEventsAsync(next, 25000, ct).ConfigureAwait(false);
                    foreach (var e in events) _store.ApplyEvent(e);
                    next = after;
                }
            }
            catch (Exception ex) when (ex is DaemonUnavailableException or DaemonErrorException)
            {
                _store.SetConnected(false);
                mayStart = false;
                state = DaemonLinkState.Reconnecting;
                await Task.Delay(1000, ct).ConfigureAwait(false);
            }
        }
    }

    private async Task<bool> StartAndWaitAsync(CancellationToken ct)
    {
        if (!_startDaemon()) return false;
        var until = DateTime.UtcNow + _startWait;
        while (DateTime.UtcNow < until)
        {
            if (await _client.PingAsync().ConfigureAwait(false)) return true;
            await Task.Delay(300, ct).ConfigureAwait(false);
        }
        return false;
    }
}
