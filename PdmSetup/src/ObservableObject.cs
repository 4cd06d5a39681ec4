using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Pdm.Setup;

/* Base for the setup view model: change notification for bound properties. */
public abstract class ObservableObject : INotifyPropertyChanged
{
    /// <summary>Raised for every property change the window binds to.</summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>Tells bindings that <paramref name="name"/> changed.</summary>
    protected void Raise(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

    /// <summary>Stores a new value and raises the property; false when the value is unchanged.</summary>
    protected bool Set<T>(ref T field, T value, [CallerMemberName] string? name = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        Raise(name!);
        return true;
    }
}
