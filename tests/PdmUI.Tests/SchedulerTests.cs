/*
 * The scheduler and the queue (jobs 8, 9 and 10) through the main view model against the stand-in
 * service: one-shot tasks listed, toggled and deleted; the queue scheduler's two daily service
 * tasks on the day mask, removed when it is turned off; reordering rewriting priorities and so the
 * start order; a start-queue task resuming a stopped queue at its time and the when-done action
 * running once after the queue empties. Plus the rules: time stepping across midnight, day masks
 * per language and the last day kept.
 */
using Pdm.UI.Services;
using Pdm.UI.ViewModels;

namespace Pdm.UI.Tests;

/// <summary>
/// Each test starts and disposes its own service, so tasks and queue state do not carry from one
/// test to the next.
/// </summary>
public class SchedulerTests
{
    /// <summary>Records what the window would ask the OS to do.</summary>
    private sealed class RecordingQueueDoneAction : IQueueDoneAction
    {
        /// <summary>
        /// Records the action names in the order they ran.
        /// </summary>
        public List<string> Runs { get; } = new();
        public void Run(string action) => Runs.Add(action);
    }

    private static IUiSettingsStore Saved(UiSettings settings)
    {
        // The settings are written before the view model reads them.
        var store = new JsonUiSettingsStore(Path.Combine(Directory.CreateTempSubdirectory().FullName, "ui.json"));
        store.Save(settings);
        return store;
    }

    /// <summary>Waits for a condition that the view model's background continuations may be changing.</summary>
    private static void Until(Func<bool> condition, int seconds = 20) => ServiceFixture.Until(() =>
    {
        // Single or an index can throw while a list is still being refilled, so such throws count
        // as "not yet true".
        try { return condition(); }
        catch (Exception ex) when (ex is InvalidOperationException or ArgumentOutOfRangeException) { return false; }
    }, seconds);

    private static async Task<ulong> AddAsync(ServiceFixture service, string name, bool slow = false)
    {
        // Slow sources are 100_000 bytes, the others 20_000.
        var capture = await service.Client.AddUrlAsync(service.Url(name, slow ? 100_000 : 20_000, slow));
        var confirmed = await service.Client.ConfirmDownloadAsync(capture.GetProperty("capture_id").GetUInt64());
        return confirmed.GetProperty("download_id").GetUInt64();
    }

    /// <summary>
    /// Converts a Unix time in milliseconds to a local time of day, to compare with the clock texts
    /// the scheduler uses.
    /// </summary>
    private static TimeSpan LocalTime(long unixMs) => DateTimeOffset.FromUnixTimeMilliseconds(unixMs).ToLocalTime().TimeOfDay;

    [Fact]
    public async Task OneShotTaskAppearsInTheListTogglesAndDeletes()
    {
        using var service = new ServiceFixture();
        var vm = TestApp.NewViewModel(service.Client, new AppStateStore(), Saved(new UiSettings { Language = "en" }));
        // Three hours ahead and not repeating, so the task stays pending for the whole test.
        await service.Client.CreateSchedulerTaskAsync("pause active", "pause_active", DateTimeOffset.UtcNow.AddHours(3).ToUnixTimeMilliseconds(), false);

        // The list loads when the view opens.
        vm.OpenSchedulerCommand.Execute(null);
        Until(() => vm.SchedulerTasks.Count == 1);

        vm.ScheduleTimeText = "23:30";
        vm.ScheduleRepeatDaily = true;
        vm.AddStartTaskCommand.Execute(null);
        Until(() => vm.SchedulerTasks.Count == 2);
        var added = vm.SchedulerTasks.Single(t => t.IsStartQueue);
        Assert.Equal(("start queue", true, true), (added.Name, added.Enabled, added.RepeatDaily));
        var runAt = (await service.Client.ListSchedulerTasksAsync()).Single(t => t.Id == added.Id).RunAt;
        Assert.Equal(new TimeSpan(23, 30, 0), LocalTime(runAt));
        // The next run lies in the future and within 24 hours.
        Assert.InRange(runAt - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), 1, 86_400_000);

        vm.ToggleTaskCommand.Execute(added);
        Until(() => !vm.SchedulerTasks.Single(t => t.Id == added.Id).Enabled);
        vm.DeleteTaskCommand.Execute(vm.SchedulerTasks.Single(t => t.Id == added.Id));
        Until(() => vm.SchedulerTasks.Count == 1 && !vm.SchedulerTasks[0].IsStartQueue);
        vm.DeleteTaskCommand.Execute(vm.SchedulerTasks[0]);
        // The service's list confirms both tasks are gone, not just the view's copy.
        Until(() => vm.HasNoTasks);
        Assert.Empty(await service.Client.ListSchedulerTasksAsync());
    }

    [Fact]
    public async Task QueueSchedulerKeepsTwoDailyServiceTasksOnTheDayMaskAndRemovesThemWhenOff()
    {
        using var service = new ServiceFixture();
        var vm = TestApp.NewViewModel(service.Client, new AppStateStore(), Saved(new UiSettings { Language = "en" }));
        vm.OpenSchedulerCommand.Execute(null);
        Assert.Equal("Scheduler is off — downloads only start manually.", vm.SchedSummaryText);

        vm.ToggleSchedulerOnCommand.Execute(null);
        // The view's task list follows, with the two tasks the scheduler made.
        Until(() => vm.SchedulerTasks.Count == 2);
        var tasks = await service.Client.ListSchedulerTasksAsync();
        // Both tasks repeat daily on mask 31, bits 0–4.
        Assert.Equal(new[] { (MainWindowViewModel.UiStartTaskName, "start_queue", 31, true), (MainWindowViewModel.UiStopTaskName, "pause_active", 31, true) },
            tasks.Select(t => (t.Name, t.Action, t.DaysMask, t.RepeatDaily)));
        // With no stored times, the window runs from 02:00 to 08:00.
        Assert.Equal(new[] { TimeSpan.FromHours(2), TimeSpan.FromHours(8) }, tasks.Select(t => LocalTime(t.RunAt)));
        Assert.Equal("Downloads run Weekdays from 02:00 to 08:00. Then: Do nothing.", vm.SchedSummaryText);

        // Quick edits (days, a typed start, two steps) replace the tasks; nothing is duplicated.
        vm.SetSchedPresetCommand.Execute("all");
        vm.SchedStartText = "22:15";
        vm.BumpSchedTimeCommand.Execute("start+");
        vm.BumpSchedTimeCommand.Execute("start+");
        // The service is queried inside the poll, so the wait passes only when the service holds
        // exactly two tasks.
        Until(() => vm.SchedulerTasks.Count == 2 && service.Client.ListSchedulerTasksAsync().Result is var now && now.Count == 2 && now.All(t => t.DaysMask == 127)
                    && LocalTime(now.Single(t => t.Name == MainWindowViewModel.UiStartTaskName).RunAt) == new TimeSpan(23, 15, 0));

        // Turning the scheduler off deletes both tasks.
        vm.ToggleSchedulerOnCommand.Execute(null);
        Until(() => vm.HasNoTasks);
        Assert.Empty(await service.Client.ListSchedulerTasksAsync());
    }

    [Fact]
    public async Task MovingAQueuedRowUpRewritesPrioritiesAndStartsItFirst()
    {
        using var service = new ServiceFixture();
        var store = new AppStateStore();
        var vm = TestApp.NewViewModel(service.Client, store, Saved(new UiSettings { Language = "en", ConfirmBeforeDelete = true }));
        // The store here is fed only by Refresh, so each wait reloads a snapshot before it reads
        // the view model.
        void Refresh() => store.LoadSnapshot(service.Client.GetSnapshotAsync().Result);
        string[] Order() => vm.SchedulerQueueRows.Select(r => r.Row.Filename).ToArray();
        DownloadItemViewModel Row(string name) => vm.Downloads.Single(d => d.Filename == name);
        Refresh();

        // Stopping the queue first lets the three downloads wait in order without starting.
        vm.SchedToggleQueueRunCommand.Execute(null);
        Until(() => { Refresh(); return !vm.SchedQueueRunning && vm.SchedQueueRunLabel == vm.T.ScStartNow; });
        // One download at a time makes the start order visible.
        vm.SchedConcurrent = 1;
        foreach (var name in new[] { "a.bin", "b.bin", "c.bin" }) await AddAsync(service, name, slow: true);
        Until(() => { Refresh(); return Order().Length == 3 && vm.Settings.MaxConcurrentDownloads == 1; });
        Assert.Equal(new[] { "a.bin", "b.bin", "c.bin" }, Order());

        // c moves from third to second place, and its Q shows "2".
        vm.SchedQueueUpCommand.Execute(vm.SchedulerQueueRows[2]);
        Until(() => Row("c.bin").QStr == "2");
        vm.SchedQueueUpCommand.Execute(vm.SchedulerQueueRows[1]);
        // The list's Q column follows the new order as well.
        Until(() => Row("c.bin").QStr == "1" && Row("a.bin").QStr == "2");
        Refresh();
        Assert.Equal(new[] { "c.bin", "a.bin", "b.bin" }, Order());
        // The priorities are rewritten as 3, 2, 1 down the new order.
        Assert.Equal(new long[] { 3, 2, 1 }, Order().Select(n => Row(n).Priority));

        // Dropping a waiting row asks to remove it from the queue.
        vm.SchedQueueDropCommand.Execute(vm.SchedulerQueueRows[2]);
        Until(() => vm.ActiveModal == "removeconfirm");
        // A queued row has no file to keep or delete, so no file options are shown.
        Assert.False(vm.RemoveShowsFileOptions);
        vm.ConfirmRemoveCommand.Execute(null);
        Until(() => { Refresh(); return Order().Length == 2; });

        // With the concurrency at 1, resuming starts only c.bin, the head of the reordered queue.
        vm.SchedToggleQueueRunCommand.Execute(null);
        Until(() => { Refresh(); return vm.Downloads.Any(d => !d.IsQueuedStatus); });
        Assert.Equal("c.bin", vm.Downloads.Single(d => !d.IsQueuedStatus).Filename);
        Assert.True(vm.SchedQueueRunning);
    }

    [Fact]
    public async Task AStartQueueTaskResumesTheQueueAtItsTimeAndTheWhenDoneActionRunsOnce()
    {
        using var service = new ServiceFixture();
        var store = new AppStateStore();
        // "Shut down when done" was chosen in an earlier run; the view has not been opened since.
        var vm = TestApp.NewViewModel(service.Client, store, Saved(new UiSettings { Language = "en", SchedulerWhenDone = "shutdown" }));
        var done = new RecordingQueueDoneAction();
        // A recorder replaces the action, so "shutdown" is recorded rather than run.
        vm.QueueDoneAction = done;
        void Refresh() => store.LoadSnapshot(service.Client.GetSnapshotAsync().Result);

        Refresh();
        // A refresh with an empty queue does not run the when-done action.
        Assert.Empty(done.Runs);
        await service.Client.SuspendQueueAsync();
        await AddAsync(service, "night.bin");
        // A one-shot start task due 2 seconds from now.
        await service.Client.CreateSchedulerTaskAsync("start queue", "start_queue", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 2000, false);
        Refresh();
        Assert.Equal(("queued", false), (vm.Downloads.Single().Status, vm.SchedQueueRunning));

        Until(() => { Refresh(); return done.Runs.Count > 0; }, 15);
        Assert.True(vm.SchedQueueRunning);
        Assert.True(vm.Downloads.Single().IsCompleted);
        Refresh();
        // A later refresh of the emptied queue does not run the action a second time.
        Assert.Equal(new[] { "shutdown" }, done.Runs);
    }

    [Theory]
    [InlineData(10, 480, "start-", "23:40", "08:00")]
    [InlineData(1430, 480, "start+", "00:20", "08:00")]
    [InlineData(120, 0, "stop-", "02:00", "23:30")]
    [InlineData(120, 1439, "stop+", "02:00", "00:29")]
    [InlineData(120, 480, "sideways", "02:00", "08:00")]
    public void TimeSteppingWrapsAcrossMidnight(int start, int stop, string step, string startStr, string stopStr)
    {
        // Each step is 30 minutes and wraps at midnight. For example, 10 - 30 = -20 becomes 1420,
        // which is "23:40", and 1439 + 30 = 1469 becomes 29, which is "00:29". An unknown step
        // changes nothing.
        var vm = TestApp.Demo(Saved(new UiSettings { Language = "en", SchedulerStartMinutes = start, SchedulerStopMinutes = stop }));
        vm.BumpSchedTimeCommand.Execute(step);
        Assert.Equal((startStr, stopStr), (vm.SchedStartText, vm.SchedStopText));
    }

    [Theory]
    [InlineData("en", 31, 96, 0)]
    [InlineData("fa", 103, 24, 5)]
    [InlineData("ar", 103, 24, 5)]
    public void DayMasksFollowTheLanguagesWeek(string lang, int workweek, int weekend, int firstBit)
    {
        var vm = TestApp.Demo(Saved(new UiSettings { Language = lang }));
        // The mask is built from the bits of the days that are on.
        int Mask() => vm.SchedDays.Where(d => d.IsOn).Sum(d => 1 << d.Bit);
        vm.OpenSchedulerCommand.Execute(null);

        // No stored days means the language's work week.
        Assert.Equal((workweek, "week", firstBit), (Mask(), vm.SchedPresetKey, vm.SchedDays[0].Bit));
        vm.SetSchedPresetCommand.Execute("end");
        Assert.Equal((weekend, "end"), (Mask(), vm.SchedPresetKey));
        vm.ToggleSchedDayCommand.Execute(vm.SchedDays[0]);
        // Turning on one extra day changes the preset to "custom".
        Assert.Equal((weekend | 1 << firstBit, "custom"), (Mask(), vm.SchedPresetKey));
    }

    [Fact]
    public void TheLastActiveDayCannotBeRemoved()
    {
        var settings = Saved(new UiSettings { Language = "en", SchedulerDaysMask = 1 });
        var vm = TestApp.Demo(settings);
        // Toggling the only active day off is ignored.
        vm.ToggleSchedDayCommand.Execute(vm.SchedDays[0]);
        Assert.Equal(new[] { true, false, false, false, false, false, false }, vm.SchedDays.Select(d => d.IsOn));
        vm.ToggleSchedDayCommand.Execute(vm.SchedDays[6]);
        vm.ToggleSchedDayCommand.Execute(vm.SchedDays[0]);
        // Turning on day 6 makes day 0 removable, and the saved mask becomes 1 << 6 = 64.
        Assert.Equal(64, settings.Load().SchedulerDaysMask);
    }
}
