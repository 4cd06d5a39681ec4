/*
 * One byte range of a download as the progress window draws it: its status and how much of it is
 * done, as a coloured cell (ChunkViewModel) whose fill grows with the range's progress.
 */
using Pdm.UI.Models;

namespace Pdm.UI.ViewModels;

public sealed class SegmentBarViewModel
{
    public SegmentBarViewModel(SegmentDto segment)
    {
        Status = segment.Status;
        var length = segment.End - segment.Start;
        Fraction = segment.Status == "done" ? 1 : length > 0 ? Math.Clamp((double)segment.Downloaded / length, 0, 1) : 0;
        // A finished range is green, a running one blue; a waiting range shows the empty track.
        Cell = new ChunkViewModel(segment.Status switch
        {
            "done" => "#1fae63",
            "active" or "downloading" => "#3b6ef5",
            _ => null,
        }, Fraction);
    }

    public string Status { get; }

    /// <summary>0..1 of the range written.</summary>
    public double Fraction { get; }

    public ChunkViewModel Cell { get; }
}
