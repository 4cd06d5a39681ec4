/*
 * Keeps a small progress dialog in step with one download in the shared AppStateStore, found by
 * its id. The constructor subscribes to the store's DownloadsChanged and the queue's
 * PropertyChanged, binds the matching row and fetches its segments. From then on, store changes
 * and changes to the row's own properties both lead to HandleUpdate. HandleUpdate re-raises every
 * derived property, logs status changes, asks the daemon once to reveal the file when the download
 * completes, and refreshes the segment list. Daemon results return to the UI thread through
 * _dispatch. Detach must run when the dialog closes, and every callback checks _detached first.
 */
using System.Collections.ObjectModel;
using Avalonia.Media;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

/// <summary>Compact per-download progress dialog. The daemon owns all truth; this
/// VM tracks its download and updates on DownloadsChanged and item property
/// changes, refreshing the segment list at most every two seconds.</summary>
public sealed class DownloadProgressViewModel : ViewModelBase
{
    private readonly AppStateStore _store;
    private readonly DaemonClient _client;
    private readonly IUiLogService _log;
    private readonly Action<Action> _dispatch;
    /// <summary>
    /// The dialog follows this id, not a row object, so BindTarget can find the current row again
    /// after each DownloadsChanged.
    /// </summary>
    private readonly ulong _downloadId;
    /// <summary>
    /// Set when the reveal is requested, so the folder opens at most once for each dialog, even if
    /// the status reaches completed again.
    /// </summary>
    private bool _revealedOnComplete;
    /// <summary>
    /// Set only by Detach; every handler and the queued segment update return early once it is
    /// true.
    /// </summary>
    private bool _detached;
    /// <summary>
    /// The status seen on the previous update; HandleUpdate compares the new status with it to
    /// detect a move into completed and to force a segment refresh.
    /// </summary>
    private string? _prevStatus;
    /// <summary>
    /// When true, a queued download's primary action starts this download at once, even while the
    /// queue is suspended, and the suspended-queue hint is not shown.
    /// </summary>
    private readonly bool _explicitStartContext;

    public DownloadProgressViewModel(
        AppStateStore store,
        DaemonClient client,
        IUiLogService log,
        UiStrings strings,
        FlowDirection flowDirection,
        ulong downloadId,
        Action<Action>? dispatch = null,
        bool explicitStartContext = false)
    {
        _explicitStartContext = explicitStartContext;
        _store = store;
        _client = client;
        _log = log;
        // Without a dispatcher, updates are posted to Avalonia's UI thread; a caller can pass an
        // action that runs them directly instead.
        _dispatch = dispatch ?? (a => Avalonia.Threading.Dispatcher.UIThread.Post(a));
        _downloadId = downloadId;
        T = strings;
        FlowDirection = flowDirection;
        PrimaryCommand = RelayCommand.FromAsync(PrimaryActionAsync);
        HideCommand = new RelayCommand(() => CloseRequested?.Invoke());

        _store.DownloadsChanged += OnDownloadsChanged;
        _store.Queue.PropertyChanged += OnQueuePropertyChanged;
        BindTarget();
        // Fire-and-forget: the fetch catches daemon errors itself, so an unreachable daemon leaves
        // the segment list empty instead of failing construction.
        _ = RefreshSegmentsAsync(force: true);
    }

    private void OnQueuePropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only QueueSuspended matters here, because it changes a queued row's label, action and
        // hint.
        if (_detached || e.PropertyName != nameof(QueueStatusViewModel.QueueSuspended)) return;
        RaiseStateDerived();
    }

    /// <summary>
    /// Every derived property reads Target or the queue live, so raising all of them together is
    /// simpler than tracking which input changed.
    /// </summary>
    private void RaiseStateDerived()
    {
        Raise(nameof(PrimaryActionLabel));
        Raise(nameof(HasPrimaryAction));
        Raise(nameof(QueueHint));
        Raise(nameof(HasQueueHint));
        Raise(nameof(HasNoRangeHint));
        Raise(nameof(NoRangeHint));
        Raise(nameof(ConnectionsDisplay));
        Raise(nameof(TotalSegmentCount));
        Raise(nameof(ActiveSegmentCount));
        Raise(nameof(RangeCapabilityCode));
        Raise(nameof(DownloadedTotalText));
        Raise(nameof(IsMedia));
        Raise(nameof(DisplayName));
        Raise(nameof(DisplayBadge));
        Raise(nameof(ShowHttpDetails));
        Raise(nameof(FragmentProgress));
        Raise(nameof(HasFragmentProgress));
        Raise(nameof(IsMerging));
        Raise(nameof(PhaseLabel));
        Raise(nameof(HasPhaseLabel));
    }

    /// <summary>True for a media-derived download — HTTP segments and range
    /// details don't apply to media items.</summary>
    public bool IsMedia => Target?.IsMedia ?? false;

    /// <summary>Display name — the media title for media items, else the file name.</summary>
    public string DisplayName =>
        (Target?.IsMedia == true && Target.MediaTitle is { Length: > 0 } t)
            ? t
            : Target?.Filename ?? "";

    /// <summary>Badge chip text. Media: short format label token ("MP4"/"MP3");
    /// file: extension badge.</summary>
    public string DisplayBadge =>
        Target?.IsMedia == true ? MediaBadge() : Target?.ExtBadge ?? "FILE";

    /// <summary>
    /// Takes the text before the first space, middle dot or hyphen and keeps it only if it is one
    /// to four characters. For example, "m4a-128k" gives "M4A", while "Audio only" gives "Audio",
    /// which is five characters, so "VID" is used. An empty or missing label also gives "VID".
    /// </summary>
    private string MediaBadge()
    {
        var fmt = Target?.MediaFormatLabel;
        if (!string.IsNullOrWhiteSpace(fmt))
        {
            // "MP4 · 1080p" → "MP4" (stop at the quality separator).
            var head = fmt.Split(new[] { ' ', '·', '-' })[0].Trim();
            if (head.Length > 0 && head.Length <= 4) return head.ToUpperInvariant();
        }
        return "VID";
    }

    /// <summary>Thread-boxes / connections / capability are HTTP constructs;
    /// media shows a fragment bar and a merging phase instead.</summary>
    public bool ShowHttpDetails => !IsMedia;

    public bool IsMerging => Target?.IsMerging ?? false;

    /// <summary>
    /// Empty for non-media rows or when the total fragment count is zero or below. For example, 12
    /// of 40 fragments shows "12 / 40". HasFragmentProgress is true only when this string is not
    /// empty.
    /// </summary>
    public string FragmentProgress
    {
        get
        {
            var t = Target;
            if (t is null || !t.IsMedia || t.TotalFragments <= 0) return "";
            return $"{t.DownloadedFragments} / {t.TotalFragments}";
        }
    }

    public bool HasFragmentProgress => FragmentProgress.Length > 0;

    public string PhaseLabel => IsMerging ? T.ProgMerging : "";

    public bool HasPhaseLabel => PhaseLabel.Length > 0;

    public UiStrings T { get; }
    public FlowDirection FlowDirection { get; }
    public ulong DownloadId => _downloadId;

    public event Action? CloseRequested;

    public RelayCommand PrimaryCommand { get; }
    public RelayCommand HideCommand { get; }

    private DownloadItemViewModel? _target;
    public DownloadItemViewModel? Target
    {
        get => _target;
        private set
        {
            if (Set(ref _target, value))
            {
                Raise(nameof(HasTarget));
                RaiseStateDerived();
            }
        }
    }

    public bool HasTarget => Target is not null;

    public bool HasSegments => Segments.Count > 0;

    /// <summary>
    /// Statuses outside the four handled cases fall back to the pause text, but HasPrimaryAction
    /// keeps the button hidden for them.
    /// </summary>
    public string PrimaryActionLabel => Target?.Status switch
    {
        "downloading" => T.CmPause,
        "paused" => (!IsMedia && Target?.ResumeCapable != true) ? T.ProgRestart : T.CmResume,
        "queued" => _store.Queue.QueueSuspended && !_explicitStartContext
            ? T.ProgResumeQueue
            : T.ProgStartNow,
        "failed" => T.CmRetryNow,
        _ => T.CmPause,
    };

    public bool HasPrimaryAction => Target?.Status is "downloading" or "paused" or "queued" or "failed";

    public string QueueHint => Target?.Status == "queued"
        ? (_store.Queue.QueueSuspended && !_explicitStartContext ? T.ProgQueueSuspended : T.ProgWaitingSlot)
        : "";

    public bool HasQueueHint => QueueHint.Length > 0;

    /// <summary>
    /// A queued row's SupportsRange is not treated as known, so range hints and the capability code
    /// wait until the status moves past queued.
    /// </summary>
    private bool IsProbed => Target is not null && Target.Status != "queued";

    public string RangeCapabilityCode => Target is null || !IsProbed
        ? "unknown"
        : Target.SupportsRange ? "yes" : "no";

    public bool HasNoRangeHint => !IsMedia && IsProbed && Target?.SupportsRange == false;

    public string NoRangeHint => HasNoRangeHint ? T.ProgNoRange : "";

    /// <summary>
    /// Prefers the fetched segment list. Until that list arrives, it uses the row's own count with
    /// a floor of one, so a reported zero is shown as one connection.
    /// </summary>
    public int TotalSegmentCount => Segments.Count > 0
        ? Segments.Count
        : Math.Max(1, (int)(Target?.SegmentCount ?? 0));

    /// <summary>
    /// Pending segments count as active too, so the active count includes connections that have not
    /// started transferring.
    /// </summary>
    private static bool IsActiveSegment(SegmentBarViewModel s) =>
        s.Status is "active" or "downloading" or "pending";

    public int ActiveSegmentCount => Segments.Count(IsActiveSegment);

    /// <summary>
    /// Examples: 8 segments with 3 active while downloading gives "3 / 8"; the same 8 while paused
    /// gives "8"; one segment gives "1". With no list yet, a queued row gives "—".
    /// </summary>
    public string ConnectionsDisplay
    {
        get
        {
            if (Segments.Count == 0)
            {
                if (Target is null || !IsProbed) return "—";
                return Target.SegmentCapable && TotalSegmentCount > 1
                    ? $"{TotalSegmentCount}"
                    : "1";
            }
            var total = TotalSegmentCount;
            if (total <= 1) return "1";
            var active = ActiveSegmentCount;
            return Target?.Status == "downloading" && active > 0
                ? $"{active} / {total}"
                : $"{total}";
        }
    }

    public string DownloadedTotalText
    {
        get
        {
            var t = Target;
            if (t is null) return "—";
            // A download whose total size is unknown shows the localized unknown-size text after
            // the slash.
            return $"{Formatting.Bytes(t.DownloadedBytes)} / {(t.TotalBytes is { } total ? Formatting.Bytes(total) : T.CapSizeUnknown)}";
        }
    }

    private bool _openFolderWhenDone;
    /// <summary>Per-download option: open the containing folder when this
    /// download finishes. Not persisted — each new progress dialog starts off.</summary>
    public bool OpenFolderWhenDone
    {
        get => _openFolderWhenDone;
        set
        {
            if (Set(ref _openFolderWhenDone, value))
                _log.Log("progress_open_folder_after_complete_toggled", value ? "true" : "false");
        }
    }

    /// <summary>
    /// Unsubscribing matters because the store's events hold references to this object and would
    /// keep calling into a closed dialog.
    /// </summary>
    public void Detach()
    {
        _detached = true;
        _store.DownloadsChanged -= OnDownloadsChanged;
        _store.Queue.PropertyChanged -= OnQueuePropertyChanged;
        if (_target is not null) _target.PropertyChanged -= OnTargetPropertyChanged;
    }

    private void BindTarget()
    {
        var t = _store.Downloads.FirstOrDefault(d => d.Id == _downloadId);
        // If the row is missing, the previous Target stays in place; if it is the same object,
        // nothing changes.
        if (t is null || ReferenceEquals(t, _target)) return;
        // The old row's handler is removed first, so only one row ever feeds updates.
        if (_target is not null) _target.PropertyChanged -= OnTargetPropertyChanged;
        Target = t;
        t.PropertyChanged += OnTargetPropertyChanged;
        // Don't treat the initial bind as a status change (avoids reveal and
        // premature reset); the first real update sets _prevStatus via HandleUpdate.
        _prevStatus ??= t.Status;
    }

    private void OnDownloadsChanged()
    {
        if (_detached) return;
        // Rebinding comes first, so HandleUpdate reads the current row and not one the store has
        // replaced.
        BindTarget();
        HandleUpdate();
    }

    private void OnTargetPropertyChanged(object? s, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (_detached) return;
        // Other property changes on the row are ignored and cause no update.
        if (e.PropertyName is nameof(DownloadItemViewModel.Status)
            or nameof(DownloadItemViewModel.DownloadedBytes)
            or nameof(DownloadItemViewModel.TotalBytes)
            or nameof(DownloadItemViewModel.DownloadedFragments)
            or nameof(DownloadItemViewModel.TotalFragments)
            or nameof(DownloadItemViewModel.IsMerging))
            HandleUpdate();
    }

    private static readonly TimeSpan SegmentRefreshInterval = TimeSpan.FromSeconds(2);
    private string? _lastLoggedStatus;
    private DateTime _lastSegmentRefreshUtc = DateTime.MinValue;
    /// <summary>
    /// The update log line uses the same two-second interval as the segment refresh, so a busy
    /// download logs this event at most once per interval.
    /// </summary>
    private DateTime _lastUpdateLogUtc = DateTime.MinValue;

    public ObservableCollection<SegmentBarViewModel> Segments { get; } = [];

    private void HandleUpdate()
    {
        RaiseStateDerived();
        var status = Target?.Status;
        if (status is not null && status != _lastLoggedStatus)
        {
            _lastLoggedStatus = status;
            _log.Log("progress_window_status_updated", status);
        }
        var utcNow = DateTime.UtcNow;
        if (utcNow - _lastUpdateLogUtc >= SegmentRefreshInterval)
        {
            _lastUpdateLogUtc = utcNow;
            _log.Log("progress_dialog_update_received", null);
        }
        // For example, downloading then completed is true exactly once. Because BindTarget has
        // already set _prevStatus, a dialog opened on a download that is already completed never
        // reveals its folder.
        var justCompleted = status == "completed" && _prevStatus != "completed";
        // A new status redraws the segments at once, so a finished download never keeps a running cell.
        var statusChanged = status != _prevStatus;
        _prevStatus = status;

        if (justCompleted)
        {
            // Each of the three outcomes writes its own log event, so the log shows why no folder
            // opened.
            if (!OpenFolderWhenDone)
                _log.Log("progress_completed_open_folder_skipped", null);
            else if (_revealedOnComplete)
                _log.Log("progress_completed_open_folder_already_done", null);
            else
            {
                _revealedOnComplete = true;
                _log.Log("progress_completed_open_folder_requested", null);
                _ = RevealAsync();
            }
        }

        // A status change forces the fetch past the interval; other updates may be dropped by the
        // throttle.
        _ = RefreshSegmentsAsync(force: statusChanged);
    }

    /// <summary>
    /// Daemon errors are swallowed, and _revealedOnComplete stays set, so a failed reveal is not
    /// tried again.
    /// </summary>
    private async Task RevealAsync()
    {
        try { await _client.RevealDownloadFileAsync(_downloadId).ConfigureAwait(false); }
        catch (Exception ex) when (ex is DaemonErrorException or DaemonUnavailableException) { }
    }

    /// <summary>
    /// The timestamp is set before the await, so calls made while a fetch is in flight and within
    /// the interval are skipped instead of stacking up.
    /// </summary>
    private async Task RefreshSegmentsAsync(bool force = false)
    {
        var now = DateTime.UtcNow;
        if (!force && now - _lastSegmentRefreshUtc < SegmentRefreshInterval)
            return;

        _lastSegmentRefreshUtc = now;

        try
        {
            var segments = await _client.ListSegmentsAsync(_downloadId).ConfigureAwait(false);
            _dispatch(() =>
            {
                // The dialog may have closed while the request was in flight.
                if (_detached) return;
                // The list is rebuilt in full each time, so segments the daemon no longer reports
                // disappear.
                Segments.Clear();
                foreach (var seg in segments)
                    Segments.Add(new SegmentBarViewModel(seg));
                Raise(nameof(HasSegments));
                Raise(nameof(ConnectionsDisplay));
                Raise(nameof(TotalSegmentCount));
                Raise(nameof(ActiveSegmentCount));
                _log.Log("progress_segments_received", Segments.Count.ToString());
                _log.Log("progress_connection_count_displayed", ConnectionsDisplay);
                _log.Log("progress_segment_capability", RangeCapabilityCode);
            });
        }
        catch (Exception ex) when (ex is DaemonErrorException or DaemonUnavailableException) { }
    }

    /// <summary>
    /// The action name exists only for the log; the switch below decides again from the status.
    /// </summary>
    private async Task PrimaryActionAsync()
    {
        var t = Target;
        if (t is null) return;
        var action = t.Status switch
        {
            "downloading" => "pause",
            "paused" => t.ResumeCapable ? "resume" : "restart",
            "queued" => _store.Queue.QueueSuspended && !_explicitStartContext
                ? "resume_queue"
                : "start_now",
            "failed" => "retry",
            _ => "none",
        };
        _log.Log("progress_primary_action_clicked", action);
        try
        {
            switch (t.Status)
            {
                case "downloading": await _client.PauseDownloadAsync(_downloadId).ConfigureAwait(false); break;
                // Both the resume and the restart labels send the same call; the daemon decides
                // what resuming means for that download.
                case "paused": await _client.ResumeDownloadNowAsync(_downloadId).ConfigureAwait(false); break;
                case "queued":
                    // Suspended queue without an explicit start resumes the whole queue; an
                    // explicit start forces this download now; otherwise the download is started
                    // and left to the queue's rules.
                    if (_store.Queue.QueueSuspended && !_explicitStartContext)
                        await _client.ResumeQueueAsync().ConfigureAwait(false);
                    else if (_explicitStartContext)
                        await _client.StartDownloadNowAsync(_downloadId).ConfigureAwait(false);
                    else
                        await _client.StartDownloadAsync(_downloadId).ConfigureAwait(false);
                    break;
                case "failed": await _client.RetryDownloadNowAsync(_downloadId).ConfigureAwait(false); break;
            }
        }
        catch (Exception ex) when (ex is DaemonErrorException or DaemonUnavailableException) { }
    }
}
