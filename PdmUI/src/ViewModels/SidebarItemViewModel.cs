/*
 * Holds one bindable sidebar entry, identified by its key, with a label, a download count, an
 * active flag and an add-link selection flag. The count is exposed twice: as a raw number and as a
 * string with localized digits. The string is re-raised whenever the count changes or the UI
 * language changes.
 */
using System.Globalization;
using Pdm.UI.Services;
using Avalonia.Media;

namespace Pdm.UI.ViewModels;

public sealed class SidebarItemViewModel : ViewModelBase
{
    private int _count;
    private bool _isActive;
    private bool _isAddUrlSelected;

    public required string Key { get; init; }

    /// <summary>Non-null display name.</summary>
    private string _label = "";

    public string Label
    {
        get => _label;
        set => Set(ref _label, value);
    }

    public int Count
    {
        get => _count;
        set
        {
            // CountStr is raised only when the count actually changes.
            if (Set(ref _count, value))
                Raise(nameof(CountStr));
        }
    }

    /// <summary>
    /// Formats the count with invariant digits first, then converts them to the digits of the
    /// current UI culture.
    /// </summary>
    public string CountStr =>
        UiCulture.Digits(_count.ToString(CultureInfo.InvariantCulture));

    /// <summary>Re-assign localized digits without changing the underlying count.</summary>
    public void RefreshLocalizedCount() => Raise(nameof(CountStr));

    public bool IsActive
    {
        get => _isActive;
        set => Set(ref _isActive, value);
    }

    /// <summary>
    /// True while the dedicated "افزودن لینک" pseudo-category row is selected.
    /// </summary>
    public bool IsAddUrlSelected
    {
        get => _isAddUrlSelected;
        set => Set(ref _isAddUrlSelected, value);
    }

    public IBrush Dot { get; init; }

    public string IconData { get; init; }
}
