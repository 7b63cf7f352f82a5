using System.Linq;
using System.Windows;
using EvmeDex.Services.Application;

namespace EvmeDex.Services;

public sealed class UserDialogService : IUserDialogService
{
    public void ShowError(string message, string title)
        => Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);

    public void ShowWarning(string message, string title)
        => Show(message, title, MessageBoxButton.OK, MessageBoxImage.Warning);

    public bool Confirm(string message, string title)
        => Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;

    private static MessageBoxResult Show(string message, string title, MessageBoxButton buttons, MessageBoxImage image)
    {
        // Before the main window is shown (a failed start) the box has no owner.
        var owner = DialogWindows.Owner;
        return owner is null
            ? MessageBox.Show(message, title, buttons, image)
            : MessageBox.Show(owner, message, title, buttons, image);
    }
}

/// <summary>
/// Dialogs are owned by the main window, or by the dialog open over it, so that closing one never
/// re-enables a window that a modal dialog still holds.
/// </summary>
internal static class DialogWindows
{
    public static Window? Owner
    {
        get
        {
            var application = System.Windows.Application.Current;
            if (application is null)
                return null;
            var owner = application.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? application.MainWindow;
            return owner is { IsVisible: true } ? owner : null;
        }
    }

    /// <summary>
    /// Shows the window modally and returns whether it closed with DialogResult true.
    /// </summary>
    public static bool ShowModal(Window window)
    {
        window.Owner = Owner;
        return window.ShowDialog() == true;
    }
}
