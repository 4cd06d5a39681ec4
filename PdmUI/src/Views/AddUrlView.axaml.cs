/*
 * The add-download form (address, queue-only choice, start or queue). The main window shows it in
 * the add-URL modal card and as the standalone panel in place of the list; both bind to
 * MainWindowViewModel.
 */
using Avalonia.Controls;

namespace Pdm.UI.Views;

public partial class AddUrlView : UserControl
{
    public AddUrlView() => InitializeComponent();
}
