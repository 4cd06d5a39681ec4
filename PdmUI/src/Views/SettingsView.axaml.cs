/*
 * The settings card's body: allowed folders, browser integration, behaviour toggles, tray,
 * notifications, language and the bug report. The main window hosts it in its draggable settings
 * card; it binds to MainWindowViewModel.
 */
using Avalonia.Controls;
using Avalonia.Data.Converters;
using Pdm.UI.Models;
using Pdm.UI.ViewModels;

namespace Pdm.UI.Views;

public partial class SettingsView : UserControl
{
    public SettingsView() => InitializeComponent();

    /// <summary>Remove shows on user: rows only; XAML cannot call IsUserFolder itself.</summary>
    public static readonly FuncValueConverter<AllowedFolderDto, bool> IsUserFolder =
        new(f => f is not null && MainWindowViewModel.IsUserFolder(f));
}
