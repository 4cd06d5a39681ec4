using Avalonia.Media;

namespace Pdm.UI.ViewModels;

public sealed class SidebarItemViewModel : ViewModelBase
{
    public required string Key { get; init; }
    private string _label = "";
    public string Label { get => _label; set => Set(ref _label, value); }
    private int _count;
    public int Count { get => _count; set => Set(ref _count, value); }
    private bool _isActive;
    public bool IsActive { get => _isActive; set => Set(ref _isActive, value); }
    private bool _isAddUrlSelected;
    public bool IsAddUrlSelected { get => _isAddUrlSelected; set => Set(ref _isAddUrlSelected, value); }
    /// <summary>Leading category dot (Queues rows).</summary>
    public IBrush? Dot { get; init; }

    /// <summary>Path data for a leading icon (system rows + their children),
    /// drawn in currentColor. Null on the dot rows.</summary>
    public string? IconData { get; init; }
}
