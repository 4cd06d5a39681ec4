/*
 * Turns a menu item's KeyGesture into the shortcut text shown beside it, in the platform's own
 * form (e.g. "Ctrl+A"); anything else shows nothing.
 */
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Input;

namespace Pdm.UI;

public sealed class KeyGestureText : IValueConverter
{
    public static readonly KeyGestureText Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        (value as KeyGesture)?.ToString("p", null);

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
