/*
 * Drives the confirm dialog for one browser capture at a time. SetCapture fills the filename,
 * badge, category, URL and save folder from a BrowserCaptureDto, then starts a background probe: a
 * size probe for ordinary files, or a format probe for media URLs. Each probe posts its result
 * through the dispatch delegate and drops it if a newer capture has replaced the current one,
 * which it checks by comparing capture ids. The Start, Later and Cancel commands each take the
 * capture id first and run through GuardAsync, so daemon errors become ErrorMsg, and they raise
 * CloseRequested only when the daemon call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Text.Json;

using Pdm.UI.Models;
using Pdm.UI.Services;

using Avalonia.Media;
using Avalonia.Threading;

namespace Pdm.UI.ViewModels;

/// <summary>
/// The browser-capture confirm modal, plus the media
/// controls: a title field and a format picker.
/// </summary>
public sealed class CaptureConfirmViewModel : ViewModelBase
{
    private static readonly string[] MediaHosts =
    {
        "youtube.com", "youtu.be", "music.youtube.com", "vimeo.com",
        "dailymotion.com", "twitch.tv", "tiktok.com", "instagram.com",
        "facebook.com", "fb.watch", "twitter.com", "x.com",
        "soundcloud.com", "aparat.com", "reddit.com", "bilibili.com"
    };

    private readonly DaemonClient _client;
    private readonly IUiLogService _log;
    private readonly IUiSettingsStore _settingsStore;
    private IFolderPicker? _folderPicker;
    /// <summary>
    /// Every probe result reaches the view-model properties through this delegate. By default it
    /// posts to the Avalonia UI thread, which matters because the probes resume off that thread
    /// after awaiting with ConfigureAwait(false).
    /// </summary>
    private readonly Action<Action> _dispatch;

    /// <summary>
    /// Zero means no capture has been shown yet. SetCapture uses a nonzero value to tell a
    /// replacement from a first open, and the probes compare against it to discard stale results.
    /// </summary>
    private ulong _captureId;
    private string _filename = "";
    private string _extBadge = "FILE";
    private string _sizeText = "";
    private string _probeUrl = "";
    private string _urlDisplay = "";
    private string _saveDir = "";
    private string? _selectedCategory;
    private bool _rememberPath;
    private string? _errorMsg;
    private bool _busy;
    private bool _isMedia;
    private string? _mediaTitle;
    private IReadOnlyList<MediaFormatChoice> _mediaFormats = Array.Empty<MediaFormatChoice>();
    private bool _mediaFormatsLoading;
    private MediaFormatChoice? _selectedFormat;
    /// <summary>
    /// The format and label picked when the capture was made; ProbeMediaFormatsAsync uses them to
    /// preselect or inject a choice once live formats arrive.
    /// </summary>
    private string? _preselectFormat;
    private string? _preselectLabel;

    public CaptureConfirmViewModel(
        DaemonClient client,
        IUiLogService log,
        IUiSettingsStore settingsStore,
        UiStrings strings,
        FlowDirection flowDirection,
        Action<Action>? dispatch = null)
    {
        _client = client;
        _log = log;
        _settingsStore = settingsStore;
        _dispatch = dispatch ?? (a => Dispatcher.UIThread.Post(a));
        T = strings;
        FlowDirection = flowDirection;
        StartCommand = RelayCommand.FromAsync(StartAsync);
        LaterCommand = RelayCommand.FromAsync(LaterAsync);
        CancelCommand = RelayCommand.FromAsync(CancelAsync);
        Categories = new[]
        {
            strings.Compressed, strings.Documents, strings.Music,
            strings.Programs, strings.Video
        };
        // Programs is also CategoryFor's fallback for unknown extensions, so the dialog starts on
        // the same category an unrecognized file would get.
        _selectedCategory = strings.Programs;
    }

    public UiStrings T { get; }
    public FlowDirection FlowDirection { get; }

    public void AttachPicker(IFolderPicker picker)
    {
        _folderPicker = picker;
    }

    /// <summary>The host should close the dialog.</summary>
    public event Action? CloseRequested;

    /// <summary>
    /// The confirm response carried a download id: the host may open that
    /// download's progress view.
    /// </summary>
    public event Action<ulong>? DownloadStarted;

    public RelayCommand StartCommand { get; }
    public RelayCommand LaterCommand { get; }
    public RelayCommand CancelCommand { get; }

    public ulong CaptureId => _captureId;
    public string Filename
    {
        get => _filename;
        private set { if (Set(ref _filename, value)) { Raise(nameof(DisplayFilename)); Raise(nameof(SavePathDisplay)); } }
    }

    /// <summary>The filename card's head, middle-ellipsized.</summary>
    public string DisplayFilename => Formatting.MiddleEllipsis(Filename, 56, 22);
    public string ExtBadge { get => _extBadge; private set => Set(ref _extBadge, value); }
    public string SizeText { get => _sizeText; private set => Set(ref _sizeText, value); }
    public string UrlDisplay { get => _urlDisplay; private set => Set(ref _urlDisplay, value); }
    public IReadOnlyList<string> Categories { get; }
    public string? SelectedCategory { get => _selectedCategory; set => Set(ref _selectedCategory, value); }

    /// <summary>The resolved save folder shown (editable); empty means the app's default.</summary>
    public string SaveDir
    {
        get => _saveDir;
        set { if (Set(ref _saveDir, value)) { Raise(nameof(SavePathDisplay)); } }
    }

    /// <summary>The directory joined with the resolved filename for display.</summary>
    public string SavePathDisplay =>
        string.IsNullOrEmpty(SaveDir) ? Filename : System.IO.Path.Combine(SaveDir, Filename);

    public bool RememberPath { get => _rememberPath; set => Set(ref _rememberPath, value); }
    public string? ErrorMsg
    {
        get => _errorMsg;
        private set { if (Set(ref _errorMsg, value)) { Raise(nameof(HasError)); } }
    }

    public bool HasError => !string.IsNullOrEmpty(ErrorMsg);
    public bool Busy { get => _busy; private set => Set(ref _busy, value); }

    public bool IsMedia
    {
        get => _isMedia;
        private set { if (Set(ref _isMedia, value)) { Raise(nameof(ShowSizeRow)); } }
    }

    /// <summary>The file size row: hidden for media, which has no single size.</summary>
    public bool ShowSizeRow => !IsMedia;

    /// <summary>Human title of the media item, when one was captured.</summary>
    public string? MediaTitle
    {
        get => _mediaTitle;
        private set { if (Set(ref _mediaTitle, value)) { Raise(nameof(HasMediaTitle)); } }
    }

    public bool HasMediaTitle => !string.IsNullOrEmpty(MediaTitle);

    /// <summary>True while downloadable formats are still being probed.</summary>
    public bool MediaFormatsLoading { get => _mediaFormatsLoading; private set => Set(ref _mediaFormatsLoading, value); }

    /// <summary>The format choices; empty means the daemon's own default is used.</summary>
    public IReadOnlyList<MediaFormatChoice> MediaFormats { get => _mediaFormats; private set => Set(ref _mediaFormats, value); }

    /// <summary>The selected format; null means the daemon's own default.</summary>
    public MediaFormatChoice? SelectedFormat { get => _selectedFormat; set => Set(ref _selectedFormat, value); }

    public void SetCapture(BrowserCaptureDto capture, string defaultSaveDir)
    {
        if (_captureId == capture.Id)
        {
            // Calling again with the same capture id does nothing, so a repeated delivery does not
            // reset the user's edits or start a second probe.
            return;
        }
        var replacing = _captureId != 0;
        _captureId = capture.Id;
        // With no suggested filename, the last nonempty path segment of the URL is used, or
        // download.
        Filename = capture.SuggestedFilename ?? FilenameFromUrl(capture.Url);
        ExtBadge = BadgeFor(Filename);
        UrlDisplay = MainWindowViewModel.RedactQuery(capture.Url);
        SelectedCategory = CategoryFor(Filename);

        // The last dialog-chosen folder (empty when absent or unusable); unchecked remember
        // clears it.
        string savedDir = _settingsStore.Load().CaptureSaveDir ?? string.Empty;
        // A nonblank saved folder wins over the caller's default, and the remember box starts
        // checked exactly when such a folder exists; confirming with the box unchecked later
        // clears the stored folder.
        SaveDir = !string.IsNullOrWhiteSpace(savedDir) ? savedDir : defaultSaveDir;
        RememberPath = !string.IsNullOrWhiteSpace(savedDir);
        ErrorMsg = null;

        SizeText = T.CapSizeUnknown;
        _probeUrl = capture.Url;

        IsMedia = IsMediaUrl(capture.Url);
        // A capture that carried a format counts as media even when its host is not in MediaHosts.
        if (!IsMedia && !string.IsNullOrWhiteSpace(capture.MediaFormat))
        {
            IsMedia = true;
        }
        _preselectFormat = string.IsNullOrWhiteSpace(capture.MediaFormat) ? null : capture.MediaFormat;
        _preselectLabel = string.IsNullOrWhiteSpace(capture.MediaFormatLabel)
            ? null
            : capture.MediaFormatLabel;
        MediaTitle = string.IsNullOrWhiteSpace(capture.MediaTitle) ? null : capture.MediaTitle;
        // Clearing the list and selection here keeps the previous capture's formats from being
        // confirmed before this capture's probe finishes.
        MediaFormats = Array.Empty<MediaFormatChoice>();
        SelectedFormat = null;

        if (IsMedia)
        {
            _ = ProbeMediaFormatsAsync(capture.Id);
        }
        else
        {
            _ = ProbeSizeAsync(capture.Id);
        }
        _log.Log(replacing ? "browser_capture_dialog_updated_newest_wins" : "browser_capture_dialog_opened");
    }

    private async Task ProbeSizeAsync(ulong forCaptureId)
    {
        long? total = null;
        try
        {
            var probe = await _client.ProbeUrlAsync(_probeUrl).ConfigureAwait(false);
            // Only a numeric total_size counts. A missing or non-numeric field leaves total null,
            // and so does a daemon error or an unreachable daemon.
            if (probe.TryGetProperty("total_size", out var t) && t.ValueKind == JsonValueKind.Number)
            {
                total = t.GetInt64();
            }
        }
        catch (Exception ex) when (ex is DaemonErrorException or DaemonUnavailableException)
        {
        }
        _dispatch(() =>
        {
            // If capture 7's probe finishes after capture 8 has arrived, _captureId is 8 and the
            // result is dropped.
            if (_captureId != forCaptureId)
            {
                return; // the close race: a different capture's result
            }
            _log.Log("capture_size_known", total is not null ? "yes" : "no");
            // Without a total, SizeText keeps the unknown text that SetCapture put there.
            if (total is not null)
            {
                SizeText = UiCulture.Digits(Formatting.Bytes(total));
            }
        });
    }

    private async Task ProbeMediaFormatsAsync(ulong forCaptureId)
    {
        // The flag is set before the request starts and cleared in the result handler; the id
        // check keeps a stale probe from marking a newer capture as loading.
        _dispatch(() =>
        {
            if (_captureId == forCaptureId)
            {
                MediaFormatsLoading = true;
            }
        });
        MediaProbeDto? probe = null;
        try
        {
            var response = await _client.ProbeMediaFormatsAsync(_probeUrl).ConfigureAwait(false);
            // A failed request leaves probe null, which BuildChoices turns into an empty list,
            // meaning the daemon's default format is used.
            probe = JsonSerializer.Deserialize<MediaProbeDto>(response, Pdm.UI.Models.Json.Options);
        }
        catch (Exception ex) when (ex is DaemonErrorException or DaemonUnavailableException)
        {
        }
        _dispatch(() =>
        {
            if (_captureId != forCaptureId)
            {
                return; // the close race: a different capture's result
            }
            MediaFormatsLoading = false;
            var choices = BuildChoices(probe);
            _log.Log("capture_media_formats_known", choices.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // Pre-select the picked-at-capture format.
            var selected = choices.ToList();
            MediaFormatChoice? chosen = null;
            if (!string.IsNullOrEmpty(_preselectFormat))
            {
                // Stored format missing from live formats → injected with its stored label.
                chosen = selected.FirstOrDefault(c => c.Selector == _preselectFormat);
                // For example, a stored selector abc with label HD that is missing from the live
                // choices puts a new HD choice first and selects it; with a blank label, the
                // choice would show abc itself.
                if (chosen is null)
                {
                    var display = !string.IsNullOrEmpty(_preselectLabel) ? _preselectLabel : _preselectFormat!;
                    chosen = new MediaFormatChoice(display, _preselectFormat!, display);
                    selected.Insert(0, chosen);
                }
            }
            MediaFormats = selected;
            // With no stored format the first choice wins, which is the first preset when the
            // probe returned any; an empty list leaves null, meaning the daemon's default.
            SelectedFormat = chosen ?? selected.FirstOrDefault();
            _log.Log("capture_dialog_preselected_format", SelectedFormat?.Label ?? "none");

            // The probe's title fills the confirm-title field only when the field is still empty.
            if (string.IsNullOrEmpty(MediaTitle) &&
                probe?.Title is { Length: > 0 } probed)
            {
                // A title captured earlier is never overwritten; a nonempty probed title fills the
                // field only when it is empty.
                MediaTitle = probed;
            }
        });
    }

    /// <summary>
    /// Presets come first, then individual formats, and each keeps its label as both display text
    /// and label. The selector comes from FormatSelector for presets and from FormatId for formats.
    /// </summary>
    private static List<MediaFormatChoice> BuildChoices(MediaProbeDto? probe)
    {
        var choices = new List<MediaFormatChoice>();
        if (probe is null)
        {
            return choices;
        }
        foreach (var preset in probe.Presets)
        {
            choices.Add(new MediaFormatChoice(preset.Label, preset.FormatSelector, preset.Label));
        }
        foreach (var format in probe.Formats)
        {
            choices.Add(new MediaFormatChoice(format.Label, format.FormatId, format.Label));
        }
        return choices;
    }

    /// <summary>
    /// Conservative host match for known media sites; the
    /// media controls are shown from it.
    /// </summary>
    public static bool IsMediaUrl(string url)
    {
        var host = HostOf(url);
        return MediaHosts.Any(p => host == p || host.EndsWith("." + p, StringComparison.Ordinal));
    }

    private static string HostOf(string url)
    {
        var rest = url.IndexOf("://", StringComparison.Ordinal) >= 0
            ? url[(url.IndexOf("://", StringComparison.Ordinal) + 3)..]
            : url;
        // The authority ends at the first slash, question mark or hash; any user info before the
        // last @ is then dropped.
        var authority = rest.Split('/', '?', '#')[0];
        var at = authority.LastIndexOf('@');
        if (at >= 0)
        {
            authority = authority[(at + 1)..];
        }
        // Drop the port: IPv6 brackets never appear for these hosts.
        return authority.Split(':')[0].Trim().ToLowerInvariant();
    }

    public static string FilenameFromUrl(string url)
    {
        // The parsing runs on the RedactQuery output, not on the raw URL.
        var rest = MainWindowViewModel.RedactQuery(url);
        var i = rest.IndexOf("://", StringComparison.Ordinal);
        if (i >= 0)
        {
            rest = rest[(i + 3)..];
        }
        var slash = rest.IndexOf('/');
        if (slash < 0)
        {
            return "download";
        }
        var path = rest[(slash + 1)..];
        // Empty segments are skipped, so a path like a/b/ yields b rather than an empty name.
        var last = path.Split('/').LastOrDefault(s => s.Length > 0);
        return string.IsNullOrEmpty(last) ? "download" : last;
    }

    public static string BadgeFor(string filename)
    {
        // For example, movie.mkv gives MKV, while setup.appimage gives FILE because its
        // eight-character extension exceeds the four-character limit; a name with no extension
        // also gives FILE.
        var ext = System.IO.Path.GetExtension(filename).TrimStart('.');
        return ext.Length is > 0 and <= 4 ? ext.ToUpperInvariant() : "FILE";
    }

    public string CategoryFor(string filename)
    {
        // Matching ignores case through ToLowerInvariant, so REPORT.PDF lands in Documents; any
        // unlisted or missing extension falls back to Programs.
        var ext = System.IO.Path.GetExtension(filename).TrimStart('.').ToLowerInvariant();
        return ext switch
        {
            "zip" or "rar" or "tar" or "bz2" or "7z" or "gz" => T.Compressed,
            "pdf" or "doc" or "xls" or "ppt" or "txt" or "docx" or "xlsx" or "pptx" => T.Documents,
            "wav" or "aac" or "mp3" or "ogg" or "m4a" or "flac" => T.Music,
            "apk" or "exe" or "msi" or "dmg" or "appimage" => T.Programs,
            "mov" or "mp4" or "wmv" or "mkv" or "avi" or "webm" => T.Video,
            _ => T.Programs
        };
    }

    public async Task PickFolderAsync()
    {
        // Does nothing until AttachPicker has supplied a picker; a blank or null pick keeps the
        // current folder.
        if (_folderPicker is null)
        {
            return;
        }
        var picked = await _folderPicker.PickFolderAsync().ConfigureAwait(false);
        if (!string.IsNullOrWhiteSpace(picked))
        {
            // The pick may resume off the UI thread, so the bound folder is set through _dispatch.
            _dispatch(() => SaveDir = picked);
        }
    }

    private async Task StartAsync()
    {
        // The id is read before any await, so a capture that arrives mid-request cannot change
        // which capture this click confirms.
        var id = _captureId;
        await GuardAsync(async () =>
        {
            _log.Log("capture_start_clicked");
            _log.Log("capture_confirm_started");
            var media = MediaSelection();
            // The second argument is always null here, and a blank SaveDir is sent as null.
            var response = await _client.ConfirmDownloadAsync(
                id, null, NullIfEmpty(SaveDir),
                media.Format, media.Label, media.Title).ConfigureAwait(false);
            // The folder is saved only after the daemon accepted the confirm, so a failed confirm
            // leaves the settings untouched.
            PersistRememberedFolder();
            _log.Log("capture_confirm_succeeded");
            _log.Log("browser_capture_dialog_confirmed");

            // A download id in the response is started
            // explicitly here, then the host is asked to open that download.
            ulong? downloadId = null;
            // Without a numeric download_id, nothing is started or opened, and the dialog still
            // closes.
            if (response.TryGetProperty("download_id", out var dl) &&
                dl.ValueKind == JsonValueKind.Number)
            {
                downloadId = dl.GetUInt64();
                _log.Log("explicit_start_requested");
                try
                {
                    // A refused or unreachable start is only logged as rejected: the confirm went
                    // through, so the dialog still closes and the download waits in the queue.
                    var start = await _client.StartDownloadNowAsync(downloadId.Value).ConfigureAwait(false);
                    _log.Log("explicit_start_result", StartResultCode(start));
                }
                catch (Exception ex) when (ex is DaemonErrorException or DaemonUnavailableException)
                {
                    _log.Log("explicit_start_result", "rejected");
                }
            }
            if (downloadId is ulong opened)
            {
                _log.Log("progress_dialog_open_requested");
                DownloadStarted?.Invoke(opened);
            }
            CloseRequested?.Invoke();
        }).ConfigureAwait(false);
    }

    /// <summary>
    /// The explicit-start diagnostic code: start_download is idempotent, so a
    /// queued answer says why it queued rather than repeating the requested
    /// outcome; <c>started</c> otherwise.
    /// </summary>
    public static string StartResultCode(JsonElement start)
    {
        // For example, status queued with reason capacity gives queued_capacity; any status other
        // than started with a missing or unknown reason gives plain queued.
        var status = start.TryGetProperty("status", out var s) ? s.GetString() : null;
        if (status == "started")
        {
            return "started";
        }
        var reason = start.TryGetProperty("reason", out var r) ? r.GetString() : null;
        return reason switch
        {
            "queue_suspended" => "queued_queue_suspended",
            "capacity" => "queued_capacity",
            _ => "queued"
        };
    }

    private async Task LaterAsync()
    {
        var id = _captureId;
        await GuardAsync(async () =>
        {
            var media = MediaSelection();
            // Sends the same confirm as StartAsync, but requests no explicit start and raises no
            // DownloadStarted.
            await _client.ConfirmDownloadAsync(
                id, null, NullIfEmpty(SaveDir),
                media.Format, media.Label, media.Title).ConfigureAwait(false);
            PersistRememberedFolder();
            _log.Log("browser_capture_dialog_confirmed_later");
            CloseRequested?.Invoke();
        }).ConfigureAwait(false);
    }

    /// <summary>
    /// Keep the last dialog-chosen folder when the remember box is checked, clear it otherwise.
    /// </summary>
    private void PersistRememberedFolder()
    {
        var current = _settingsStore.Load();
        // With remember checked and SaveDir D:\Downloads, that path is stored; with the box
        // unchecked or SaveDir blank, null is stored. The save is skipped when the result equals
        // the loaded settings.
        var next = current with { CaptureSaveDir = RememberPath ? NullIfEmpty(SaveDir) : null };
        if (next != current)
        {
            _settingsStore.Save(next);
        }
    }

    /// <summary>The media selection for confirm/later; nulls for non-media captures.</summary>
    private (string? Format, string? Label, string? Title) MediaSelection()
    {
        // Non-media captures send no format, label or title, even if those fields hold values.
        if (!IsMedia)
        {
            return (null, null, null);
        }
        var title = string.IsNullOrWhiteSpace(MediaTitle) ? null : MediaTitle;
        // With no selection, the format and label are sent as null, leaving the choice to the
        // daemon; the title is still sent.
        if (SelectedFormat is null)
        {
            return (null, null, title);
        }
        _log.Log("capture_format_selected");
        return (SelectedFormat.Selector, SelectedFormat.Label, title);
    }

    private static string? NullIfEmpty(string? s) => string.IsNullOrWhiteSpace(s) ? null : s;

    private async Task CancelAsync()
    {
        var id = _captureId;
        await GuardAsync(async () =>
        {
            // CloseRequested is raised only after the daemon accepted the cancel; on failure the
            // dialog stays open and shows the error.
            await _client.CancelCaptureAsync(id).ConfigureAwait(false);
            _log.Log("browser_capture_dialog_dismissed");
            CloseRequested?.Invoke();
        }).ConfigureAwait(false);
    }

    private async Task GuardAsync(Func<Task> action)
    {
        // Busy covers the whole action and is cleared in finally, and the previous error is
        // cleared before each attempt.
        Busy = true;
        ErrorMsg = null;
        try
        {
            await action().ConfigureAwait(false);
        }
        catch (DaemonErrorException ex)
        {
            // Only the two daemon exception types become ErrorMsg; any other exception propagates
            // to the command.
            ErrorMsg = ex.Message;
        }
        catch (DaemonUnavailableException ex)
        {
            ErrorMsg = ex.Message;
        }
        finally
        {
            Busy = false;
        }
    }
}

/// <summary>One selectable download format: a preset, a listed format, or the daemon's own default.</summary>
public sealed record MediaFormatChoice(string Display, string? Selector, string? Label)
{
    public override string ToString() => Display;
}
