/*
 * The small progress window of one download. Its DataContext is a DownloadProgressViewModel that
 * App creates; the window closes when the view model raises CloseRequested.
 */
using Avalonia.Controls;

namespace Pdm.UI;

public partial class ProgressWindow : Window
{
    public ProgressWindow() => InitializeComponent();
}
