namespace Pdm.UI.Services;

/// <summary>Kind / severity of an app notification.</summary>

public enum NotificationKind { Info, Success, Warning, Error }

/// <summary>A single app-wide notification message.</summary>

public readonly record struct NotificationItem(
    NotificationKind Kind,
    string Title,
    string Message
);
