/*
 * Drives the main window's per-download and bulk actions. Each begin method resolves a row, checks
 * its status or the selection, seeds the modal fields and sets ActiveModal. The matching confirm
 * method then sends one daemon call through GuardAsync and, back on the dispatcher, updates the
 * local row only when HasActionError is false. Target properties such as RemoveTarget or
 * RetryPolicyTarget carry the row from the begin step to the confirm step, so confirm does nothing
 * useful unless begin ran first. Bulk actions read the UI-only IsSelected flags, call the daemon
 * for one row at a time, and report an updated/skipped tally through ActionError.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using Pdm.UI.Models;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

public partial class MainWindowViewModel : ViewModelBase
{
    // ---- Bug report (explicit, pre-consented ZIP prepare) ----

    /// <summary>
    /// Sanitized UI-side summaries for the optional appendix: app/version/os
    /// metadata and the bounded settings snapshot this session has loaded
    /// (never raw stats payloads, never the daemon log).
    /// </summary>
    private (string UiHealth, string Settings) BugReportSummaries()
    {
        // Falls back to "0.0.0" when the assembly carries no version, so the summary always has a
        // ui_version line.
        var version = typeof(MainWindowViewModel).Assembly.GetName().Version?.ToString() ?? "0.0.0";
        var uiHealth = "app: PDM UI\n" +
                       $"ui_version: {version}\n" +
                       $"os: {System.Runtime.InteropServices.RuntimeInformation.OSDescription}\n" +
                       $"demo_mode: {IsDemoMode}";
        // Settings is read once so every line below comes from the same snapshot. Only five scalar
        // settings and the row count are included, never per-download data.
        var settings = Settings;
        var settingsSummary = $"max_concurrent_downloads: {settings.MaxConcurrentDownloads}\n" +
                              $"speed_limit_bytes: {settings.SpeedLimitBytes}\n" +
                              $"queue_suspended: {settings.QueueSuspended}\n" +
                              $"default_auto_retry_enabled: {settings.DefaultAutoRetryEnabled}\n" +
                              $"default_max_retries: {settings.DefaultMaxRetries}\n" +
                              $"downloads_in_view: {Downloads.Count}";
        return (uiHealth, settingsSummary);
    }

    private async Task BeginBugReportAsync()
    {
        var (uiHealth, settings) = BugReportSummaries();
        // The daemon snapshot (health + settings diagnostics, never the
        // download list) joins only in real mode; demo mode has no daemon.
        var entries = await _bugReport.BuildEntriesAsync(uiHealth, settings, !IsDemoMode).ConfigureAwait(false);
        // The await above uses ConfigureAwait(false) and may resume off the UI thread, so the
        // entries are stored and the modal is opened on the dispatcher. ConfirmBugReportAsync
        // later reads _bugReportEntries, so this step must come before it.
        _dispatch(() =>
        {
            _bugReportEntries = entries;
            BugReportPreview = BugReportService.BuildPreview(entries);
            ActionError = null;
            ActiveModal = "bugreport";
        });
    }

    private async Task ConfirmBugReportAsync()
    {
        // Demo mode never writes a ZIP: it shows the demo note and closes the modal.
        if (IsDemoMode)
        {
            ActionError = T.DemoActionNote;
            _dispatch(() => ActiveModal = null);
            return;
        }

        var entries = _bugReportEntries;
        // Returns quietly, leaving the modal open, when no preview was built or no file saver is
        // available.
        if (entries is null || _fileSaver is null) return;
        var zip = BugReportService.ToZip(entries);
        // The suggested name is derived from the current local time at confirm time, not from when
        // the preview was built.
        var suggestedName = BugReportService.FileName(DateTimeOffset.Now);
        try
        {
            var saved = await _fileSaver.SaveAsync(suggestedName, zip).ConfigureAwait(false);
            _dispatch(() =>
            {
                // A null result means no file was written, so nothing is logged or shown and the
                // modal stays open.
                if (saved is not null)
                {
                    // The destination path is user data: it belongs in the
                    // notification, never in the log event.
                    _uiLog.Log("bug_report_exported");
                    _notifications.ShowInfo(T.BugReportSavedTitle, saved);
                    ActiveModal = null;
                }
            });
        }
        catch
        {
            // An exception of any type from saving becomes the single generic failure
            // message, and the modal stays open so the user can try again.
            _dispatch(() => ActionError = T.BugReportFailedMsg);
        }
    }

    // ---- Remove + delete-file-on-disk (daemon-authoritative) ----

    public DownloadItemViewModel? RemoveTarget
    {
        get => _removeTarget;
        private set => Set(ref _removeTarget, value);
    }

    /// <summary>
    /// Delete-the-files-on-disk is an explicit opt-in toggle in the confirm.
    /// Off by default, and only meaningful for a completed row.
    /// </summary>
    public bool DeleteFileChecked
    {
        get => _deleteFileChecked;
        set
        {
            // ShowPermanentWarning is computed from this flag, so it is re-raised on every real
            // change.
            if (Set(ref _deleteFileChecked, value)) Raise(nameof(ShowPermanentWarning));
        }
    }

    public bool DeletePermanent
    {
        get => _deletePermanent;
        set
        {
            if (Set(ref _deletePermanent, value))
            {
                // DeleteToTrash is simply the negation of DeletePermanent, so both derived
                // properties are re-raised together.
                Raise(nameof(DeleteToTrash));
                Raise(nameof(ShowPermanentWarning));
            }
        }
    }

    public bool DeleteToTrash
    {
        get => !_deletePermanent;
        set
        {
            // Only a true value acts, switching back to trash mode. Writing false is ignored, so
            // the only way into permanent mode is through DeletePermanent.
            if (value) DeletePermanent = false;
        }
    }

    public bool ShowPermanentWarning => DeleteFileChecked && DeletePermanent;
    /// <summary>
    /// Only a row whose Status is exactly "completed" can offer file deletion; a null target gives
    /// false.
    /// </summary>
    public bool CanDeleteFile => RemoveTarget?.Status == "completed";

    private void BeginRemove(object? parameter)
    {
        // The one-argument form is the plain Remove path, with the file options and filename
        // shown.
        BeginRemove(parameter, false);
    }

    /// <summary>
    /// "Remove from queue" is the same daemon call as Remove but with queue
    /// vocabulary: the delete-files-on-disk option and the filename are
    /// irrelevant in that context and hidden.
    /// </summary>
    public bool RemoveShowsFileOptions => !_removeFromQueue;
    public bool RemoveShowsFilename => !_removeFromQueue;

    private void BeginRemove(object? parameter, bool fromQueue)
    {
        var row = Resolve(parameter);
        if (row is null) return;
        // A downloading row is refused here, at begin time only. A row that starts downloading
        // while the confirm is open still reaches the daemon, which has the final say.
        if (row.Status == "downloading")
        {
            ActionError = T.RemoveActiveMsg;
            return;
        }

        // The queue flag and its two derived visibilities are set before the target changes, so
        // the confirm view shows the matching wording.
        _removeFromQueue = fromQueue;
        Raise(nameof(RemoveShowsFileOptions));
        Raise(nameof(RemoveShowsFilename));
        RemoveTarget = row;
        // Both delete toggles reset to off on every begin, so a choice made for an earlier row
        // never carries over.
        DeleteFileChecked = false;
        DeletePermanent = false;
        // With confirmation turned off, the remove is sent at once. Because the toggles were just
        // cleared, that path never deletes files.
        if (!_uiSettings.ConfirmBeforeDelete)
        {
            // The task is discarded; its outcome shows only through what ConfirmRemoveAsync does
            // after the call.
            _ = ConfirmRemoveAsync();
        }
        else
        {
            // These are computed from RemoveTarget and the toggles, so they are raised before the
            // modal appears.
            Raise(nameof(CanDeleteFile));
            Raise(nameof(DeleteToTrash));
            Raise(nameof(ShowPermanentWarning));
            ActiveModal = "removeconfirm";
        }
    }

    private async Task ConfirmRemoveAsync()
    {
        var row = RemoveTarget;
        if (row is null) return;
        // Deletion needs both the toggle and a completed row. For example, the box checked on a
        // paused row gives deleteFile false.
        var deleteFile = DeleteFileChecked && CanDeleteFile;
        // Maps the toggles to "none", "trash" or "permanent". DeletePermanent set without
        // deleteFile still yields "none".
        var deleteMode = !deleteFile ? "none" : (DeletePermanent ? "permanent" : "trash");
        // The filename is captured before the await so the notification can still name the row
        // after it leaves the store.
        var filename = row.Filename;
        await GuardAsync(() => _client.RemoveDownloadAsync(row.Id, deleteFile, deleteMode)).ConfigureAwait(false);
        _dispatch(() =>
        {
            // The row is dropped locally only when the guarded call left no error; on error the
            // row and the modal both stay.
            if (!HasActionError)
            {
                _store.Downloads.Remove(row);
                RefreshDerivedState();
                ActiveModal = null;
                // In demo mode the row still leaves the local list, but no notification is shown.
                if (!IsDemoMode)
                {
                    // The title reflects what happened to the file: kept, moved to trash, or
                    // deleted permanently.
                    var title = !deleteFile ? T.NtRemovedTitle : (DeletePermanent ? T.NtRemovedDeletedTitle : T.NtRemovedTrashedTitle);
                    _notifications.ShowInfo(title, filename);
                }
            }
        });
    }

    // ---- Rename on disk (daemon-authoritative, completed only) ----

    public DownloadItemViewModel? RenameTarget
    {
        get => _renameTarget;
        private set => Set(ref _renameTarget, value);
    }

    public string RenameText
    {
        get => _renameText;
        set
        {
            // The Rename button's enabled state tracks IsRenameValid, so it is re-raised whenever
            // the text changes.
            if (Set(ref _renameText, value)) Raise(nameof(IsRenameValid));
        }
    }

    public bool IsRenameValid
    {
        get
        {
            // Validation runs on the trimmed text, the same value ConfirmRenameAsync sends. It
            // rejects an empty name, either path separator, any ".." sequence (which also covers
            // ".." itself) and a drive prefix such as "C:". For example "a..b.txt" is rejected
            // while "report.txt" passes.
            var name = RenameText.Trim();
            return name.Length > 0
                   && !name.Contains('/')
                   && !name.Contains('\\')
                   && name != "."
                   && name != ".."
                   && !name.Contains("..", StringComparison.Ordinal)
                   && !(name.Length >= 2 && char.IsLetter(name[0]) && name[1] == ':');
        }
    }

    public bool IsRenameVisible => ActiveModal == "rename";

    private void BeginRename(object? parameter)
    {
        var row = Resolve(parameter);
        // Renaming works on one row only; with a multi-selection, BlockedByMultiSelect sets an
        // error and this stops.
        if (row is null || BlockedByMultiSelect()) return;
        // Only completed rows can be renamed, since the rename acts on the finished file on disk.
        if (row.Status != "completed")
        {
            ActionError = T.RenameNotAllowedMsg;
            return;
        }

        RenameTarget = row;
        // The field starts as the current filename, so the name is valid until the user edits it.
        RenameText = row.Filename;
        ActiveModal = "rename";
    }

    private async Task ConfirmRenameAsync()
    {
        var row = RenameTarget;
        // Validity is checked again here, so an invalid name is never sent to the daemon.
        if (row is null || !IsRenameValid) return;
        var newName = RenameText.Trim();
        await GuardAsync(() => _client.RenameDownloadFileAsync(row.Id, newName)).ConfigureAwait(false);
        _dispatch(() =>
        {
            if (!HasActionError)
            {
                // The row is renamed locally only after the daemon accepted the new name.
                row.ApplyRename(newName);
                RefreshDerivedState();
                ActiveModal = null;
            }
        });
    }

    // ---- Per-download speed limit (daemon-authoritative, downloading only) --

    public DownloadItemViewModel? SpeedLimitTarget
    {
        get => _speedLimitTarget;
        private set => Set(ref _speedLimitTarget, value);
    }

    /// <summary>
    /// Typed number in the chosen unit (KiB/s or MiB/s); 0 or blank clears
    /// to unlimited. Parsed against a daemon-clamped range before sending.
    /// </summary>
    public string SpeedLimitText
    {
        get => _speedLimitText;
        set
        {
            // The Set button's enabled state follows IsSpeedLimitValid, so both the text and the
            // unit re-raise it.
            if (Set(ref _speedLimitText, value)) Raise(nameof(IsSpeedLimitValid));
        }
    }

    public bool SpeedLimitUnitIsMb
    {
        get => _speedLimitUnitIsMb;
        set
        {
            if (Set(ref _speedLimitUnitIsMb, value)) Raise(nameof(IsSpeedLimitValid));
        }
    }

    public bool IsSpeedLimitVisible => ActiveModal == "speedlimit";

    public string SpeedLimitCurrentStr
    {
        get
        {
            var row = SpeedLimitTarget;
            if (row is null) return "";
            // A zero limit is shown as unlimited; any other value as a formatted rate.
            return string.Format(T.SpeedLimitCurrentFmt,
                row.SpeedLimitBytes == 0 ? T.SpeedLimitUnlimited : Formatting.Speed(row.SpeedLimitBytes));
        }
    }

    public bool IsSpeedLimitValid => TryParseSpeedLimitBytes(out _);

    private bool TryParseSpeedLimitBytes(out ulong bytesPerSec)
    {
        // Blank or exactly "0" succeed with 0, which clears the limit. Any other zero or negative
        // value, such as "0.0" or "-2", fails. Parsing uses the invariant culture, so "1.5" means
        // one and a half under any system locale.
        bytesPerSec = 0;
        var text = SpeedLimitText.Trim();
        if (text.Length == 0 || text == "0") return true; // clear
        if (!double.TryParse(text, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out var value) || value <= 0 ||
            double.IsNaN(value) || double.IsInfinity(value))
        {
            return false;
        }

        // The typed number is scaled by the unit and must land between 1 KiB/s and 10 GiB/s. For
        // example, 1.5 in MiB gives 1572864 bytes and passes, while 0.5 in KiB gives 512 bytes and
        // fails. The cast below drops any fraction of a byte.
        var unit = SpeedLimitUnitIsMb ? 1024.0 * 1024.0 : 1024.0;
        var bytes = value * unit;
        if (bytes < 1024 || bytes > 10.0 * 1024 * 1024 * 1024) return false; // daemon clamp range
        bytesPerSec = (ulong)bytes;
        return true;
    }

    private void BeginSetSpeedLimit(object? parameter)
    {
        var row = Resolve(parameter);
        if (row is null || BlockedByMultiSelect()) return;
        SpeedLimitTarget = row;
        // Pre-fills the editor from the current limit. Zero leaves the field blank in KiB. An
        // exact multiple of 1 MiB is shown in MiB, so 2097152 becomes 2. Anything else is shown as
        // whole KiB, truncated, so 1536000 becomes 1500.
        if (row.SpeedLimitBytes == 0)
        {
            SpeedLimitText = "";
            SpeedLimitUnitIsMb = false;
        }
        else if (row.SpeedLimitBytes >= 1024UL * 1024 && row.SpeedLimitBytes % (1024UL * 1024) == 0)
        {
            SpeedLimitUnitIsMb = true;
            SpeedLimitText = (row.SpeedLimitBytes / (1024UL * 1024)).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        else
        {
            SpeedLimitUnitIsMb = false;
            SpeedLimitText = (row.SpeedLimitBytes / 1024).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        // SpeedLimitCurrentStr is computed from the target and has no setter, so it is raised here
        // explicitly.
        Raise(nameof(SpeedLimitCurrentStr));
        ActiveModal = "speedlimit";
    }

    private async Task ConfirmSpeedLimitAsync()
    {
        // Daemon-authoritative: the per-download limit is only valid for a
        // downloading row (a row that finished or was removed meanwhile gets
        // the daemon's actionable rejection).
        var row = SpeedLimitTarget;
        // With no target the method returns quietly; only an unparseable number with a target set
        // shows the invalid message.
        if (row is null || !TryParseSpeedLimitBytes(out var bytes))
        {
            if (SpeedLimitTarget is not null) ActionError = T.SpeedLimitInvalidMsg;
            return;
        }

        await GuardAsync(() => _client.SetDownloadSpeedLimitAsync(row.Id, bytes)).ConfigureAwait(false);
        _dispatch(() =>
        {
            if (!HasActionError)
            {
                // The local row is updated only after the daemon accepted the limit.
                row.SpeedLimitBytes = bytes;
                ActiveModal = null;
            }
        });
    }

    private async Task ClearSpeedLimitAsync()
    {
        var row = SpeedLimitTarget;
        if (row is null) return;
        // Clearing sends 0, the same value the editor uses for unlimited, and skips validating the
        // text.
        await GuardAsync(() => _client.SetDownloadSpeedLimitAsync(row.Id, 0)).ConfigureAwait(false);
        _dispatch(() =>
        {
            if (!HasActionError)
            {
                row.SpeedLimitBytes = 0;
                ActiveModal = null;
            }
        });
    }

    private Task SetGlobalSpeedPresetAsync(object? parameter)
    {
        // The preset arrives as a string parameter. Anything that is not an unsigned integer, such
        // as "fast" or "-1", is silently ignored.
        if (parameter is not string s || !ulong.TryParse(s, out var bytes)) return Task.CompletedTask;
        return GuardAsync(() => _client.SetSpeedLimitAsync(bytes));
    }

    // ---- Multi-select + bulk queue actions (daemon-authoritative) ----
    //
    // The selection is UI-only and never enters the IPC snapshot:
    // bulk actions fan out the existing
    // per-download commands one at a time, so the daemon stays the single
    // authority — a concurrent state change or daemon refusal for one row just
    // skips that row in the tally, no new wire surface.

    public IReadOnlyList<DownloadItemViewModel> SelectedRows =>
        Downloads.Where(d => d.IsSelected).ToList();

    /// <summary>
    /// Each selection property rescans the whole Downloads list on every read, including rows that
    /// are not visible.
    /// </summary>
    public int SelectedCount => Downloads.Count(d => d.IsSelected);
    public bool HasMultiSelection => SelectedCount > 1;

    public string SelectedCountText => string.Format(T.SelectedCountFmt, SelectedCount);

    /// <summary>
    /// Click-through selection toggle for a grid row. Moves the range-anchor,
    /// like a ctrl-click in most file managers.
    /// </summary>
    private void ToggleRowSelection(object? parameter)
    {
        if (parameter is not DownloadItemViewModel row) return;
        // Toggles only this row; other selected rows keep their state.
        row.IsSelected = !row.IsSelected;
        _selectionAnchor = row;
        RaiseSelectionState();
    }

    /// <summary>
    /// All of these are computed from IsSelected flags with no change notification of their own, so
    /// each one is raised after any selection change.
    /// </summary>
    private void RaiseSelectionState()
    {
        Raise(nameof(SelectedRows));
        Raise(nameof(SelectedCount));
        Raise(nameof(HasMultiSelection));
        Raise(nameof(HasSingleSelection));
        Raise(nameof(SelectedCountText));
        Raise(nameof(CanBulkMove));
        Raise(nameof(CanBulkRetry));
        RaiseSelectedActionState();
    }

    /// <summary>
    /// Shared fan-out for bulk actions. A row that fails the eligibility test, or whose call throws
    /// a daemon error or unavailability, counts as skipped; any other exception is not caught here.
    /// The summary receives total, updated and skipped: five selected with one ineligible and one
    /// refused gives 5, 3, 2.
    /// </summary>
    private async Task BulkAsync(
        Func<DownloadItemViewModel, bool> eligible,
        Func<DownloadItemViewModel, Task> action,
        bool removeOnSuccess = false,
        bool closeModal = false,
        string? summaryFmt = null)
    {
        // Demo mode sends nothing and only shows the demo note.
        if (IsDemoMode)
        {
            ActionError = T.DemoActionNote;
            if (closeModal) _dispatch(() => ActiveModal = null);
            return;
        }

        // The selection is captured once, so selection changes made during the awaits do not
        // affect this run.
        var rows = SelectedRows;
        // With nothing selected there is no summary; the modal is only closed if asked.
        if (rows.Count == 0)
        {
            if (closeModal) ActiveModal = null;
            return;
        }

        // Fan out sequentially; each DaemonClient call uses its own short-lived
        // pipe (`SendAsync`), so this never contends with the event long-poll.
        var total = rows.Count;
        var updated = 0;
        var skipped = 0;
        // Collects the rows whose call succeeded, for the optional local removal below.
        var done = new List<DownloadItemViewModel>();
        foreach (var row in rows)
        {
            if (!eligible(row))
            {
                skipped++;
                continue;
            }

            try
            {
                await action(row).ConfigureAwait(false);
                updated++;
                done.Add(row);
            }
            catch (DaemonErrorException)
            {
                skipped++;
            }
            catch (DaemonUnavailableException)
            {
                skipped++;
            }
        }

        _dispatch(() =>
        {
            if (removeOnSuccess)
            {
                // Only rows that succeeded leave the store; skipped rows stay listed.
                foreach (var row in done) _store.Downloads.Remove(row);
            }

            RefreshDerivedState();
            RaiseSelectionState();
            if (closeModal) ActiveModal = null;
            // The tally is shown through ActionError even when every row succeeded.
            ActionError = string.Format(summaryFmt ?? T.BulkSummaryFmt, total, updated, skipped);
        });
    }

    /// <summary>
    /// Eligibility checks the status string. Pause needs downloading, resume needs paused, cancel
    /// accepts downloading, queued or paused, and remove accepts anything that is not downloading,
    /// matching the single-row remove check.
    /// </summary>
    private static bool CanBulkPause(DownloadItemViewModel r) => r.Status == "downloading";
    private static bool CanBulkResume(DownloadItemViewModel r) => r.Status == "paused";
    private static bool CanBulkCancel(DownloadItemViewModel r) =>
        r.Status is "downloading" or "queued" or "paused";
    private static bool CanBulkRemove(DownloadItemViewModel r) => r.Status != "downloading";

    /// <summary>
    /// Bulk move needs at least two selected rows, all of them completed.
    /// </summary>
    public bool CanBulkMove => SelectedCount > 1 && SelectedRows.All(r => r.Status == "completed");

    // ---- Keyboard navigation + row activation ----

    public void MoveCurrent(int delta, bool extend)
    {
        // Navigation covers visible rows only. With no current row, a positive delta starts at the
        // first row and zero or a negative delta at the last. Otherwise the index is clamped, so
        // delta -1 at index 0 stays at 0.
        var visible = Downloads.Where(d => d.IsVisible).ToList();
        if (visible.Count == 0) return;
        var current = Selected;
        var index = current is null ? -1 : visible.IndexOf(current);
        var next = index < 0
            ? (delta > 0 ? 0 : visible.Count - 1)
            : Math.Clamp(index + delta, 0, visible.Count - 1);
        var row = visible[next];
        if (extend)
        {
            // The anchor is set only if none exists yet, from the current row or else the target
            // row, before the click is handled.
            _selectionAnchor ??= Selected ?? row;
            HandleRowClick(row, false, true);
            return;
        }

        SelectRow(row);
    }

    public void SelectAllVisible()
    {
        // Adds every visible row to the selection without clearing hidden rows that were already
        // selected. The last visible row becomes both current and anchor; with no visible rows,
        // Selected becomes null.
        DownloadItemViewModel? last = null;
        foreach (var row in Downloads)
        {
            if (row.IsVisible)
            {
                row.IsSelected = true;
                last = row;
            }
        }

        Selected = last;
        _selectionAnchor = last;
        RaiseSelectionState();
    }

    public bool IsBulkRemoveConfirmVisible => ActiveModal == "bulkremoveconfirm";

    private void BeginBulkRemove()
    {
        // An empty selection opens no confirm.
        if (SelectedRows.Count == 0) return;
        ActiveModal = "bulkremoveconfirm";
    }

    public void HandleDeleteKey()
    {
        // With several rows selected, Delete opens the bulk confirm. Otherwise it starts a single
        // remove of the current row, which still refuses a downloading row.
        if (HasMultiSelection)
        {
            BeginBulkRemove();
            return;
        }

        var row = Selected;
        if (row is not null) BeginRemove(row);
    }

    public void HandleEnterKey()
    {
        // Enter opens details for a single row only and does nothing with a multi-selection.
        if (HasMultiSelection) return;
        var row = Selected;
        if (row is not null) _ = ShowDetailsAsync(row);
    }

    private static bool CanOpen(DownloadItemViewModel row) => row.HasFileOnDisk;

    /// <summary>
    /// Sets the single-only message as a side effect, so callers just return when this is true.
    /// </summary>
    private bool BlockedByMultiSelect()
    {
        if (!HasMultiSelection) return false;
        ActionError = T.SingleOnlyMsg;
        return true;
    }

    public void HandleRowDoubleClick(DownloadItemViewModel? row)
    {
        if (row is null) return;
        // Opening the file needs both the setting and a file on disk; otherwise details are shown,
        // if that command allows it.
        if (_uiSettings.DoubleClickOpensFile && CanOpen(row))
        {
            _uiLog.Log("row_double_click_open_file");
            OpenFileCommand.Execute(row);
            return;
        }

        if (ShowDetailsCommand.CanExecute(row))
        {
            _uiLog.Log("row_double_click_details");
            ShowDetailsCommand.Execute(row);
        }
    }

    public RelayCommand RedownloadCommand { get; }

    // ---- Missing-file check for completed rows (daemon-authoritative) ----

    public async Task CheckMissingFilesAsync()
    {
        // Demo mode has no daemon to ask, so missing-file state is never checked there.
        if (IsDemoMode) return;
        var ids = Downloads.Where(d => d.IsCompleted).Select(d => d.Id).ToArray();
        // The key is the comma-joined ids of the completed rows, in list order. When it matches
        // the last checked key, the cached result is reapplied without a daemon call.
        var key = string.Join(",", ids);
        if (key == _lastFileCheckKey)
        {
            ApplyMissingFiles();
            return;
        }

        // With no completed rows the cache is cleared and the key stored, so later empty passes
        // also skip the daemon.
        if (ids.Length == 0)
        {
            _lastFileCheckKey = key;
            _missingFiles.Clear();
            return;
        }

        // On a daemon error or unavailability, the key and set are left as they were, so the next
        // call asks again.
        try
        {
            var result = await _client.CheckDownloadFilesAsync(ids).ConfigureAwait(false);
            var missing = new HashSet<ulong>();
            // Only a "missing" array is read. A missing or malformed field yields an empty set,
            // and items that are not unsigned integers are skipped.
            if (result.TryGetProperty("missing", out var list) && list.ValueKind == JsonValueKind.Array)
            {
                foreach (var item in list.EnumerateArray())
                {
                    if (item.TryGetUInt64(out var id)) missing.Add(id);
                }
            }

            // Key and set are stored before dispatching, so a later pass with the same ids reuses
            // them.
            _lastFileCheckKey = key;
            _missingFiles = missing;
            _dispatch(ApplyMissingFiles);
        }
        catch (DaemonErrorException)
        {
        }
        catch (DaemonUnavailableException)
        {
        }
    }

    private async Task RetryNowAsync(object? parameter)
    {
        var row = Resolve(parameter);
        if (row is null || BlockedByMultiSelect()) return;
        // The row's CanRetry gate is checked locally first; the daemon still decides at call time.
        if (!row.CanRetry)
        {
            ActionError = T.RetryNotAllowedMsg;
            return;
        }

        await GuardAsync(() => _client.RetryDownloadNowAsync(row.Id)).ConfigureAwait(false);
    }

    // ---- Per-download retry policy (daemon-authoritative) ----

    public DownloadItemViewModel? RetryPolicyTarget
    {
        get => _retryPolicyTarget;
        private set => Set(ref _retryPolicyTarget, value);
    }

    public bool RetryPolicyEnabled
    {
        get => _retryPolicyEnabled;
        set => Set(ref _retryPolicyEnabled, value);
    }

    public long RetryPolicyMaxRetries
    {
        get => _retryPolicyMaxRetries;
        set
        {
            if (Set(ref _retryPolicyMaxRetries, value)) Raise(nameof(IsRetryPolicyValid));
        }
    }

    public long RetryPolicyRetryCount
    {
        get => _retryPolicyRetryCount;
        set => Set(ref _retryPolicyRetryCount, value);
    }

    public string RetryPolicyNextRetryStr
    {
        get => _retryPolicyNextRetryStr;
        set => Set(ref _retryPolicyNextRetryStr, value);
    }

    public bool IsRetryPolicyVisible => ActiveModal == "retrypolicy";

    /// <summary>
    /// Accepted max retries range from 0 to 10 inclusive.
    /// </summary>
    public bool IsRetryPolicyValid => RetryPolicyMaxRetries is >= 0 and <= 10;

    public string RetryPolicyHeading => RetryPolicyTarget?.Filename ?? "";

    /// <summary>
    /// The modal opens at once with the row's cached values. Then the daemon's current policy
    /// overwrites each field it returns with the expected JSON type. A failed fetch leaves the
    /// cached values showing.
    /// </summary>
    private async Task BeginRetryPolicyAsync(object? parameter)
    {
        var row = Resolve(parameter);
        if (row is null || BlockedByMultiSelect()) return;
        RetryPolicyTarget = row;
        RetryPolicyEnabled = row.AutoRetryEnabled;
        RetryPolicyMaxRetries = row.MaxRetries;
        RetryPolicyRetryCount = row.RetryCount;
        RetryPolicyNextRetryStr = row.NextRetryStr;
        Raise(nameof(RetryPolicyHeading));
        ActiveModal = "retrypolicy";
        if (IsDemoMode) return;

        try
        {
            var result = await _client.GetDownloadRetryPolicyAsync(row.Id).ConfigureAwait(false);
            _dispatch(() =>
            {
                // A late answer for a row whose dialog was since replaced is dropped.
                if (!ReferenceEquals(RetryPolicyTarget, row)) return;

                if (result.TryGetProperty("auto_retry_enabled", out var enabled)
                    && enabled.ValueKind is JsonValueKind.True or JsonValueKind.False)
                {
                    RetryPolicyEnabled = enabled.GetBoolean();
                }

                if (result.TryGetProperty("max_retries", out var maxRetries) && maxRetries.ValueKind == JsonValueKind.Number)
                {
                    RetryPolicyMaxRetries = maxRetries.GetInt64();
                }

                if (result.TryGetProperty("retry_count", out var retryCount) && retryCount.ValueKind == JsonValueKind.Number)
                {
                    RetryPolicyRetryCount = retryCount.GetInt64();
                }

                // next_retry_at is shown as a localized date when it is numeric; otherwise a dash
                // replaces the cached string.
                RetryPolicyNextRetryStr = result.TryGetProperty("next_retry_at", out var nextRetry) && nextRetry.ValueKind == JsonValueKind.Number
                    ? LocalizedDate.Format(nextRetry.GetInt64())
                    : "—";
            });
        }
        catch (DaemonUnavailableException)
        {
        }
        catch (DaemonErrorException)
        {
        }
    }

    private async Task ConfirmRetryPolicyAsync()
    {
        var row = RetryPolicyTarget;
        if (row is null) return;
        // An out-of-range count is reported and nothing is sent.
        if (!IsRetryPolicyValid)
        {
            ActionError = T.RetryDefaultsInvalidMsg;
            return;
        }

        // On success the row keeps the edited values locally, so the list shows them without
        // another fetch.
        await GuardAsync(() => _client.SetDownloadRetryPolicyAsync(row.Id, RetryPolicyEnabled, RetryPolicyMaxRetries)).ConfigureAwait(false);
        _dispatch(() =>
        {
            if (!HasActionError)
            {
                row.AutoRetryEnabled = RetryPolicyEnabled;
                row.MaxRetries = RetryPolicyMaxRetries;
                ActiveModal = null;
            }
        });
    }

    private async Task DisableRetryPolicyAsync()
    {
        var row = RetryPolicyTarget;
        if (row is null) return;
        // Disabling sends null for max retries and only clears AutoRetryEnabled locally, leaving
        // MaxRetries as it was.
        await GuardAsync(() => _client.SetDownloadRetryPolicyAsync(row.Id, false, null)).ConfigureAwait(false);
        _dispatch(() =>
        {
            if (!HasActionError)
            {
                row.AutoRetryEnabled = false;
                ActiveModal = null;
            }
        });
    }

    // ---- Bulk retry (each eligible row via the proven per-download path) ----

    public bool CanBulkRetry => SelectedCount > 1 && SelectedRows.Any(r => r.CanRetry);

    /// <summary>
    /// Bulk retry reuses BulkAsync with CanRetry as the eligibility test; rows stay in the list and
    /// the retry-specific summary format is used.
    /// </summary>
    private Task BulkRetryAsync()
    {
        return BulkAsync(r => r.CanRetry, r => _client.RetryDownloadNowAsync(r.Id), false, false, T.BulkRetrySummaryFmt);
    }

    // ---- Reveal / locate (daemon-authoritative, no PDM-UI path assembly) ----

    private async Task RevealFileAsync(object? parameter)
    {
        var row = Resolve(parameter);
        // Revealing works on one row only; the daemon resolves the file location from the id.
        if (row is null || BlockedByMultiSelect()) return;
        ForegroundGrant.AllowNextWindowToComeForward();
        await GuardAsync(() => _client.RevealDownloadFileAsync(row.Id)).ConfigureAwait(false);
    }

    // ---- Move (completed rows are only relocatable; daemon re-checks)
    // Destination list is the daemon's allowed folders
    // (DaemonClient.ListAllowedFoldersAsync), and no PDM-UI path validation or listing scan.

    public DownloadItemViewModel? MoveTarget
    {
        get => _moveTarget;
        private set => Set(ref _moveTarget, value);
    }

    /// <summary>
    /// Filled with the destination folders offered for a move; the chosen entry is held in
    /// SelectedMoveFolder.
    /// </summary>
    public ObservableCollection<AllowedFolderDto> MoveFolders { get; } = new();

    public AllowedFolderDto? SelectedMoveFolder
    {
        get => _selectedMoveFolder;
        set => Set(ref _selectedMoveFolder, value);
    }

    public bool IsMoveVisible => ActiveModal == "move";

    /// <summary>
    /// True while the move modal services the multi-select context (one
    /// destination moved to for every selected completed row). False for the
    /// existing single-row context menu path.
    /// </summary>
    public bool MoveIsBulk
    {
        get => _moveIsBulk;
        private set => Set(ref _moveIsBulk, value);
    }

    /// <summary>
    /// In bulk mode the heading is the selected-count text; otherwise it is the target's filename,
    /// or blank when there is no target.
    /// </summary>
    public string MoveHeading => MoveIsBulk ? SelectedCountText : MoveTarget?.Filename ?? "";
}
