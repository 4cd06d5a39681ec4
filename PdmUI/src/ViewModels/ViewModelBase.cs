/*
 * Base for view models that notify bindings of changes: Set stores a new value and raises
 * PropertyChanged with the calling property's name, and does neither when the value is equal.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Pdm.UI.ViewModels;

public abstract class ViewModelBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected void Raise([CallerMemberName] string? name = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    protected bool Set<T>(ref T field, T value, [CallerMemberName] string? name = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        Raise(name);
        return true;
    }
}
