/*
 * Runs the window tests on Avalonia's headless platform with the program's own App, and points
 * every test at its own settings folder and pipe name so no test touches the user's files or a
 * running download service.
 */
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Headless;
using Pdm.UI.Models;
using Pdm.UI.Services;
using Pdm.UI.ViewModels;

[assembly: Avalonia.Headless.AvaloniaTestApplication(typeof(Pdm.UI.Tests.TestApp))]
[assembly: CollectionBehavior(DisableTestParallelization = true)]
// One headless platform and App for the whole run: the platform's reset between tests (a new
// dispatcher, the fonts disposed) raced the posts that earlier tests' service links and notices
// still make to the UI thread, and broke the windows of later tests.
[assembly: AvaloniaTestIsolation(AvaloniaTestIsolationLevel.PerAssembly)]

namespace Pdm.UI.Tests;

public static class TestApp
{
    [ModuleInitializer]
    internal static void Isolate()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("pdm-cfg").FullName);
        Environment.SetEnvironmentVariable("PDM_PIPE", "pdm-test-" + Environment.ProcessId);
        // Each window test composes the app, whose link to the service outlives the test (the app
        // has one per process) and keeps pinging a service that is gone; a ping holds a pool thread
        // while it waits to connect, so the pool starts with room for them and timers stay on time.
        ThreadPool.SetMinThreads(64, 64);
    }

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

    private static readonly object DispatchGate = new();

    /// <summary>Runs each change at once on the calling thread, but one at a time, as the app's UI
    /// thread does: changes from background continuations never interleave.</summary>
    public static void Dispatch(Action action)
    {
        lock (DispatchGate) action();
    }

    /// <summary>The main view model as App composes it, with changes applied through <see cref="Dispatch"/>.</summary>
    public static MainWindowViewModel NewViewModel(DaemonClient client, AppStateStore store, IUiSettingsStore? settings = null, bool demo = false) =>
        new(client, store, settings ?? new JsonUiSettingsStore(Path.GetTempFileName()), new NotificationService(),
            new BugReportService(client), new BrowserIntegrationChecker(client.PingAsync), new NativeHostRegistrar(),
            new NullUiLogService(), demo, Dispatch);

    /// <summary>A view model over the demo rows.</summary>
    public static MainWindowViewModel Demo(IUiSettingsStore? settings = null)
    {
        var store = new AppStateStore();
        var vm = NewViewModel(new DaemonClient("pdm-nowhere"), store, settings, demo: true);
        store.LoadSnapshot(DemoData.Snapshot());
        return vm;
    }
}
