/*
 * The row dialogs of the main window's modal host: remove, rename, speed limit, retry policy,
 * move, bulk remove and details. Each card shows while ActiveModal names it; all logic is in
 * MainWindowViewModel, so this class only loads the XAML.
 */
using Avalonia.Controls;

namespace Pdm.UI.Views;

public partial class RowDialogsView : UserControl
{
    public RowDialogsView() => InitializeComponent();
}
