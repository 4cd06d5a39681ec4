/*
 * The UI's event log: one line per event, "timestamp event detail", appended to
 * <ApplicationData>/pdm/ui.log. Callers log event names and states, never user data. Logging may
 * happen from any thread, so writes are serialized by a lock, and it never throws: a log that
 * cannot be written must not break the action that logged. NullUiLogService drops everything, for
 * tests and hosts without a log.
 */
using System.Globalization;

namespace Pdm.UI.Services;

/// <summary>Records UI events for diagnostics.</summary>
public interface IUiLogService
{
    void Log(string evt, string? detail = null);
}

/// <summary>A log that records nothing.</summary>
public sealed class NullUiLogService : IUiLogService
{
    public void Log(string evt, string? detail = null) { /* Deliberately discards the event. */ }
}

/// <summary>Appends events to the UI log file.</summary>
public sealed class UiLogService : IUiLogService
{
    private readonly string _path;
    private readonly object _gate = new();

    /// <summary>Logs to <paramref name="path"/>, or to &lt;ApplicationData&gt;/pdm/ui.log.</summary>
    public UiLogService(string? path = null)
    {
        _path = path ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "pdm", "ui.log");
    }

    public void Log(string evt, string? detail = null)
    {
        var line = DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz", CultureInfo.InvariantCulture) + " " + evt
                   + (string.IsNullOrEmpty(detail) ? "" : " " + detail) + Environment.NewLine;
        try
        {
            lock (_gate)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path))!);
                File.AppendAllText(_path, line);
            }
        }
        catch
        {
            // Never throws: losing a log line is better than failing the logged action.
        }
    }
}
