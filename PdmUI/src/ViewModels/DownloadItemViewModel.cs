/*
 * Holds the observable state of one download row, seeded from a DownloadSummaryDto and refreshed
 * by later Apply calls with newer summaries. Each setter goes through Set from ViewModelBase and
 * raises extra change notices for its computed display properties only when Set reports a change.
 * Apply writes status, byte counts, URL and speed straight to their fields, then raises Status,
 * SpeedBps and the whole derived set once at the end through RaiseDerived. Status strings such as
 * "downloading", "failed" and "paused" drive the Is* flags and CanContinue. Date columns are
 * re-raised by RefreshLocalizedDates.
 */
using System;
using Pdm.UI.Models;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

/// Mutable per-download row state.
public sealed partial class DownloadItemViewModel : ViewModelBase
{
    private string _filename = "";
    private string _savePath = "";
    private string _url = "";
    private string _status = "queued";
    private long _downloadedBytes;
    private long? _totalBytes;
    private double _speedBps;
    private long _priority;
    private string? _errorCode;
    private string? _errorMessage;
    /// <summary>
    /// The defaults for segment count, max retries, auto-retry and download kind are replaced by
    /// the constructor's Apply call. Apply never touches _isSelected, _isVisible or _qStr, so those
    /// keep their values across summary updates.
    /// </summary>
    private long _segmentCount = 1;
    private bool _resumeCapable;
    private bool _segmentCapable;
    private bool _supportsRange;
    private ulong _speedLimitBytes;
    // Failure category key; its display text comes from FailureCategoryLabel.
    private string? _failureCategory;
    private long _retryCount;
    private long _maxRetries = 3;
    private long? _nextRetryAt;
    private bool _autoRetryEnabled = true;
    private long _createdAt;
    private long? _updatedAt;
    private bool _isSelected;
    private bool _isVisible = true;
    /// The queue label shown in the Q column (an em dash when none).
    private string _qStr = "—";

    // Media / adaptive-stream metadata, set from the core DTO.
    private string _downloadKind = "direct_http";
    private string? _mediaTitle;
    private string? _mediaFormatLabel;
    private long _totalFragments;
    private long _downloadedFragments;
    private bool _isMerging;

    /// <summary>
    /// Id is fixed here and never changes afterward. Apply fills every other DTO-backed value from
    /// the same DTO. _speedBps starts at 0 and Apply leaves it alone for a downloading DTO, so a
    /// new row starts with no speed either way.
    /// </summary>
    public DownloadItemViewModel(DownloadSummaryDto dto)
    {
        Id = dto.Id;
        _status = dto.Status;
        _downloadedBytes = dto.DownloadedBytes;
        _totalBytes = dto.TotalBytes;
        Apply(dto);
        _filename = dto.Filename;
        _savePath = dto.SavePath;
        _url = dto.Url;
    }

    public ulong Id { get; }

    public string Filename
    {
        get => _filename;
        // A new name from a rename or a summary update brings its own file-type icon.
        private set { if (Set(ref _filename, value)) { Raise(nameof(FileIcon)); Raise(nameof(HasFileIcon)); } }
    }

    public string SavePath
    {
        get => _savePath;
        set => Set(ref _savePath, value);
    }

    /// The URL with its query string stripped.
    public string UrlDisplay
    {
        get
        {
            // Only the query is cut: "a/b.zip?t=1" becomes "a/b.zip". A URL without '?' is
            // returned unchanged.
            var idx = _url.IndexOf('?');
            return idx < 0 ? _url : _url[..idx];
        }
    }

    public string Status
    {
        get => _status;
        // Status feeds the progress, speed, ETA and every Is* flag, so a real change re-raises the
        // full derived set.
        set { if (Set(ref _status, value)) RaiseDerived(); }
    }

    public long DownloadedBytes
    {
        get => _downloadedBytes;
        set { if (Set(ref _downloadedBytes, value)) RaiseDerived(); }
    }

    public long? TotalBytes
    {
        get => _totalBytes;
        set { if (Set(ref _totalBytes, value)) RaiseDerived(); }
    }

    public double SpeedBps
    {
        get => _speedBps;
        // Only the speed and ETA strings read SpeedBps, so nothing else is re-raised.
        set { if (Set(ref _speedBps, value)) { Raise(nameof(SpeedStr)); Raise(nameof(EtaStr)); } }
    }

    public long Priority
    {
        get => _priority;
        set { if (Set(ref _priority, value)) Raise(nameof(PriorityStr)); }
    }

    public string? ErrorCode
    {
        get => _errorCode;
        set => Set(ref _errorCode, value);
    }

    public string? ErrorMessage
    {
        get => _errorMessage;
        set => Set(ref _errorMessage, value);
    }

    public long SegmentCount
    {
        get => _segmentCount;
        set => Set(ref _segmentCount, value);
    }

    public bool ResumeCapable { get => _resumeCapable; set => Set(ref _resumeCapable, value); }
    public bool SegmentCapable { get => _segmentCapable; set => Set(ref _segmentCapable, value); }
    public bool SupportsRange { get => _supportsRange; set => Set(ref _supportsRange, value); }

    public ulong SpeedLimitBytes
    {
        get => _speedLimitBytes;
        set { if (Set(ref _speedLimitBytes, value)) { Raise(nameof(HasSpeedLimit)); Raise(nameof(SpeedLimitStr)); Raise(nameof(SpeedLimitDetailStr)); } }
    }

    public bool HasSpeedLimit => SpeedLimitBytes != 0;
    /// <summary>
    /// Zero means no limit. The short column is empty in that case, while the detail view shows an
    /// em dash.
    /// </summary>
    public string SpeedLimitStr => SpeedLimitBytes != 0 ? "≤ " + Formatting.Speed(SpeedLimitBytes) : "";
    public string SpeedLimitDetailStr => SpeedLimitBytes != 0 ? Formatting.Speed(SpeedLimitBytes) : "—";

    public string? FailureCategory
    {
        get => _failureCategory;
        set { if (Set(ref _failureCategory, value)) Raise(nameof(FailureCategoryDisplay)); }
    }
    public long RetryCount { get => _retryCount; set => Set(ref _retryCount, value); }
    public long MaxRetries { get => _maxRetries; set => Set(ref _maxRetries, value); }
    public long? NextRetryAt
    {
        get => _nextRetryAt;
        set { if (Set(ref _nextRetryAt, value)) { Raise(nameof(IsWaitingForRetry)); Raise(nameof(NextRetryStr)); } }
    }
    public bool AutoRetryEnabled { get => _autoRetryEnabled; set => Set(ref _autoRetryEnabled, value); }

    /// Retry-now is offered only for failed rows.
    public bool CanRetry => IsFailed;
    public string FailureCategoryDisplay => Formatting.FailureCategoryLabel(FailureCategory);
    /// <summary>
    /// A null NextRetryAt renders as an em dash.
    /// </summary>
    public string NextRetryStr => NextRetryAt is { } next ? LocalizedDate.Format(next) : "—";
    public bool HasError => !string.IsNullOrEmpty(ErrorMessage);

    public long CreatedAt { get => _createdAt; set => Set(ref _createdAt, value); }
    public long? UpdatedAt
    {
        get => _updatedAt;
        set { if (Set(ref _updatedAt, value)) Raise(nameof(DateStr)); }
    }

    public bool IsSelected { get => _isSelected; set => Set(ref _isSelected, value); }
    public bool IsVisible { get => _isVisible; set => Set(ref _isVisible, value); }
    public string QStr { get => _qStr; set => Set(ref _qStr, value); }

    public string ExtBadge => Formatting.ExtBadge(Filename);
    public string Category => Formatting.Category(Filename);

    /// Native file-type icon for the filename, or null when no icon
    /// is available.
    public Avalonia.Media.IImage? FileIcon => FileIcons.Current.GetIcon(Filename);

    /// Whether <see cref="FileIcon"/> is present.
    public bool HasFileIcon => FileIcon != null;

    public double ProgressPercent => Formatting.ProgressPercent(Status, DownloadedBytes, TotalBytes);
    /// <summary>
    /// Math.Round with no mode rounds halves to even, so 12.5 shows "12%" and 13.5 shows "14%".
    /// </summary>
    public string PctStr => $"{Math.Round(ProgressPercent)}%";
    /// <summary>
    /// Falls back to the bytes received so far when the total is unknown. For example, TotalBytes
    /// null and 500 downloaded gives Bytes(500). With neither value, null is passed on.
    /// </summary>
    public string SizeStr =>
        Formatting.Bytes(TotalBytes ?? (DownloadedBytes > 0 ? DownloadedBytes : null));
    public string DownloadedStr => Formatting.Bytes(DownloadedBytes);
    /// <summary>
    /// Any status other than downloading shows a speed of 0, even if SpeedBps still holds a value.
    /// </summary>
    public string SpeedStr => Formatting.Speed(IsDownloading ? SpeedBps : 0);
    public string EtaStr => Formatting.Eta(Status, DownloadedBytes, TotalBytes, SpeedBps);

    /// UpdatedAt preferred, CreatedAt fallback. Recomputed on a language
    /// switch through <see cref="RefreshLocalizedDates"/>.
    public string DateStr => LocalizedDate.Format(UpdatedAt ?? CreatedAt);

    /// Re-raises the date/time columns so a language switch re-renders
    /// the dates.
    public void RefreshLocalizedDates()
    {
        Raise(nameof(DateStr));
        Raise(nameof(NextRetryStr));
    }

    /// Non-zero priority rendered as "prio +N" / "prio -N".
    public string PriorityStr => Priority != 0 ? $"prio {Priority:+#0;-#0;0}" : "";

    /// <summary>
    /// True for every status except completed and cancelled, including failed and any unrecognized
    /// string.
    /// </summary>
    public bool IsUnfinished => Status is not ("completed" or "cancelled");
    public bool IsDownloading => Status == "downloading";
    public bool IsCompleted => Status == "completed";
    public bool IsPaused => Status == "paused";
    public bool IsQueuedStatus => Status == "queued";
    public bool IsFailed => Status == "failed";
    public bool IsCancelled => Status == "cancelled";
    /// <summary>
    /// Paused and queued rows can always continue. Failed rows can continue through the retry path.
    /// </summary>
    public bool CanContinue => IsPaused || IsQueuedStatus || (IsFailed && CanRetry);

    // ---- Media / adaptive-stream metadata ----

    /// "direct_http" or "media".
    public string DownloadKind
    {
        get => _downloadKind;
        private set { if (Set(ref _downloadKind, value)) Raise(nameof(IsMedia)); }
    }

    public bool IsMedia => DownloadKind == "media";

    public string? MediaTitle
    {
        get => _mediaTitle;
        private set => Set(ref _mediaTitle, value);
    }

    public string? MediaFormatLabel
    {
        get => _mediaFormatLabel;
        private set => Set(ref _mediaFormatLabel, value);
    }

    public long TotalFragments
    {
        get => _totalFragments;
        private set => Set(ref _totalFragments, value);
    }

    public long DownloadedFragments
    {
        get => _downloadedFragments;
        private set => Set(ref _downloadedFragments, value);
    }

    public bool IsMerging
    {
        get => _isMerging;
        private set => Set(ref _isMerging, value);
    }

    /// Renames the row and refreshes the filename-derived properties.
    public void ApplyRename(string newFilename)
    {
        // The Filename setter raises the icon notices only when the name changes and never raises
        // ExtBadge or Category. The explicit raises below refresh all four unconditionally.
        Filename = newFilename;
        Raise(nameof(ExtBadge));
        Raise(nameof(Category));
        Raise(nameof(FileIcon));
        Raise(nameof(HasFileIcon));
    }

    /// Sets every value property from the DTO and raises the derived
    /// properties once.
    public void Apply(DownloadSummaryDto dto)
    {
        // Filename goes through its setter so a changed name refreshes the icon properties.
        Filename = dto.Filename;
        SavePath = dto.SavePath;
        // There is no Url property, so the field is written directly and UrlDisplay must be raised
        // by hand.
        _url = dto.Url;
        Raise(nameof(UrlDisplay));
        // Status and byte counts go to their fields so RaiseDerived runs once at the end rather
        // than once per setter.
        _status = dto.Status;
        _downloadedBytes = dto.DownloadedBytes;
        _totalBytes = dto.TotalBytes;
        // The speed is kept while the row is still downloading and cleared for any other status,
        // so the ETA cannot use a stale rate.
        if (dto.Status != "downloading") _speedBps = 0;
        Priority = dto.Priority;
        ErrorCode = dto.ErrorCode;
        ErrorMessage = dto.ErrorMessage;
        // The ErrorMessage setter does not raise HasError, so it is raised here after the message
        // is stored.
        Raise(nameof(HasError));
        SegmentCount = dto.SegmentCount;
        ResumeCapable = dto.ResumeCapable;
        SegmentCapable = dto.SegmentCapable;
        SupportsRange = dto.SupportsRange;
        SpeedLimitBytes = dto.SpeedLimitBytes;
        FailureCategory = dto.FailureCategory;
        RetryCount = dto.RetryCount;
        MaxRetries = dto.MaxRetries;
        NextRetryAt = dto.NextRetryAt;
        AutoRetryEnabled = dto.AutoRetryEnabled;
        DownloadKind = dto.DownloadKind;
        MediaTitle = dto.MediaTitle;
        MediaFormatLabel = dto.MediaFormatLabel;
        TotalFragments = dto.TotalFragments;
        DownloadedFragments = dto.DownloadedFragments;
        IsMerging = dto.IsMerging;
        CreatedAt = dto.CreatedAt;
        UpdatedAt = dto.UpdatedAt;
        // These two were written to their fields above, so their own notices are raised explicitly
        // once everything is assigned.
        Raise(nameof(Status));
        Raise(nameof(SpeedBps));
        // This runs last so every derived getter reads the fully updated state instead of a mix of
        // old and new values.
        RaiseDerived();
    }

    /// <summary>
    /// Re-raises every computed property that depends on status, byte counts, speed, filename or
    /// retry state. Status changes, byte changes and Apply share it, so a property added to the row
    /// that reads these values needs a line here.
    /// </summary>
    private void RaiseDerived()
    {
        Raise(nameof(ProgressPercent));
        Raise(nameof(PctStr));
        Raise(nameof(SizeStr));
        Raise(nameof(DownloadedStr));
        Raise(nameof(SpeedStr));
        Raise(nameof(EtaStr));
        Raise(nameof(IsUnfinished));
        Raise(nameof(IsDownloading));
        Raise(nameof(IsCompleted));
        Raise(nameof(IsPaused));
        Raise(nameof(IsQueuedStatus));
        Raise(nameof(IsFailed));
        Raise(nameof(IsCancelled));
        Raise(nameof(CanContinue));
        Raise(nameof(ExtBadge));
        Raise(nameof(Category));
        Raise(nameof(IsWaitingForRetry));
        Raise(nameof(HasFileOnDisk));
        Raise(nameof(CanRetry));
        Raise(nameof(FailureCategoryDisplay));
        Raise(nameof(NextRetryStr));
    }
}
