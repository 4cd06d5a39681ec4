namespace Pdm.UI.Services;

/// <summary>Kind / severity of an app notification.</summary>

public enum NotificationKind { Info, Success, Warning, Error }

/// <summary>A single app-wide notification message.</summary>

public readonly record struct NotificationItem(
    NotificationKind Kind,
    string Title,
    string Message
);

/// <summary>
/// The notices the window shows. Callers use it on the UI thread (the collection is bound); the
/// main view model removes each notice after its lifetime, so nothing here keeps timers.
/// </summary>
public sealed class NotificationService
{
    /// <summary>Current notices, oldest first.</summary>
    public System.Collections.ObjectModel.ObservableCollection<NotificationItem> Items { get; } = new();

    /// <summary>Adds an informational notice.</summary>
    public void ShowInfo(string title, string message) => Show(NotificationKind.Info, title, message);

    /// <summary>Adds a notice of the given kind.</summary>
    public void Show(NotificationKind kind, string title, string message) =>
        Items.Add(new NotificationItem(kind, title, message));

    /// <summary>Removes a notice (closed by the user or expired); one already gone is ignored.</summary>
    public void Dismiss(NotificationItem item) => Items.Remove(item);
}
