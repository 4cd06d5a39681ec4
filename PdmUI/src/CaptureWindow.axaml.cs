/*
 * The browser-capture confirm dialog. Its DataContext is a CaptureConfirmViewModel that App
 * creates and refills with the newest capture; the window closes when the view model raises
 * CloseRequested.
 */
using Avalonia.Controls;

namespace Pdm.UI;

public partial class CaptureWindow : Window
{
    public CaptureWindow() => InitializeComponent();
}
