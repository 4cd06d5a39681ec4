/*
 * The native messaging host's registration. Chrome, Edge and Firefox find a host through a
 * registry key (HKCU or HKLM ...\NativeMessagingHosts\com.pdm.native_host) whose default value is
 * the path of a JSON manifest naming the host program and the extensions allowed to start it.
 * NativeHost reads (rows, policies, the registered extension id) and writes that layout;
 * NativeHostRegistrar registers for the current user or machine-wide on request; and
 * NativeHostRepairService re-registers the browsers whose rows are broken. All of it is Windows
 * only: elsewhere rows say "windows_only" and every write answers "unavailable".
 */
using System.Runtime.Versioning;
using System.Text.Json;
using Microsoft.Win32;
using Pdm.UI.ViewModels;

namespace Pdm.UI.Services;

/// <summary>Registry and manifest layout of the native messaging host.</summary>
internal static class NativeHost
{
    public const string Name = "com.pdm.native_host";
    /// <summary>The Firefox build of the extension has an e-mail style id instead of an a-p one.</summary>
    public const string FirefoxExtensionId = "pdm-extension@pdm.local";

    public static string ExeName => OperatingSystem.IsWindows() ? "pdm-native-host.exe" : "pdm-native-host";

    public static readonly TargetBrowser[] Browsers = { TargetBrowser.Chrome, TargetBrowser.Edge, TargetBrowser.Firefox };

    private static string KeyOf(TargetBrowser b) => b switch
    {
        TargetBrowser.Chrome => @"Software\Google\Chrome\NativeMessagingHosts\" + Name,
        TargetBrowser.Edge => @"Software\Microsoft\Edge\NativeMessagingHosts\" + Name,
        _ => @"Software\Mozilla\NativeMessagingHosts\" + Name,
    };

    /// <summary>The host program beside the app (same search as the daemon's), or null.</summary>
    public static string? ResolveExe(string baseDir) => ApplicationLayout.ResolveCompanionExe(baseDir, ExeName, File.Exists);

    /// <summary>One row per browser.</summary>
    public static IReadOnlyList<BrowserRegistrationStatus> Inspect(string baseDir) =>
        Browsers.Select(b => OperatingSystem.IsWindows()
            ? InspectOne(b, baseDir)
            : new BrowserRegistrationStatus(b.ToString(), false, false, false, false, "windows_only")).ToList();

    [SupportedOSPlatform("windows")]
    private static BrowserRegistrationStatus InspectOne(TargetBrowser b, string baseDir)
    {
        var hkcu = ManifestPath(Registry.CurrentUser, b);
        var hklm = ManifestPath(Registry.LocalMachine, b);
        // HKCU wins over HKLM in every browser, so its manifest is the one that counts.
        if ((hkcu ?? hklm) is not { } manifest)
            return new(b.ToString(), false, false, false, ResolveExe(baseDir) is not null, "not_registered");
        var problem = ManifestProblem(manifest, b, out var exe);
        var exeExists = exe is not null && File.Exists(exe);
        var detail = problem is not null ? "manifest_problem:" + problem : exeExists ? "ok" : "host_missing";
        return new(b.ToString(), hkcu is not null, hklm is not null, problem is null, exeExists, detail);
    }

    [SupportedOSPlatform("windows")]
    private static string? ManifestPath(RegistryKey hive, TargetBrowser b)
    {
        using var key = hive.OpenSubKey(KeyOf(b));
        return key?.GetValue("") as string;
    }

    /// <summary>Why the manifest would be rejected (missing, invalid_json, wrong_name, no_path,
    /// no_extension), or null when it is usable; <paramref name="exe"/> is its host path.</summary>
    private static string? ManifestProblem(string manifest, TargetBrowser b, out string? exe)
    {
        exe = null;
        if (!File.Exists(manifest)) return "missing";
        try
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(manifest));
            var root = doc.RootElement;
            if (!root.TryGetProperty("name", out var name) || name.GetString() != Name) return "wrong_name";
            if (!root.TryGetProperty("path", out var path) || string.IsNullOrWhiteSpace(path.GetString())) return "no_path";
            // A relative host path is relative to the manifest's folder.
            exe = Path.Combine(Path.GetDirectoryName(manifest)!, path.GetString()!);
            var list = b == TargetBrowser.Firefox ? "allowed_extensions" : "allowed_origins";
            return root.TryGetProperty(list, out var allowed) && allowed.ValueKind == JsonValueKind.Array && allowed.GetArrayLength() > 0
                ? null : "no_extension";
        }
        catch (Exception ex) when (ex is JsonException or IOException or InvalidOperationException or UnauthorizedAccessException)
        {
            return "invalid_json";
        }
    }

    /// <summary>The extension id allowed by the Chrome/Edge manifest, or null.</summary>
    public static string? RegisteredExtensionId()
    {
        if (!OperatingSystem.IsWindows()) return null;
        foreach (var b in new[] { TargetBrowser.Chrome, TargetBrowser.Edge })
        {
            var manifest = ManifestPath(Registry.CurrentUser, b) ?? ManifestPath(Registry.LocalMachine, b);
            if (manifest is null || ManifestProblem(manifest, b, out _) is not null) continue;
            using var doc = JsonDocument.Parse(File.ReadAllText(manifest));
            var first = doc.RootElement.GetProperty("allowed_origins")[0];
            var origin = first.ValueKind == JsonValueKind.String ? first.GetString()! : "";
            const string prefix = "chrome-extension://";
            if (origin.StartsWith(prefix, StringComparison.Ordinal)) return origin[prefix.Length..].TrimEnd('/');
        }
        return null;
    }

    /// <summary>
    /// Chrome/Edge machine policies: NativeMessagingUserLevelHosts = 0 ignores HKCU hosts, and a
    /// NativeMessagingBlocklist holding "*" or this host blocks it unless the allowlist names it.
    /// </summary>
    public static (bool UserLevelOff, bool Blocklisted) Policy()
    {
        if (!OperatingSystem.IsWindows()) return (false, false);
        bool userLevelOff = false, blocklisted = false;
        foreach (var path in new[] { @"Software\Policies\Google\Chrome", @"Software\Policies\Microsoft\Edge" })
        {
            using var key = Registry.LocalMachine.OpenSubKey(path);
            if (key is null) continue;
            userLevelOff |= key.GetValue("NativeMessagingUserLevelHosts") is int v && v == 0;
            blocklisted |= Values(key, "NativeMessagingBlocklist").Any(x => x is "*" or Name)
                           && !Values(key, "NativeMessagingAllowlist").Contains(Name);
        }
        return (userLevelOff, blocklisted);
    }

    [SupportedOSPlatform("windows")]
    private static List<string?> Values(RegistryKey policy, string list)
    {
        using var key = policy.OpenSubKey(list);
        return key?.GetValueNames().Select(n => key.GetValue(n) as string).ToList() ?? new();
    }

    /// <summary>
    /// Writes the manifests (one for Chrome/Edge, one for Firefox) into <paramref name="folder"/>
    /// and points each browser's key under <paramref name="hive"/> at its manifest.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public static void Register(RegistryKey hive, string folder, string exe, string extensionId, IEnumerable<TargetBrowser> browsers)
    {
        Directory.CreateDirectory(folder);
        foreach (var b in browsers)
        {
            var firefox = b == TargetBrowser.Firefox;
            var manifest = Path.Combine(folder, Name + (firefox ? ".firefox.json" : ".json"));
            var allowed = firefox ? new[] { FirefoxExtensionId } : new[] { $"chrome-extension://{extensionId}/" };
            File.WriteAllText(manifest, JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["name"] = Name, ["description"] = "PDM native messaging host", ["path"] = exe, ["type"] = "stdio",
                [firefox ? "allowed_extensions" : "allowed_origins"] = allowed,
            }, new JsonSerializerOptions { WriteIndented = true }));
            using var key = hive.CreateSubKey(KeyOf(b));
            key.SetValue("", manifest);
        }
    }

    /// <summary>Per-user manifests live in the user's local app data.</summary>
    public static string UserFolder =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "pdm", "native-host");
}

/// <summary>The result of a registration request, with the message to show.</summary>
public sealed record RegistrationOutcome(bool Success, string Message);

/// <summary>Registers the native host on the user's request.</summary>
public sealed class NativeHostRegistrar(string? baseDir = null)
{
    private readonly string _baseDir = baseDir ?? AppContext.BaseDirectory;

    /// <summary>HKCU registration; needs no admin rights.</summary>
    public Task<RegistrationOutcome> RegisterForUserAsync(string extensionId)
    {
        // The messages are taken in the language current at the request, not when the work runs.
        var t = UiStrings.For(UiCulture.Current);
        return Task.Run(() => Register(t, extensionId, machineWide: false));
    }

    /// <summary>HKLM registration with manifests in the machine's app data; fails without admin rights.</summary>
    public Task<RegistrationOutcome> RegisterMachineWideAsync(string extensionId)
    {
        var t = UiStrings.For(UiCulture.Current);
        return Task.Run(() => Register(t, extensionId, machineWide: true));
    }

    private RegistrationOutcome Register(UiStrings t, string extensionId, bool machineWide)
    {
        if (!OperatingSystem.IsWindows()) return new(false, t.StBrowserRepairUnavailable);
        // Chrome and Edge ids are 32 letters a-p; anything else could never match an extension.
        if (extensionId.Length != 32 || !extensionId.All(c => c is >= 'a' and <= 'p')) return new(false, t.BiExtIdWatermark);
        if (NativeHost.ResolveExe(_baseDir) is not { } exe) return new(false, t.BiRowHostMissing);
        try
        {
            var folder = machineWide
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "pdm", "native-host")
                : NativeHost.UserFolder;
            NativeHost.Register(machineWide ? Registry.LocalMachine : Registry.CurrentUser, folder, exe, extensionId, NativeHost.Browsers);
            return new(true, t.StBrowserRepairOk);
        }
        catch (Exception ex) when (ex is UnauthorizedAccessException or IOException or System.Security.SecurityException)
        {
            return new(false, t.StBrowserRepairFail + "\n" + ex.Message);
        }
    }
}

public enum RepairOutcome { Succeeded, Failed, Unavailable }

public enum BrowserRepairState { Ready, Repaired, Unavailable }

/// <summary>A repair's outcome and a log-safe detail (states and reasons, no paths).</summary>
public sealed record NativeHostRepairResult(RepairOutcome Outcome, string Detail);

/// <summary>Re-registers the native host for the current user where a browser's row is broken.</summary>
public static class NativeHostRepairService
{
    /// <summary>
    /// Repairs every browser; Succeeded when all end Ready or Repaired. Unavailable off Windows and
    /// in the Store distribution ("store"), which ships without the native host.
    /// </summary>
    public static NativeHostRepairResult Repair(string distribution, string baseDir)
    {
        if (!OperatingSystem.IsWindows()) return new(RepairOutcome.Unavailable, "windows_only");
        if (distribution == "store") return new(RepairOutcome.Unavailable, "store_build");
        var states = RepairPerBrowser(distribution, baseDir);
        var detail = string.Join(" ", states.Select(s => $"{s.Browser.ToLowerInvariant()}={s.State}"));
        return new(states.All(s => s.State != BrowserRepairState.Unavailable) ? RepairOutcome.Succeeded : RepairOutcome.Failed, detail);
    }

    /// <summary>
    /// Per browser: Ready when its row is already "ok"; otherwise an HKCU registration with the
    /// registered (or default) extension id, then Repaired if the row reads "ok" afterwards, else
    /// Unavailable.
    /// </summary>
    public static IReadOnlyList<(string Browser, BrowserRepairState State)> RepairPerBrowser(string distribution, string baseDir)
    {
        var rows = NativeHost.Inspect(baseDir);
        if (!OperatingSystem.IsWindows() || distribution == "store" || NativeHost.ResolveExe(baseDir) is not { } exe)
            return rows.Select(r => (r.Browser, BrowserRepairState.Unavailable)).ToList();
        var id = NativeHost.RegisteredExtensionId() ?? BrowserIntegrationChecker.DefaultExtensionId;
        var result = new List<(string, BrowserRepairState)>();
        foreach (var (browser, row) in NativeHost.Browsers.Zip(rows))
        {
            if (row.Detail == "ok") { result.Add((row.Browser, BrowserRepairState.Ready)); continue; }
            try
            {
                NativeHost.Register(Registry.CurrentUser, NativeHost.UserFolder, exe, id, new[] { browser });
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException or IOException or System.Security.SecurityException)
            {
                // The re-read below reports this browser as Unavailable.
            }
            var fixedNow = NativeHost.Inspect(baseDir).First(r => r.Browser == row.Browser).Detail == "ok";
            result.Add((row.Browser, fixedNow ? BrowserRepairState.Repaired : BrowserRepairState.Unavailable));
        }
        return result;
    }
}
