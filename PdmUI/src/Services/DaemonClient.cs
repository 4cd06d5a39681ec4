/*
 * Talks to the download service (pdmd) over a local named pipe. Every call opens its own
 * short-lived connection, writes one JSON request line {"cmd": ..., "args": {...}} and reads one
 * JSON answer line {"ok": true, "data": ...} or {"ok": false, "error": "..."}, so a call never
 * waits behind the event long-poll. A refusal becomes DaemonErrorException carrying the daemon's
 * message; a pipe that cannot be reached or breaks becomes DaemonUnavailableException. The pipe
 * name comes from the PDM_PIPE environment variable (default "pdmd"), so tests and runs can point
 * the window at another service.
 */
using System.IO.Pipes;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Pdm.UI.Models;

namespace Pdm.UI.Services;

/// <summary>The daemon refused a request; Message is its own text.</summary>
public sealed class DaemonErrorException(string message) : Exception(message);

/// <summary>The daemon could not be reached, or the link broke mid-call.</summary>
public sealed class DaemonUnavailableException(string message, Exception? inner = null) : Exception(message, inner);

/// <summary>Client side of the daemon's pipe protocol.</summary>
public class DaemonClient
{
    /// <summary>The pipe the daemon listens on unless PDM_PIPE names another.</summary>
    public static string DefaultPipeName =>
        Environment.GetEnvironmentVariable("PDM_PIPE") is { Length: > 0 } name ? name : "pdmd";

    private readonly string _pipeName;
    private readonly TimeSpan _connectTimeout;

    public DaemonClient(string? pipeName = null, TimeSpan? connectTimeout = null)
    {
        _pipeName = pipeName ?? DefaultPipeName;
        _connectTimeout = connectTimeout ?? TimeSpan.FromSeconds(2);
    }

    /// <summary>Sends one request and returns the answer's data (an empty object when none).</summary>
    public async Task<JsonElement> SendAsync(string cmd, object? args = null, CancellationToken ct = default)
    {
        var request = JsonSerializer.Serialize(new { cmd, args = args ?? new { } }, Json.Options);
        string? line;
        try
        {
            await using var pipe = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            await pipe.ConnectAsync((int)_connectTimeout.TotalMilliseconds, ct).ConfigureAwait(false);
            using var reader = new StreamReader(pipe, Encoding.UTF8, false, 4096, leaveOpen: true);
            await using var writer = new StreamWriter(pipe, new UTF8Encoding(false), 4096, leaveOpen: true);
            await writer.WriteLineAsync(request.AsMemory(), ct).ConfigureAwait(false);
            await writer.FlushAsync(ct).ConfigureAwait(false);
            line = await reader.ReadLineAsync(ct).ConfigureAwait(false);
        }
        catch (Exception ex) when (ex is IOException or TimeoutException or UnauthorizedAccessException or ObjectDisposedException)
        {
            throw new DaemonUnavailableException($"download service unavailable: {ex.Message}", ex);
        }

        if (line is null) throw new DaemonUnavailableException("download service closed the connection");
        using var doc = JsonDocument.Parse(line);
        var root = doc.RootElement;
        if (!root.TryGetProperty("ok", out var ok) || ok.ValueKind != JsonValueKind.True)
        {
            var message = root.TryGetProperty("error", out var e) && e.ValueKind == JsonValueKind.String
                ? e.GetString()! : "request failed";
            throw new DaemonErrorException(message);
        }
        return root.TryGetProperty("data", out var data) ? data.Clone() : JsonDocument.Parse("{}").RootElement.Clone();
    }

    private async Task<T> SendAsync<T>(string cmd, object? args = null, CancellationToken ct = default) =>
        (await SendAsync(cmd, args, ct).ConfigureAwait(false)).Deserialize<T>(Json.Options)
        ?? throw new DaemonErrorException("empty answer");

    // ---- connection, state and events ----

    /// <summary>True when the daemon answers at all.</summary>
    public async Task<bool> PingAsync()
    {
        try { await SendAsync("ping").ConfigureAwait(false); return true; }
        catch (Exception ex) when (ex is DaemonErrorException or DaemonUnavailableException) { return false; }
    }

    public Task<AppSnapshotDto> GetSnapshotAsync() => SendAsync<AppSnapshotDto>("get_snapshot");

    /// <summary>
    /// Long-poll: waits up to <paramref name="waitMs"/> for events after sequence number
    /// <paramref name="after"/>; returns them with the sequence to ask after next time.
    /// </summary>
    public async Task<(IReadOnlyList<EventEnvelopeDto> Events, long Next)> PollEventsAsync(long after, int waitMs, CancellationToken ct = default)
    {
        var data = await SendAsync("poll_events", new { after, waitMs }, ct).ConfigureAwait(false);
        var events = data.GetProperty("events").Deserialize<List<EventEnvelopeDto>>(Json.Options) ?? [];
        return (events, data.GetProperty("next").GetInt64());
    }

    /// <summary>The daemon's health and settings diagnostics for the bug report (no download list).</summary>
    public Task<JsonElement> GetDiagnosticsAsync() => SendAsync("get_diagnostics");

    // ---- captures and adding ----

    public Task<JsonElement> AddUrlAsync(string url) => SendAsync("add_url", new { url });

    public Task<JsonElement> ConfirmDownloadAsync(ulong captureId, bool? queueOnly = null, string? saveDir = null,
        string? mediaFormat = null, string? mediaFormatLabel = null, string? mediaTitle = null) =>
        SendAsync("confirm_download", new { captureId, queueOnly, saveDir, mediaFormat, mediaFormatLabel, mediaTitle });

    public Task<JsonElement> CancelCaptureAsync(ulong captureId) => SendAsync("cancel_capture", new { captureId });

    public Task<JsonElement> ProbeUrlAsync(string url) => SendAsync("probe_url", new { url });

    public Task<JsonElement> ProbeMediaFormatsAsync(string url) => SendAsync("probe_media_formats", new { url });

    // ---- one download ----

    public Task<JsonElement> StartDownloadNowAsync(ulong downloadId) => SendAsync("start_download_now", new { downloadId });
    public Task<JsonElement> StartDownloadAsync(ulong downloadId) => SendAsync("start_download", new { downloadId });
    public Task<JsonElement> PauseDownloadAsync(ulong downloadId) => SendAsync("pause_download", new { downloadId });
    public Task<JsonElement> ResumeDownloadNowAsync(ulong downloadId) => SendAsync("resume_download_now", new { downloadId });
    public Task<JsonElement> CancelDownloadAsync(ulong downloadId) => SendAsync("cancel_download", new { downloadId });
    public Task<JsonElement> RetryDownloadNowAsync(ulong downloadId) => SendAsync("retry_download_now", new { downloadId });
    public Task<JsonElement> RevealDownloadFileAsync(ulong downloadId) => SendAsync("reveal_download_file", new { downloadId });
    public Task<JsonElement> OpenDownloadFileAsync(ulong downloadId) => SendAsync("open_download_file", new { downloadId });

    public Task<JsonElement> RemoveDownloadAsync(ulong downloadId, bool deleteFile, string deleteMode) =>
        SendAsync("remove_download", new { downloadId, deleteFile, deleteMode });

    public Task<JsonElement> RenameDownloadFileAsync(ulong downloadId, string newName) =>
        SendAsync("rename_download_file", new { downloadId, newName });

    public Task<JsonElement> MoveDownloadFileAsync(ulong downloadId, string folderId) =>
        SendAsync("move_download_file", new { downloadId, folderId });

    /// <summary>0 means unlimited.</summary>
    public Task<JsonElement> SetDownloadSpeedLimitAsync(ulong downloadId, ulong bytesPerSecond) =>
        SendAsync("set_download_speed_limit", new { downloadId, bytesPerSecond });

    /// <summary>1 (last) to 100 (first).</summary>
    public Task<JsonElement> SetDownloadPriorityAsync(ulong downloadId, int priority) =>
        SendAsync("set_download_priority", new { downloadId, priority });

    public Task<JsonElement> GetDownloadRetryPolicyAsync(ulong downloadId) =>
        SendAsync("get_download_retry_policy", new { downloadId });

    public Task<JsonElement> SetDownloadRetryPolicyAsync(ulong downloadId, bool autoRetryEnabled, long? maxRetries) =>
        SendAsync("set_download_retry_policy", new { downloadId, autoRetryEnabled, maxRetries });

    public async Task<IReadOnlyList<SegmentDto>> ListSegmentsAsync(ulong downloadId) =>
        (await SendAsync("list_segments", new { downloadId }).ConfigureAwait(false))
        .GetProperty("segments").Deserialize<List<SegmentDto>>(Json.Options) ?? [];

    /// <summary>Answers {"missing": [ids]} for completed downloads whose file is gone.</summary>
    public Task<JsonElement> CheckDownloadFilesAsync(ulong[] downloadIds) =>
        SendAsync("check_download_files", new { downloadIds });

    // ---- queue and global limits ----

    public Task<JsonElement> ResumeQueueAsync() => SendAsync("resume_queue");
    public Task<JsonElement> SuspendQueueAsync() => SendAsync("suspend_queue");
    public Task<JsonElement> SetMaxConcurrentAsync(uint maxConcurrent) => SendAsync("set_max_concurrent", new { maxConcurrent });
    public Task<JsonElement> SetSpeedLimitAsync(ulong bytesPerSecond) => SendAsync("set_speed_limit", new { bytesPerSecond });

    // ---- allowed folders ----

    public async Task<IReadOnlyList<AllowedFolderDto>> ListAllowedFoldersAsync() =>
        (await SendAsync("list_allowed_folders").ConfigureAwait(false))
        .GetProperty("folders").Deserialize<List<AllowedFolderDto>>(Json.Options) ?? [];

    public Task<JsonElement> AddAllowedFolderAsync(string path) => SendAsync("add_allowed_folder", new { path });
    public Task<JsonElement> RemoveAllowedFolderAsync(string folderId) => SendAsync("remove_allowed_folder", new { folderId });

    // ---- scheduler ----

    public async Task<IReadOnlyList<SchedulerTaskDto>> ListSchedulerTasksAsync() =>
        (await SendAsync("list_scheduler_tasks").ConfigureAwait(false))
        .GetProperty("tasks").Deserialize<List<SchedulerTaskDto>>(Json.Options) ?? [];

    public Task<JsonElement> CreateSchedulerTaskAsync(string name, string action, long runAtMs, bool repeatDaily) =>
        SendAsync("create_scheduler_task", new { name, action, runAt = runAtMs, repeatDaily, daysMask = 0, utcOffsetMinutes = (int?)null });

    public Task<JsonElement> CreateSchedulerTaskExtAsync(string name, string action, long runAtMs, int daysMask, int utcOffsetMinutes) =>
        SendAsync("create_scheduler_task", new { name, action, runAt = runAtMs, repeatDaily = true, daysMask, utcOffsetMinutes = (int?)utcOffsetMinutes });

    public Task<JsonElement> DeleteSchedulerTaskAsync(ulong taskId) => SendAsync("delete_scheduler_task", new { taskId });
    public Task<JsonElement> EnableSchedulerTaskAsync(ulong taskId, bool enabled) => SendAsync("enable_scheduler_task", new { taskId, enabled });
}
