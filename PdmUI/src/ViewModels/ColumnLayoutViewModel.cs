/*
 * The download list's column widths (Name, Size, Status, Speed, ETA, Q, Date), shared by the
 * header and every row so a dragged header splitter resizes the whole column. A column named in
 * the settings' HiddenColumns gets no width. Every change raises Changed, and the main view model
 * writes the layout back into the UI settings through ApplyTo.
 */
using Avalonia.Controls;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

public sealed class ColumnLayoutViewModel : ViewModelBase
{
    private readonly HashSet<string> _hidden;
    private double _name, _size, _status, _speed, _eta, _q, _date;

    public ColumnLayoutViewModel(UiSettings settings)
    {
        _hidden = settings.HiddenColumns.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToHashSet();
        (_name, _size, _status, _speed, _eta, _q, _date) = (settings.ColNameWidth, settings.ColSizeWidth, settings.ColStatusWidth,
            settings.ColSpeedWidth, settings.ColEtaWidth, settings.ColQWidth, settings.ColDateWidth);
    }

    /// <summary>Raised after any width changes.</summary>
    public event Action? Changed;

    public GridLength NameWidth { get => Get(_name, "name"); set => Put(ref _name, value); }
    public GridLength SizeWidth { get => Get(_size, "size"); set => Put(ref _size, value); }
    public GridLength StatusWidth { get => Get(_status, "status"); set => Put(ref _status, value); }
    public GridLength SpeedWidth { get => Get(_speed, "speed"); set => Put(ref _speed, value); }
    public GridLength EtaWidth { get => Get(_eta, "eta"); set => Put(ref _eta, value); }
    public GridLength QWidth { get => Get(_q, "q"); set => Put(ref _q, value); }
    public GridLength DateWidth { get => Get(_date, "date"); set => Put(ref _date, value); }

    private GridLength Get(double width, string key) => new(_hidden.Contains(key) ? 0 : width);

    private void Put(ref double field, GridLength value, [System.Runtime.CompilerServices.CallerMemberName] string? name = null)
    {
        // Only real pixel widths are kept; a column dragged to nothing keeps a sliver to grab.
        var width = Math.Max(24, Math.Round(value.Value));
        if (!value.IsAbsolute || field.Equals(width)) return;
        field = width;
        Raise(name);
        Changed?.Invoke();
    }

    /// <summary>The settings with this layout's widths.</summary>
    public UiSettings ApplyTo(UiSettings settings) => settings with
    {
        ColNameWidth = _name, ColSizeWidth = _size, ColStatusWidth = _status, ColSpeedWidth = _speed,
        ColEtaWidth = _eta, ColQWidth = _q, ColDateWidth = _date,
    };
}
