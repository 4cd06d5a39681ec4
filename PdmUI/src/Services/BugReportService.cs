/*
 * Builds the bug report the user previews and saves: named text entries (the UI's health summary,
 * its settings summary and, with a daemon, the daemon's own diagnostics), a plain-text preview that
 * shows exactly what will be shared, and the ZIP with one file per entry. A daemon that cannot be
 * reached or refuses still yields a report: its entry then says "unavailable: <reason>".
 */
using System.IO.Compression;
using System.Text;
using System.Text.Json;

namespace Pdm.UI.Services;

/// <summary>One file of the bug report.</summary>
public sealed record BugReportEntry(string Name, string Content);

/// <summary>Collects, previews and packs the bug report.</summary>
public sealed class BugReportService(DaemonClient client)
{
    private static readonly JsonSerializerOptions Indented = new() { WriteIndented = true };

    /// <summary>ui_health.txt, settings.txt and, when <paramref name="includeDaemon"/>,
    /// daemon_diagnostics.json.</summary>
    public async Task<IReadOnlyList<BugReportEntry>> BuildEntriesAsync(string uiHealth, string settings, bool includeDaemon)
    {
        var entries = new List<BugReportEntry> { new("ui_health.txt", uiHealth), new("settings.txt", settings) };
        if (includeDaemon)
        {
            string daemon;
            try
            {
                daemon = JsonSerializer.Serialize(await client.GetDiagnosticsAsync().ConfigureAwait(false), Indented);
            }
            catch (Exception ex) when (ex is DaemonErrorException or DaemonUnavailableException)
            {
                daemon = "unavailable: " + ex.Message;
            }
            entries.Add(new("daemon_diagnostics.json", daemon));
        }
        return entries;
    }

    /// <summary>Each entry as a "== name ==" header line followed by its content, blank-line separated.</summary>
    public static string BuildPreview(IEnumerable<BugReportEntry> entries) =>
        string.Join("\n\n", entries.Select(e => $"== {e.Name} ==\n{e.Content}"));

    /// <summary>A ZIP holding one UTF-8 file per entry.</summary>
    public static byte[] ToZip(IEnumerable<BugReportEntry> entries)
    {
        using var buffer = new MemoryStream();
        using (var zip = new ZipArchive(buffer, ZipArchiveMode.Create, leaveOpen: true))
        {
            foreach (var entry in entries)
            {
                using var writer = new StreamWriter(zip.CreateEntry(entry.Name).Open(), new UTF8Encoding(false));
                writer.Write(entry.Content);
            }
        }
        // The archive writes its central directory on dispose, so the bytes are read only after it.
        return buffer.ToArray();
    }

    /// <summary>The suggested file name, e.g. pdm-bug-report-20261218-101500.zip.</summary>
    public static string FileName(DateTimeOffset now) =>
        "pdm-bug-report-" + now.ToString("yyyyMMdd-HHmmss", System.Globalization.CultureInfo.InvariantCulture) + ".zip";
}
