/*
 * The ICommand every view model binds its buttons to. It wraps a synchronous action or, through
 * FromAsync, an asynchronous one whose task is left to run on its own. CanExecute is an optional
 * predicate; RaiseCanExecuteChanged asks bound controls to ask again.
 */
using System.Windows.Input;

namespace Pdm.UI.ViewModels;

public sealed class RelayCommand : ICommand
{
    private readonly Action<object?> _execute;
    private readonly Func<object?, bool>? _canExecute;

    public RelayCommand(Action execute) : this(_ => execute()) { }

    public RelayCommand(Action<object?> execute) : this(execute, null) { }

    public RelayCommand(Action<object?> execute, Func<object?, bool>? canExecute)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    /// <summary>Wraps an async action; the returned task is left to run on its own.</summary>
    public static RelayCommand FromAsync(Func<Task> execute) => FromAsync(_ => execute());

    public static RelayCommand FromAsync(Func<object?, Task> execute) => new(p => _ = execute(p));

    public event EventHandler? CanExecuteChanged;

    public bool CanExecute(object? parameter) => _canExecute?.Invoke(parameter) ?? true;

    public void Execute(object? parameter)
    {
        if (CanExecute(parameter)) _execute(parameter);
    }

    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
}
