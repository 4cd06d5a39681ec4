/*
 * The window's own preferences (the daemon keeps the download settings): behaviour toggles, the
 * first-run flag, the capture dialog's remembered folder, the queue scheduler's view state, the
 * list's column layout, tray, notification and language choices. UiSettings is an immutable record
 * that callers change with `with` and hand back to the store. JsonUiSettingsStore keeps it as JSON
 * in the user's config folder (<ApplicationData>/pdm/ui-settings.json, which follows
 * XDG_CONFIG_HOME on Linux); a missing or unreadable file loads the defaults, so a bad file never
 * stops the window from starting.
 */
using System.Text.Json;
using Pdm.UI.Models;

namespace Pdm.UI.Services;

/// <summary>The UI preferences; every property has its first-run default.</summary>
public sealed record UiSettings
{
    public bool ConfirmBeforeDelete { get; init; } = true;
    public bool DoubleClickOpensFile { get; init; }
    public bool FirstRunCompleted { get; init; }
    /// <summary>The capture dialog's remembered folder; null when not remembered.</summary>
    public string? CaptureSaveDir { get; init; }

    public bool SchedulerEnabled { get; init; }
    /// <summary>"now" or "schedule".</summary>
    public string SchedulerMode { get; init; } = "schedule";
    /// <summary>Minutes after midnight.</summary>
    public int SchedulerStartMinutes { get; init; } = 120;
    public int SchedulerStopMinutes { get; init; } = 480;
    /// <summary>Seven day bits; 0 means "the work week of the current language".</summary>
    public int SchedulerDaysMask { get; init; }
    /// <summary>"nothing", "sleep" or "shutdown".</summary>
    public string SchedulerWhenDone { get; init; } = "nothing";

    public double ColNameWidth { get; init; } = 320;
    public double ColSizeWidth { get; init; } = 90;
    public double ColStatusWidth { get; init; } = 110;
    public double ColSpeedWidth { get; init; } = 90;
    public double ColEtaWidth { get; init; } = 80;
    public double ColQWidth { get; init; } = 60;
    public double ColDateWidth { get; init; } = 130;
    /// <summary>Comma-separated keys of hidden columns: name, size, status, speed, eta, q, date.</summary>
    public string HiddenColumns { get; init; } = "";

    public bool ClipboardWatchEnabled { get; init; } = true;
    public bool ShowTray { get; init; } = true;
    public bool MinimizeToTray { get; init; }
    /// <summary>True once the "still running in the tray" note was shown on a close.</summary>
    public bool CloseToTrayNoteShown { get; init; }

    public bool NotifyEnabled { get; init; } = true;
    public bool NotifyCompleted { get; init; } = true;
    public bool NotifyFailed { get; init; } = true;
    public bool NotifyDisconnect { get; init; } = true;

    /// <summary>"fa", "en" or "ar" (UiCulture.Code).</summary>
    public string Language { get; init; } = "fa";
}

/// <summary>Loads and saves the UI preferences.</summary>
public interface IUiSettingsStore
{
    UiSettings Load();
    void Save(UiSettings settings);
}

/// <summary>UI preferences as a JSON file in the user's config folder.</summary>
public sealed class JsonUiSettingsStore : IUiSettingsStore
{
    private static readonly JsonSerializerOptions Options = new(Json.Options) { WriteIndented = true };
    private readonly string _path;

    /// <summary>Stores at <paramref name="path"/>, or at &lt;ApplicationData&gt;/pdm/ui-settings.json.</summary>
    public JsonUiSettingsStore(string? path = null)
    {
        _path = path ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "pdm", "ui-settings.json");
    }

    /// <summary>The stored settings; defaults when the file is missing or not valid JSON.
    /// Members absent from an older file keep their defaults.</summary>
    public UiSettings Load()
    {
        try
        {
            return File.Exists(_path) ? JsonSerializer.Deserialize<UiSettings>(File.ReadAllText(_path), Options) ?? new() : new();
        }
        catch (Exception ex) when (ex is JsonException or IOException or UnauthorizedAccessException)
        {
            return new UiSettings();
        }
    }

    /// <summary>
    /// Writes a temporary file and moves it over the old one, so a crash mid-write never leaves a
    /// half-written file. A failed save is dropped: preferences are not worth an error dialog.
    /// </summary>
    public void Save(UiSettings settings)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path))!);
            var tmp = _path + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(settings, Options));
            File.Move(tmp, _path, overwrite: true);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // The in-memory settings stay current for this run.
        }
    }
}
