/*
 * The queue's counters and its held flag as the daemon last reported them. The progress window
 * listens for QueueSuspended.
 */
using Pdm.UI.Models;

namespace Pdm.UI.ViewModels;

public sealed class QueueStatusViewModel : ViewModelBase
{
    private int _activeCount;
    private int _queuedCount;
    private bool _queueSuspended;

    public int ActiveCount { get => _activeCount; private set => Set(ref _activeCount, value); }
    public int QueuedCount { get => _queuedCount; private set => Set(ref _queuedCount, value); }
    public bool QueueSuspended { get => _queueSuspended; private set => Set(ref _queueSuspended, value); }

    public void Apply(QueueStatusDto dto)
    {
        ActiveCount = dto.ActiveCount;
        QueuedCount = dto.QueuedCount;
    }

    public void Apply(QueueControlStatusDto dto) => QueueSuspended = dto.QueueSuspended;
}
