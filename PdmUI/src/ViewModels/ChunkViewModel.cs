/*
 * Turns one chunk's color and progress fraction into a brush and opacity for its progress cell.
 */
using System;
using Avalonia.Media;

namespace Pdm.UI.ViewModels;

/// <summary>One rendered chunk cell: the region's color (or the unmapped track) and its fill fraction.</summary>
public sealed class ChunkViewModel
{
    private static readonly IBrush Track = Brush.Parse("#14FFFFFF");

    public ChunkViewModel(string? colorHex, double fill)
    {
        if (colorHex is null)
        {
            Fill = Track;
            FillOpacity = 1;
        }
        else
        {
            // Opacity runs from 0.4 when empty to 1.0 when full: a fill of 0.5 gives 0.7, and
            // fills above 1 are capped.
            Fill = Brush.Parse(colorHex);
            // Part-saturated cells read as filled-in progress.
            FillOpacity = 0.4 + Math.Min(1, fill) * 0.6;
        }
    }

    public IBrush Fill { get; }
    public double FillOpacity { get; }
}
