/*
 * Two ICommand implementations for view models: RelayCommand runs a synchronous action, and
 * AsyncRelayCommand awaits a task and reports itself disabled while it runs. Neither subscribes to
 * CommandManager, so the owner calls NotifyCanExecuteChanged whenever something the CanExecute
 * delegate reads changes.
 */
using System.Windows.Input;

namespace EvmeDex.Mvvm;

public sealed class RelayCommand : ICommand
{
    private readonly Action _execute;
    private readonly Func<bool>? _canExecute;

    public RelayCommand(Action execute, Func<bool>? canExecute = null)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    public event EventHandler? CanExecuteChanged;

    /// <summary>
    /// Without a predicate the command is always enabled.
    /// </summary>
    public bool CanExecute(object? parameter) => _canExecute?.Invoke() ?? true;

    public void Execute(object? parameter) => _execute();

    public void NotifyCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
}

/// <summary>
/// Runs one execution at a time. An exception goes to the error handler when there is one;
/// otherwise it is rethrown and reaches the program's global handler.
/// </summary>
public sealed class AsyncRelayCommand : ICommand
{
    private readonly Func<Task> _execute;
    private readonly Func<bool>? _canExecute;
    private readonly Action<Exception>? _error;
    private bool _isRunning;

    public AsyncRelayCommand(Func<Task> execute, Func<bool>? canExecute = null, Action<Exception>? error = null)
    {
        _execute = execute;
        _canExecute = canExecute;
        _error = error;
    }

    public event EventHandler? CanExecuteChanged;

    public bool CanExecute(object? parameter) => !_isRunning && (_canExecute?.Invoke() ?? true);

    public async void Execute(object? parameter) => await ExecuteAsync();

    public async Task ExecuteAsync()
    {
        // Setting the flag and raising CanExecuteChanged before the await makes bound controls
        // query CanExecute again, so they are disabled for the whole run.
        _isRunning = true;
        NotifyCanExecuteChanged();
        try
        {
            await _execute();
        }
        catch (Exception exception) when (_error is not null)
        {
            _error(exception);
        }
        finally
        {
            // Runs on success, on a handled error and on a rethrown one, so the command is always
            // enabled again.
            _isRunning = false;
            NotifyCanExecuteChanged();
        }
    }

    public void NotifyCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
}
