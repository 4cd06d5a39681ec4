/*
 * Row actions, selection and keys, bulk actions, the global controls and the missing-file check
 * (jobs 5, 6, 7, 8 and 17), against the stand-in service through the window App composes: the row
 * commands and their dialogs on real downloads and files, clicks and keys on the list, the bulk
 * bar and its tally, remove completed, the speed presets and redownload of a file found missing;
 * then the rules they rest on, on the demo rows. One service serves the class; its queue is
 * stopped, so a download runs only when a test starts it, and a recording stand-in for xdg-open
 * is first on its PATH, so opening a file or folder is seen without opening anything.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.VisualTree;
using Pdm.UI.Services;
using Pdm.UI.ViewModels;

namespace Pdm.UI.Tests;

/// <summary>The class's stand-in service, started with a recording xdg-open first on its PATH.</summary>
public sealed class OpenerService : IDisposable
{
    /// <summary>
    /// The opener is a shell script that appends its first argument as one line to a log file
    /// beside it. WasOpened then looks for that exact line.
    /// </summary>
    public OpenerService()
    {
        var opener = Path.Combine(Directory.CreateTempSubdirectory("pdm-opener").FullName, "xdg-open");
        Opened = opener + ".log";
        File.WriteAllText(opener, $"#!/bin/sh\necho \"$1\" >> '{Opened}'\n");
        // The execute bit lets the opener be found and run through the PATH lookup.
        File.SetUnixFileMode(opener, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        var path = Environment.GetEnvironmentVariable("PATH");
        // The script's directory goes in front of PATH, so this xdg-open is found before any
        // other. The change lasts only while the service starts, and the finally puts the old PATH
        // back even if the start throws.
        Environment.SetEnvironmentVariable("PATH", Path.GetDirectoryName(opener) + Path.PathSeparator + path);
        try { Service = new ServiceFixture(); }
        finally { Environment.SetEnvironmentVariable("PATH", path); }
        // With the queue suspended, adding a download does not start it. Add starts each download
        // explicitly.
        Service.Client.SuspendQueueAsync().Wait();
    }

    public ServiceFixture Service { get; }
    public string Opened { get; }
    /// <summary>
    /// Folder is a separate temporary directory that the tests register as an allowed move target.
    /// </summary>
    public string Folder { get; } = Directory.CreateTempSubdirectory("pdm-moved").FullName;
    /// <summary>
    /// This returns false until something has been opened, because the first call of the script
    /// creates the log.
    /// </summary>
    public bool WasOpened(string path) => File.Exists(Opened) && File.ReadAllLines(Opened).Contains(path);
    public void Dispose() => Service.Dispose();
}

/// <summary>
/// IClassFixture shares one OpenerService across every test here, so rows from earlier tests stay
/// in the service. The tests therefore use distinct file names, and the key test filters by search.
/// Dispose closes each test's window.
/// </summary>
public sealed class RowActionTests(OpenerService opener) : IClassFixture<OpenerService>, IDisposable
{
    private MainWindowViewModel _vm = null!;
    private MainWindow? _window;
    private ServiceFixture Service => opener.Service;
    /// <summary>
    /// A URL under /missing/, used to get a download that ends with the "failed" status.
    /// </summary>
    private string Missing(string name) => $"http://127.0.0.1:{Service.Port}/missing/{name}";

    public void Dispose() => _window?.Close();

    /// <summary>The program as App composes it, talking to the class's service, shown and connected.</summary>
    private async Task<MainWindowViewModel> Open()
    {
        // PDM_PIPE is set only around Compose so that the window connects to this class's service.
        // The old value goes back afterwards, even if Compose throws.
        var pipe = Environment.GetEnvironmentVariable("PDM_PIPE");
        Environment.SetEnvironmentVariable("PDM_PIPE", Service.Pipe);
        try { _window = ((App)Application.Current!).Compose(new Program.StartOptions(false, null, false), out _vm); }
        finally { Environment.SetEnvironmentVariable("PDM_PIPE", pipe); }
        _window.Show();
        // Waiting for Connected keeps the commands below from running before the link to the
        // service is up.
        await Pump(() => _vm.LinkState == DaemonLinkState.Connected);
        return _vm;
    }

    /// <summary>Runs a command and waits until its outcome shows.</summary>
    private static Task Do(RelayCommand command, object? parameter, Func<bool> until)
    {
        command.Execute(parameter);
        return Pump(until);
    }

    private static async Task Pump(Func<bool> condition)
    {
        // The condition is checked before each 20 ms delay, so a condition that is already true
        // returns at once. After 20 seconds the wait throws TimeoutException.
        for (var end = DateTime.UtcNow.AddSeconds(20); !condition(); await Task.Delay(20))
            if (DateTime.UtcNow > end) throw new TimeoutException("condition not met in time");
    }

    /// <summary>Adds a download, starts it now and waits until its row shows the given status.</summary>
    private async Task<DownloadItemViewModel> Add(string url, string status = "completed")
    {
        var capture = await Service.Client.AddUrlAsync(url);
        // A URL is added in two steps: it is captured, then confirmed, and the confirm result
        // carries the download id.
        var id = (await Service.Client.ConfirmDownloadAsync(capture.GetProperty("capture_id").GetUInt64())).GetProperty("download_id").GetUInt64();
        await Service.Client.StartDownloadNowAsync(id);
        DownloadItemViewModel? row = null;
        // The assignment inside the condition keeps the row whose status matched. While the row
        // has not appeared, FirstOrDefault gives null, the comparison fails, and polling goes on.
        await Pump(() => (row = _vm.Downloads.FirstOrDefault(d => d.Id == id))?.Status == status);
        return row!;
    }

    /// <summary>
    /// Registers the mover folder with the service and returns its id, which the tests use to pick
    /// the move target.
    /// </summary>
    private async Task<string?> AllowedFolder() => (await Service.Client.AddAllowedFolderAsync(opener.Folder)).GetProperty("id").GetString();

    [AvaloniaFact]
    public async Task ARunningDownloadIsPausedStartedReprioritisedSlowedByItsLimitAndCancelled()
    {
        var vm = await Open();
        // A slow 20 MB source keeps the row in "downloading" for the whole test.
        var row = await Add(Service.Url("run.bin", 20_000_000, slow: true), "downloading");
        // Remove on an active row opens no dialog: it only sets RemoveActiveMsg as the error.
        vm.RemoveCommand.Execute(row);
        Assert.Equal((vm.T.RemoveActiveMsg, null), (vm.ActionError, vm.ActiveModal));
        await Do(vm.PauseCommand, row, () => row.IsPaused);
        await Do(vm.StartCommand, row, () => row.IsDownloading);
        // Each step moves the priority by 10: 60, then 50, then 40.
        foreach (var (command, priority) in new[] { (vm.RaisePriorityCommand, 60), (vm.LowerPriorityCommand, 50), (vm.LowerPriorityCommand, 40) })
            await Do(command, row, () => row.Priority == priority);
        // The snapshot shows the last priority reached the service, not only the row.
        Assert.Equal(40, (await Service.Client.GetSnapshotAsync()).Downloads.Single(d => d.Id == row.Id).Priority);

        // BytesIn2s measures how far DownloadedBytes grows during a 2-second wait.
        async Task<long> BytesIn2s() { var start = row.DownloadedBytes; await Task.Delay(2000); return row.DownloadedBytes - start; }
        vm.SetSpeedLimitCommand.Execute(row);
        // With no limit set, the dialog shows the unlimited text.
        Assert.Equal(string.Format(vm.T.SpeedLimitCurrentFmt, vm.T.SpeedLimitUnlimited), vm.SpeedLimitCurrentStr);
        vm.SpeedLimitText = "16";
        // "16" with the MiB unit off is read as KiB, so the limit is 16 × 1024 = 16_384 bytes per
        // second.
        await Do(vm.ConfirmSpeedLimitCommand, null, () => vm.ActiveModal is null && row.SpeedLimitBytes == 16_384);
        // A read begun before the limit is paid for first; the next progress comes after it.
        var before = row.DownloadedBytes;
        await Pump(() => row.DownloadedBytes != before);
        var limited = await BytesIn2s();

        vm.SetSpeedLimitCommand.Execute(row);
        // Reopening the dialog shows the stored limit again as "16" in KiB.
        Assert.Equal(("16", false), (vm.SpeedLimitText, vm.SpeedLimitUnitIsMb));
        await Do(vm.ClearSpeedLimitCommand, null, () => vm.ActiveModal is null && row.SpeedLimitBytes == 0);
        var free = await BytesIn2s();
        // At 16_384 B/s, two seconds give about 32_768 bytes, so the bound of 3 × 16_384 leaves
        // some slack. Without a limit, the rate must be more than three times the limited one.
        Assert.True(limited < 3 * 16_384 && free > 3 * limited, $"limited {limited}, free {free}");
        // Cancelling also deletes the partial file at SavePath.
        await Do(vm.CancelCommand, row, () => row.IsCancelled && !File.Exists(row.SavePath));
    }

    [AvaloniaFact]
    public async Task AFinishedFileIsRenamedMovedOpenedAndShownOnDisk()
    {
        var vm = await Open();
        // The allowed folder is registered before the move dialog loads its folder list.
        var (row, folderId) = (await Add(Service.Url("before.bin", 1000)), await AllowedFolder());
        vm.RenameCommand.Execute(row);
        // The rename dialog opens with the current file name filled in.
        Assert.Equal(("rename", "before.bin"), (vm.ActiveModal, vm.RenameText));
        vm.RenameText = "bad:name.bin";
        // The ':' makes the name invalid, so the dialog stays open and shows FileErrInvalidName.
        await Do(vm.ConfirmRenameCommand, null, () => vm.ActionError == vm.T.FileErrInvalidName && vm.IsRenameVisible);
        // Spaces around the name are trimmed, so the file ends up as "after.bin".
        vm.RenameText = " after.bin ";
        await Do(vm.ConfirmRenameCommand, null, () => vm.ActiveModal is null && row.SavePath == Path.Combine(Service.DownloadDir, "after.bin"));
        Assert.True(File.Exists(row.SavePath) && !File.Exists(Path.Combine(Service.DownloadDir, "before.bin")));

        // The move dialog fills its folder list asynchronously, with "default" preselected, so the
        // test waits for the registered folder to appear.
        await Do(vm.MoveCommand, row, () => vm.MoveFolders.Any(f => f.Id == folderId));
        Assert.Equal(("after.bin", "default"), (vm.MoveHeading, vm.SelectedMoveFolder!.Id));
        vm.SelectedMoveFolder = vm.MoveFolders.Single(f => f.Id == folderId);
        await Do(vm.ConfirmMoveCommand, null, () => vm.ActiveModal is null && row.SavePath == Path.Combine(opener.Folder, "after.bin"));
        // The file is moved, not copied: the old path is empty.
        Assert.True(File.Exists(row.SavePath) && !File.Exists(Path.Combine(Service.DownloadDir, "after.bin")));

        vm.OpenFileCommand.Execute(row);
        // OpenFile logs the file path and ShowInFolder logs the folder, and one wait checks both.
        await Do(vm.ShowInFolderCommand, row, () => opener.WasOpened(row.SavePath) && opener.WasOpened(opener.Folder));
        File.Delete(row.SavePath);
        // Once the file is deleted, Show in folder reports FileErrNotFound.
        await Do(vm.ShowInFolderCommand, row, () => vm.ActionError == vm.T.FileErrNotFound);
    }

    [AvaloniaTheory]
    [InlineData(false, false), InlineData(true, false), InlineData(true, true)]
    public async Task RemoveKeepsTrashesOrDeletesTheFile(bool deleteFile, bool permanent)
    {
        var vm = await Open();
        var row = await Add(Service.Url($"remove-{deleteFile}-{permanent}.bin", 1000));
        // The service reports its trash directory in its diagnostics.
        var trash = (await Service.Client.GetDiagnosticsAsync()).GetProperty("trash_dir").GetString()!;
        vm.RemoveCommand.Execute(row);
        Assert.True(vm.IsRemoveConfirmVisible && vm.CanDeleteFile);
        (vm.DeleteFileChecked, vm.DeletePermanent) = (deleteFile, permanent);
        // The warning shows only when deleting and permanent are both checked.
        Assert.Equal(deleteFile && permanent, vm.ShowPermanentWarning);
        await Do(vm.ConfirmRemoveCommand, null, () => vm.ActiveModal is null && !vm.Downloads.Contains(row));
        // Traced case by case: (false, false) leaves the file on disk and nothing in the trash.
        // (true, false) moves it to the trash. (true, true) leaves it in neither place.
        Assert.Equal((!deleteFile, deleteFile && !permanent), (File.Exists(row.SavePath), File.Exists(Path.Combine(trash, row.Filename))));
        // The notification title follows the same three cases.
        var title = !deleteFile ? vm.T.NtRemovedTitle : permanent ? vm.T.NtRemovedDeletedTitle : vm.T.NtRemovedTrashedTitle;
        Assert.Contains(vm.Notifications, n => n.Title == title && n.Message == row.Filename);
    }

    [AvaloniaFact]
    public async Task RetryNowAndTheRetryPolicyActOnAFailedDownload()
    {
        var vm = await Open();
        var row = await Add(Missing("retry.bin"), "failed");
        // The dialog shows the service's policy, not the row's cached copy.
        row.MaxRetries = 0;
        // Waiting for 3 shows the dialog reloaded the policy, since the row's copy was just set to
        // 0.
        await Do(vm.RetryPolicyCommand, row, () => vm.RetryPolicyMaxRetries == 3);
        // With no retry scheduled, the next-retry text is "—".
        Assert.Equal((true, 0L, "—", "retry.bin"), (vm.RetryPolicyEnabled, vm.RetryPolicyRetryCount, vm.RetryPolicyNextRetryStr, vm.RetryPolicyHeading));
        vm.RetryPolicyMaxRetries = 11;
        // 11 is above the 0–10 range, so the dialog stays open with an error.
        vm.ConfirmRetryPolicyCommand.Execute(null);
        Assert.Equal((vm.T.RetryDefaultsInvalidMsg, "retrypolicy"), (vm.ActionError, vm.ActiveModal));
        vm.RetryPolicyMaxRetries = 5;
        await Do(vm.ConfirmRetryPolicyCommand, null, () => vm.ActiveModal is null && row.MaxRetries == 5);
        vm.RetryPolicyCommand.Execute(row);
        // Disabling turns automatic retry off and keeps max_retries at 5, as the service's policy
        // shows.
        await Do(vm.DisableRetryPolicyCommand, null, () => vm.ActiveModal is null && !row.AutoRetryEnabled);
        var policy = await Service.Client.GetDownloadRetryPolicyAsync(row.Id);
        Assert.Equal((false, 5), (policy.GetProperty("auto_retry_enabled").GetBoolean(), policy.GetProperty("max_retries").GetInt32()));

        var ranAgain = false;
        // ranAgain latches true if any change arrives while the row is downloading. The URL is
        // still missing, so the row fails again, and both together show the retry ran.
        row.PropertyChanged += (_, _) => ranAgain |= row.IsDownloading;
        await Do(vm.RetryNowCommand, row, () => ranAgain && row.IsFailed);
    }

    [AvaloniaFact]
    public async Task ClicksAndKeysOnTheListSelectRowsAndOpenTheirDialogs()
    {
        var vm = await Open();
        // The search "keys-" hides rows left by other tests, so clicks and arrow keys cover only
        // these three rows. The list shows them as k3, k2, k1 from top to bottom.
        var (k1, k2, k3) = (await Add(Service.Url("keys-1.bin", 1000)), await Add(Service.Url("keys-2.bin", 1000)), await Add(Service.Url("keys-3.bin", 1000)));
        vm.SearchText = "keys-";
        var window = _window!;
        window.UpdateLayout();
        // The row's Border is found by its "row" class and its DataContext.
        Border Row(DownloadItemViewModel row) => window.GetVisualDescendants().OfType<Border>().Single(b => b.Classes.Contains("row") && b.DataContext == row);
        void Click(DownloadItemViewModel row, RawInputModifiers mods = RawInputModifiers.None, MouseButton button = MouseButton.Left)
        {
            // Clicks land at (30, 8) inside the row, converted to window coordinates.
            var at = Row(row).TranslatePoint(new Point(30, 8), window)!.Value;
            window.MouseDown(at, button, mods);
            window.MouseUp(at, button, mods);
        }
        void Press(PhysicalKey key, RawInputModifiers mods = RawInputModifiers.None) { window.KeyPressQwerty(key, mods); window.KeyReleaseQwerty(key, mods); }

        // A right click selects the row and opens its context menu.
        Click(k2, button: MouseButton.Right);
        Assert.True(Row(k2).ContextMenu!.IsOpen && vm.Selected == k2);
        Assert.Contains(Row(k2).ContextMenu!.Items.OfType<MenuItem>(), m => m.IsVisible && (string?)m.Header == vm.T.CmRename);
        Row(k2).ContextMenu!.Close();
        Click(k3);
        Click(k1, RawInputModifiers.Control);
        // Ctrl-click adds k1 to k3, in the order of selection.
        Assert.Equal(new[] { k3, k1 }, vm.SelectedRows);
        Click(k2, RawInputModifiers.Shift);
        // Shift-click selects the range from the anchor k1 up to k2 in list order and drops k3.
        Assert.Equal(new[] { k2, k1 }, vm.SelectedRows);
        Press(PhysicalKey.Escape);
        Assert.Empty(vm.SelectedRows);
        Click(k3);
        Press(PhysicalKey.ArrowDown, RawInputModifiers.Shift);
        Press(PhysicalKey.ArrowDown, RawInputModifiers.Shift);
        // Starting from k3, Shift+Down twice extends the selection through k2 to k1.
        Assert.Equal(new[] { k3, k2, k1 }, vm.SelectedRows);
        Press(PhysicalKey.ArrowUp);
        // Plain Up moves from k1 to k2 and leaves only k2 selected.
        Assert.Equal(new[] { k2 }, vm.SelectedRows);
        // Ctrl+A selects the three visible rows, and Delete then opens the bulk remove
        // confirmation.
        Press(PhysicalKey.A, RawInputModifiers.Control);
        Press(PhysicalKey.Delete);
        Assert.True(vm.IsBulkRemoveConfirmVisible && vm.SelectedCount == 3);
        vm.CloseModalCommand.Execute(null);

        Click(k2);
        Press(PhysicalKey.Delete);
        // Delete with one row selected opens the single remove confirmation for that row.
        Assert.Equal(("removeconfirm", k2), (vm.ActiveModal, vm.RemoveTarget));
        // Closed by its Cancel button, the dialog hands the keyboard back to the list: Down and Enter act on it.
        var cancel = window.GetVisualDescendants().OfType<Button>().Single(b => b.IsEffectivelyVisible && b.Content as string == vm.T.Cancel);
        // The click goes to the middle of the visible Cancel button, through pointer input as a
        // user would click it.
        var at = cancel.TranslatePoint(new Point(cancel.Bounds.Width / 2, cancel.Bounds.Height / 2), window)!.Value;
        window.MouseDown(at, MouseButton.Left);
        window.MouseUp(at, MouseButton.Left);
        Assert.Null(vm.ActiveModal);
        // The current row is k2, so Down moves to k1 and Enter opens its details.
        Press(PhysicalKey.ArrowDown);
        Press(PhysicalKey.Enter);
        Assert.Equal(("details", k1), (vm.ActiveModal, vm.DetailsTarget));
        // The segments load asynchronously and are compared in the digits UiCulture uses.
        await Pump(() => vm.DetailsSegments == UiCulture.Digits("1"));
        vm.CloseModalCommand.Execute(null);

        // Double-click shows the details, or opens the file when that setting is on.
        Click(k1);
        Click(k1);
        Assert.Equal(("details", k1), (vm.ActiveModal, vm.DetailsTarget));
        vm.CloseModalCommand.Execute(null);
        // The setting is reset in the finally block even if the wait times out.
        vm.DoubleClickOpensFile = true;
        try
        {
            Click(k1);
            Click(k1);
            await Pump(() => opener.WasOpened(k1.SavePath) && vm.ActiveModal is null);
        }
        finally { vm.DoubleClickOpensFile = false; }
    }

    [AvaloniaFact]
    public async Task BulkPauseOfThreeRowsPausesTheTwoDownloadingAndReportsOneSkipped()
    {
        var vm = await Open();
        // Two slow 3 MB sources stay downloading, while the third row is already finished.
        var (a, b, done) = (await Add(Service.Url("bulk-a.bin", 3_000_000, slow: true), "downloading"),
            await Add(Service.Url("bulk-b.bin", 3_000_000, slow: true), "downloading"), await Add(Service.Url("bulk-done.bin", 1000)));
        // Toggle clicks add each row without extending a range.
        foreach (var row in new[] { a, b, done }) vm.HandleRowClick(row, toggle: true, extend: false);
        Assert.Equal(string.Format(vm.T.SelectedCountFmt, 3), vm.SelectedCountText);
        // The tally reads: 3 selected, 2 acted on, 1 skipped, the finished row.
        var tally = string.Format(vm.T.BulkSummaryFmt, 3, 2, 1);
        await Do(vm.BulkPauseCommand, null, () => vm.ActionError == tally && a.IsPaused && b.IsPaused);
        await Do(vm.BulkResumeCommand, null, () => vm.ActionError == tally && a.IsDownloading && b.IsDownloading);
        // Bulk cancel leaves the finished row completed.
        await Do(vm.BulkCancelCommand, null, () => vm.ActionError == tally && a.IsCancelled && b.IsCancelled && done.IsCompleted);
        vm.ClearSelectionCommand.Execute(null);
        Assert.Equal((0, null), (vm.SelectedCount, vm.Selected));
    }

    [AvaloniaFact]
    public async Task BulkMoveRetryAndRemoveActOnTheEligibleRowsOfTheSelection()
    {
        var vm = await Open();
        var (a, b, failed, folderId) = (await Add(Service.Url("many-a.bin", 1000)), await Add(Service.Url("many-b.bin", 1000)),
            await Add(Missing("many-c.bin"), "failed"), await AllowedFolder());
        vm.HandleRowClick(a, toggle: true, extend: false);
        vm.HandleRowClick(b, toggle: true, extend: false);
        // With only finished rows selected, move is allowed and retry is not.
        Assert.True(vm.CanBulkMove && !vm.CanBulkRetry);
        await Do(vm.BulkMoveCommand, null, () => vm.MoveFolders.Any(f => f.Id == folderId));
        // A bulk move's dialog heading is the selected-count text.
        Assert.Equal(("move", vm.SelectedCountText), (vm.ActiveModal, vm.MoveHeading));
        vm.SelectedMoveFolder = vm.MoveFolders.Single(f => f.Id == folderId);
        // 2 of 2 are moved, with 0 skipped.
        await Do(vm.ConfirmMoveCommand, null, () => vm.ActionError == string.Format(vm.T.BulkMoveSummaryFmt, 2, 2, 0) && vm.ActiveModal is null);
        Assert.True(File.Exists(Path.Combine(opener.Folder, "many-a.bin")) && File.Exists(Path.Combine(opener.Folder, "many-b.bin")));

        vm.HandleRowClick(failed, toggle: true, extend: false);
        // Adding the failed row turns move off and retry on.
        Assert.True(!vm.CanBulkMove && vm.CanBulkRetry);
        var ranAgain = false;
        failed.PropertyChanged += (_, _) => ranAgain |= failed.IsDownloading;
        // 3 selected, 1 retried, 2 skipped. The failed row runs and fails again.
        await Do(vm.BulkRetryCommand, null, () => vm.ActionError == string.Format(vm.T.BulkRetrySummaryFmt, 3, 1, 2) && ranAgain && failed.IsFailed);
        vm.BulkRemoveCommand.Execute(null);
        // Bulk remove first asks for confirmation, with no error shown.
        Assert.True(vm.IsBulkRemoveConfirmVisible && !vm.HasActionError);
        await Do(vm.ConfirmBulkRemoveCommand, null, () => vm.ActionError == string.Format(vm.T.BulkSummaryFmt, 3, 3, 0) && vm.ActiveModal is null);
        // Bulk remove keeps the files: a's moved file is still there.
        Assert.True(!vm.Downloads.Any(d => d == a || d == b || d == failed) && File.Exists(a.SavePath));
    }

    [AvaloniaFact]
    public async Task RemoveCompletedAndTheSpeedPresetsAreGlobal()
    {
        var vm = await Open();
        var (done, failed) = (await Add(Service.Url("global-done.bin", 1000)), await Add(Missing("global-failed.bin"), "failed"));
        // The preset is given in bytes: 262144 is 256 KiB per second.
        await Do(vm.SetGlobalSpeedPresetCommand, "262144", () => vm.Settings.SpeedLimitBytes == 262_144);
        vm.SetGlobalSpeedPresetCommand.Execute("fast");
        await Do(vm.SetGlobalSpeedPresetCommand, "0", () => vm.Settings.SpeedLimitBytes == 0);
        // Remove completed takes only completed rows: the failed row stays, and the finished files
        // stay on disk.
        await Do(vm.RemoveCompletedCommand, null, () => !vm.Downloads.Any(d => d.IsCompleted));
        Assert.True(vm.Downloads.Contains(failed) && File.Exists(done.SavePath));
    }

    [AvaloniaFact]
    public async Task AFinishedFileGoneFromDiskShowsAsMissingAndIsDownloadedAgain()
    {
        var vm = await Open();
        var row = await Add(Service.Url("lost.bin", 5000));
        // Deleting the file alone does not mark the row as missing yet.
        File.Delete(row.SavePath);
        // The check runs again whenever the finished rows change.
        await Add(Service.Url("other.bin", 1000));
        await Pump(() => row.IsFileMissing && !row.HasFileOnDisk);
        vm.OpenFileCommand.Execute(row);
        // Opening a file marked as missing is refused with OpenNotAllowedMsg.
        Assert.Equal(vm.T.OpenNotAllowedMsg, vm.ActionError);
        // The stale row goes and the file comes back under its own name, in one row.
        await Do(vm.RedownloadCommand, row, () => !vm.Downloads.Contains(row) && vm.Downloads.Any(d => d.Url == row.Url && d.IsCompleted));
        var again = vm.Downloads.Single(d => d.Url == row.Url);
        // The new row has the old path and the full 5000 bytes.
        Assert.Equal((row.SavePath, 5000L), (again.SavePath, new FileInfo(again.SavePath).Length));
    }

    // ---- the rules, on the demo rows (0 downloading, 1 queued, 2 paused, 3 and 4 completed, 5 failed) ----

    private static MainWindowViewModel Demo(Action<MainWindowViewModel> act)
    {
        // Applies one setting to a fresh demo view model and returns the view model so a validity
        // flag can be read.
        var vm = TestApp.Demo();
        act(vm);
        return vm;
    }

    /// <summary>
    /// A trimmed plain name passes. Blank names, '/', '\\', "..", names containing "..", and a
    /// drive-style colon fail.
    /// </summary>
    [Theory]
    [InlineData(" report.txt ", true), InlineData("   ", false), InlineData("a/b.txt", false)]
    [InlineData("a\\b.txt", false), InlineData("..", false), InlineData("a..b.txt", false)]
    [InlineData("C:report.txt", false)]
    public void RenameAcceptsOnlyAPlainFileName(string name, bool valid) =>
        Assert.Equal(valid, Demo(vm => vm.RenameText = name).IsRenameValid);

    /// <summary>
    /// Blank and "0" both mean no limit, and "1" KiB is the lowest limit. "0.5" KiB is too small,
    /// and 10240 MiB (10 GiB) is the highest limit, so 10241 is too large. Negative values and
    /// "0.0" fail, even though "0" passes.
    /// </summary>
    [Theory]
    [InlineData("", false, true), InlineData("0", false, true), InlineData("1", false, true)]
    [InlineData("0.5", false, false), InlineData("1.5", true, true), InlineData("10240", true, true)]
    [InlineData("10241", true, false), InlineData("-2", false, false), InlineData("0.0", false, false)]
    public void ASpeedLimitIsBlankOrZeroOrBetween1KiBAnd10GiBPerSecond(string text, bool inMiB, bool valid) =>
        Assert.Equal(valid, Demo(vm => (vm.SpeedLimitText, vm.SpeedLimitUnitIsMb) = (text, inMiB)).IsSpeedLimitValid);

    /// <summary>
    /// -1 and 11 fall outside 0–10.
    /// </summary>
    [Theory]
    [InlineData(-1L, false), InlineData(0L, true), InlineData(10L, true)]
    [InlineData(11L, false)]
    public void MaxRetriesRunFrom0To10(long max, bool valid) =>
        Assert.Equal(valid, Demo(vm => vm.RetryPolicyMaxRetries = max).IsRetryPolicyValid);

    /// <summary>c/t/s = click, Ctrl-click, Shift-click on a row; d/u and D/U = Down/Up without and with Shift; f a = Ctrl+A on "finished".</summary>
    [Theory]
    [InlineData("c1 D D", "1,2,3"), InlineData("c3 U U", "1,2,3"), InlineData("c1 D D U", "1,2")]
    [InlineData("c1 d d", "3"), InlineData("c0 u", "0"), InlineData("c5 D", "5")]
    [InlineData("c1 s3", "1,2,3"), InlineData("c1 t4 s2", "2,3,4"), InlineData("c2 t2", "")]
    [InlineData("f a", "3,4")]
    public void KeysAndClicksSelectTheVisibleRange(string steps, string selected)
    {
        var vm = TestApp.Demo();
        foreach (var step in steps.Split(' '))
        {
            // The digit after the letter indexes Downloads. Steps without a digit, such as "D",
            // have no row.
            var row = step.Length > 1 ? vm.Downloads[step[1] - '0'] : null;
            switch (step[0])
            {
                // 't' toggles and 's' extends. For example, "c1 t4 s2" extends from the anchor 4
                // to 2 and drops 1, and "c2 t2" toggles the row back off.
                case 'c' or 't' or 's': vm.HandleRowClick(row!, step[0] == 't', step[0] == 's'); break;
                case 'f': vm.SelectSidebarCommand.Execute("finished"); break;
                case 'a': vm.SelectAllVisible(); break;
                // 'd' moves +1 and 'u' moves -1, and upper case extends. At the ends the current
                // row stays put, as "c0 u" and "c5 D" show.
                default: vm.MoveCurrent(char.ToLower(step[0]) == 'd' ? 1 : -1, char.IsUpper(step[0])); break;
            }
        }
        // The indexes of the selected rows are joined with commas, giving "" when nothing is
        // selected.
        Assert.Equal(selected, string.Join(",", vm.Downloads.Select((d, i) => d.IsSelected ? i : -1).Where(i => i >= 0)));
    }
}
