/*
 * The data the daemon sends: the snapshot that replaces the UI's state, the download rows inside
 * it, the event envelope that updates it, and the smaller answers of single requests. Members
 * carry the names the callers read; Json.Options maps them to snake_case on the wire.
 */
using System.Text.Json;

namespace Pdm.UI.Models;

/// <summary>One download as the daemon reports it.</summary>
public sealed record DownloadSummaryDto
{
    public ulong Id { get; init; }
    public string Filename { get; init; } = "";
    public string SavePath { get; init; } = "";
    public string Url { get; init; } = "";
    /// <summary>queued / downloading / paused / completed / failed / cancelled.</summary>
    public string Status { get; init; } = "queued";
    /// <summary>"direct_http" or "media".</summary>
    public string DownloadKind { get; init; } = "direct_http";
    public long DownloadedBytes { get; init; }
    public long? TotalBytes { get; init; }
    public long Priority { get; init; }
    public long SegmentCount { get; init; } = 1;
    public string? ErrorCode { get; init; }
    public string? ErrorMessage { get; init; }
    public string? FailureCategory { get; init; }
    public string? MediaTitle { get; init; }
    public string? MediaFormatLabel { get; init; }
    public bool ResumeCapable { get; init; }
    public bool SegmentCapable { get; init; }
    public bool SupportsRange { get; init; }
    public bool AutoRetryEnabled { get; init; } = true;
    public bool IsMerging { get; init; }
    public ulong SpeedLimitBytes { get; init; }
    public long RetryCount { get; init; }
    public long MaxRetries { get; init; } = 3;
    /// <summary>Unix ms of the next automatic retry, when one is scheduled.</summary>
    public long? NextRetryAt { get; init; }
    public long TotalFragments { get; init; }
    public long DownloadedFragments { get; init; }
    /// <summary>Unix ms.</summary>
    public long CreatedAt { get; init; }
    public long? UpdatedAt { get; init; }
}

/// <summary>How many downloads run and wait.</summary>
public sealed record QueueStatusDto
{
    public int ActiveCount { get; init; }
    public int QueuedCount { get; init; }
}

/// <summary>Whether the queue is held.</summary>
public sealed record QueueControlStatusDto
{
    public bool QueueSuspended { get; init; }
}

/// <summary>The global speed cap; 0 is unlimited.</summary>
public sealed record SpeedLimitDto
{
    public ulong BytesPerSecond { get; init; }
}

/// <summary>The daemon's engine settings.</summary>
public sealed record AppSettingsDto
{
    public string DefaultSaveDir { get; init; } = "";
    public uint MaxConcurrentDownloads { get; init; } = 3;
    public bool QueueSuspended { get; init; }
    public ulong SpeedLimitBytes { get; init; }
    public bool DefaultAutoRetryEnabled { get; init; } = true;
    public long DefaultMaxRetries { get; init; } = 3;
    public uint MaxConnectionsPerDownload { get; init; } = 1;
    public string CaptureFileTypes { get; init; } = "";
    public string CaptureSiteExclusions { get; init; } = "";
    public string CaptureBrowsers { get; init; } = "";
}

/// <summary>A link the browser extension (or Add URL) handed over, waiting for the user.</summary>
public sealed record BrowserCaptureDto
{
    public ulong Id { get; init; }
    public string Url { get; init; } = "";
    public string? SuggestedFilename { get; init; }
    public string? MediaFormat { get; init; }
    public string? MediaFormatLabel { get; init; }
    public string? MediaTitle { get; init; }
}

/// <summary>Everything the window shows, in one answer.</summary>
public sealed record AppSnapshotDto
{
    public List<DownloadSummaryDto> Downloads { get; init; } = [];
    public QueueStatusDto QueueStatus { get; init; } = new();
    public QueueControlStatusDto QueueControlStatus { get; init; } = new();
    public AppSettingsDto Settings { get; init; } = new();
    public SpeedLimitDto SpeedLimit { get; init; } = new();
    public BrowserCaptureDto? ActiveCapture { get; init; }
}

/// <summary>One incremental change; Payload's shape depends on Type.</summary>
public sealed record EventEnvelopeDto(string Type, JsonElement Payload);

/// <summary>A folder downloads may be saved to or moved into; only "user:n" ids are removable.</summary>
public sealed record AllowedFolderDto(string Id, string Label);

/// <summary>A daemon scheduler task ("start_queue" / "pause_active").</summary>
public sealed record SchedulerTaskDto
{
    public ulong Id { get; init; }
    public string Name { get; init; } = "";
    public string Action { get; init; } = "";
    public bool Enabled { get; init; }
    public bool RepeatDaily { get; init; }
    /// <summary>Bit 0 = Monday ... bit 6 = Sunday; 0 means every day.</summary>
    public int DaysMask { get; init; }
    /// <summary>Unix ms of the next run.</summary>
    public long RunAt { get; init; }
}

/// <summary>One byte range of a download and how far it got.</summary>
public sealed record SegmentDto
{
    public int Index { get; init; }
    public long Start { get; init; }
    public long End { get; init; }
    public long Downloaded { get; init; }
    /// <summary>active / pending / done.</summary>
    public string Status { get; init; } = "pending";
}

/// <summary>The formats a media URL offers.</summary>
public sealed record MediaProbeDto
{
    public string? Title { get; init; }
    public List<MediaPresetDto> Presets { get; init; } = [];
    public List<MediaFormatDto> Formats { get; init; } = [];
}

public sealed record MediaPresetDto(string Label, string FormatSelector);

public sealed record MediaFormatDto(string Label, string FormatId);
