using System;
using System.Diagnostics;
using System.IO;
using Avalonia;
using Microsoft.Win32;

namespace Pdm.Setup;

internal static class Program
{
    /// <summary>
    /// Required by the UI platform for the desktop window thread.
    /// </summary>
    [STAThread]
    public static int Main(string[] args)
    {
        Cli.Args = args;
        // Checked before --run-engine, so it wins when both are given.
        if (Cli.Has("/VERYSILENT"))
        {
            // The automated upgrade path: installs into the given folder, else the existing
            // install's folder, else the default one, and then relaunches the app.
            var dir = Cli.ValueOf("--dir")
                ?? (OperatingSystem.IsWindows() ? InstalledLocation() : null)
                ?? SetupViewModel.DefaultInstallPath();
            // Shortcuts, startup and the extension page are always off here and no progress is
            // reported. The blocking wait is fine because no UI has started.
            var result = EngineRunner.InstallAsync(dir, desktop: false, startup: false, extension: false, null).GetAwaiter().GetResult();
            if (result == EngineResult.Success && !Cli.Has("--no-launch"))
                TryLaunchInstalledUi(dir);
            // Exit codes are 0 for success, 90 when the engine is missing and 1 otherwise.
            return result switch
            {
                EngineResult.Success => 0,
                EngineResult.EngineMissing => 90,
                _ => 1,
            };
        }
        // Shortcuts default on unless --no-desktop or --no-startup is given. This path does no
        // registry lookup, no relaunch and opens no extension page.
        if (Cli.Has("--run-engine"))
        {
            var dir = Cli.ValueOf("--dir") ?? SetupViewModel.DefaultInstallPath();
            var result = EngineRunner.InstallAsync(
                dir, desktop: !Cli.Has("--no-desktop"), startup: !Cli.Has("--no-startup"), extension: false, null).GetAwaiter().GetResult();
            return result switch
            {
                EngineResult.Success => 0,
                EngineResult.EngineMissing => 90,
                _ => 1,
            };
        }
        return BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
    }

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>().UsePlatformDetect();

    /// <summary>The install dir of an existing install, from the Inno uninstall registry entry.</summary>
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    internal static string? InstalledLocation()
    {
        try
        {
            using var k = Registry.CurrentUser.OpenSubKey(
                @"Software\Microsoft\Windows\CurrentVersion\Uninstall\{D4A7C0E1-52B8-4F3A-9E67-1B2C3D4E5F60}_is1");
            var loc = k?.GetValue("InstallLocation") as string;
            // An empty value or a folder that no longer exists counts as no install.
            loc = loc?.TrimEnd('\\');
            return string.IsNullOrWhiteSpace(loc) || !Directory.Exists(loc) ? null : loc;
        }
        catch { return null; }
    }

    /// <summary>Relaunches the freshly installed app.</summary>
    internal static void TryLaunchInstalledUi(string installDir)
    {
        try
        {
            var exe = Path.Combine(installDir, "ui", "pdm-ui.exe");
            if (File.Exists(exe))
                Process.Start(new ProcessStartInfo(exe) { UseShellExecute = true });
        }
        catch { /* best effort — the user can still open it from the installed folder */ }
    }
}

/// <summary>Tiny argv accessor — kept here so the launch branches stay readable.</summary>
internal static class Cli
{
    public static string[] Args = Array.Empty<string>();

    public static bool Has(string flag)
    {
        // Flags match ignoring case.
        foreach (var a in Args)
            if (string.Equals(a, flag, StringComparison.OrdinalIgnoreCase)) return true;
        return false;
    }

    public static string? ValueOf(string flag)
    {
        // Stops one short of the end, so a flag given last has no value and yields null. The first
        // occurrence wins.
        for (int i = 0; i < Args.Length - 1; i++)
            if (string.Equals(Args[i], flag, StringComparison.OrdinalIgnoreCase)) return Args[i + 1];
        return null;
    }
}
