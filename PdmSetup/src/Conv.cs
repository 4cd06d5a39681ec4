/*
 * Two shared converters turn a bool into one of four fixed brushes, so one bound on/off value sets
 * both a fill and a border colour.
 */
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace Pdm.Setup;

public static class Conv
{
    private static readonly IBrush OnFill  = new Avalonia.Media.Immutable.ImmutableSolidColorBrush(Color.Parse("#3b6ef5"));
    private static readonly IBrush OffFill = new Avalonia.Media.Immutable.ImmutableSolidColorBrush(Color.Parse("#141b29"));
    /// <summary>
    /// The on border uses the same colour as the on fill, so an item in the on state shows no
    /// separate outline.
    /// </summary>
    private static readonly IBrush OnBorder  = new Avalonia.Media.Immutable.ImmutableSolidColorBrush(Color.Parse("#3b6ef5"));
    private static readonly IBrush OffBorder = new Avalonia.Media.Immutable.ImmutableSolidColorBrush(Color.Parse("#24FFFFFF"));

    public static readonly IValueConverter OnBg =
        new FuncValueConverter<bool, IBrush>(on => on ? OnFill : OffFill);

    public static readonly IValueConverter OnBd =
        new FuncValueConverter<bool, IBrush>(on => on ? OnBorder : OffBorder);
}
