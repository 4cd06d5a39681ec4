/*
 * The first-run wizard window over FirstRunViewModel: four steps, the language cycle, the store
 * buttons, and the verify rows with their verdict and repair. App opens it on first launch and
 * from Settings.
 */
using Avalonia.Controls;

namespace Pdm.UI;

public partial class FirstRunWindow : Window
{
    public FirstRunWindow() => InitializeComponent();
}
