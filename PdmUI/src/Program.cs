/*
 * Starts the main window program. Reads the command line: --first-run opens the setup wizard,
 * --lang fa|en|ar picks the UI language (the installer passes both), and --demo runs with sample
 * rows and no download service.
 */
using Avalonia;

namespace Pdm.UI;

internal static class Program
{
    /// <summary>What the command line asked for; App reads it at start.</summary>
    internal sealed record StartOptions(bool FirstRun, string? Lang, bool Demo)
    {
        public static StartOptions Parse(string[] args)
        {
            var lang = Array.IndexOf(args, "--lang") is var i and >= 0 && i + 1 < args.Length ? args[i + 1] : null;
            return new(args.Contains("--first-run"), lang, args.Contains("--demo"));
        }
    }

    internal static StartOptions Options { get; private set; } = new(false, null, false);

    [STAThread]
    public static int Main(string[] args)
    {
        Options = StartOptions.Parse(args);
        return BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
    }

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>().UsePlatformDetect();
}
