/*
 * Derived state of a download row that the list and the row actions need beyond the daemon's
 * fields: a failed row that waits for its next automatic retry, and a completed row whose file
 * the missing-file check found gone, and the source URL a redownload fetches again.
 */
namespace Pdm.UI.ViewModels;

public sealed partial class DownloadItemViewModel
{
    private bool _isFileMissing;

    /// <summary>The full source URL (redownload fetches it again).</summary>
    public string Url => _url;

    /// <summary>Failed, with the daemon's next retry time set.</summary>
    public bool IsWaitingForRetry => IsFailed && NextRetryAt is not null;

    /// <summary>Completed and not found missing by the last file check.</summary>
    public bool HasFileOnDisk => IsCompleted && !IsFileMissing;

    /// <summary>Set by MainWindowViewModel.ApplyMissingFiles.</summary>
    public bool IsFileMissing
    {
        get => _isFileMissing;
        set { if (Set(ref _isFileMissing, value)) Raise(nameof(HasFileOnDisk)); }
    }
}
