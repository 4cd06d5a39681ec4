/*
 * Stand-in for the download service (pdmd), which is not part of this repository: its scheduler
 * tasks. Each task runs its action ("start_queue" resumes the queue, "pause_active" pauses every
 * running download) when its time comes, checked once a second. A one-shot task is switched off
 * after it ran; a daily one moves a day forward, skipping days outside its mask (bit 0 = Monday ..
 * bit 6 = Sunday, 0 = every day), counted in the UTC offset the task was created with.
 */
using Pdm.UI.Models;

namespace Pdm.Daemon;

public sealed class Scheduler(Engine engine)
{
    private const long DayMs = 86_400_000;

    private sealed class Entry
    {
        public ulong Id;
        public string Name = "", Action = "";
        public bool Enabled = true, RepeatDaily;
        public int DaysMask, OffsetMinutes;
        public long RunAt;

        public SchedulerTaskDto ToDto() => new()
        {
            Id = Id, Name = Name, Action = Action, Enabled = Enabled, RepeatDaily = RepeatDaily, DaysMask = DaysMask, RunAt = RunAt,
        };
    }

    private readonly object _gate = new();
    private readonly SortedDictionary<ulong, Entry> _tasks = new();
    private ulong _nextId = 1;

    public int Count { get { lock (_gate) return _tasks.Count; } }

    public object List()
    {
        lock (_gate) return new { Tasks = _tasks.Values.Select(t => t.ToDto()).ToList() };
    }

    /// <summary>A null offset means this machine's offset at the run time.</summary>
    public object Create(string name, string action, long runAt, bool repeatDaily, int daysMask, int? utcOffsetMinutes)
    {
        if (action is not ("start_queue" or "pause_active")) throw new DaemonError("unknown scheduler action");
        if (utcOffsetMinutes is < -840 or > 840) throw new DaemonError("utc_offset_minutes must be -840..840");
        var offset = utcOffsetMinutes ?? (int)TimeZoneInfo.Local.GetUtcOffset(DateTimeOffset.FromUnixTimeMilliseconds(runAt)).TotalMinutes;
        lock (_gate)
        {
            var task = new Entry
            {
                Id = _nextId++, Name = string.IsNullOrWhiteSpace(name) ? action : name, Action = action,
                RepeatDaily = repeatDaily, DaysMask = daysMask & 0x7f, OffsetMinutes = offset, RunAt = runAt,
            };
            // A daily task whose first time falls on an excluded day starts on the next allowed one.
            if (repeatDaily) task.RunAt = NextRun(task, runAt - 1);
            _tasks[task.Id] = task;
            return new { TaskId = task.Id, task.RunAt };
        }
    }

    public object Delete(ulong taskId)
    {
        lock (_gate)
        {
            if (!_tasks.Remove(taskId)) throw new DaemonError("task not found");
            return new { TaskId = taskId };
        }
    }

    /// <summary>Switching a task back on whose time has passed moves it to that time's next day, so
    /// it does not fire at once.</summary>
    public object Enable(ulong taskId, bool enabled)
    {
        lock (_gate)
        {
            if (!_tasks.TryGetValue(taskId, out var task)) throw new DaemonError("task not found");
            var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            if (enabled && !task.Enabled && task.RunAt <= now) task.RunAt = NextRun(task, now);
            task.Enabled = enabled;
            return task.ToDto();
        }
    }

    public async Task RunAsync(CancellationToken ct)
    {
        using var timer = new PeriodicTimer(TimeSpan.FromSeconds(1));
        try
        {
            while (await timer.WaitForNextTickAsync(ct).ConfigureAwait(false)) Tick(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        }
        catch (OperationCanceledException) { }
    }

    private void Tick(long now)
    {
        var due = new List<Entry>();
        lock (_gate)
        {
            foreach (var task in _tasks.Values.Where(t => t.Enabled && t.RunAt <= now))
            {
                due.Add(task);
                if (task.RepeatDaily) task.RunAt = NextRun(task, now);
                else task.Enabled = false;
            }
        }
        // The engine is called outside this lock, so the two locks are never held together.
        foreach (var task in due)
        {
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} scheduler task {task.Id} ({task.Name}): {task.Action}");
            if (task.Action == "start_queue") engine.SetSuspended(false);
            else engine.PauseActive();
        }
    }

    /// <summary>The first time after <paramref name="after"/> at the task's time of day whose day is
    /// in its mask.</summary>
    private static long NextRun(Entry task, long after)
    {
        var at = task.RunAt;
        if (at <= after) at += (after - at) / DayMs * DayMs;
        while (at <= after || !DayAllowed(task, at)) at += DayMs;
        return at;
    }

    private static bool DayAllowed(Entry task, long at)
    {
        if (task.DaysMask == 0) return true;
        var local = DateTimeOffset.FromUnixTimeMilliseconds(at).ToOffset(TimeSpan.FromMinutes(task.OffsetMinutes));
        var bit = ((int)local.DayOfWeek + 6) % 7; // Monday = 0 .. Sunday = 6
        return (task.DaysMask >> bit & 1) != 0;
    }
}
