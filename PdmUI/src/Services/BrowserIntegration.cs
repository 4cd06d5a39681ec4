/*
 * Browser side of the integration: which browsers are installed (BrowserLauncher.ResolveBrowser,
 * DetectedBrowsers), opening a page in a chosen browser, and the read-only check of the native
 * messaging host that connects the extension to PDM. BrowserIntegrationChecker gathers signals
 * (HKCU/HKLM registration per browser, manifest validity, the host program beside the app, a framed
 * ping of the host, the daemon's ping) and maps them to one health verdict and the fix to offer.
 * Registration lives in the Windows registry, so on other OSes every browser row says
 * "windows_only", and the verdict names what is missing with no fix to offer.
 */
using System.Diagnostics;
using System.Text;
using System.Text.Json;
using Avalonia.Media;
using Microsoft.Win32;

namespace Pdm.UI.Services;

public enum TargetBrowser { Chrome, Edge, Firefox }

/// <summary>Which supported browsers are installed.</summary>
public sealed record DetectedBrowsers(bool Chrome, bool Edge, bool Firefox)
{
    public bool Any => Chrome || Edge || Firefox;

    /// <summary>A browser counts as installed when its executable resolves.</summary>
    public static DetectedBrowsers Detect() => new(
        BrowserLauncher.ResolveBrowser(TargetBrowser.Chrome) is not null,
        BrowserLauncher.ResolveBrowser(TargetBrowser.Edge) is not null,
        BrowserLauncher.ResolveBrowser(TargetBrowser.Firefox) is not null);
}

/// <summary>Opens a page in a named browser.</summary>
public interface IBrowserLauncher
{
    /// <summary>Returns the browser used, or null when the OS default opener took the page.</summary>
    TargetBrowser? Open(string url, TargetBrowser browser);
}

/// <summary>A browser's icon for the wizard (BrowserIcons extracts the real one).</summary>
public interface IBrowserIconProvider
{
    IImage? For(TargetBrowser browser);
}

/// <summary>Finds installed browsers and starts them.</summary>
public sealed class BrowserLauncher : IBrowserLauncher
{
    /// <summary>
    /// The browser's executable: on Windows from its App Paths registration, else the usual
    /// install folders; elsewhere the first of its usual command names found on PATH. Null when
    /// not installed.
    /// </summary>
    public static string? ResolveBrowser(TargetBrowser browser)
    {
        if (OperatingSystem.IsWindows())
        {
            var (exe, folder) = browser switch
            {
                TargetBrowser.Chrome => ("chrome.exe", @"Google\Chrome\Application"),
                TargetBrowser.Edge => ("msedge.exe", @"Microsoft\Edge\Application"),
                _ => ("firefox.exe", "Mozilla Firefox"),
            };
            foreach (var hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using var key = hive.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\" + exe);
                if (key?.GetValue("") is string path && File.Exists(path.Trim('"'))) return path.Trim('"');
            }
            return new[] { Environment.SpecialFolder.ProgramFiles, Environment.SpecialFolder.ProgramFilesX86, Environment.SpecialFolder.LocalApplicationData }
                .Select(f => Path.Combine(Environment.GetFolderPath(f), folder, exe))
                .FirstOrDefault(File.Exists);
        }
        var names = browser switch
        {
            TargetBrowser.Chrome => new[] { "google-chrome", "google-chrome-stable", "chromium", "chromium-browser" },
            TargetBrowser.Edge => new[] { "microsoft-edge", "microsoft-edge-stable" },
            _ => new[] { "firefox" },
        };
        var dirs = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries);
        return names.SelectMany(n => dirs.Select(d => Path.Combine(d, n))).FirstOrDefault(File.Exists);
    }

    /// <summary>Starts the named browser with the page; when it is missing or fails to start, the
    /// OS default opener (shell execute, open, xdg-open) shows the page instead.</summary>
    public TargetBrowser? Open(string url, TargetBrowser browser)
    {
        if (ResolveBrowser(browser) is { } exe && TryStart(new ProcessStartInfo(exe) { ArgumentList = { url }, UseShellExecute = false }))
            return browser;
        TryStart(OperatingSystem.IsWindows() ? new ProcessStartInfo(url) { UseShellExecute = true }
            : new ProcessStartInfo(OperatingSystem.IsMacOS() ? "open" : "xdg-open") { ArgumentList = { url }, UseShellExecute = false });
        return null;
    }

    private static bool TryStart(ProcessStartInfo info)
    {
        try { using var _ = Process.Start(info); return true; }
        catch (Exception ex) when (ex is System.ComponentModel.Win32Exception or InvalidOperationException or IOException) { return false; }
    }
}

/// <summary>The first-run wizard's and the startup check's short verdict.</summary>
public enum RegistrationInspection { Connected, RepairNeeded, PolicyBlocked }

public enum BrowserIntegrationHealth { Healthy, DaemonIssue, RegistrationMissing, HkcuBlocked, Forbidden, HostExited, FramingCommunication, ProtocolDaemon }

public enum RecommendedFix { None, RegisterForUser, RegisterMachineWide, StartDaemon, Repair }

/// <summary>One browser's registration. Detail: "ok", "host_missing", "not_registered",
/// "windows_only" or "manifest_problem:&lt;reason&gt;".</summary>
public sealed record BrowserRegistrationStatus(string Browser, bool HkcuPresent, bool HklmPresent, bool ManifestValid, bool ExeExists, string Detail);

/// <summary>What the check observed; a fresh instance is filled by CheckAsync.</summary>
public sealed class BrowserIntegrationSignals
{
    public bool HkcuPresent { get; set; }
    public bool HklmPresent { get; set; }
    public bool ManifestValid { get; set; }
    public bool ExeExists { get; set; }
    public bool SelfTestPassed { get; set; }
    public bool DaemonConnected { get; set; }
}

/// <summary>The verdict: the health, the fix to offer and what the fix involves.</summary>
public sealed record BrowserIntegrationResult(BrowserIntegrationHealth Health, RecommendedFix Fix, bool RequiresAdmin, bool RestartBrowser);

/// <summary>One check's rows, verdict, signals and the extension id found in the manifest.</summary>
public sealed record BrowserIntegrationReport(
    IReadOnlyList<BrowserRegistrationStatus> Browsers, BrowserIntegrationResult Result, BrowserIntegrationSignals Signals, string? ExtensionId);

/// <summary>The read-only browser integration check; it never changes anything.</summary>
public sealed class BrowserIntegrationChecker(Func<Task<bool>> daemonPing, string? baseDir = null)
{
    /// <summary>The store extension's id used until the user enters another (32 letters a-p).</summary>
    public const string DefaultExtensionId = "pdmnhbgjkeolaicfmdpbaeoglnkcjhpm";

    private enum HostReply { Passed, Exited, Framing, Refused }

    private readonly string _baseDir = baseDir ?? AppContext.BaseDirectory;

    /// <summary>Gathers every signal into <paramref name="signals"/> and diagnoses them.</summary>
    public async Task<BrowserIntegrationReport> CheckAsync(BrowserIntegrationSignals signals)
    {
        var rows = NativeHost.Inspect(_baseDir);
        signals.HkcuPresent = rows.Any(r => r.HkcuPresent);
        signals.HklmPresent = rows.Any(r => r.HklmPresent);
        var registered = rows.Where(r => r.HkcuPresent || r.HklmPresent).ToList();
        signals.ManifestValid = registered.Count > 0 && registered.All(r => r.ManifestValid);
        var exe = NativeHost.ResolveExe(_baseDir);
        signals.ExeExists = exe is not null;
        var extensionId = NativeHost.RegisteredExtensionId();
        // The host is pinged only when registered, as the browser would start it.
        var reply = exe is not null && registered.Count > 0
            ? await PingHostAsync(exe, extensionId ?? DefaultExtensionId).ConfigureAwait(false) : (HostReply?)null;
        signals.SelfTestPassed = reply == HostReply.Passed;
        signals.DaemonConnected = await daemonPing().ConfigureAwait(false);
        var (userLevelOff, blocklisted) = NativeHost.Policy();
        return new BrowserIntegrationReport(rows, Diagnose(signals, reply, userLevelOff, blocklisted), signals, extensionId);
    }

    /// <summary>The first failing signal, in the order the browser meets them, decides the verdict.</summary>
    private static BrowserIntegrationResult Diagnose(BrowserIntegrationSignals s, HostReply? reply, bool userLevelOff, bool blocklisted)
    {
        var (health, fix) = (s, reply) switch
        {
            _ when !s.HkcuPresent && !s.HklmPresent => (BrowserIntegrationHealth.RegistrationMissing, RecommendedFix.RegisterForUser),
            _ when blocklisted => (BrowserIntegrationHealth.HkcuBlocked, RecommendedFix.None),
            _ when userLevelOff && !s.HklmPresent => (BrowserIntegrationHealth.HkcuBlocked, RecommendedFix.RegisterMachineWide),
            _ when !s.ManifestValid || !s.ExeExists => (BrowserIntegrationHealth.RegistrationMissing, RecommendedFix.RegisterForUser),
            (_, HostReply.Exited) => (BrowserIntegrationHealth.HostExited, RecommendedFix.Repair),
            (_, HostReply.Framing) => (BrowserIntegrationHealth.FramingCommunication, RecommendedFix.Repair),
            (_, HostReply.Refused) => (BrowserIntegrationHealth.ProtocolDaemon, RecommendedFix.None),
            _ when !s.DaemonConnected => (BrowserIntegrationHealth.DaemonIssue, RecommendedFix.StartDaemon),
            _ => (BrowserIntegrationHealth.Healthy, RecommendedFix.None),
        };
        // Without a registry there is nothing to register; the verdict still says what is missing.
        if (!OperatingSystem.IsWindows() && fix is RecommendedFix.RegisterForUser or RecommendedFix.RegisterMachineWide)
            fix = RecommendedFix.None;
        // A browser keeps an open host port, so a new registration takes effect after a restart.
        return new(health, fix, fix == RecommendedFix.RegisterMachineWide,
            fix is RecommendedFix.RegisterForUser or RecommendedFix.RegisterMachineWide or RecommendedFix.Repair);
    }

    /// <summary>The startup and wizard verdict from the registry alone (no processes started).</summary>
    public static RegistrationInspection InspectRegistration()
    {
        var rows = NativeHost.Inspect(AppContext.BaseDirectory);
        var (userLevelOff, blocklisted) = NativeHost.Policy();
        if (blocklisted || (userLevelOff && rows.Any(r => r.HkcuPresent) && !rows.Any(r => r.HklmPresent)))
            return RegistrationInspection.PolicyBlocked;
        var registered = rows.Where(r => r.HkcuPresent || r.HklmPresent).ToList();
        return registered.Count > 0 && registered.All(r => r.Detail == "ok")
            ? RegistrationInspection.Connected : RegistrationInspection.RepairNeeded;
    }

    /// <summary>True when the native host program is installed beside the app.</summary>
    public static bool HostExists() => NativeHost.ResolveExe(AppContext.BaseDirectory) is not null;

    /// <summary>
    /// Starts the host the way a browser does (origin as argument) and sends one framed ping: a
    /// 4-byte native-order length and UTF-8 JSON {"type":"ping"}. A framed JSON answer passes, one
    /// with "ok": false means the host could not agree with the daemon; an early end of output means
    /// the host exited, anything else (no answer in 3 s, bad length, not JSON) is a framing failure.
    /// </summary>
    private static async Task<HostReply> PingHostAsync(string exe, string extensionId)
    {
        Process? host = null;
        try
        {
            host = Process.Start(new ProcessStartInfo(exe, $"chrome-extension://{extensionId}/")
            { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, CreateNoWindow = true });
            if (host is null) return HostReply.Exited;
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(3));
            var body = Encoding.UTF8.GetBytes("{\"type\":\"ping\"}");
            var input = host.StandardInput.BaseStream;
            await input.WriteAsync(BitConverter.GetBytes(body.Length), timeout.Token).ConfigureAwait(false);
            await input.WriteAsync(body, timeout.Token).ConfigureAwait(false);
            await input.FlushAsync(timeout.Token).ConfigureAwait(false);
            var output = host.StandardOutput.BaseStream;
            var length = new byte[4];
            await output.ReadExactlyAsync(length, timeout.Token).ConfigureAwait(false);
            var size = BitConverter.ToInt32(length);
            if (size is <= 0 or > 1 << 20) return HostReply.Framing;
            var reply = new byte[size];
            await output.ReadExactlyAsync(reply, timeout.Token).ConfigureAwait(false);
            using var doc = JsonDocument.Parse(reply);
            return doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("ok", out var ok)
                   && ok.ValueKind == JsonValueKind.False ? HostReply.Refused : HostReply.Passed;
        }
        catch (Exception ex) when (ex is EndOfStreamException or IOException or System.ComponentModel.Win32Exception)
        {
            return HostReply.Exited;
        }
        catch (Exception ex) when (ex is OperationCanceledException or JsonException)
        {
            return HostReply.Framing;
        }
        finally
        {
            try { if (host is { HasExited: false }) host.Kill(); } catch (InvalidOperationException) { /* already gone */ }
            host?.Dispose();
        }
    }
}
