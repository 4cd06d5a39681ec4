/*
 * The settings card's body: allowed folders, browser integration, behaviour toggles, tray,
 * notifications, language and the bug report. The main window hosts it in its draggable settings
 * card; it binds to MainWindowViewModel.
 */
using Avalonia.Controls;

namespace Pdm.UI.Views;

public partial class SettingsView : UserControl
{
    public SettingsView() => InitializeComponent();
}
