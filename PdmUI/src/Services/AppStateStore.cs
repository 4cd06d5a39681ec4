/*
 * Owns the UI's download list, queue status, settings and connection state, and updates them from
 * two inputs: a full snapshot that replaces the list, and incremental events routed by type name.
 * Every change runs inside the injected dispatcher, so a UI dispatcher keeps all changes on one
 * thread; without one, they run inline on the caller. Listeners hear about changes through coarse
 * events, plus completion and failure notices that fire once per item. Events name items by a
 * numeric download_id, and apart from download_created, an event for an id not in the list does
 * nothing.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using Pdm.UI.Models;
using Pdm.UI.ViewModels;

namespace Pdm.UI.Services;

/// <summary>
/// The single mutable UI state. Mutations are marshalled through the injected dispatcher.
/// </summary>
public sealed class AppStateStore
{
    private readonly Action<Action> _dispatch;
    private BrowserCaptureDto? _activeCapture;
    private bool _connected;

    public AppStateStore(Action<Action>? dispatch = null)
    {
        // With no dispatcher, each action runs immediately on the calling thread.
        _dispatch = dispatch ?? (action => action());
    }

    public ObservableCollection<DownloadItemViewModel> Downloads { get; } = new();
    public QueueStatusViewModel Queue { get; } = new();
    public SettingsSnapshotViewModel Settings { get; } = new();

    public BrowserCaptureDto? ActiveCapture
    {
        get => _activeCapture;
        // Raises ActiveCaptureChanged on every assignment, even when the same capture or null is
        // set again.
        private set { _activeCapture = value; ActiveCaptureChanged?.Invoke(); }
    }

    public bool IsConnected
    {
        get => _connected;
        // Unlike ActiveCapture, ConnectionChanged fires only on a real change, so repeated
        // SetConnected(true) calls notify once.
        private set { if (_connected != value) { _connected = value; ConnectionChanged?.Invoke(value); } }
    }

    /// <summary>
    /// Computed on each read by a linear pass over the list and counts only downloading items; for
    /// example, two downloading items at 500 and 300 plus a paused one give 800.
    /// </summary>
    public double TotalSpeedBps => Downloads.Where(d => d.IsDownloading).Sum(d => d.SpeedBps);

    public event Action? DownloadsChanged;
    public event Action? ActiveCaptureChanged;
    public event Action<bool>? ConnectionChanged;
    public event Action<DownloadItemViewModel>? DownloadCompleted;
    public event Action<DownloadItemViewModel>? DownloadFailed;

    public void SetConnected(bool connected) =>
        _dispatch(() => IsConnected = connected);

    public void LoadSnapshot(AppSnapshotDto snapshot)
    {
        _dispatch(() =>
        {
            // Selection is carried over by Id because the old item objects are thrown away; a
            // selected item missing from the snapshot simply disappears.
            var selected = new HashSet<ulong>(Downloads.Where(d => d.IsSelected).Select(d => d.Id));
            Downloads.Clear();
            foreach (var download in snapshot.Downloads)
            {
                var item = new DownloadItemViewModel(download);
                if (selected.Contains(download.Id)) item.IsSelected = true;
                Downloads.Add(item);
            }
            // Each DTO goes through its own Apply overload on Queue or Settings.
            Queue.Apply(snapshot.QueueStatus);
            Queue.Apply(snapshot.QueueControlStatus);
            Settings.Apply(snapshot.Settings);
            Settings.Apply(snapshot.SpeedLimit);
            ActiveCapture = snapshot.ActiveCapture;
            // A snapshot arriving shows the service is reachable, so the connection flag is set
            // here too.
            IsConnected = true;
            // Raised once after the whole rebuild, not once per item.
            DownloadsChanged?.Invoke();
        });
    }

    public void ApplyEvent(EventEnvelopeDto envelope)
    {
        _dispatch(() =>
        {
            // A throw, such as GetInt64 on a non-numeric downloaded_bytes, is swallowed here so
            // later events still apply; any field set before the throw keeps its new value.
            try
            {
                ApplyEventCore(envelope);
            }
            catch (Exception)
            {
                // Malformed payloads must not affect other state.
            }
        });
    }

    private void ApplyEventCore(EventEnvelopeDto envelope)
    {
        var p = envelope.Payload;
        // Unknown event types fall through the switch and change nothing.
        switch (envelope.Type)
        {
            case "download_created":
                var created = JsonSerializer.Deserialize<DownloadSummaryDto>(p, Json.Options);
                // A repeated create for an Id already listed is ignored; new items go to the
                // front, so the list runs newest first.
                if (created is not null && Find(created.Id) is null)
                {
                    Downloads.Insert(0, new DownloadItemViewModel(created));
                    DownloadsChanged?.Invoke();
                }
                break;

            case "download_progress":
                if (Find(GetId(p)) is { } progress)
                {
                    // Any progress marks the item downloading; an absent or non-numeric total_size
                    // or speed_bps keeps the previous value. Progress raises no DownloadsChanged.
                    progress.Status = "downloading";
                    // downloaded_bytes is read without a kind check, so a non-numeric value throws
                    // after Status has already been set.
                    if (p.TryGetProperty("downloaded_bytes", out var downloaded)) progress.DownloadedBytes = downloaded.GetInt64();
                    if (p.TryGetProperty("total_size", out var total) && total.ValueKind == JsonValueKind.Number) progress.TotalBytes = total.GetInt64();
                    progress.SpeedBps = p.TryGetProperty("speed_bps", out var speed) && speed.ValueKind == JsonValueKind.Number
                        ? speed.GetDouble()
                        : progress.SpeedBps;
                }
                break;

            case "download_started":
                SetStatus(GetId(p), "downloading");
                break;
            case "download_resumed":
                SetStatus(GetId(p), "downloading");
                break;
            case "download_paused":
                SetStatus(GetId(p), "paused");
                break;
            case "download_cancelled":
                SetStatus(GetId(p), "cancelled");
                break;

            case "download_completed":
                if (Find(GetId(p)) is { } done)
                {
                    // Taken before the update, so a repeated completion still refreshes the bytes
                    // but raises DownloadCompleted only once.
                    var alreadyCompleted = done.Status == "completed";
                    if (p.TryGetProperty("bytes_written", out var bytes) && bytes.ValueKind == JsonValueKind.Number)
                    {
                        done.DownloadedBytes = bytes.GetInt64();
                        // Fills an unknown total from the written size: with TotalBytes null and
                        // bytes_written 2048, both end at 2048; a known total is kept.
                        done.TotalBytes ??= done.DownloadedBytes;
                    }
                    done.SpeedBps = 0;
                    done.Status = "completed";
                    DownloadsChanged?.Invoke();
                    if (!alreadyCompleted) DownloadCompleted?.Invoke(done);
                }
                break;

            case "download_failed":
                if (Find(GetId(p)) is { } failed)
                {
                    var alreadyFailed = failed.Status == "failed";
                    failed.SpeedBps = 0;
                    // error_code has no kind check: a JSON null gives null, and a number or other
                    // non-string throws, which ApplyEvent swallows.
                    if (p.TryGetProperty("error_code", out var code)) failed.ErrorCode = code.GetString();
                    if (p.TryGetProperty("error_message", out var message) && message.ValueKind == JsonValueKind.String) failed.ErrorMessage = message.GetString();
                    if (p.TryGetProperty("failure_category", out var category) && category.ValueKind == JsonValueKind.String) failed.FailureCategory = category.GetString();
                    // A final failure clears any pending retry time; DownloadFailed fires only on
                    // the first change to failed.
                    failed.NextRetryAt = null;
                    failed.Status = "failed";
                    DownloadsChanged?.Invoke();
                    if (!alreadyFailed) DownloadFailed?.Invoke(failed);
                }
                break;

            case "download_retry_scheduled":
                if (Find(GetId(p)) is { } scheduled)
                {
                    scheduled.SpeedBps = 0;
                    if (p.TryGetProperty("failure_category", out var scheduledCategory) && scheduledCategory.ValueKind == JsonValueKind.String)
                        scheduled.FailureCategory = scheduledCategory.GetString();
                    if (p.TryGetProperty("retry_count", out var retryCount) && retryCount.ValueKind == JsonValueKind.Number)
                        scheduled.RetryCount = retryCount.GetInt64();
                    if (p.TryGetProperty("next_retry_at", out var next) && next.ValueKind == JsonValueKind.Number)
                        scheduled.NextRetryAt = next.GetInt64();
                    // A scheduled retry is shown as failed with NextRetryAt set, and unlike
                    // download_failed it raises no DownloadFailed notice.
                    scheduled.Status = "failed";
                    DownloadsChanged?.Invoke();
                }
                break;

            case "download_retry_started":
                if (Find(GetId(p)) is { } retrying)
                {
                    // Only the retry time is cleared; the status stays failed until a status event
                    // changes it.
                    retrying.NextRetryAt = null;
                    DownloadsChanged?.Invoke();
                }
                break;

            case "download_updated":
                if (Find(GetId(p)) is { } updated)
                {
                    // Each field is written only when its JSON kind matches, because GetInt64 and
                    // GetBoolean throw on other kinds; booleans are checked against True and False
                    // separately.
                    if (p.TryGetProperty("priority", out var priority) && priority.ValueKind == JsonValueKind.Number) updated.Priority = priority.GetInt64();
                    if (p.TryGetProperty("auto_retry_enabled", out var autoRetry) && (autoRetry.ValueKind == JsonValueKind.True || autoRetry.ValueKind == JsonValueKind.False)) updated.AutoRetryEnabled = autoRetry.GetBoolean();
                    if (p.TryGetProperty("max_retries", out var maxRetries) && maxRetries.ValueKind == JsonValueKind.Number) updated.MaxRetries = maxRetries.GetInt64();
                    if (p.TryGetProperty("supports_range", out var supportsRange) && (supportsRange.ValueKind == JsonValueKind.True || supportsRange.ValueKind == JsonValueKind.False)) updated.SupportsRange = supportsRange.GetBoolean();
                    if (p.TryGetProperty("resume_capable", out var resumeCapable) && (resumeCapable.ValueKind == JsonValueKind.True || resumeCapable.ValueKind == JsonValueKind.False)) updated.ResumeCapable = resumeCapable.GetBoolean();
                    if (p.TryGetProperty("segment_capable", out var segmentCapable) && (segmentCapable.ValueKind == JsonValueKind.True || segmentCapable.ValueKind == JsonValueKind.False)) updated.SegmentCapable = segmentCapable.GetBoolean();
                    if (p.TryGetProperty("total_size", out var total) && total.ValueKind == JsonValueKind.Number) updated.TotalBytes = total.GetInt64();
                    // A rename or move reports where the file now is.
                    if (p.TryGetProperty("save_path", out var savePath) && savePath.ValueKind == JsonValueKind.String) updated.SavePath = savePath.GetString()!;
                    if (p.TryGetProperty("filename", out var filename) && filename.ValueKind == JsonValueKind.String && !string.IsNullOrWhiteSpace(filename.GetString()))
                    {
                        updated.ApplyRename(filename.GetString()!);
                        // Only a rename raises DownloadsChanged; the other field updates above
                        // don't.
                        DownloadsChanged?.Invoke();
                    }
                }
                break;

            case "download_removed":
                if (Find(GetId(p)) is { } removed)
                {
                    // Removes the exact instance Find returned.
                    Downloads.Remove(removed);
                    DownloadsChanged?.Invoke();
                }
                break;

            case "queue_status_changed":
                {
                    var status = JsonSerializer.Deserialize<QueueStatusDto>(p, Json.Options);
                    if (status is not null) Queue.Apply(status);
                }
                break;

            case "queue_control_changed":
                {
                    var status = JsonSerializer.Deserialize<QueueControlStatusDto>(p, Json.Options);
                    if (status is not null)
                    {
                        Queue.Apply(status);
                        // The suspended flag is copied into Settings as well, so both views agree.
                        Settings.QueueSuspended = status.QueueSuspended;
                    }
                }
                break;

            case "speed_limit_changed":
                {
                    var limit = JsonSerializer.Deserialize<SpeedLimitDto>(p, Json.Options);
                    if (limit is not null) Settings.Apply(limit);
                }
                break;

            case "active_capture_changed":
                BrowserCaptureDto? capture = null;
                // A missing, null or non-object capture clears the active capture.
                if (p.TryGetProperty("capture", out var captureElement) && captureElement.ValueKind == JsonValueKind.Object)
                    capture = JsonSerializer.Deserialize<BrowserCaptureDto>(captureElement, Json.Options);
                ActiveCapture = capture;
                break;
        }
    }

    /// <summary>
    /// A missing or non-numeric download_id becomes 0, so such events affect only an item whose Id
    /// is 0.
    /// </summary>
    private static ulong GetId(JsonElement payload) =>
        payload.TryGetProperty("download_id", out var id) && id.ValueKind == JsonValueKind.Number ? id.GetUInt64() : 0;

    /// <summary>
    /// Linear scan that returns the first match if Ids repeat.
    /// </summary>
    private DownloadItemViewModel? Find(ulong id) => Downloads.FirstOrDefault(d => d.Id == id);

    private void SetStatus(ulong id, string status)
    {
        if (Find(id) is { } item)
        {
            // Any status other than downloading zeroes the speed, so a paused or cancelled item
            // shows no stale rate.
            if (status != "downloading") item.SpeedBps = 0;
            item.Status = status;
            DownloadsChanged?.Invoke();
        }
    }
}
