/*
 * Schedules the download queue in two ways. The first is one-shot tasks kept by the daemon.
 * CreateTaskAsync turns ScheduleTimeText into the next local run time in Unix ms, and every
 * create, toggle or delete reloads SchedulerTasks from the daemon, not patching it in place. The
 * second is the interactive queue scheduler, whose state lives in the _sched* fields.
 * EnsureSchedulerViewState loads those fields once from _uiSettings, clamping and defaulting them,
 * and RaiseSchedulerViewState announces them all. PersistSchedulerViewState writes them back into
 * a settings copy and saves it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Threading;
using Pdm.UI.Models;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

public partial class MainWindowViewModel
{
    // === Scheduler ============================================================
    //
    // One-shot scheduler tasks (start queue / pause active) kept by the daemon,
    // plus the interactive queue scheduler view state persisted in UiSettings.
    // Demo mode keeps the task list informational.

    private string _scheduleTimeText = "02:00";
    /// <summary>One-shot schedule time-of-day as <c>HH:mm</c>.</summary>
    public string ScheduleTimeText
    {
        get => _scheduleTimeText;
        set => Set(ref _scheduleTimeText, value);
    }

    private bool _scheduleRepeatDaily;
    /// <summary>Repeat the one-shot schedules every day until removed.</summary>
    public bool ScheduleRepeatDaily
    {
        get => _scheduleRepeatDaily;
        set => Set(ref _scheduleRepeatDaily, value);
    }

    public ObservableCollection<SchedulerTaskItemViewModel> SchedulerTasks { get; } = new();

    public bool HasNoTasks => SchedulerTasks.Count == 0;

    /// <summary>Next local occurrence of <see cref="ScheduleTimeText"/> as Unix ms.</summary>
    private long NextRunAtUnixMs()
    {
        // Unparsable or out-of-day text falls back to 02:00. For example, "1.02:00" parses as one
        // day and two hours and fails the upper bound.
        if (!TimeSpan.TryParse(ScheduleTimeText, out var time) || time < TimeSpan.Zero || time >= TimeSpan.FromDays(1))
            time = new TimeSpan(2, 0, 0);
        var now = DateTime.Now;
        var at = now.Date + time;
        // A time that has passed, or is exactly now, moves to the next day. At 14:30 with "02:00",
        // the task runs at 02:00 tomorrow.
        if (at <= now) at = at.AddDays(1);
        // The value comes from DateTime.Now.Date plus the time of day, so it keeps the local kind,
        // and DateTimeOffset uses the local offset to get the Unix ms.
        return new DateTimeOffset(at).ToUnixTimeMilliseconds();
    }

    private void SetTasks(IEnumerable<SchedulerTaskDto> tasks)
    {
        SchedulerTasks.Clear();
        foreach (var t in tasks) SchedulerTasks.Add(new SchedulerTaskItemViewModel(t));
        // HasNoTasks is computed from Count, so it is raised after the rebuild.
        Raise(nameof(HasNoTasks));
    }

    /// <summary>Reload the one-shot schedule list from the daemon (after each
    /// mutation). Demo mode keeps the current list.</summary>
    private async Task LoadSchedulerTasksAsync()
    {
        // Demo mode leaves the list as it is and makes no daemon call.
        if (IsDemoMode) return;
        try
        {
            var tasks = await _client.ListSchedulerTasksAsync().ConfigureAwait(false);
            _dispatch(() => SetTasks(tasks));
        }
        catch (DaemonUnavailableException) { /* keep current list */ }
        catch (DaemonErrorException) { /* keep current list */ }
    }

    /// <summary>Create a one-shot schedule for <see cref="ScheduleTimeText"/>.</summary>
    private async Task CreateTaskAsync(string action)
    {
        var runAt = NextRunAtUnixMs();
        // Every action other than "start_queue" gets the name "pause active".
        var name = action == "start_queue" ? "start queue" : "pause active";
        // ScheduleRepeatDaily is read when the task is created, so later changes to the checkbox
        // do not affect tasks that already exist.
        await GuardAsync(() => _client.CreateSchedulerTaskAsync(name, action, runAt, ScheduleRepeatDaily))
            .ConfigureAwait(false);
        await LoadSchedulerTasksAsync().ConfigureAwait(false);
    }

    private async Task ToggleTaskAsync(object? parameter)
    {
        if (parameter is not SchedulerTaskItemViewModel task) return;
        // Sends the opposite of the row's current Enabled, and the reload below then shows the
        // daemon's result.
        await GuardAsync(() => _client.EnableSchedulerTaskAsync(task.Id, !task.Enabled)).ConfigureAwait(false);
        await LoadSchedulerTasksAsync().ConfigureAwait(false);
    }

    private async Task DeleteTaskAsync(object? parameter)
    {
        if (parameter is not SchedulerTaskItemViewModel task) return;
        await GuardAsync(() => _client.DeleteSchedulerTaskAsync(task.Id)).ConfigureAwait(false);
        await LoadSchedulerTasksAsync().ConfigureAwait(false);
    }

    // === Interactive queue scheduler ==========================================
    //
    // Day bits follow SchedDayOrder: its first five entries form the work week,
    // the last two the weekend. All days on is mask 127.

    private int[] SchedDayOrder
        => UiCulture.Code(_lang) == "en"
            ? new[] { 0, 1, 2, 3, 4, 5, 6 } : new[] { 5, 6, 0, 1, 2, 3, 4 };
    /// <summary>
    /// The first five positions in SchedDayOrder are the work week. With "en" the bits are 0 to 4,
    /// so the mask is 31 and the weekend mask is 96. With other languages the bits are 5, 6, 0, 1
    /// and 2, so the mask is 103 and the weekend mask is 24. Either pair adds up to 127.
    /// </summary>
    private int WorkweekMask => SchedDayOrder.Take(5).Aggregate(0, (m, bit) => m | (1 << bit));
    private int WeekendMask => SchedDayOrder.Skip(5).Aggregate(0, (m, bit) => m | (1 << bit));

    private void EnsureSchedulerViewState()
    {
        // Loads only once, so later calls keep the in-memory edits and do not reread the settings.
        if (_schedViewLoaded) return;
        _schedViewLoaded = true;
        _schedEnabled = _uiSettings.SchedulerEnabled;
        // Every stored mode other than "now" becomes "schedule".
        _schedMode = _uiSettings.SchedulerMode == "now" ? "now" : "schedule";
        // Minutes are kept within one day. For example, a stored 1500 becomes 1439, shown as
        // 23:59.
        _schedStartMin = Math.Clamp(_uiSettings.SchedulerStartMinutes, 0, 1439);
        _schedStopMin = Math.Clamp(_uiSettings.SchedulerStopMinutes, 0, 1439);
        // The & 0x7F keeps only the seven day bits. A mask that is then zero falls back to the
        // work week of the current language.
        _schedDaysMask = _uiSettings.SchedulerDaysMask & 0x7F;
        if (_schedDaysMask == 0) _schedDaysMask = WorkweekMask;
        // Every value other than "sleep" or "shutdown", including null, becomes "nothing".
        _schedWhenDone = _uiSettings.SchedulerWhenDone is "sleep" or "shutdown"
            ? _uiSettings.SchedulerWhenDone : "nothing";
        RaiseSchedulerViewState();
    }

    private void PersistSchedulerViewState()
    {
        // The copy made with `with` replaces _uiSettings, so other sections that save later keep
        // these values.
        _uiSettings = _uiSettings with
        {
            SchedulerEnabled = _schedEnabled,
            SchedulerMode = _schedMode,
            SchedulerStartMinutes = _schedStartMin,
            SchedulerStopMinutes = _schedStopMin,
            SchedulerDaysMask = _schedDaysMask,
            SchedulerWhenDone = _schedWhenDone,
        };
        _uiSettingsStore.Save(_uiSettings);
    }

    private void RaiseSchedulerViewState()
    {
        // All derived scheduler properties are raised together, because each one reads the shared
        // _sched* fields.
        Raise(nameof(SchedulerEnabled)); Raise(nameof(SchedulerModeIsNow)); Raise(nameof(SchedulerModeIsSched));
        Raise(nameof(SchedulerShowsTimes)); Raise(nameof(SchedStartStr)); Raise(nameof(SchedStopStr));
        Raise(nameof(SchedStartText)); Raise(nameof(SchedStopText));
        Raise(nameof(SchedDays)); Raise(nameof(SchedPresets));
        Raise(nameof(WhenDoneIsNothing)); Raise(nameof(WhenDoneIsSleep)); Raise(nameof(WhenDoneIsShutdown));
        Raise(nameof(SchedSummaryText));
    }

    /// <summary>Queue automation on/off.</summary>
    public bool SchedulerEnabled => _schedEnabled;
    public bool SchedulerModeIsNow => _schedMode == "now";
    public bool SchedulerModeIsSched => _schedMode == "schedule";
    /// <summary>
    /// Start and stop times are shown only when the scheduler is on and in schedule mode.
    /// </summary>
    public bool SchedulerShowsTimes => _schedEnabled && _schedMode == "schedule";

    /// <summary>
    /// Formats minutes as hh:mm and passes the result through UiCulture.Digits. For example, 125
    /// becomes "02:05".
    /// </summary>
    private static string FormatClock(int minutes)
        => UiCulture.Digits($"{minutes / 60:00}:{minutes % 60:00}");

    public string SchedStartStr => FormatClock(_schedStartMin);
    public string SchedStopStr => FormatClock(_schedStopMin);
}
