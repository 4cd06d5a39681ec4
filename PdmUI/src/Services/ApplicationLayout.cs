/*
 * Works out the app folder and where companion executables live from the UI's base directory,
 * treating a last folder named ui (any case) as the nested layout. ResolveCompanionExe tries the
 * UI folder itself first, then the parent of a ui folder, then target/release and target/debug
 * under the base directory and its ancestors. It returns the first path the injected probe
 * accepts, or null if none does.
 */
namespace Pdm.UI.Services;

/// <summary>
/// Path decisions for locating PDM's sibling installed components. Kept as pure functions
/// with an injected existence probe so the layout logic is unit-testable.
/// </summary>
public static class ApplicationLayout
{
    /// <summary>The PDM application folder, given the UI's own base directory.
    /// The nested layout puts the UI in &lt;app&gt;/ui/; the flat layout puts it in &lt;app&gt;/.</summary>
    public static string AppRoot(string uiBaseDir)
    {
        // Trailing separators must be trimmed because GetFileName of a path ending in a separator
        // is empty; for example, /opt/pdm/ui/ becomes /opt/pdm/ui, whose name is ui, giving
        // /opt/pdm.
        var trimmed = uiBaseDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        if (string.Equals(Path.GetFileName(trimmed), "ui", StringComparison.OrdinalIgnoreCase))
        {
            // Falls back to the untrimmed input when the ui folder has no parent.
            return Directory.GetParent(trimmed)?.FullName ?? uiBaseDir;
        }
        return uiBaseDir;
    }

    /// <summary>
    /// A sibling PDM executable, or (developer convenience) one built in the workspace target dir.
    /// The installed layout is next to the UI; walking up from the UI base (build output) also
    /// finds the just-built target/{release,debug} binaries during development.
    /// </summary>
    public static string? ResolveCompanionExe(string uiBaseDir, string exeName, Func<string, bool> exists)
    {
        var adjacent = Path.Combine(uiBaseDir, exeName);
        if (exists(adjacent)) return adjacent;

        var trimmed = uiBaseDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        if (string.Equals(Path.GetFileName(trimmed), "ui", StringComparison.OrdinalIgnoreCase))
        {
            var appRoot = Directory.GetParent(trimmed)?.FullName;
            if (appRoot is not null)
            {
                var nested = Path.Combine(appRoot, exeName);
                if (exists(nested)) return nested;
            }
        }

        var dir = new DirectoryInfo(uiBaseDir);
        // Checks eight levels, counting the base itself, and stops early at the filesystem root.
        // At each level release is tried before debug, so a nearer debug build wins over a farther
        // release build.
        for (var i = 0; i < 8 && dir is not null; i++, dir = dir.Parent)
        {
            foreach (var profile in new[] { "release", "debug" })
            {
                var candidate = Path.Combine(dir.FullName, "target", profile, exeName);
                if (exists(candidate)) return candidate;
            }
        }

        return null;
    }
}
