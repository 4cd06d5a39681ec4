/*
 * The bug report preview dialog: the report's text, Save (as a ZIP) and Cancel. The main window
 * shows it while IsBugReportVisible; it binds to MainWindowViewModel.
 */
using Avalonia.Controls;

namespace Pdm.UI.Views;

public partial class BugReportView : UserControl
{
    public BugReportView() => InitializeComponent();
}
