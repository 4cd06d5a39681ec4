/*
 * Runs the setup window on Avalonia's headless platform. The assembly attribute makes
 * BuildAvaloniaApp the app that every AvaloniaFact uses. One test reads which texts are visible on
 * first show. The other keeps an install running with an unfinished task to check that Close waits
 * for it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Pdm.Setup;

[assembly: AvaloniaTestApplication(typeof(PdmSetup.Tests.WindowTests))]

namespace PdmSetup.Tests;

/* The setup window on Avalonia's headless platform. */
public sealed class WindowTests
{
    /// <summary>The installer's own App, on the headless platform.</summary>
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

    [AvaloniaFact]
    public void Window_opens_on_the_welcome_step()
    {
        var window = new SetupWindow(new SetupViewModel());
        window.Show();
        var shown = window.GetVisualDescendants().OfType<TextBlock>()
            .Where(t => t.IsEffectivelyVisible).Select(t => t.Text).ToList();
        Assert.Contains(SetupStrings.En.WelcomeTitle, shown);
        Assert.DoesNotContain(SetupStrings.En.LicenseTitle, shown);
    }

    [AvaloniaFact]
    public void Closing_during_an_install_waits_for_it()
    {
        var engine = new TaskCompletionSource<EngineResult>();
        // The install delegate returns a task that only SetResult completes, so the install stays
        // running until then.
        var vm = new SetupViewModel(install: (_, _, _, _, _, _) => engine.Task, settle: _ => Task.CompletedTask);
        var window = new SetupWindow(vm);
        window.Show();
        // Welcome to License, agree, on to Options, then the last Next starts the install.
        vm.NextCommand.Execute(null);
        vm.ToggleAgreeCommand.Execute(null);
        vm.NextCommand.Execute(null);
        vm.NextCommand.Execute(null);
        window.Close();
        // Runs the queued close. The window must still be shown while the install task is pending.
        Dispatcher.UIThread.RunJobs();
        Assert.True(window.IsVisible);
        engine.SetResult(EngineResult.Success);
        // The install resumes on the thread pool, then hands back to the UI thread.
        Assert.True(SpinWait.SpinUntil(() => { Dispatcher.UIThread.RunJobs(); return !window.IsVisible; }, 5000));
        Assert.True(vm.IsFinish);
    }
}
