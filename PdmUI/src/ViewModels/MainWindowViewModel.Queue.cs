/*
 * Keeps the download schedule as view state (on/off, "now" or "schedule" mode, start and stop
 * minutes since midnight, a seven-bit weekday mask and a when-done action) and edits it through
 * commands that all follow one order: EnsureSchedulerViewState, change the field,
 * PersistSchedulerViewState, RaiseSchedulerViewState, then a fire-and-forget
 * ApplySchedulerTasksAsync. That last call reconciles two daemon scheduler tasks, one that starts
 * the queue and one that pauses active downloads, deleting them when scheduling is off and
 * otherwise recreating only the ones that no longer match. The same class sets the concurrency
 * limit, suspends or resumes the queue, reorders queued rows by rewriting priorities, submits
 * URLs, clears completed rows and confirms or dismisses captures. MaybeRunQueueDoneAction and
 * SetWhenDoneCommand share the _queueDoneArmed flag so that a sleep or shutdown fires once per
 * emptying of the queue.
 */
using System.Text.Json;
using Pdm.UI.Models;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

public partial class MainWindowViewModel : ViewModelBase
{
    /// <summary>
    /// MaybeRunQueueDoneAction dereferences this without a null check when sleep or shutdown is
    /// due, so it must be set before the queue can empty outside demo mode.
    /// </summary>
    public IQueueDoneAction? QueueDoneAction { get; set; }

    /// <summary>Parses a 24-hour clock value from ASCII, Arabic-Indic or Persian digits, e.g. "08:05" or "۸:۰۵";
    /// returns null unless it names a valid time of day.</summary>
    public static int? ParseClock(string? text)
    {
        // Null, empty and whitespace-only input all give null.
        if (string.IsNullOrWhiteSpace(text))
        {
            return null;
        }

        // Rebuilds the text as ASCII digits and ':' only, so the integer parsing below never sees
        // other scripts.
        var normalized = new System.Text.StringBuilder(text.Length);
        foreach (var c in text.Trim())
        {
            if (c is >= '0' and <= '9')
            {
                normalized.Append(c);
                continue;
            }
            if (c is >= '\u0660' and <= '\u0669') // Arabic-Indic digits.
            {
                normalized.Append((char)('0' + (c - '\u0660')));
                continue;
            }
            if (c is >= '\u06F0' and <= '\u06F9') // Extended Arabic-Indic (Persian) digits.
            {
                normalized.Append((char)('0' + (c - '\u06F0')));
                continue;
            }
            // A dot, a colon and a fullwidth colon all act as the separator, so "8.30" parses the
            // same as "8:30".
            if (c is ':' or '.' or '\uFF1A')
            {
                normalized.Append(':');
                continue;
            }
            // Whitespace is dropped wherever it appears ("8 : 30" becomes "8:30"); any other
            // character rejects the whole input.
            if (!char.IsWhiteSpace(c))
            {
                return null;
            }
        }

        var parts = normalized.ToString().Split(':');
        // Rejects a missing hour (":30") and more than one separator ("1:2:3").
        if (parts.Length > 2 || parts.Length == 0 || parts[0].Length == 0)
        {
            return null;
        }
        // NumberStyles.None accepts digits only; a digit run too long for int fails here and gives
        // null.
        if (!int.TryParse(parts[0], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var hours))
        {
            return null;
        }
        int minutes = 0;
        // An empty or absent minute part counts as zero, so "8" and "8:" both give 480.
        if (parts.Length == 2 && parts[1].Length > 0
            && !int.TryParse(parts[1], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out minutes))
        {
            return null;
        }
        if (hours is < 0 or > 23 || minutes is < 0 or > 59)
        {
            return null;
        }
        // Minutes since midnight, e.g. "۸:۰۵" becomes "8:05", which gives 8 * 60 + 5 = 485.
        return hours * 60 + minutes;
    }

    /// <summary>
    /// Two-way binding target: reads the stored start time, and writes go through CommitTypedTime
    /// rather than straight to a field.
    /// </summary>
    public string SchedStartText
    {
        get => SchedStartStr;
        set => CommitTypedTime(value, true);
    }

    public string SchedStopText
    {
        get => SchedStopStr;
        set => CommitTypedTime(value, false);
    }

    /// <summary>
    /// A valid, changed time is stored and pushed to the daemon; anything else re-raises the bound
    /// property so the text box falls back to the stored time.
    /// </summary>
    private void CommitTypedTime(string? text, bool isStart)
    {
        EnsureSchedulerViewState();
        var current = isStart ? _schedStartMin : _schedStopMin;
        if (ParseClock(text) is int minutes && minutes != current)
        {
            if (isStart)
            {
                _schedStartMin = minutes;
            }
            else
            {
                _schedStopMin = minutes;
            }
            PersistSchedulerViewState();
            RaiseSchedulerViewState();
            _ = ApplySchedulerTasksAsync();
            return;
        }
        Raise(isStart ? nameof(SchedStartText) : nameof(SchedStopText));
    }

    /// <summary>
    /// All three are false if _schedWhenDone holds any other string; SetWhenDoneCommand only writes
    /// these three.
    /// </summary>
    public bool WhenDoneIsNothing => _schedWhenDone == "nothing";
    public bool WhenDoneIsSleep => _schedWhenDone == "sleep";
    public bool WhenDoneIsShutdown => _schedWhenDone == "shutdown";

    /// <summary>
    /// Rebuilds seven chips on every read; chip i shows labels[i] and carries bit order[i], and is
    /// on when that bit is set in _schedDaysMask.
    /// </summary>
    public IReadOnlyList<SchedDayChipViewModel> SchedDays
    {
        get
        {
            var labels = T.ScDayLabels;
            var order = SchedDayOrder;
            var list = new List<SchedDayChipViewModel>(7);
            for (var i = 0; i < 7; i++)
            {
                list.Add(new SchedDayChipViewModel(labels[i], order[i], (_schedDaysMask & (1 << order[i])) != 0));
            }
            return list;
        }
    }

    /// <summary>
    /// 0x7f is all seven bits; any mask that matches neither the workweek nor the weekend mask is
    /// "custom".
    /// </summary>
    public string SchedPresetKey => _schedDaysMask switch
    {
        0x7f => "all",
        _ when _schedDaysMask == WorkweekMask => "week",
        _ when _schedDaysMask == WeekendMask => "end",
        _ => "custom",
    };

    /// <summary>
    /// No "custom" entry is offered, so no preset is highlighted while the mask is custom.
    /// </summary>
    public IReadOnlyList<SchedPresetViewModel> SchedPresets
    {
        get
        {
            var key = SchedPresetKey;
            return new[]
            {
                new SchedPresetViewModel(T.ScPresetEnd,  "end",  key == "end"),
                new SchedPresetViewModel(T.ScPresetWeek, "week", key == "week"),
                new SchedPresetViewModel(T.ScPresetAll,  "all",  key == "all"),
            };
        }
    }

    public string SchedSummaryText
    {
        get
        {
            // Precedence: an off scheduler says so, "now" mode comes next, and only then are days
            // and times described.
            if (!_schedEnabled)
            {
                return T.ScSumOff;
            }
            if (_schedMode == "now")
            {
                return T.ScSumNow;
            }

            var dayPart = SchedPresetKey switch
            {
                "all" => T.ScPresetAll,
                "week" => T.ScPresetWeek,
                "end" => T.ScPresetEnd,
                _ => T.ScPresetCustom,
            };

            // Any unrecognised action falls back to the "nothing" wording, matching
            // WhenDoneIsNothing's default.
            var tail = _schedWhenDone switch
            {
                "sleep" => T.ScSleep,
                "shutdown" => T.ScShutdown,
                _ => T.ScNothing,
            };

            return $"{T.ScSumA} {dayPart} {T.ScSumStart} {SchedStartStr} {T.ScSumTo} {SchedStopStr}. {T.ScSumThen}: {tail}.";
        }
    }

    /// <summary>
    /// Each command is built once on first read and cached through ??= in its backing field.
    /// </summary>
    public RelayCommand ToggleSchedulerOnCommand => _toggleSchedulerOnCommand ??= new RelayCommand(_ =>
    {
        EnsureSchedulerViewState();
        _schedEnabled = !_schedEnabled;
        PersistSchedulerViewState();
        RaiseSchedulerViewState();
        _ = ApplySchedulerTasksAsync();
    });

    public RelayCommand SetSchedModeCommand => _setSchedModeCommand ??= new RelayCommand(p =>
    {
        EnsureSchedulerViewState();
        // Any parameter other than "now", including null, selects "schedule".
        _schedMode = p as string == "now" ? "now" : "schedule";
        PersistSchedulerViewState();
        RaiseSchedulerViewState();
        _ = ApplySchedulerTasksAsync();
    });

    public RelayCommand BumpSchedTimeCommand => _bumpSchedTimeCommand ??= new RelayCommand(p =>
    {
        EnsureSchedulerViewState();
        switch (p as string)
        {
            // Steps of 30 minutes that wrap within a 1440-minute day; adding 1440 keeps C#'s
            // sign-preserving % non-negative, e.g. start at 10 minus 30 gives (-20 + 1440) % 1440
            // = 1420, which is 23:40.
            case "start+": _schedStartMin = (_schedStartMin + 30 + 1440) % 1440; break;
            case "start-": _schedStartMin = (_schedStartMin - 30 + 1440) % 1440; break;
            case "stop+": _schedStopMin = (_schedStopMin + 30 + 1440) % 1440; break;
            case "stop-": _schedStopMin = (_schedStopMin - 30 + 1440) % 1440; break;
            // An unknown parameter returns before anything is persisted or synced.
            default: return;
        }
        PersistSchedulerViewState();
        RaiseSchedulerViewState();
        _ = ApplySchedulerTasksAsync();
    });

    public RelayCommand ToggleSchedDayCommand => _toggleSchedDayCommand ??= new RelayCommand(p =>
    {
        EnsureSchedulerViewState();
        if (p is not SchedDayChipViewModel chip)
        {
            return;
        }
        // XOR flips only the clicked chip's bit.
        var candidate = _schedDaysMask ^ (1 << chip.Bit);
        // Refuses to clear the last remaining day, e.g. mask 0x01 with bit 0 toggled would be 0
        // and is ignored.
        if ((candidate & 0x7f) == 0)
        {
            return;
        }
        _schedDaysMask = candidate & 0x7f;
        PersistSchedulerViewState();
        RaiseSchedulerViewState();
        _ = ApplySchedulerTasksAsync();
    });

    public RelayCommand SetSchedPresetCommand => _setSchedPresetCommand ??= new RelayCommand(p =>
    {
        EnsureSchedulerViewState();
        // An unknown key leaves the mask as it is, but it is still persisted and synced.
        _schedDaysMask = (p as string) switch
        {
            "all" => 0x7f,
            "week" => WorkweekMask,
            "end" => WeekendMask,
            _ => _schedDaysMask,
        };
        PersistSchedulerViewState();
        RaiseSchedulerViewState();
        _ = ApplySchedulerTasksAsync();
    });

    public RelayCommand SetWhenDoneCommand => _setWhenDoneCommand ??= new RelayCommand(p =>
    {
        EnsureSchedulerViewState();
        // Anything other than "sleep" or "shutdown" becomes "nothing".
        _schedWhenDone = p is string s && (s == "sleep" || s == "shutdown") ? s : "nothing";
        // Arms the follow-up only if work is pending now, so picking an action while the queue is
        // empty cannot fire it at once; the daemon tasks are not resynced because this action is
        // handled locally.
        _queueDoneArmed = ActiveCount > 0 || QueuedCount > 0;
        PersistSchedulerViewState();
        RaiseSchedulerViewState();
    });

    /// <summary>
    /// Returns the next local moment at this minute of the day, taking tomorrow unless today's is
    /// strictly later; e.g. at 14:00 with minutes 480, today's 08:00 has passed, so tomorrow 08:00
    /// is used.
    /// </summary>
    private static long NextOccurrenceUnixMs(int minutes)
    {
        var now = DateTime.Now;
        var candidate = now.Date + TimeSpan.FromMinutes(minutes);
        if (candidate <= now)
        {
            candidate = candidate.AddDays(1);
        }
        return new DateTimeOffset(candidate).ToUnixTimeMilliseconds();
    }

    public async Task ApplySchedulerTasksAsync()
    {
        // Demo mode never talks to the daemon.
        if (IsDemoMode)
        {
            return;
        }
        // One apply at a time: two quick edits would otherwise both see a task missing and create
        // it twice, and the extra copy would keep firing at the old time.
        await _schedApplyGate.WaitAsync().ConfigureAwait(false);
        try
        {
            var tasks = await _client.ListSchedulerTasksAsync().ConfigureAwait(false);
            // Only the two tasks with the UI's own names are considered; other scheduler tasks are
            // left alone.
            var existing = tasks
                .Where(t => t.Name == UiStartTaskName || t.Name == UiStopTaskName)
                .ToList();

            // Scheduling off, or "now" mode, removes both UI tasks instead of updating them.
            if (!_schedEnabled || _schedMode != "schedule")
            {
                foreach (var t in existing)
                {
                    await _client.DeleteSchedulerTaskAsync(t.Id).ConfigureAwait(false);
                }
                _uiLog.Log($"scheduler_view_applied enabled={_schedEnabled} mode={_schedMode}");
                return;
            }

            // The local UTC offset at this moment is sent along with each task.
            var utcOffsetMinutes = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
            // The start time drives "start_queue" and the stop time drives "pause_active", both on
            // the current day mask.
            await SyncTaskAsync(existing, UiStartTaskName, "start_queue", _schedStartMin, utcOffsetMinutes).ConfigureAwait(false);
            await SyncTaskAsync(existing, UiStopTaskName, "pause_active", _schedStopMin, utcOffsetMinutes).ConfigureAwait(false);

            _uiLog.Log($"scheduler_view_applied enabled={_schedEnabled} mode={_schedMode}");
        }
        catch (DaemonUnavailableException)
        {
            // Daemon unreachable; the scheduler tasks stay as they are, and the view says so.
            _dispatch(() => ActionError = T.DaemonDownTitle);
        }
        catch (DaemonErrorException ex)
        {
            // Rejected by the daemon; the view shows why.
            _dispatch(() => ActionError = T.FileOpMessage(ex.Message));
        }
        finally
        {
            _schedApplyGate.Release();
            // The task list shows the daemon's tasks, these two included.
            await LoadSchedulerTasksAsync().ConfigureAwait(false);
        }
    }

    /// <summary>Lets one ApplySchedulerTasksAsync run at a time.</summary>
    private readonly SemaphoreSlim _schedApplyGate = new(1, 1);

    /// <summary>
    /// Leaves a matching task in place; otherwise deletes any task with this name and creates a
    /// fresh one at the next occurrence of the given minute.
    /// </summary>
    private async Task SyncTaskAsync(
        IReadOnlyList<SchedulerTaskDto> existing,
        string name,
        string action,
        int minutes,
        int utcOffsetMinutes)
    {
        // Only the first task with the name is compared and, if needed, replaced.
        var found = existing.FirstOrDefault(t => t.Name == name);
        if (found != null && MatchesSchedule(found, minutes))
        {
            return;
        }
        if (found != null)
        {
            await _client.DeleteSchedulerTaskAsync(found.Id).ConfigureAwait(false);
        }
        await _client.CreateSchedulerTaskExtAsync(
            name,
            action,
            NextOccurrenceUnixMs(minutes),
            _schedDaysMask,
            utcOffsetMinutes).ConfigureAwait(false);
    }

    private bool MatchesSchedule(SchedulerTaskDto task, int minutes)
    {
        // A task matches only if it is enabled, repeats daily and has the same seven-day mask.
        if (!task.Enabled || !task.RepeatDaily || (task.DaysMask & 0x7f) != _schedDaysMask)
        {
            return false;
        }
        // Only the local hour and minute of RunAt are compared, not its date.
        var local = DateTimeOffset.FromUnixTimeMilliseconds(task.RunAt).ToLocalTime();
        return local.Hour * 60 + local.Minute == minutes;
    }

    public int SchedConcurrent
    {
        // The stored setting is clamped to 1–8 for display, whatever it holds.
        get => (int)Math.Clamp(Settings.MaxConcurrentDownloads, 1u, 8u);
        set
        {
            // Out-of-range input is clamped, e.g. 12 becomes 8; an unchanged value does nothing
            // and sends nothing.
            var clamped = (uint)Math.Clamp(value, 1, 8);
            if (clamped == Settings.MaxConcurrentDownloads)
            {
                return;
            }
            Settings.MaxConcurrentDownloads = clamped;
            Raise(nameof(SchedConcurrent));
            Raise(nameof(SchedConcurrentStr));
            if (!IsDemoMode)
            {
                // The local setting and UI are updated first; the daemon call is fire-and-forget
                // through GuardAsync.
                _ = GuardAsync(() => _client.SetMaxConcurrentAsync(clamped));
            }
        }
    }

    /// <summary>The concurrency count in the active interface's numeral system.</summary>
    public string SchedConcurrentStr => UiCulture.Digits(SchedConcurrent.ToString(System.Globalization.CultureInfo.InvariantCulture));

    public bool SchedQueueRunning => !Settings.QueueSuspended;

    /// <summary>
    /// The button offers the opposite of the current state: "stop" while running, "start" while
    /// suspended.
    /// </summary>
    public string SchedQueueRunLabel => SchedQueueRunning ? T.ScStopNow : T.ScStartNow;

    public string SchedQueueStateLabel => SchedQueueRunning ? T.ScRunning : T.ScIdle;

    /// <summary>
    /// Only asks the daemon to suspend or resume; Settings.QueueSuspended is not changed here.
    /// </summary>
    public RelayCommand SchedToggleQueueRunCommand => _schedToggleQueueRunCommand ??= RelayCommand.FromAsync(async _ =>
    {
        if (SchedQueueRunning)
        {
            await GuardAsync(() => _client.SuspendQueueAsync()).ConfigureAwait(false);
        }
        else
        {
            await GuardAsync(() => _client.ResumeQueueAsync()).ConfigureAwait(false);
        }
    });

    /// <summary>Swap a queued row with an adjacent one and persist the whole order, so the
    /// daemon's priorities — which decide what starts first — always match what is on screen.</summary>
    public async Task MoveQueueRowAsync(SchedulerQueueRowViewModel row, int direction)
    {
        // Works on the rows as currently shown; index is -1 if the row is no longer listed, and
        // that returns below.
        var order = SchedulerQueueRows.Select(r => r.Row).ToList();
        var index = order.FindIndex(r => r.Id == row.Row.Id);
        var target = index + direction;
        if (index < 0 || target < 0 || target >= order.Count)
        {
            return;
        }
        (order[index], order[target]) = (order[target], order[index]);

        // Renumbers from the top, highest first, clamped to 1–100, e.g. three rows get 3, 2, 1;
        // with more than 100 rows the top ones all get 100. Only changed priorities are sent.
        for (var i = 0; i < order.Count; i++)
        {
            var want = Math.Max(1, Math.Min(100, order.Count - i));
            if (order[i].Priority != want)
            {
                var id = order[i].Id;
                order[i].Priority = want;
                if (!IsDemoMode)
                {
                    await GuardAsync(() => _client.SetDownloadPriorityAsync(id, want)).ConfigureAwait(false);
                }
            }
        }
        // Refreshed through _dispatch because ConfigureAwait(false) may resume off the UI thread;
        // the whole refresh, so the list's Q column shows the new start order too.
        _dispatch(RefreshDerivedState);
    }

    public RelayCommand SchedQueueUpCommand => _schedQueueUpCommand ??=
        RelayCommand.FromAsync(async p =>
        {
            if (p is SchedulerQueueRowViewModel row)
            {
                await MoveQueueRowAsync(row, -1).ConfigureAwait(false);
            }
        });

    public RelayCommand SchedQueueDownCommand => _schedQueueDownCommand ??=
        RelayCommand.FromAsync(async p =>
        {
            if (p is SchedulerQueueRowViewModel row)
            {
                await MoveQueueRowAsync(row, 1).ConfigureAwait(false);
            }
        });

    public RelayCommand SchedQueueDropCommand => _schedQueueDropCommand ??=
        RelayCommand.FromAsync(async p =>
        {
            if (p is not SchedulerQueueRowViewModel row)
            {
                return;
            }
            // Rows flagged DropPauses are paused on the daemon, and in demo mode nothing happens;
            // all other rows go through BeginRemove on the UI dispatcher.
            if (row.DropPauses)
            {
                if (!IsDemoMode)
                {
                    await GuardAsync(() => _client.PauseDownloadAsync(row.Row.Id)).ConfigureAwait(false);
                }
            }
            else
            {
                _dispatch(() => BeginRemove(row.Row, true));
            }
        });

    /// <summary>Runs the built-in follow-up once the scheduler's queue has emptied — only when the
    /// queue actually emptied this session, never on the first snapshot, and once per emptying.</summary>
    private void MaybeRunQueueDoneAction()
    {
        // The saved when-done choice counts from start, not only once the scheduler view opened.
        EnsureSchedulerViewState();
        // Any active or queued work arms the follow-up for the next time the queue empties.
        if (ActiveCount > 0 || QueuedCount > 0)
        {
            _queueDoneArmed = true;
            return;
        }
        // An empty queue that was never armed, a "nothing" action or demo mode disarms without
        // acting, so an empty first snapshot never triggers sleep or shutdown.
        if (!_queueDoneArmed || _schedWhenDone == "nothing" || IsDemoMode)
        {
            _queueDoneArmed = false;
            return;
        }
        // Disarmed before running, so one emptying runs the action only once.
        _queueDoneArmed = false;
        _uiLog.Log($"scheduler_queue_done_action {_schedWhenDone}");
        _notifications.ShowInfo(T.ScWhenDone, _schedWhenDone == "sleep" ? T.ScSleep : T.ScShutdown);
        QueueDoneAction!.Run(_schedWhenDone);
    }

    private async Task SubmitAddUrlAsync(bool start)
    {
        // Invalid input is only logged and sets no action error, so the dialog stays open.
        var url = AddUrlText.Trim();
        if (!UrlValidation.IsDownloadableUrl(url))
        {
            _uiLog.Log("addurl_rejected_invalid_url");
            return;
        }
        // Set inside the guarded lambda and read afterwards on the dispatcher to open the progress
        // window.
        ulong? startedDownloadId = null;
        await GuardAsync(async () =>
        {
            var enqueue = await _client.AddUrlAsync(url).ConfigureAwait(false);
            // Without a numeric capture_id nothing more is sent, yet with no action error the
            // dialog still closes.
            if (!enqueue.TryGetProperty("capture_id", out var captureEl) || captureEl.ValueKind != JsonValueKind.Number)
            {
                return;
            }
            var captureId = captureEl.GetUInt64();
            // "Start" begins downloading immediately; the plain button only queues it.
            var startNow = start && !AddUrlQueueOnly;
            // The second argument is true when the download should only be queued.
            var confirmed = await _client.ConfirmDownloadAsync(captureId, !startNow).ConfigureAwait(false);
            if (startNow
                && confirmed.TryGetProperty("download_id", out var idEl)
                && idEl.ValueKind == JsonValueKind.Number)
            {
                var downloadId = idEl.GetUInt64();
                try
                {
                    await _client.StartDownloadNowAsync(downloadId).ConfigureAwait(false);
                }
                catch (DaemonErrorException)
                {
                    // Already running. Nothing to force, and the download proceeds either way.
                    _uiLog.Log("addurl_start_already_running");
                }
                startedDownloadId = downloadId;
            }
        }).ConfigureAwait(false);

        // GuardAsync swallows its own exceptions, so success is "no action error", not "try…catch".
        _dispatch(() =>
        {
            // Closes the dialog only when GuardAsync recorded no error for this submission.
            if (!HasActionError)
            {
                ActiveModal = null;
                IsStandaloneAddUrlVisible = false;
                if (startedDownloadId is ulong id)
                {
                    _uiLog.Log("addurl_progress_window_requested");
                    ProgressWindowRequested?.Invoke(id);
                }
            }
        });
    }

    /// <summary>
    /// Demo mode shows a note instead of removing anything.
    /// </summary>
    private async Task RemoveCompletedAsync()
    {
        if (IsDemoMode)
        {
            ActionError = T.DemoActionNote;
            return;
        }
        // Takes a snapshot, so the store's list is not changed while it is being iterated.
        var completed = _store.Downloads.Where(r => r.IsCompleted).ToList();
        var removed = new List<DownloadItemViewModel>();
        foreach (var row in completed)
        {
            try
            {
                await _client.RemoveDownloadAsync(row.Id, false, "none").ConfigureAwait(false);
                removed.Add(row);
            }
            catch (DaemonErrorException)
            {
                // Skip; one unremovable row must not stop the rest.
            }
            catch (DaemonUnavailableException)
            {
                // An unreachable daemon stops the loop; rows already removed on the daemon are
                // still taken off below.
                break;
            }
        }
        // Only rows the daemon confirmed are removed from the store, on the UI dispatcher.
        _dispatch(() =>
        {
            foreach (var row in removed)
            {
                _store.Downloads.Remove(row);
            }
        });
    }

    /// <summary>
    /// Confirms whichever capture is active when called; with no active capture it returns a
    /// completed task and sends nothing.
    /// </summary>
    private Task ConfirmCaptureAsync()
    {
        var capture = _store.ActiveCapture;
        return capture is null ? Task.CompletedTask : GuardAsync(() => _client.ConfirmDownloadAsync(capture.Id));
    }

    /// <summary>
    /// Same pattern as ConfirmCaptureAsync, but cancels the active capture.
    /// </summary>
    private Task DismissCaptureAsync()
    {
        var capture = _store.ActiveCapture;
        return capture is null ? Task.CompletedTask : GuardAsync(() => _client.CancelCaptureAsync(capture.Id));
    }

    private static readonly TimeSpan NotificationLifetime = TimeSpan.FromSeconds(6);
}
