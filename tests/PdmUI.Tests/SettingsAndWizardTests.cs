/*
 * Settings, browser integration, language, tray, notices, the first-run wizard and the bug report
 * (jobs 11, 13, 15, 16 and 18): allowed folders, notices and the bug-report ZIP against the
 * stand-in service, the integration check on this OS, toggles and language kept across a restart,
 * the settings card, wizard and close-to-tray in the window, and the rules behind them.
 */
using System.IO.Compression;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Pdm.UI.Models;
using Pdm.UI.Services;
using Pdm.UI.ViewModels;

namespace Pdm.UI.Tests;

/// <summary>
/// View-model tests for settings, browser integration, language, tray, notices, the first-run
/// wizard and the bug report. Some use a live ServiceFixture, some a client on an unserved pipe,
/// and the AvaloniaFact ones a window composed by App on the headless platform.
/// </summary>
public class SettingsAndWizardTests
{
    /// <summary>The window's picker, saver and clipboard as a test sees them.</summary>
    private sealed class FakeWindow : IWindowController, IFolderPicker, IFileSaver
    {
        /// <summary>
        /// Folder is what the next folder pick returns. Clipboard keeps the last copied text.
        /// </summary>
        public string? Folder, Clipboard;
        /// <summary>
        /// Returns null unless a test swaps in a function that writes the bytes or throws.
        /// </summary>
        public Func<string, byte[], string?> Save = (_, _) => null;
        public Task<string?> PickFolderAsync() => Task.FromResult(Folder);
        public Task<string?> SaveAsync(string name, byte[] content) => Task.FromResult(Save(name, content));
        public void CopyToClipboard(string text) => Clipboard = text;
        public void ShowAndFocus() { }
        public void HideToTray() { }
        public void Minimize() { }
        public void ExitUi() { }
    }

    /// <summary>
    /// Attaches the one FakeWindow as the view model's window controller, folder picker and file
    /// saver together.
    /// </summary>
    private static (MainWindowViewModel Vm, FakeWindow Window) Attached(DaemonClient client, AppStateStore? store = null, IUiSettingsStore? settings = null)
    {
        var (vm, window) = (TestApp.NewViewModel(client, store ?? new AppStateStore(), settings), new FakeWindow());
        vm.AttachWindow(window, window, window);
        return (vm, window);
    }

    /// <summary>
    /// A fresh temp folder each time, so a store starts with no file and loads defaults.
    /// </summary>
    private static JsonUiSettingsStore NewStore() => new(Path.Combine(Directory.CreateTempSubdirectory().FullName, "ui.json"));
    private static DaemonClient Nowhere() => new("pdm-nowhere-" + Guid.NewGuid().ToString("N"), TimeSpan.FromMilliseconds(200));
    /// <summary>
    /// Reads a UiStrings property by name, so InlineData can name a label with nameof and the test
    /// compares it in the current language.
    /// </summary>
    private static string Text(UiStrings t, string name) => (string)typeof(UiStrings).GetProperty(name)!.GetValue(t)!;

    [Fact]
    public async Task AllowedFoldersChangeTheServicesListAndOnlyUserRowsGo()
    {
        using var service = new ServiceFixture();
        var (vm, window) = Attached(service.Client);
        async Task<string[]> ServiceIds() => (await service.Client.ListAllowedFoldersAsync()).Select(f => f.Id).ToArray();
        vm.OpenSettingsCommand.Execute(null);
        // The service starts with two allowed folders, "default" and "documents".
        ServiceFixture.Until(() => vm.SettingsFolders.Count == 2);
        window.Folder = Directory.CreateTempSubdirectory().FullName;
        vm.AddFolderCommand.Execute(null);
        ServiceFixture.Until(() => vm.SettingsFolders.Count == 3);
        // An added folder gets the next user id, "user:1".
        Assert.Equal(new[] { "default", "documents", "user:1" }, await ServiceIds());
        // The first removal targets the default row, which must stay. Only the user row leaves, so
        // the list returns to two.
        vm.RemoveFolderCommand.Execute(vm.SettingsFolders[0]);
        vm.RemoveFolderCommand.Execute(vm.SettingsFolders[2]);
        ServiceFixture.Until(() => vm.SettingsFolders.Count == 2);
        Assert.Equal(new[] { "default", "documents" }, await ServiceIds());
        window.Folder = "/no/such/folder";
        vm.AddFolderCommand.Execute(null);
        // A path that does not exist is refused with the service's own message, and the message is
        // flagged to be shown.
        ServiceFixture.Until(() => vm.FolderActionMsg == "folder not found" && vm.HasFolderActionMsg);
    }

    [Fact]
    public void IntegrationCheckShowsItsVerdictRowsAndDiagnostics()
    {
        var (vm, window) = Attached(Nowhere());
        // Before any check, the diagnostics end with the not-checked status.
        Assert.EndsWith("status: not checked yet", vm.BuildBrowserDiagnostics().TrimEnd());
        vm.CheckBrowserIntegrationCommand.Execute(null);
        ServiceFixture.Until(() => !vm.BrowserChecking && vm.BrowserRows.Count == 3);
        vm.CopyBrowserDiagnosticsCommand.Execute(null);
        Assert.Equal(vm.T.BiDiagCopied, vm.BrowserActionMsg);
        // The client's pipe is unserved, so the diagnostics record that the daemon is not
        // connected.
        Assert.Contains("daemon_connected: False", window.Clipboard);
        if (OperatingSystem.IsWindows()) return;
        Assert.All(vm.BrowserRows, r => Assert.Equal(vm.T.BiRowWindowsOnly, r.Detail));
        Assert.Equal((vm.T.BiLblRegistrationMissing, vm.T.BiRegistrationMissing), (vm.BrowserStatusLabel, vm.BrowserSummary));
        // With nothing registered outside Windows, there is no healthy state, no per-user register
        // action and no admin fix to offer.
        Assert.False(vm.BrowserHealthy || vm.CanRegisterUser || vm.RequiresAdminFix);
        Assert.Contains("firefox: hkcu=False hklm=False manifest_valid=False exe=False", window.Clipboard);
        vm.RepairBrowserIntegrationCommand.Execute(null);
        // Repair is not possible on this OS, so the command reports unavailable instead of trying.
        Assert.Equal(vm.T.StBrowserRepairUnavailable, vm.BrowserActionMsg);
    }

    /// <summary>
    /// Known codes become their labels. "manifest_problem:" keeps its reason after ": ". Unknown
    /// codes are shown as they are, and blank codes show nothing.
    /// </summary>
    [Theory]
    [InlineData("ok", nameof(UiStrings.BiRowOk), "")]
    [InlineData("windows_only", nameof(UiStrings.BiRowWindowsOnly), "")]
    [InlineData("manifest_problem:no_path", nameof(UiStrings.BiRowManifestProblem), ": no_path")]
    [InlineData("later_code", null, "later_code")]
    [InlineData(" ", null, "")]
    public void RowDetailCodesBecomeTheirLabels(string code, string? label, string rest)
    {
        var vm = TestApp.Demo();
        Assert.Equal((label is null ? "" : Text(vm.T, label)) + rest, vm.BrowserRowDetail(code));
    }

    [Fact]
    public void TogglesAndLanguageAreKeptAcrossARestart()
    {
        var (store, before) = (NewStore(), UiCulture.Current);
        try
        {
            var vm = TestApp.Demo(store);
            (vm.ConfirmBeforeDelete, vm.DoubleClickOpensFile, vm.ClipboardWatchEnabled, vm.MinimizeToTray) = (false, true, false, true);
            Assert.True(vm.ShouldHideOnClose() && vm.ShouldHideOnMinimize());
            vm.ShowTray = false;
            // With the tray off, neither close nor minimize may hide the window, or it could not
            // be brought back.
            Assert.False(vm.ShouldHideOnClose() || vm.ShouldHideOnMinimize());
            vm.SetLanguageCommand.Execute("ar");
            // Arabic turns the layout right-to-left and shows the sidebar count in Arabic-Indic
            // digits.
            Assert.Equal((FlowDirection.RightToLeft, UiStrings.For(UiLang.Ar).All, "٦"), (vm.FlowDirection, vm.Sidebar[0].Label, vm.Sidebar[0].CountStr));
            // A second view model over the same store stands for a restart: every toggle and the
            // language must come back from the file.
            var restarted = TestApp.Demo(store);
            Assert.Equal((false, true, false, false, true, UiLang.Ar), (restarted.ConfirmBeforeDelete, restarted.DoubleClickOpensFile,
                restarted.ClipboardWatchEnabled, restarted.ShowTray, restarted.MinimizeToTray, restarted.Lang));
        }
        finally { UiCulture.Current = before; }
    }

    [Fact]
    public void FirstRunOpensUntilFinishedOrSkipped()
    {
        // The flags parse to first-run true and language "en".
        Assert.Equal(new Program.StartOptions(true, "en", false), Program.StartOptions.Parse(new[] { "--first-run", "--lang", "en" }));
        var store = NewStore();
        var (vm, _) = Attached(Nowhere(), settings: store);
        var requested = 0;
        vm.FirstRunWizardRequested += () => requested++;
        Assert.True(vm.ShouldShowFirstRun && vm.ShowOnboardingBanner);
        // A demo view model over the same unfinished store never shows the banner.
        Assert.False(TestApp.Demo(store).ShowOnboardingBanner);
        vm.OnboardingSetupCommand.Execute(null);
        vm.RunSetupWizardCommand.Execute(null);
        vm.OnboardingDismissCommand.Execute(null);
        // The banner's Set up and the settings entry each raise one wizard request. Dismissing
        // raises none but still marks the first run done.
        Assert.Equal(2, requested);
        Assert.False(vm.ShouldShowFirstRun || vm.ShowOnboardingBanner);
        // Done is written to the store, so a new view model skips the first run.
        Assert.False(Attached(Nowhere(), settings: store).Vm.ShouldShowFirstRun);
    }

    [Fact]
    public async Task NoticesFollowTheServiceEventsTheirSettingsAndLifetime()
    {
        // Not under using, because the service is disposed mid-test to cause the disconnect
        // notice.
        var service = new ServiceFixture();
        var store = new AppStateStore(TestApp.Dispatch);
        var (vm, _) = Attached(service.Client, store);
        using var stop = new CancellationTokenSource();
        // The connection loop feeds service events into the store, whose changes go through
        // TestApp.Dispatch, until the token is cancelled.
        _ = Task.Run(() => new DaemonConnection(service.Client, store, () => false, _ => { }).RunAsync(stop.Token));
        ServiceFixture.Until(() => store.IsConnected);
        // A download is added by URL, then confirmed with the capture id the add returns.
        async Task Download(string url) => await service.Client.ConfirmDownloadAsync((await service.Client.AddUrlAsync(url)).GetProperty("capture_id").GetUInt64());
        string[] Titles() => vm.Notifications.ToArray().Select(n => n.Title).ToArray();
        await Download(service.Url("ok.bin", 1000));
        ServiceFixture.Until(() => Titles().Contains(vm.T.NtCompletedTitle));
        // With completed notices off, quiet.bin finishes silently. The failed download still gives
        // a failed notice.
        vm.NotifyCompleted = false;
        await Download(service.Url("quiet.bin", 1000));
        await Download($"http://127.0.0.1:{service.Port}/missing/gone.bin");
        ServiceFixture.Until(() => Titles().Contains(vm.T.NtFailedTitle) && store.Downloads.Count(d => d.IsCompleted) == 2);
        service.Dispose();
        ServiceFixture.Until(() => Titles().Contains(vm.T.NtDisconnectTitle));
        // Only the first download gave a completed notice, though two completed.
        Assert.Single(Titles(), vm.T.NtCompletedTitle);
        // Each notice leaves after NotificationLifetime (6 s).
        ServiceFixture.Until(() => vm.Notifications.Count == 0, 10);
        stop.Cancel();
    }

    [Fact]
    public void BugReportSaveWritesTheZipOfThreePartsAndNamesThePath()
    {
        using var service = new ServiceFixture();
        var (vm, window) = Attached(service.Client);
        var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "report.zip");
        vm.ExportBugReportCommand.Execute(null);
        ServiceFixture.Until(() => vm.IsBugReportVisible);
        Assert.Contains("== daemon_diagnostics.json ==", vm.BugReportPreview);
        // A throwing save must leave the dialog open and set the failure message.
        window.Save = (_, _) => throw new IOException("disk full");
        vm.ConfirmBugReportCommand.Execute(null);
        ServiceFixture.Until(() => vm.ActionError == vm.T.BugReportFailedMsg && vm.IsBugReportVisible);
        window.Save = (name, bytes) => { Assert.StartsWith("pdm-bug-report-", name); File.WriteAllBytes(path, bytes); return path; };
        vm.ConfirmBugReportCommand.Execute(null);
        ServiceFixture.Until(() => !vm.IsBugReportVisible);
        using var zip = ZipFile.OpenRead(path);
        Assert.Equal(new[] { "ui_health.txt", "settings.txt", "daemon_diagnostics.json" }, zip.Entries.Select(e => e.Name));
        // The saved path is the notice's message, so the user can find the file.
        Assert.Equal((vm.T.BugReportSavedTitle, path), (vm.Notifications.Single().Title, vm.Notifications.Single().Message));
    }

    [AvaloniaFact]
    public void SettingsCardIsRightToLeftInArabicShowsRemoveOnUserRowsAndFollowsTheDrag()
    {
        // Read first and set back at the end, so the language this test changes does not carry
        // over to later tests.
        var language = new JsonUiSettingsStore().Load().Language;
        var window = ((App)Application.Current!).Compose(new Program.StartOptions(false, "ar", true), out var vm);
        window.Show();
        // Arabic sets right-to-left on the window and on the shared PdmFlowDirection resource that
        // other views read.
        Assert.Equal((FlowDirection.RightToLeft, FlowDirection.RightToLeft), (window.FlowDirection, Application.Current!.Resources["PdmFlowDirection"]));
        vm.OpenSettingsCommand.Execute(null);
        Dispatcher.UIThread.RunJobs();
        var removes = window.GetVisualDescendants().OfType<Button>().Where(b => b.Command == vm.RemoveFolderCommand).ToList();
        // The rows include the remove button, but only the user folder's button is visible.
        Assert.Equal(new[] { "user:1" }, removes.Where(b => b.IsVisible).Select(b => ((AllowedFolderDto)b.DataContext!).Id));
        var card = window.FindControl<Border>("SettingsModalCard")!;
        // A point 20 px below the card's top centre, in window coordinates: the spot where the
        // drag is grabbed.
        Point Handle() => card.TranslatePoint(new Point(card.Bounds.Width / 2, 20), window)!.Value;
        var from = Handle();
        window.MouseDown(from, MouseButton.Left);
        window.MouseMove(from - new Point(100, 0));
        window.MouseUp(from - new Point(100, 0), MouseButton.Left);
        // Dragging 100 px left moves the card by the same amount, within 1 px.
        Assert.Equal(from.X - 100, Handle().X, 1);
        vm.SetLanguageCommand.Execute("en");
        Assert.Equal((FlowDirection.LeftToRight, FlowDirection.LeftToRight), (window.FlowDirection, Application.Current.Resources["PdmFlowDirection"]));
        vm.SetLanguage(UiCulture.FromCode(language));
    }

    [AvaloniaFact]
    public void SetupWizardOpensFromSettingsVerifiesAndSkipClosesItForGood()
    {
        var window = ((App)Application.Current!).Compose(new Program.StartOptions(false, null, true), out var vm);
        window.Show();
        vm.RunSetupWizardCommand.Execute(null);
        // The banner's Set up brings the open wizard forward rather than opening a second one.
        vm.OnboardingSetupCommand.Execute(null);
        var wizard = window.OwnedWindows.OfType<FirstRunWindow>().Single();
        var wvm = (FirstRunViewModel)wizard.DataContext!;
        wvm.ToggleLangCommand.Execute(null);
        // The toggle flips the wizard's language, and its direction must follow it.
        Assert.Equal(wvm.Lang == UiLang.En ? FlowDirection.LeftToRight : FlowDirection.RightToLeft, wizard.FlowDirection);
        wvm.NextCommand.Execute(null);
        wvm.NextCommand.Execute(null);
        wvm.VerifyCommand.Execute(null);
        // Pumps UI jobs every 25 ms, up to about 5 s, until a verify has run and finished.
        for (var i = 0; i < 200 && !(wvm.VerifyRan && !wvm.VerifyRunning); i++) { Dispatcher.UIThread.RunJobs(); Thread.Sleep(25); }
        Assert.True(wvm.IsVerifyStep && wvm.VerifyRan);
        if (!OperatingSystem.IsWindows())
        {
            // Outside Windows nothing is registered, so the first row fails, the verdict asks for
            // repair and Repair is offered.
            Assert.Equal(("✗", wvm.T.FrRepairNeeded, true), (wvm.VerifyRows[0].Mark, wvm.VerdictText, wvm.ShowRepair));
            // Repair runs off the UI thread; its re-check runs on it, after the repair's own run ends.
            var (runs, offThread) = (new List<bool>(), false);
            wvm.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName != nameof(wvm.VerifyRunning)) return;
                runs.Add(wvm.VerifyRunning);
                offThread |= !Dispatcher.UIThread.CheckAccess();
            };
            wvm.RepairCommand.Execute(null);
            for (var i = 0; i < 200 && runs.Count < 4; i++) { Dispatcher.UIThread.RunJobs(); Thread.Sleep(25); }
            // The repair's own run, then the re-check, each raise VerifyRunning true and then
            // false.
            Assert.Equal(new[] { true, false, true, false }, runs);
            Assert.False(offThread);
        }
        wvm.SkipCommand.Execute(null);
        Dispatcher.UIThread.RunJobs();
        Assert.Empty(window.OwnedWindows);
        Assert.False(vm.ShouldShowFirstRun);
        // Skip writes the first run as completed to the settings file, not just to the view model.
        Assert.True(new JsonUiSettingsStore().Load().FirstRunCompleted);
        window.Close();
    }

    [AvaloniaFact]
    public void CloseHidesToTrayWithOneNoteAndTheTrayShowsTheWindowAgain()
    {
        var settings = new JsonUiSettingsStore();
        // Reset so the one-time note is due and the tray is on, whatever earlier tests saved.
        settings.Save(settings.Load() with { CloseToTrayNoteShown = false, ShowTray = true });
        var window = ((App)Application.Current!).Compose(new Program.StartOptions(false, null, true), out var vm);
        var closed = false;
        window.Closed += (_, _) => closed = true;
        window.Show();
        window.Close();
        // Closing hides to the tray: the window is neither visible nor closed.
        Assert.False(window.IsVisible || closed);
        vm.ShowWindowCommand.Execute(null);
        Assert.True(window.IsVisible);
        window.Close();
        // Two closes give a single note, and the shown flag is saved so it never appears again.
        Assert.Single(vm.Notifications, n => n.Message == vm.T.CloseToTrayNote);
        Assert.True(settings.Load().CloseToTrayNoteShown);
    }
}
