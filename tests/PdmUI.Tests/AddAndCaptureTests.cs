/*
 * Adding a download and the windows that follow it (jobs 3, 4, 12 and 14), against the stand-in
 * service and through App's own wiring: add URL with Start opens the progress window, which ends
 * completed at the file's size (and no capture dialog shows for the window's own add); queue-only
 * stays queued while the queue is suspended and starts when it runs; a capture made with
 * `pdmd capture` opens the capture dialog, whose Start downloads and whose Cancel dismisses, the
 * newest capture winning; a copied link fills the add-URL dialog through the clipboard watch.
 */
using System.Diagnostics;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Pdm.UI.Services;
using Pdm.UI.ViewModels;

namespace Pdm.UI.Tests;

public sealed class AddAndCaptureTests : IDisposable
{
    private readonly List<Window> _opened = new(), _closed = new();
    private readonly IDisposable[] _handlers;

    public AddAndCaptureTests() => _handlers = new[]
    {
        Window.WindowOpenedEvent.AddClassHandler(typeof(Window), (w, _) => _opened.Add((Window)w!)),
        Window.WindowClosedEvent.AddClassHandler(typeof(Window), (w, _) => _closed.Add((Window)w!)),
    };

    public void Dispose()
    {
        foreach (var h in _handlers) h.Dispose();
    }

    /// <summary>The program as App composes it, talking to the given service, shown and connected.</summary>
    private static async Task<(MainWindowViewModel, MainWindow)> Open(ServiceFixture service)
    {
        var pipe = Environment.GetEnvironmentVariable("PDM_PIPE");
        Environment.SetEnvironmentVariable("PDM_PIPE", service.Pipe);
        MainWindow window;
        MainWindowViewModel vm;
        try { window = ((App)Application.Current!).Compose(new Program.StartOptions(false, null, false), out vm); }
        finally { Environment.SetEnvironmentVariable("PDM_PIPE", pipe); }
        window.Show();
        await Pump(() => vm.LinkState == DaemonLinkState.Connected);
        return (vm, window);
    }

    /// <summary>Lets the UI thread run (its posts and timers) until the condition holds.</summary>
    private static async Task Pump(Func<bool> condition, int seconds = 20)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.UtcNow > end) throw new TimeoutException("condition not met in time");
            await Task.Delay(20);
        }
    }

    private T Shown<T>() where T : Window => _opened.OfType<T>().Except(_closed.OfType<T>()).Single();

    /// <summary>`pdmd capture URL`, the way the browser extension's native host hands a link over.</summary>
    private static void CaptureCommand(ServiceFixture service, string url)
    {
        var exe = ApplicationLayout.ResolveCompanionExe(AppContext.BaseDirectory, OperatingSystem.IsWindows() ? "pdmd.exe" : "pdmd", File.Exists)!;
        var start = new ProcessStartInfo(exe, new[] { "capture", url }) { UseShellExecute = false, RedirectStandardOutput = true };
        start.Environment["PDM_PIPE"] = service.Pipe;
        using var process = Process.Start(start)!;
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
    }

    [AvaloniaFact]
    public async Task AddUrlWithStartOpensAProgressWindowThatEndsCompletedAtTheFilesSize()
    {
        using var service = new ServiceFixture();
        var (vm, window) = await Open(service);
        vm.SelectSidebarCommand.Execute("addurl");

        // An address that is not http(s) is refused and the panel stays.
        vm.AddUrlText = "ftp://example.org/a.bin";
        vm.SubmitAddUrlCommand.Execute(null);
        Dispatcher.UIThread.RunJobs();
        Assert.True(vm.IsStandaloneAddUrlVisible);

        vm.AddUrlText = service.Url("start.bin", 200_000);
        vm.SubmitAddUrlCommand.Execute(null);
        await Pump(() => _opened.OfType<ProgressWindow>().Any());
        var progress = (DownloadProgressViewModel)Shown<ProgressWindow>().DataContext!;
        await Pump(() => progress.Target?.Status == "completed" && progress.Segments.All(s => s.Status == "done"));

        Assert.False(vm.IsStandaloneAddUrlVisible);
        Assert.Equal(("start.bin", 100.0), (progress.DisplayName, progress.Target!.ProgressPercent));
        Assert.Equal($"{Formatting.Bytes(200_000)} / {Formatting.Bytes(200_000)}", progress.DownloadedTotalText);
        Assert.False(progress.HasPrimaryAction);
        Assert.Equal(200_000, new FileInfo(Path.Combine(service.DownloadDir, "start.bin")).Length);
        // The window's own add is confirmed by the window: no capture dialog flashes.
        Assert.Empty(_opened.OfType<CaptureWindow>());

        progress.HideCommand.Execute(null);
        await Pump(() => _closed.OfType<ProgressWindow>().Any());
        window.Close();
    }

    [Fact]
    public async Task QueueOnlyStaysQueuedWhileTheQueueIsSuspendedAndStartsWhenItRuns()
    {
        using var service = new ServiceFixture();
        var store = new AppStateStore();
        using var stop = new CancellationTokenSource();
        _ = Task.Run(() => new DaemonConnection(service.Client, store, () => false, _ => { }).RunAsync(stop.Token));
        ServiceFixture.Until(() => store.IsConnected);
        var vm = TestApp.NewViewModel(service.Client, store);
        var progressRequested = false;
        vm.ProgressWindowRequested += _ => progressRequested = true;
        await service.Client.SuspendQueueAsync();

        vm.AddUrlText = service.Url("queued.bin", 50_000);
        vm.AddUrlQueueOnly = true;
        vm.SubmitAddUrlCommand.Execute(null);
        ServiceFixture.Until(() => store.Downloads.Count == 1);
        Thread.Sleep(500);

        Assert.Equal("queued", store.Downloads.Single().Status);
        Assert.False(progressRequested);
        await service.Client.ResumeQueueAsync();
        ServiceFixture.Until(() => store.Downloads.Single().IsCompleted);
        stop.Cancel();
    }

    [AvaloniaFact]
    public async Task ACaptureOpensTheDialogWhoseStartDownloadsAndWhoseCancelDismisses()
    {
        using var service = new ServiceFixture();
        var (vm, window) = await Open(service);

        CaptureCommand(service, service.Url("captured.bin", 120_000));
        await Pump(() => _opened.OfType<CaptureWindow>().Any());
        var dialog = (CaptureConfirmViewModel)Shown<CaptureWindow>().DataContext!;
        await Pump(() => dialog.SizeText == UiCulture.Digits(Formatting.Bytes(120_000)));
        Assert.Equal(("captured.bin", "BIN", service.DownloadDir), (dialog.Filename, dialog.ExtBadge, dialog.SaveDir));

        dialog.StartCommand.Execute(null);
        await Pump(() => _closed.OfType<CaptureWindow>().Any() && _opened.OfType<ProgressWindow>().Any());
        var progress = (DownloadProgressViewModel)Shown<ProgressWindow>().DataContext!;
        await Pump(() => progress.Target?.Status == "completed");
        Assert.Equal(120_000, new FileInfo(Path.Combine(service.DownloadDir, "captured.bin")).Length);

        // Two captures: the one dialog shows the newest, and Cancel dismisses it.
        CaptureCommand(service, service.Url("older.bin", 1000));
        CaptureCommand(service, service.Url("newest.bin", 1000));
        await Pump(() => _opened.OfType<CaptureWindow>().Count() == 2 && ((CaptureConfirmViewModel)Shown<CaptureWindow>().DataContext!).Filename == "newest.bin");
        ((CaptureConfirmViewModel)Shown<CaptureWindow>().DataContext!).CancelCommand.Execute(null);
        await Pump(() => _closed.OfType<CaptureWindow>().Count() == 2 && vm.ActiveCapture is null);
        Assert.Single(vm.Downloads);
        window.Close();
    }

    [AvaloniaFact]
    public async Task ACopiedLinkFillsTheAddUrlDialog()
    {
        using var service = new ServiceFixture();
        var (vm, window) = await Open(service);
        vm.ClipboardWatchEnabled = true;
        // The watch first records what the clipboard held at start (here nothing), so let it read once.
        var primed = DateTime.UtcNow.AddSeconds(2.5);
        await Pump(() => DateTime.UtcNow > primed);

        var link = service.Url("copied.zip", 1000);
        await window.Clipboard!.SetTextAsync(link);
        await Pump(() => vm.IsAddUrlVisible, 6);
        Assert.Equal(link, vm.AddUrlText);
        window.Close();
    }
}
