using System.Windows.Input;

namespace Pdm.Setup;

/* A command built from delegates; the view model raises CanExecuteChanged when its gate moves. */
public sealed class RelayCommand : ICommand
{
    private readonly Action<object?> _execute;
    private readonly Func<object?, bool>? _canExecute;

    /// <summary>A command that runs <paramref name="execute"/>, gated by <paramref name="canExecute"/> when given.</summary>
    public RelayCommand(Action<object?> execute, Func<object?, bool>? canExecute = null)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    /// <summary>Raised when the gate may have changed.</summary>
    public event EventHandler? CanExecuteChanged;

    /// <summary>True when no gate was given or the gate allows it.</summary>
    public bool CanExecute(object? parameter) => _canExecute?.Invoke(parameter) ?? true;

    /// <summary>Runs the action.</summary>
    public void Execute(object? parameter) => _execute(parameter);

    /// <summary>Makes bound buttons query <see cref="CanExecute"/> again.</summary>
    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
}
