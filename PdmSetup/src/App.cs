using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Themes.Fluent;

namespace Pdm.Setup;

/* The installer's Avalonia application: Fluent theme, the setup window as main window. */
public sealed class App : Application
{
    /// <summary>Loads the Fluent theme in its dark variant, which the palette is drawn for.</summary>
    public override void Initialize()
    {
        Styles.Add(new FluentTheme());
        RequestedThemeVariant = Avalonia.Styling.ThemeVariant.Dark;
    }

    /// <summary>Opens the setup window with a fresh view model.</summary>
    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            desktop.MainWindow = new SetupWindow(new SetupViewModel());
        base.OnFrameworkInitializationCompleted();
    }
}
