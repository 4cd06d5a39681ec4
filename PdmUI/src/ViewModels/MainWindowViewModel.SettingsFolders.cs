/*
 * Keeps the Settings list of allowed folders in step with the daemon. LoadSettingsFoldersAsync
 * replaces SettingsFolders with the daemon's full list, or with three demo entries. Add and Remove
 * each change the daemon's list first and then call that reload. Each action clears
 * FolderActionMsg at the start. Daemon failures land in that message, not in the queue's
 * ActionError, and HasFolderActionMsg is raised together with it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Threading;
using Pdm.UI.Models;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

public partial class MainWindowViewModel
{
    // === Settings → Default output folder ===
    //
    // The "Add / Remove" buttons back the Settings → Default output folder
    // section. Add opens a folder picker; Remove drops a `user:<id>` entry.

    /// <summary>Allowlist rows shown in the Settings folder section. Includes
    /// every entry — the user can only Remove <c>user:&lt;id&gt;</c> rows; the
    /// other rows are displayed but not removable.</summary>
    public ObservableCollection<AllowedFolderDto> SettingsFolders { get; } = new();

    /// <summary>
    /// The setter raises HasFolderActionMsg only when Set reports a change, so that flag always
    /// matches this value.
    /// </summary>
    private string? _folderActionMsg;
    /// <summary>Folder-add/remove error line; empty when none.</summary>
    public string? FolderActionMsg
    {
        get => _folderActionMsg;
        private set { if (Set(ref _folderActionMsg, value)) Raise(nameof(HasFolderActionMsg)); }
    }
    public bool HasFolderActionMsg => !string.IsNullOrEmpty(FolderActionMsg);

    /// <summary>True when the row is removable from the Settings list — i.e. a
    /// <c>user:&lt;id&gt;</c> entry. Rows such as <c>default</c>/<c>documents</c>
    /// are not removable.</summary>
    public static bool IsUserFolder(AllowedFolderDto folder) => folder.Id.StartsWith("user:", StringComparison.Ordinal);

    /// <summary>Reload the Settings folder list from the daemon, unfiltered.
    /// On demo mode the demo list is used. A daemon failure leaves the list
    /// as-is.</summary>
    private async Task LoadSettingsFoldersAsync()
    {
        // Demo mode shows three fixed rows, and only the "user:1" row passes IsUserFolder.
        if (IsDemoMode)
        {
            _dispatch(() =>
            {
                SettingsFolders.Clear();
                SettingsFolders.Add(new AllowedFolderDto("default", "Downloads (default)"));
                SettingsFolders.Add(new AllowedFolderDto("documents", "Documents"));
                SettingsFolders.Add(new AllowedFolderDto("user:1", "Projects"));
            });
            return;
        }
        try
        {
            var folders = await _client.ListAllowedFoldersAsync().ConfigureAwait(false);
            // The clear and the refill run in one dispatched action, so the list is replaced as a
            // whole. A failed fetch never reaches this point, so the old rows stay.
            _dispatch(() =>
            {
                SettingsFolders.Clear();
                foreach (var f in folders) SettingsFolders.Add(f);
            });
        }
        catch (DaemonUnavailableException) { /* keep current list */ }
        catch (DaemonErrorException) { /* keep current list */ }
    }

    /// <summary>Settings → Add: open the folder picker, register the chosen
    /// directory with the daemon, then refresh the list. A picker cancel is a
    /// silent no-op; a daemon refusal lands in <see cref="FolderActionMsg"/>.</summary>
    private async Task AddFolderAsync()
    {
        // Clearing first means an error from an earlier attempt does not linger after a new one.
        FolderActionMsg = null;
        if (IsDemoMode) { FolderActionMsg = T.DemoActionNote; return; }
        // Without a folder picker, Add does nothing and sets no message.
        if (_folderPicker is null) return;
        var chosen = await _folderPicker.PickFolderAsync().ConfigureAwait(false);
        // A null or blank result counts as a cancel and returns without any daemon call.
        if (string.IsNullOrWhiteSpace(chosen)) return;
        try
        {
            // If AddAllowedFolderAsync throws, the reload below is skipped and only the message
            // changes.
            await _client.AddAllowedFolderAsync(chosen).ConfigureAwait(false);
            await LoadSettingsFoldersAsync().ConfigureAwait(false);
        }
        catch (DaemonErrorException ex) { _dispatch(() => FolderActionMsg = ex.Message); }
        catch (DaemonUnavailableException ex) { _dispatch(() => FolderActionMsg = ex.Message); }
    }

    /// <summary>Settings → Remove: drop a <c>user:&lt;id&gt;</c> row from the
    /// daemon's allowlist, then refresh the list. Other rows are not
    /// removable.</summary>
    private async Task RemoveFolderAsync(object? parameter)
    {
        // Rows whose Id does not start with "user:" are ignored even if the command fires for
        // them, and the current message is then left alone.
        if (parameter is not AllowedFolderDto folder || !IsUserFolder(folder)) return;
        FolderActionMsg = null;
        if (IsDemoMode) { FolderActionMsg = T.DemoActionNote; return; }
        // GuardFolderAsync catches the two daemon exceptions, so the reload below also runs after
        // a failed removal and shows the daemon's current list.
        await GuardFolderAsync(() => _client.RemoveAllowedFolderAsync(folder.Id)).ConfigureAwait(false);
        await LoadSettingsFoldersAsync().ConfigureAwait(false);
    }

    /// <summary>Folder-side guard that routes failures into <see cref="FolderActionMsg"/>
    /// instead of polluting the queue's <c>ActionError</c>. Mirrors <see cref="GuardAsync"/>.</summary>
    private async Task GuardFolderAsync(Func<Task> action)
    {
        // Only DaemonErrorException and DaemonUnavailableException become FolderActionMsg. Any
        // other exception passes to the caller.
        try
        {
            await action().ConfigureAwait(false);
        }
        catch (DaemonErrorException ex) { _dispatch(() => FolderActionMsg = ex.Message); }
        catch (DaemonUnavailableException ex) { _dispatch(() => FolderActionMsg = ex.Message); }
    }
}
