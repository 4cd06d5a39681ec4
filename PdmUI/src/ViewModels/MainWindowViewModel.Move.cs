/*
 * Moves a finished download, or a bulk selection of them, into one of the daemon's allowed
 * folders. BeginMove and BeginBulkMove record what to move in MoveTarget and MoveIsBulk, open the
 * "move" modal with an empty folder list, and then fill MoveFolders with the first entry
 * preselected. ConfirmMoveAsync reads those same fields. It either runs BulkAsync over completed
 * rows or makes one guarded move, and it closes the modal only when no ActionError is left.
 */
using System;
using System.Threading.Tasks;
using Avalonia.Threading;
using Pdm.UI.Models;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

public partial class MainWindowViewModel
{
    // === Move ===

    private async void BeginMove(object? parameter)
    {
        // Returns quietly when Resolve yields no row or BlockedByMultiSelect is true, so neither
        // the modal nor the error line changes.
        var row = Resolve(parameter); if (row is null || BlockedByMultiSelect()) return;
        // Only completed rows can be moved, so surface the reason before
        // opening the modal.
        if (row.Status != "completed")
        {
            ActionError = T.MoveNotAllowedMsg;
            return;
        }
        // MoveTarget and MoveIsBulk together pick the branch in ConfirmMoveAsync, so a single move
        // sets the row and clears the bulk flag.
        MoveTarget = row;
        MoveIsBulk = false;
        // The modal opens before the folder fetch, so it first shows the list that OpenMoveModal
        // just cleared.
        OpenMoveModal();
        await LoadMoveFoldersAsync().ConfigureAwait(false);
    }

    private async void BeginBulkMove()
    {
        if (!CanBulkMove) return;
        // Clearing MoveTarget keeps a row from an earlier single move out of the bulk path.
        MoveTarget = null;
        MoveIsBulk = true;
        OpenMoveModal();
        await LoadMoveFoldersAsync().ConfigureAwait(false);
    }

    private void OpenMoveModal()
    {
        MoveFolders.Clear();
        SelectedMoveFolder = null;
        Raise(nameof(MoveHeading));
        ActiveModal = "move";
    }

    private async Task LoadMoveFoldersAsync()
    {
        // Demo mode fills two fixed entries without calling the daemon.
        if (IsDemoMode)
        {
            MoveFolders.Add(new AllowedFolderDto("default", "Downloads (default)"));
            MoveFolders.Add(new AllowedFolderDto("documents", "Documents"));
            SelectedMoveFolder = MoveFolders[0];
            return;
        }
        try
        {
            var folders = await _client.ListAllowedFoldersAsync().ConfigureAwait(false);
            _dispatch(() =>
            {
                MoveFolders.Clear();
                foreach (var f in folders) MoveFolders.Add(f);
                // On an empty list the selection stays null, and ConfirmMoveAsync then returns
                // without moving anything.
                SelectedMoveFolder = MoveFolders.Count > 0 ? MoveFolders[0] : null;
            });
        }
        // The modal stays open with an empty list and says why, as GuardAsync would.
        catch (DaemonUnavailableException) { _dispatch(() => ActionError = T.DaemonDownTitle); }
        catch (DaemonErrorException ex) { _dispatch(() => ActionError = T.FileOpMessage(ex.Message)); }
    }

    private async Task ConfirmMoveAsync()
    {
        // The folder is read once, so the lambdas below use the selection made at confirm time.
        var folder = SelectedMoveFolder;
        if (folder is null) return;
        if (MoveIsBulk)
        {
            // Only rows whose Status is "completed" reach MoveDownloadFileAsync, and each one gets
            // the same folder id.
            await BulkAsync(r => r.Status == "completed", r =>
                _client.MoveDownloadFileAsync(r.Id, folder.Id), removeOnSuccess: false,
                closeModal: true, T.BulkMoveSummaryFmt).ConfigureAwait(false);
            return;
        }
        var row = MoveTarget;
        if (row is null) return;
        await GuardAsync(() => _client.MoveDownloadFileAsync(row.Id, folder.Id)).ConfigureAwait(false);
        _dispatch(() =>
        {
            // When HasActionError is true the modal stays open, and no notification is shown.
            if (!HasActionError)
            {
                ActiveModal = null;
                if (!IsDemoMode) _notifications.ShowInfo(T.NtMovedTitle, row.Filename);
            }
        });
    }
}
