/*
 * Supplies each browser's icon by resolving its executable path and extracting the icon from it,
 * caching the outcome per browser. Both steps are injected delegates; by default, extraction works
 * only on Windows and yields null elsewhere. A null result, whether from an unresolved path, a
 * missing icon or an exception, is cached too, so each browser is tried once per instance.
 * NullBrowserIconProvider always answers null.
 */
using Avalonia.Media;

namespace Pdm.UI.Services;

/// <summary>
/// The installed browsers' real application icons, for the onboarding per-browser registration —
/// extracted once from the resolved browser executable and cached. Resolution and extraction are
/// injectable so tests can exercise caching without Windows.
/// </summary>
public sealed class BrowserIcons : IBrowserIconProvider
{
    private readonly Func<string, IImage?> _extract;
    private readonly Func<TargetBrowser, string?> _resolve;
    private readonly Dictionary<TargetBrowser, IImage?> _cache = new();

    public BrowserIcons(Func<string, IImage?>? extract = null, Func<TargetBrowser, string?>? resolve = null)
    {
        _extract = extract ?? (OperatingSystem.IsWindows()
            ? static path => WindowsShellIcon.ExtractFromFile(path)
            : static _ => null);
        _resolve = resolve ?? BrowserLauncher.ResolveBrowser;
    }

    /// <summary>The browser's icon, or null if its executable can't be resolved.</summary>
    public IImage? For(TargetBrowser browser)
    {
        // TryGetValue tells a cached null apart from a missing entry, so failed lookups aren't
        // retried.
        if (_cache.TryGetValue(browser, out var cached)) return cached;

        IImage? image = null;
        try
        {
            if (_resolve(browser) is { } path) image = _extract(path);
        }
        catch
        {
            // An icon is cosmetic — never block onboarding/diagnostics on it.
        }

        _cache[browser] = image;
        return image;
    }
}

/// <summary>An inert provider for non-default hosts and tests.</summary>
public sealed class NullBrowserIconProvider : IBrowserIconProvider
{
    public IImage? For(TargetBrowser browser) => null;
}
