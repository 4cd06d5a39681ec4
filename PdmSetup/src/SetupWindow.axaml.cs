using Avalonia.Controls;
using Avalonia.Platform.Storage;

namespace Pdm.Setup;

/* The wizard's window: shows the view model's five steps and does what the view model cannot,
   the folder picker and closing, which waits for a running install to end. */
public partial class SetupWindow : Window
{
    /// <summary>For the XAML loader and previewer only.</summary>
    public SetupWindow() => InitializeComponent();

    /// <summary>Binds the window to <paramref name="vm"/> and answers its requests.</summary>
    public SetupWindow(SetupViewModel vm) : this()
    {
        DataContext = vm;
        vm.CloseRequested += Close;
        vm.BrowseRequested += async () =>
        {
            var picked = await StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions { Title = vm.T.OptPath });
            if (picked.Count > 0 && picked[0].TryGetLocalPath() is { } path) vm.InstallPath = path;
        };
        // Closing mid-install is held off until the engine is done, then the window closes itself.
        Closing += async (_, e) =>
        {
            var install = vm.WaitForInstallAsync();
            if (install.IsCompleted) return;
            e.Cancel = true;
            await install;
            Close();
        };
    }
}
