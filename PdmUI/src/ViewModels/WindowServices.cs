/*
 * What the view models ask of the window without referencing Avalonia's window types: pick a
 * folder, save a file, and show, hide, minimize or close the app. MainWindow implements all three.
 */
namespace Pdm.UI.ViewModels;

public interface IFolderPicker
{
    /// <summary>The chosen folder's local path, or null when cancelled.</summary>
    Task<string?> PickFolderAsync();
}

public interface IFileSaver
{
    /// <summary>Asks where to save and writes the bytes; the saved path, or null when cancelled.</summary>
    Task<string?> SaveAsync(string suggestedName, byte[] content);
}

public interface IWindowController
{
    void ShowAndFocus();
    void HideToTray();
    void CopyToClipboard(string text);
    void Minimize();
    void ExitUi();
}
