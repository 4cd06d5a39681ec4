/*
 * The small rows of the scheduler view: a daemon task in the one-shot list, a queued download in
 * the queue order list, a weekday chip and a day preset. Each is rebuilt from current state rather
 * than edited in place.
 */
using Pdm.UI.Models;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

/// <summary>One daemon scheduler task in the task list.</summary>
public sealed class SchedulerTaskItemViewModel(SchedulerTaskDto dto)
{
    public ulong Id => dto.Id;
    public bool Enabled => dto.Enabled;
    public bool RepeatDaily => dto.RepeatDaily;
    public string Name => dto.Name;
    public bool IsStartQueue => dto.Action == "start_queue";
    public string RunAtStr => LocalizedDate.Format(dto.RunAt);
}

/// <summary>A queued or running download in the scheduler's queue list.</summary>
public sealed class SchedulerQueueRowViewModel(DownloadItemViewModel row, int position)
{
    public DownloadItemViewModel Row => row;

    /// <summary>Position in the queue, from 1, in the UI's digits.</summary>
    public string PositionStr => UiCulture.Digits(position.ToString(System.Globalization.CultureInfo.InvariantCulture));

    /// <summary>A running download leaves the queue by pausing; a waiting one is removed.</summary>
    public bool DropPauses => row.IsDownloading;
}

/// <summary>One weekday toggle; Bit is its bit in the day mask (0 = Monday).</summary>
public sealed record SchedDayChipViewModel(string Label, int Bit, bool IsOn);

/// <summary>One day preset ("end", "week", "all").</summary>
public sealed record SchedPresetViewModel(string Label, string Key, bool IsActive);
