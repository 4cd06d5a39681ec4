using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Pdm.Setup;

/// <summary>
/// The setup shell configures details (folder, shortcuts, startup), then hands the file work to
/// the installer engine. The engine is embedded in this assembly as a resource, extracted to a
/// temp file on demand and launched silently with our switches.
/// </summary>
public static class EngineRunner
{
    /// <summary>
    /// Extraction looks this name up case-sensitively, while EngineEmbedded ignores case, so keep
    /// the casing identical to the embedded resource.
    /// </summary>
    private const string ResourceName = "PDM-Setup-Core.exe";

    /// <summary>
    /// How many payload files the engine lays down — drives the progress bar from the engine's log.
    /// </summary>
    internal const int PayloadFileCount = 218;

    /// <summary>
    /// True when the engine payload is embedded in this assembly; false otherwise.
    /// </summary>
    public static bool EngineEmbedded()
    {
        foreach (var name in Assembly.GetExecutingAssembly().GetManifestResourceNames())
        {
            if (string.Equals(name, ResourceName, StringComparison.OrdinalIgnoreCase))
                return true;
        }
        return false;
    }


    /// <summary>
    /// Args handed to the embedded engine: it installs silently at the chosen folder and records
    /// the desktop/startup/extension-page choices.
    /// </summary>
    public static string BuildEngineArgs(string installDir, bool desktop, bool startup, bool extension, string logPath)
    {
        // Every task is stated either way, with a leading '!' when off. For example, desktop on,
        // startup off and extension page on gives "desktopicon,!startupicon,extensionpage".
        var tasks = (desktop ? "desktopicon" : "!desktopicon") + "," + (startup ? "startupicon" : "!startupicon")
            + "," + (extension ? "extensionpage" : "!extensionpage");
        // Paths are quoted so a folder containing spaces stays one switch.
        return $"/VERYSILENT /SUPPRESSMSGBOXES /NORESTART /DIR=\"{installDir}\" /MERGETASKS=\"{tasks}\" /LOG=\"{logPath}\"";
    }

    /// <summary>The file named by the engine's last "Dest filename" line.</summary>
    public static string? LastInstalledFile { get; private set; }

    /// <summary>
    /// Progress read from the engine's own log: each "Dest filename" line counts as one file
    /// landed, and the last one names the file the engine is on.
    /// </summary>
    private static double? LogProgress(string? logPath)
    {
        if (logPath == null || !File.Exists(logPath)) return null;
        // Any read failure yields null, and the caller then falls back to its clock.
        try
        {
            // Shared read — the engine is still writing the log while we poll it.
            using var fs = new FileStream(logPath, FileMode.Open, FileAccess.Read,
                FileShare.ReadWrite | FileShare.Delete);
            using var reader = new StreamReader(fs);
            int dest = 0;
            string? line;
            while ((line = reader.ReadLine()) != null)
            {
                if (!line.Contains("Dest filename:", StringComparison.Ordinal)) continue;
                dest++;
                int slash = line.LastIndexOfAny(new[] { '\\', '/' });
                // A line ending in a separator leaves the previous label in place.
                if (slash >= 0 && slash < line.Length - 1) LastInstalledFile = line[(slash + 1)..].Trim();
            }
            // Capped at 0.97 so only the process exit fills the bar. 109 of 218 lines gives 0.5,
            // and 218 or more gives 0.97.
            return Math.Min(0.97, dest / (double)PayloadFileCount);
        }
        catch { return null; }
    }

    /// <summary>
    /// Installs the app at <paramref name="installDir"/>, silently, via the embedded engine,
    /// reporting progress as each file lands.
    /// </summary>
    public static async Task<EngineResult> InstallAsync(
        string installDir, bool desktop, bool startup, bool extension, IProgress<double>? progress, CancellationToken ct = default)
    {
        string? enginePath = null, logPath = null;
        // Reset so a label from an earlier run never shows.
        LastInstalledFile = null;
        try
        {
            // Extracting the engine to disk happens off the calling thread.
            enginePath = await Task.Run(() => TryExtractEngine(out var p) ? p : null).ConfigureAwait(false);
            if (enginePath is null) return EngineResult.EngineMissing;

            // A random suffix gives each run its own log, so an old log cannot inflate the file
            // count.
            logPath = Path.Combine(Path.GetTempPath(),
                "pdm-setup-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".log");
            var args = BuildEngineArgs(installDir, desktop, startup, extension, logPath);
            using var proc = new Process();
            proc.StartInfo = new ProcessStartInfo(enginePath, args)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
            };
            proc.Start();

            // The engine reports no numbers of its own, so both signals are blended:
            //  - a steady clock that advances toward 90% every short moment, so the bar is never
            //    frozen on a short step, and
            //  - the engine's own installed-file count, which takes over once it runs ahead.
            double shown = 0, clock = 0;
            while (!proc.HasExited)
            {
                // Cancelling only stops the polling. The process keeps running and is still
                // awaited below.
                if (ct.IsCancellationRequested) break;
                await Task.Delay(160).ConfigureAwait(false);
                // 0.02 per 160 ms tick reaches 0.90 after 45 ticks, about 7.2 seconds.
                clock = Math.Min(0.90, clock + 0.020);
                // Max keeps the bar from moving backward when the log count trails the clock.
                shown = Math.Max(shown, LogProgress(logPath) ?? clock);
                progress?.Report(shown);
            }
            await proc.WaitForExitAsync().ConfigureAwait(false);
            // Reported after exit whatever the exit code, so the bar always ends full.
            progress?.Report(1.0);
            return proc.ExitCode == 0 ? EngineResult.Success : EngineResult.Failed;
        }
        catch
        {
            return EngineResult.Failed;
        }
        finally
        {
            // Runs on every path, so the extracted engine and its log are removed after failure
            // too.
            TryDelete(enginePath);
            TryDelete(logPath);
        }
    }

    /// <summary>
    /// Pass-through for the embedded engine — runs it with the raw switches it is given.
    /// </summary>
    public static int RunEmbeddedSilently(string rawArgs)
    {
        string? path = null;
        try
        {
            // 90 matches the engine-missing exit code in Program. 91 means no process started and
            // 92 means any exception.
            if (!TryExtractEngine(out path) || path is null) return 90;
            using var proc = Process.Start(new ProcessStartInfo(path, rawArgs)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
            });
            if (proc is null) return 91;
            proc.WaitForExit();
            return proc.ExitCode;
        }
        catch
        {
            return 92;
        }
        finally
        {
            TryDelete(path);
        }
    }

    /// <summary>
    /// Copies the embedded resource into the temp folder as a runnable file, returning its path.
    /// </summary>
    private static bool TryExtractEngine(out string? path)
    {
        path = null;
        using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceName);
        if (stream is null) return false;
        // A random name keeps concurrent runs from overwriting each other's engine.
        var target = Path.Combine(Path.GetTempPath(),
            "pdm-setup-core-" + Guid.NewGuid().ToString("N").Substring(0, 10) + ".exe");
        // The file is closed before its path is returned, so launching it meets no sharing lock.
        using (var file = new FileStream(target, FileMode.Create, FileAccess.Write, FileShare.None))
            stream.CopyTo(file);
        if (!OperatingSystem.IsWindows()) File.SetUnixFileMode(target, File.GetUnixFileMode(target) | UnixFileMode.UserExecute);
        path = target;
        return true;
    }

    private static void TryDelete(string? p)
    {
        try { if (p != null && File.Exists(p)) File.Delete(p); } catch { /* leftover temp file */ }
    }
}
