/*
 * Stand-in for the download service (pdmd), which is not part of this repository: the service's
 * state and queue rules. It keeps downloads, captures and settings in memory, starts queued
 * downloads by priority (higher first, then older) while a slot is free and the queue is not
 * suspended, and records every change as an event in a bounded ring that the window reads through
 * the poll_events long-poll. The HTTP transfer is in Engine.Transfer.cs, the file operations and
 * allowed folders in Engine.Files.cs.
 */
using System.Text.Json;
using Pdm.UI.Models;

namespace Pdm.Daemon;

/// <summary>A refusal; its message goes back to the window as the answer's error.</summary>
public sealed class DaemonError(string message) : Exception(message);

/// <summary>One download and the live parts of its transfer.</summary>
internal sealed class Download
{
    public ulong Id;
    public string Url = "", Filename = "", SavePath = "", Status = "queued";
    public long Downloaded;
    public long? Total;
    public long Priority = 50;
    public string? ErrorCode, ErrorMessage, FailureCategory, MediaTitle, MediaFormatLabel;
    public bool ResumeCapable, SegmentCapable, SupportsRange, AutoRetry = true;
    /// <summary>Set once the name is settled (given by the user or browser, or taken from the first
    /// response), so a later restart does not rename a file that already has data.</summary>
    public bool NameFixed;
    public long RetryCount, MaxRetries = 3;
    public long? NextRetryAt;
    public long CreatedAt, UpdatedAt;
    public double SpeedBps;
    public readonly TokenBucket Limit = new();
    /// <summary>Bumped by every start, so a transfer that was paused or cancelled cannot report
    /// into the one that replaced it.</summary>
    public int Generation;
    public CancellationTokenSource? Cts, RetryCts;
    public Task? Run;

    public DownloadSummaryDto ToDto() => new()
    {
        Id = Id, Filename = Filename, SavePath = SavePath, Url = Url, Status = Status,
        DownloadedBytes = Downloaded, TotalBytes = Total, Priority = Priority, SegmentCount = 1,
        ErrorCode = ErrorCode, ErrorMessage = ErrorMessage, FailureCategory = FailureCategory,
        MediaTitle = MediaTitle, MediaFormatLabel = MediaFormatLabel, ResumeCapable = ResumeCapable,
        SegmentCapable = SegmentCapable, SupportsRange = SupportsRange, AutoRetryEnabled = AutoRetry,
        SpeedLimitBytes = Limit.Rate, RetryCount = RetryCount, MaxRetries = MaxRetries,
        NextRetryAt = NextRetryAt, CreatedAt = CreatedAt, UpdatedAt = UpdatedAt,
    };
}

/// <summary>The service's state; every member takes the one lock, so commands, transfers and
/// timers see each change whole.</summary>
public sealed partial class Engine
{
    private const int MaxEvents = 2000;
    private readonly object _gate = new();
    private readonly Dictionary<ulong, Download> _downloads = new();
    private readonly Dictionary<ulong, BrowserCaptureDto> _captures = new();
    private readonly Queue<(long Seq, EventEnvelopeDto Event)> _events = new();
    private TaskCompletionSource _newEvent = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly TokenBucket _global = new();
    private long _seq;
    private ulong _nextDownloadId = 1, _nextCaptureId = 1;
    private ulong? _activeCapture;
    private uint _maxConcurrent = 3;
    private bool _suspended;
    private QueueStatusDto _lastQueue = new();

    public Engine(string saveDir)
    {
        SaveDir = saveDir;
        TrashDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "pdmd", "trash");
    }

    /// <summary>The default save folder (the "default" allowed folder).</summary>
    public string SaveDir { get; }

    /// <summary>Where remove with delete_mode "trash" puts files.</summary>
    public string TrashDir { get; }

    private static long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    private Download Get(ulong id) =>
        _downloads.TryGetValue(id, out var d) ? d : throw new DaemonError("download not found");

    // ---- events ----

    /// <summary>Appends one event; the ring keeps the newest MaxEvents, and waiting polls wake up.</summary>
    private void Emit(string type, object payload)
    {
        lock (_gate)
        {
            _events.Enqueue((++_seq, new EventEnvelopeDto(type, JsonSerializer.SerializeToElement(payload, Json.Options))));
            while (_events.Count > MaxEvents) _events.Dequeue();
            _newEvent.TrySetResult();
            _newEvent = new(TaskCreationOptions.RunContinuationsAsynchronously);
        }
    }

    /// <summary>poll_events: the events after <paramref name="after"/>, waiting up to waitMs for the
    /// first one; next is the newest sequence number.</summary>
    public async Task<object> PollAsync(long after, long waitMs, CancellationToken ct)
    {
        var deadline = Environment.TickCount64 + Math.Clamp(waitMs, 0, 60_000);
        while (true)
        {
            Task wake;
            lock (_gate)
            {
                // A position past the newest event comes from an earlier run of the service: all
                // that is kept is new to the caller.
                if (after > _seq) after = 0;
                var events = _events.Where(e => e.Seq > after).Select(e => e.Event).ToList();
                if (events.Count > 0 || Environment.TickCount64 >= deadline) return new { Events = events, Next = _seq };
                wake = _newEvent.Task;
            }
            var left = deadline - Environment.TickCount64;
            if (left > 0) await Task.WhenAny(wake, Task.Delay(TimeSpan.FromMilliseconds(left), ct)).ConfigureAwait(false);
            ct.ThrowIfCancellationRequested();
        }
    }

    // ---- snapshot, settings, diagnostics ----

    private int Count(string status) => _downloads.Values.Count(d => d.Status == status);

    private QueueStatusDto QueueStatus() => new() { ActiveCount = Count("downloading"), QueuedCount = Count("queued") };

    public AppSettingsDto Settings()
    {
        lock (_gate)
            return new() { DefaultSaveDir = SaveDir, MaxConcurrentDownloads = _maxConcurrent, QueueSuspended = _suspended, SpeedLimitBytes = _global.Rate };
    }

    public AppSnapshotDto Snapshot()
    {
        lock (_gate)
        {
            return new()
            {
                // Newest first, the order the window's list keeps.
                Downloads = _downloads.Values.OrderByDescending(d => d.Id).Select(d => d.ToDto()).ToList(),
                QueueStatus = QueueStatus(),
                QueueControlStatus = new() { QueueSuspended = _suspended },
                Settings = Settings(),
                SpeedLimit = new() { BytesPerSecond = _global.Rate },
                ActiveCapture = _activeCapture is { } id ? _captures[id] : null,
            };
        }
    }

    /// <summary>The health half of get_diagnostics: counts only, no download list.</summary>
    public object Health()
    {
        lock (_gate)
        {
            return new
            {
                Status = "ok", Downloads = _downloads.Count, ActiveCount = Count("downloading"), QueuedCount = Count("queued"),
                PausedCount = Count("paused"), FailedCount = Count("failed"), CompletedCount = Count("completed"),
                PendingCaptures = _captures.Count, EventSeq = _seq,
            };
        }
    }

    // ---- captures ----

    /// <summary>add_url and create_capture: a new capture; only the browser's (create_capture) becomes
    /// the active one that the capture dialog shows, since the window confirms its own add_url itself.</summary>
    public object CreateCapture(string url, string? suggestedFilename, bool active = true)
    {
        if (!IsHttpUrl(url)) throw new DaemonError("invalid url");
        lock (_gate)
        {
            var capture = new BrowserCaptureDto
            {
                Id = _nextCaptureId++, Url = url,
                SuggestedFilename = string.IsNullOrWhiteSpace(suggestedFilename) ? null : suggestedFilename,
            };
            _captures[capture.Id] = capture;
            if (active) SetActiveCapture(capture.Id);
            return new { CaptureId = capture.Id };
        }
    }

    public object CancelCapture(ulong captureId)
    {
        lock (_gate)
        {
            if (!_captures.Remove(captureId)) throw new DaemonError("capture not found");
            if (_activeCapture == captureId) SetActiveCapture(null);
            return new { CaptureId = captureId };
        }
    }

    private void SetActiveCapture(ulong? id)
    {
        if (_activeCapture == id) return;
        _activeCapture = id;
        Emit("active_capture_changed", new { Capture = id is { } i ? _captures[i] : null });
    }

    /// <summary>confirm_download: the capture becomes a queued download that the queue starts when
    /// allowed (queue_only changes nothing: the window starts it explicitly when it wants it now).</summary>
    public object Confirm(ulong captureId, string? saveDir, string? mediaFormatLabel, string? mediaTitle)
    {
        lock (_gate)
        {
            if (!_captures.TryGetValue(captureId, out var capture)) throw new DaemonError("capture not found");
            var dir = SaveDir;
            if (!string.IsNullOrWhiteSpace(saveDir))
            {
                dir = Path.GetFullPath(saveDir);
                FileOp(() => Directory.CreateDirectory(dir));
            }
            var given = SafeName(capture.SuggestedFilename);
            var now = Now();
            var d = new Download
            {
                Id = _nextDownloadId++, Url = capture.Url, NameFixed = given is not null,
                MediaTitle = mediaTitle, MediaFormatLabel = mediaFormatLabel, CreatedAt = now, UpdatedAt = now,
            };
            d.SavePath = UniquePath(dir, given ?? NameFromUrl(capture.Url), d);
            d.Filename = Path.GetFileName(d.SavePath);
            _downloads[d.Id] = d;
            _captures.Remove(captureId);
            if (_activeCapture == captureId) SetActiveCapture(null);
            Emit("download_created", d.ToDto());
            Pump();
            return new { DownloadId = d.Id };
        }
    }

    // ---- the queue ----

    /// <summary>Starts queued downloads while the queue runs and slots are free, then reports the
    /// counts if they changed. Every state change ends here.</summary>
    private void Pump()
    {
        lock (_gate)
        {
            while (!_suspended && Count("downloading") < _maxConcurrent)
            {
                var next = _downloads.Values.Where(d => d.Status == "queued")
                    .OrderByDescending(d => d.Priority).ThenBy(d => d.CreatedAt).ThenBy(d => d.Id).FirstOrDefault();
                if (next is null) break;
                Begin(next);
            }
            var status = QueueStatus();
            if (status != _lastQueue)
            {
                _lastQueue = status;
                Emit("queue_status_changed", status);
            }
        }
    }

    private void Begin(Download d)
    {
        var resumed = d.Status == "paused";
        d.Status = "downloading";
        d.ErrorCode = d.ErrorMessage = d.FailureCategory = null;
        d.UpdatedAt = Now();
        d.Cts = new CancellationTokenSource();
        var generation = ++d.Generation;
        var previous = d.Run;
        var ct = d.Cts.Token;
        Emit(resumed ? "download_resumed" : "download_started", new { DownloadId = d.Id });
        d.Run = Task.Run(() => RunAsync(d, generation, previous, ct));
    }

    /// <summary>start_download_now, resume_download_now and retry_download_now: runs it at once,
    /// past the concurrency limit and a suspended queue.</summary>
    public object StartNow(ulong id)
    {
        lock (_gate)
        {
            var d = Get(id);
            if (d.Status == "completed") throw new DaemonError("download is already completed");
            if (d.Status != "downloading")
            {
                ClearRetry(d, announce: true);
                Begin(d);
                Pump();
            }
            return new { Status = "started" };
        }
    }

    /// <summary>start_download: hands it to the queue; the answer says whether it runs now or why it
    /// waits ("queue_suspended" / "capacity").</summary>
    public object Enqueue(ulong id)
    {
        lock (_gate)
        {
            var d = Get(id);
            if (d.Status == "completed") throw new DaemonError("download is already completed");
            if (d.Status != "downloading")
            {
                ClearRetry(d, announce: true);
                d.Status = "queued";
                Pump();
            }
            return d.Status == "downloading"
                ? new { Status = "started", Reason = (string?)null }
                : new { Status = "queued", Reason = (string?)(_suspended ? "queue_suspended" : "capacity") };
        }
    }

    public object Pause(ulong id)
    {
        lock (_gate)
        {
            var d = Get(id);
            if (d.Status is not ("downloading" or "queued") && d.NextRetryAt is null) throw new DaemonError("download is not running");
            Stop(d, "paused");
            Pump();
            return new { Status = d.Status };
        }
    }

    /// <summary>The scheduler's pause_active: pauses every running download and every pending retry.</summary>
    public void PauseActive()
    {
        lock (_gate)
        {
            foreach (var d in _downloads.Values.Where(d => d.Status == "downloading" || d.NextRetryAt is not null).ToList())
                Stop(d, "paused");
            Pump();
        }
    }

    /// <summary>Cancels the transfer (a paused one keeps its partial file) and reports the new status.</summary>
    private void Stop(Download d, string status)
    {
        ClearRetry(d, announce: false);
        d.Cts?.Cancel();
        d.Status = status;
        d.SpeedBps = 0;
        d.UpdatedAt = Now();
        Emit(status == "paused" ? "download_paused" : "download_cancelled", new { DownloadId = d.Id });
    }

    public async Task<object> CancelAsync(ulong id)
    {
        Download d;
        lock (_gate)
        {
            d = Get(id);
            if (d.Status is "completed" or "cancelled") throw new DaemonError("download cannot be cancelled");
            Stop(d, "cancelled");
            d.Downloaded = 0;
            Pump();
        }
        // The partial file goes once the transfer has let go of it, unless it was started again.
        await IdleAsync(d).ConfigureAwait(false);
        lock (_gate)
        {
            if (d.Status == "cancelled" && File.Exists(d.SavePath)) FileOp(() => File.Delete(d.SavePath));
        }
        return new { Status = "cancelled" };
    }

    /// <summary>Waits for the download's transfer task to end (it never throws).</summary>
    private static async Task IdleAsync(Download d)
    {
        if (d.Run is { } run) await run.WaitAsync(TimeSpan.FromSeconds(10)).ConfigureAwait(false);
    }

    public object SetSuspended(bool suspended)
    {
        lock (_gate)
        {
            if (_suspended != suspended)
            {
                _suspended = suspended;
                Emit("queue_control_changed", new QueueControlStatusDto { QueueSuspended = suspended });
            }
            Pump();
            return new QueueControlStatusDto { QueueSuspended = suspended };
        }
    }

    public object SetMaxConcurrent(long max)
    {
        if (max is < 1 or > 32) throw new DaemonError("max_concurrent must be 1..32");
        lock (_gate)
        {
            _maxConcurrent = (uint)max;
            Pump();
            return new { MaxConcurrent = _maxConcurrent };
        }
    }

    public object SetGlobalLimit(ulong bytesPerSecond)
    {
        lock (_gate)
        {
            _global.Rate = bytesPerSecond;
            var limit = new SpeedLimitDto { BytesPerSecond = bytesPerSecond };
            Emit("speed_limit_changed", limit);
            return limit;
        }
    }

    // ---- one download's settings ----

    public object SetDownloadLimit(ulong id, ulong bytesPerSecond)
    {
        lock (_gate)
        {
            Get(id).Limit.Rate = bytesPerSecond;
            Emit("download_updated", new { DownloadId = id, SpeedLimitBytes = bytesPerSecond });
            return new { DownloadId = id, SpeedLimitBytes = bytesPerSecond };
        }
    }

    public object SetPriority(ulong id, long priority)
    {
        if (priority is < 1 or > 100) throw new DaemonError("priority must be 1..100");
        lock (_gate)
        {
            Get(id).Priority = priority;
            Emit("download_updated", new { DownloadId = id, Priority = priority });
            Pump();
            return new { DownloadId = id, Priority = priority };
        }
    }

    public object RetryPolicy(ulong id)
    {
        lock (_gate)
        {
            var d = Get(id);
            return new { DownloadId = id, AutoRetryEnabled = d.AutoRetry, d.MaxRetries, d.RetryCount, d.NextRetryAt };
        }
    }

    /// <summary>A null max keeps the current one; switching retries off ends a pending retry as a
    /// final failure.</summary>
    public object SetRetryPolicy(ulong id, bool enabled, long? maxRetries)
    {
        if (maxRetries is < 0 or > 10) throw new DaemonError("max_retries must be 0..10");
        lock (_gate)
        {
            var d = Get(id);
            d.AutoRetry = enabled;
            if (maxRetries is { } max) d.MaxRetries = max;
            Emit("download_updated", new { DownloadId = id, AutoRetryEnabled = enabled, d.MaxRetries });
            if (!enabled && d.NextRetryAt is not null)
            {
                ClearRetry(d, announce: false);
                EmitFailed(d);
            }
            return RetryPolicy(id);
        }
    }

    public object Segments(ulong id)
    {
        lock (_gate)
        {
            var d = Get(id);
            // One connection per download: a single range over the whole file.
            var segment = new SegmentDto
            {
                Index = 0, Start = 0, End = d.Total ?? d.Downloaded, Downloaded = d.Downloaded,
                Status = d.Status switch { "completed" => "done", "downloading" => "active", _ => "pending" },
            };
            return new { Segments = new[] { segment } };
        }
    }

    // ---- end of a transfer and retries ----

    private static bool Retryable(string category) =>
        category is "network_timeout" or "connection_lost" or "dns_failed" or "http_429" or "http_5xx";

    /// <summary>Records how a transfer ended, unless a command stopped or restarted it meanwhile.</summary>
    private void Finish(Download d, int generation, (string Category, string Message)? failure, long written)
    {
        lock (_gate)
        {
            if (d.Generation != generation || d.Status != "downloading" || !_downloads.ContainsKey(d.Id)) return;
            d.SpeedBps = 0;
            d.UpdatedAt = Now();
            if (failure is not { } f)
            {
                d.Status = "completed";
                d.Downloaded = written;
                d.Total ??= written;
                Emit("download_completed", new { DownloadId = d.Id, BytesWritten = written });
            }
            else
            {
                d.Status = "failed";
                d.ErrorCode = d.FailureCategory = f.Category;
                d.ErrorMessage = f.Message;
                if (d.AutoRetry && d.RetryCount < d.MaxRetries && Retryable(f.Category)) ScheduleRetry(d);
                else EmitFailed(d);
            }
            Pump();
        }
    }

    private void EmitFailed(Download d) =>
        Emit("download_failed", new { DownloadId = d.Id, d.ErrorCode, d.ErrorMessage, d.FailureCategory });

    /// <summary>Waits 2 s times the retry number, then starts the transfer again.</summary>
    private void ScheduleRetry(Download d)
    {
        d.RetryCount++;
        var delay = TimeSpan.FromSeconds(2 * d.RetryCount);
        d.NextRetryAt = Now() + (long)delay.TotalMilliseconds;
        var cts = d.RetryCts = new CancellationTokenSource();
        Emit("download_retry_scheduled", new { DownloadId = d.Id, d.FailureCategory, d.RetryCount, d.NextRetryAt, d.ErrorCode, d.ErrorMessage });
        _ = Task.Delay(delay, cts.Token).ContinueWith(_ =>
        {
            lock (_gate)
            {
                if (cts.IsCancellationRequested || d.Status != "failed" || !_downloads.ContainsKey(d.Id)) return;
                // A retry continues a download that was already running, so it does not wait for a
                // queue slot.
                ClearRetry(d, announce: true);
                Begin(d);
                Pump();
            }
        }, TaskScheduler.Default);
    }

    private void ClearRetry(Download d, bool announce)
    {
        d.RetryCts?.Cancel();
        d.RetryCts = null;
        if (d.NextRetryAt is null) return;
        d.NextRetryAt = null;
        if (announce) Emit("download_retry_started", new { DownloadId = d.Id, d.RetryCount });
    }
}
