/*
 * Builds the program: the real services, the main view model and window, and the windows that
 * open from it (progress, browser capture, first-run wizard), then starts the connection to the
 * download service (or, in demo mode, loads sample rows). The language's text direction is kept in
 * the PdmFlowDirection resource that templates read.
 */
using System.ComponentModel;
using System.Diagnostics;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using Pdm.UI.Services;
using Pdm.UI.ViewModels;

namespace Pdm.UI;

public partial class App : Application
{
    /// <summary>
    /// Cancelled when the desktop lifetime asks to shut down; its token is the one handed to the
    /// background connection loop started in Compose.
    /// </summary>
    private readonly CancellationTokenSource _stop = new();

    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
        Styles.Add(new MenuItemTemplates());
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            // Compose fills the service and window fields below and hands back the view model, so
            // the first-run check can read it.
            var window = Compose(Program.Options, out var vm);
            desktop.MainWindow = window;
            desktop.ShutdownRequested += (_, _) => _stop.Cancel();
            // Never in demo mode; the wizard waits for Opened because ShowFirstRun shows it owned
            // by the main window.
            if (!vm.IsDemoMode && (Program.Options.FirstRun || vm.ShouldShowFirstRun))
                window.Opened += (_, _) => ShowFirstRun(vm);
        }
        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>
    /// Set only by Compose; every Show method below relies on Compose having run first.
    /// </summary>
    private DaemonClient _client = null!;
    private AppStateStore _store = null!;
    private IUiLogService _log = null!;
    private IUiSettingsStore _settingsStore = null!;
    private MainWindow _window = null!;
    /// <summary>
    /// Null whenever its dialog is closed; each window's Closed handler clears it, so at most one
    /// capture dialog and one wizard exist.
    /// </summary>
    private CaptureWindow? _captureWindow;
    private FirstRunWindow? _firstRunWindow;

    /// <summary>Creates the services, the view model and the main window, and starts the link.</summary>
    internal MainWindow Compose(Program.StartOptions options, out MainWindowViewModel vm)
    {
        _settingsStore = new JsonUiSettingsStore();
        // The installer's language becomes the UI language.
        if (options.Lang is { } lang)
            _settingsStore.Save(_settingsStore.Load() with { Language = UiCulture.Code(UiCulture.FromCode(lang)) });
        _log = new UiLogService();
        _client = new DaemonClient();
        // Store changes are marshalled onto the UI thread through this dispatch action.
        _store = new AppStateStore(a => Dispatcher.UIThread.Post(a));
        var main = vm = new MainWindowViewModel(_client, _store, _settingsStore, new NotificationService(),
            new BugReportService(_client), new BrowserIntegrationChecker(_client.PingAsync), new NativeHostRegistrar(),
            _log, options.Demo)
        {
            QueueDoneAction = new SystemQueueDoneAction(_log),
        };
        DataContext = vm;
        _window = new MainWindow { DataContext = vm };
        vm.AttachWindow(_window, _window, _window);
        // Seeded now and refreshed on change; an empty property name means all properties changed,
        // so it refreshes then too.
        Resources["PdmFlowDirection"] = vm.FlowDirection;
        vm.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName is "" or nameof(MainWindowViewModel.FlowDirection)) Resources["PdmFlowDirection"] = main.FlowDirection;
        };
        vm.ProgressWindowRequested += id => ShowProgress(main, id);
        vm.FirstRunWizardRequested += () => ShowFirstRun(main);
        _store.ActiveCaptureChanged += () => ShowCapture(main);

        if (options.Demo)
        {
            // Demo mode loads sample rows once and starts no connection and no daemon.
            _store.LoadSnapshot(DemoData.Snapshot());
        }
        else
        {
            main.ApplyStartupIntegrationInspection(BrowserIntegrationChecker.InspectRegistration());
            // The connection runs on a thread-pool task, so link-state updates are posted back to
            // the UI thread before touching the view model.
            var connection = new DaemonConnection(_client, _store, StartDaemon,
                state => Dispatcher.UIThread.Post(() => main.LinkState = state));
            vm.RetryConnectRequested += connection.Retry;
            // Not awaited; the loop ends when _stop is cancelled at shutdown.
            _ = Task.Run(() => connection.RunAsync(_stop.Token));
        }
        return _window;
    }

    /// <summary>Starts the download service found beside the UI (or in the build's target folder).</summary>
    private static bool StartDaemon()
    {
        // Returns false without starting anything when no companion executable is found.
        var exe = ApplicationLayout.ResolveCompanionExe(AppContext.BaseDirectory,
            OperatingSystem.IsWindows() ? "pdmd.exe" : "pdmd", File.Exists);
        if (exe is null) return false;
        try
        {
            // Only start failures of these two kinds report false; any other exception propagates
            // to the caller.
            Process.Start(new ProcessStartInfo(exe) { UseShellExecute = false });
            return true;
        }
        catch (Exception ex) when (ex is Win32Exception or IOException)
        {
            return false;
        }
    }

    private void ShowProgress(MainWindowViewModel vm, ulong downloadId)
    {
        // A new view model and window per call, so two requests for the same id open two windows.
        var progress = new DownloadProgressViewModel(_store, _client, _log, vm.T, vm.FlowDirection, downloadId,
            explicitStartContext: true);
        var window = new ProgressWindow { DataContext = progress };
        // Close is posted so it runs on the UI thread whatever thread raised the request; Detach
        // on Closed releases the view model.
        progress.CloseRequested += () => Dispatcher.UIThread.Post(window.Close);
        window.Closed += (_, _) => progress.Detach();
        window.Show();
    }

    /// <summary>The newest active capture shows in one dialog; none closes it.</summary>
    private void ShowCapture(MainWindowViewModel vm)
    {
        var capture = _store.ActiveCapture;
        if (capture is null)
        {
            // Closing triggers the Closed handler, which clears _captureWindow so the next capture
            // builds a fresh dialog.
            _captureWindow?.Close();
            return;
        }
        if (_captureWindow is null)
        {
            var confirm = new CaptureConfirmViewModel(_client, _log, _settingsStore, vm.T, vm.FlowDirection);
            confirm.AttachPicker(_window);
            // A started download opens its own progress window.
            confirm.DownloadStarted += id => Dispatcher.UIThread.Post(() => ShowProgress(vm, id));
            var window = _captureWindow = new CaptureWindow { DataContext = confirm };
            confirm.CloseRequested += () => Dispatcher.UIThread.Post(window.Close);
            window.Closed += (_, _) => _captureWindow = null;
            window.Show();
        }
        ((CaptureConfirmViewModel)_captureWindow.DataContext!).SetCapture(capture, _store.Settings.DefaultSaveDir);
    }

    private void ShowFirstRun(MainWindowViewModel vm)
    {
        // One wizard at a time: while it is open, it is brought forward instead.
        if (_firstRunWindow is not null)
        {
            _firstRunWindow.Activate();
            return;
        }
        // Registry and host checks run on the thread pool; repair counts as done only when its
        // outcome is Succeeded.
        var wizard = new FirstRunViewModel(DetectedBrowsers.Detect(),
            inspect: () => Task.Run(BrowserIntegrationChecker.InspectRegistration),
            hostPing: () => Task.Run(BrowserIntegrationChecker.HostExists),
            daemonPing: _client.PingAsync,
            repair: () => Task.Run(() => NativeHostRepairService.Repair(vm.UpdateDistribution, AppContext.BaseDirectory).Outcome == RepairOutcome.Succeeded),
            markCompleted: vm.MarkFirstRunCompleted,
            dispatch: a => Dispatcher.UIThread.Post(a),
            lang: vm.Lang,
            log: _log);
        var window = _firstRunWindow = new FirstRunWindow { DataContext = wizard };
        wizard.CloseRequested += window.Close;
        window.Closed += (_, _) =>
        {
            // Clearing the field lets a later request open a new wizard; the banner is refreshed
            // to reflect what the wizard changed.
            _firstRunWindow = null;
            vm.RefreshOnboardingBanner();
        };
        // Shown with the main window as its owner.
        window.Show(_window);
    }
}
