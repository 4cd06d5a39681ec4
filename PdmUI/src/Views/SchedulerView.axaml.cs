/*
 * The scheduler modal (one-shot tasks, the queue scheduler, concurrency, queue run/stop and the
 * queue order). The main window shows it while IsSchedulerVisible; it binds to MainWindowViewModel.
 */
using Avalonia.Controls;

namespace Pdm.UI.Views;

public partial class SchedulerView : UserControl
{
    public SchedulerView() => InitializeComponent();
}
