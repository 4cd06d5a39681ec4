/*
 * The core of the main window's view model: the services it is built from, the list state
 * (rows, sidebar filters and counts, search, selection), the modal and connection state, the UI
 * settings it keeps, and the commands that wire each button to the handler in the other parts.
 * Every daemon call runs through GuardAsync, which turns the two daemon exceptions into
 * ActionError; every change made after an await goes through _dispatch so it lands on the UI
 * thread. RefreshDerivedState recomputes everything that follows from the rows after any change.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Avalonia.Media;
using Pdm.UI.Models;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

public partial class MainWindowViewModel : ViewModelBase
{
    /// <summary>Names of the two daemon tasks the queue scheduler owns.</summary>
    public const string UiStartTaskName = "ui:queue-start";
    public const string UiStopTaskName = "ui:queue-stop";

    private readonly DaemonClient _client;
    private readonly AppStateStore _store;
    private readonly Action<Action> _dispatch;
    private readonly IUiLogService _uiLog;
    private readonly IUiSettingsStore _uiSettingsStore;
    private readonly NotificationService _notifications;
    private readonly BugReportService _bugReport;
    private readonly BrowserIntegrationChecker _browserChecker;
    private readonly NativeHostRegistrar _browserRegistrar;
    /// <summary>
    /// Replaced as a whole record and saved on each change, so the store always holds the last
    /// value the UI showed.
    /// </summary>
    private UiSettings _uiSettings;
    private UiLang _lang;
    private IFolderPicker? _folderPicker;
    private IFileSaver? _fileSaver;
    private IWindowController? _window;
    private IReadOnlyList<BugReportEntry>? _bugReportEntries;
    /// <summary>
    /// The row a Shift-click extends from; only SelectRow sets it and ClearSelection clears it, so
    /// a Ctrl-click leaves it unchanged.
    /// </summary>
    private DownloadItemViewModel? _selectionAnchor;
    /// <summary>
    /// Ids of completed downloads whose file was found missing; ApplyMissingFiles copies this set
    /// onto the rows.
    /// </summary>
    private HashSet<ulong> _missingFiles = new();
    private string? _lastFileCheckKey;
    private bool _queueDoneArmed;
    private RecommendedFix _browserFix;
    /// <summary>
    /// Mirrors the "remove from queue" choice; it is reset by other parts of this class.
    /// </summary>
    private bool _removeFromQueue;

    private string? _actionError;
    private string? _activeModal;
    private DownloadItemViewModel? _selected;
    private DownloadItemViewModel? _removeTarget;
    private bool _deleteFileChecked;
    private bool _deletePermanent;
    private DownloadItemViewModel? _renameTarget;
    private string _renameText = "";
    private DownloadItemViewModel? _speedLimitTarget;
    private string _speedLimitText = "";
    private bool _speedLimitUnitIsMb;
    private DownloadItemViewModel? _retryPolicyTarget;
    private bool _retryPolicyEnabled;
    private long _retryPolicyMaxRetries;
    private long _retryPolicyRetryCount;
    private string _retryPolicyNextRetryStr = "—";
    private DownloadItemViewModel? _moveTarget;
    private AllowedFolderDto? _selectedMoveFolder;
    private bool _moveIsBulk;
    private DownloadItemViewModel? _detailsTarget;
    private string _detailsSegments = "—";
    private string _addUrlText = "";
    private bool _addUrlQueueOnly;
    private bool _isStandaloneAddUrlVisible;
    private string _bugReportPreview = "";
    private string _searchText = "";
    /// <summary>
    /// Matches one of the Sidebar keys; any key other than all, unfinished and finished is compared
    /// with a row's Category.
    /// </summary>
    private string _sidebarKey = "all";
    private int _activeCount;
    private int _queuedCount;
    /// <summary>
    /// Starts at Preparing, so the overlay covers the list until the connection loop reports
    /// Connected.
    /// </summary>
    private DaemonLinkState _linkState = DaemonLinkState.Preparing;

    private bool _schedViewLoaded;
    private bool _schedEnabled;
    private string _schedMode = "schedule";
    private int _schedStartMin;
    private int _schedStopMin;
    private int _schedDaysMask;
    private string _schedWhenDone = "nothing";
    private RelayCommand? _toggleSchedulerOnCommand;
    private RelayCommand? _setSchedModeCommand;
    private RelayCommand? _bumpSchedTimeCommand;
    private RelayCommand? _toggleSchedDayCommand;
    private RelayCommand? _setSchedPresetCommand;
    private RelayCommand? _setWhenDoneCommand;
    private RelayCommand? _schedToggleQueueRunCommand;
    private RelayCommand? _schedQueueUpCommand;
    private RelayCommand? _schedQueueDownCommand;
    private RelayCommand? _schedQueueDropCommand;

    public MainWindowViewModel(
        DaemonClient client,
        AppStateStore store,
        IUiSettingsStore uiSettingsStore,
        NotificationService notifications,
        BugReportService bugReport,
        BrowserIntegrationChecker browserChecker,
        NativeHostRegistrar browserRegistrar,
        IUiLogService uiLog,
        bool isDemoMode = false,
        Action<Action>? dispatch = null)
    {
        _client = client;
        _store = store;
        _uiSettingsStore = uiSettingsStore;
        _notifications = notifications;
        _bugReport = bugReport;
        _browserChecker = browserChecker;
        _browserRegistrar = browserRegistrar;
        _uiLog = uiLog;
        IsDemoMode = isDemoMode;
        _dispatch = dispatch ?? (a => Avalonia.Threading.Dispatcher.UIThread.Post(a));
        // Settings and language are set before Columns and the sidebar labels are built, because T
        // reads _lang and the dates and digits read UiCulture.Current.
        _uiSettings = uiSettingsStore.Load();
        _lang = UiCulture.FromCode(_uiSettings.Language);
        UiCulture.Current = _lang;
        Columns = new ColumnLayoutViewModel(_uiSettings);
        // Every width change is saved through PersistColumnWidths, so a dragged splitter survives
        // a restart.
        Columns.Changed += PersistColumnWidths;
        // The fixed filter keys. "all" starts active to match the default _sidebarKey, and
        // ApplySidebarLabels fills in the labels right after.
        Sidebar = new[] { "all", "unfinished", "finished", "compressed", "documents", "music", "programs", "video" }
            .Select(k => new SidebarItemViewModel { Key = k, Dot = SidebarDot(k), IconData = "", IsActive = k == "all" })
            .ToList();
        ApplySidebarLabels();

        // Each store refresh recomputes visibility, counts and queue positions.
        store.DownloadsChanged += RefreshDerivedState;
        // Rows the view model drops itself (remove, remove completed) refresh the counts too.
        store.Downloads.CollectionChanged += (_, e) =>
        {
            // Only removals trigger a refresh here; other list changes rely on DownloadsChanged.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove) RefreshDerivedState();
        };
        // The per-kind setting is read when the event fires, so changing it takes effect at once;
        // Notify also checks the master switch and demo mode.
        store.DownloadCompleted += row => Notify(_uiSettings.NotifyCompleted, T.NtCompletedTitle, string.Format(T.NtCompletedBody, row.Filename));
        store.DownloadFailed += row => Notify(_uiSettings.NotifyFailed, T.NtFailedTitle,
            string.Format(T.NtFailedBody, row.Filename, row.FailureCategoryDisplay));
        // Only a lost connection raises a notice; reconnecting shows none.
        store.ConnectionChanged += connected =>
        {
            if (!connected) Notify(_uiSettings.NotifyDisconnect, T.NtDisconnectTitle, T.NtDisconnectBody);
        };
        store.ActiveCaptureChanged += () => Raise(nameof(ActiveCapture));
        // The scheduler's concurrency and queue labels read the daemon's settings.
        store.Settings.PropertyChanged += (_, _) =>
        {
            foreach (var name in new[] { nameof(SchedConcurrent), nameof(SchedConcurrentStr), nameof(SchedQueueRunning),
                         nameof(SchedQueueRunLabel), nameof(SchedQueueStateLabel) }) Raise(name);
        };
        // Each notice leaves the list on its own after NotificationLifetime.
        notifications.Items.CollectionChanged += (_, e) =>
        {
            // NewItems is null for removals and resets, which then add no timers. Dismiss runs
            // through _dispatch because the delay continuation runs on a pool thread.
            foreach (NotificationItem item in e.NewItems ?? Array.Empty<NotificationItem>())
                _ = Task.Delay(NotificationLifetime).ContinueWith(_ => _dispatch(() => _notifications.Dismiss(item)));
        };

        RemoveCommand = new RelayCommand(BeginRemove);
        ConfirmRemoveCommand = RelayCommand.FromAsync(ConfirmRemoveAsync);
        RenameCommand = new RelayCommand(BeginRename);
        ConfirmRenameCommand = RelayCommand.FromAsync(ConfirmRenameAsync);
        SetSpeedLimitCommand = new RelayCommand(BeginSetSpeedLimit);
        ConfirmSpeedLimitCommand = RelayCommand.FromAsync(ConfirmSpeedLimitAsync);
        ClearSpeedLimitCommand = RelayCommand.FromAsync(ClearSpeedLimitAsync);
        SetGlobalSpeedPresetCommand = RelayCommand.FromAsync(SetGlobalSpeedPresetAsync);
        ToggleRowSelectionCommand = new RelayCommand(ToggleRowSelection);
        RetryNowCommand = RelayCommand.FromAsync(RetryNowAsync);
        RetryPolicyCommand = RelayCommand.FromAsync(BeginRetryPolicyAsync);
        ConfirmRetryPolicyCommand = RelayCommand.FromAsync(ConfirmRetryPolicyAsync);
        DisableRetryPolicyCommand = RelayCommand.FromAsync(DisableRetryPolicyAsync);
        ShowInFolderCommand = RelayCommand.FromAsync(RevealFileAsync);
        MoveCommand = new RelayCommand(BeginMove);
        ConfirmMoveCommand = RelayCommand.FromAsync(ConfirmMoveAsync);
        BulkRemoveCommand = new RelayCommand(BeginBulkRemove);
        // Uses the same daemon call as a single removal, drops the rows that succeed, and closes
        // the confirmation dialog.
        ConfirmBulkRemoveCommand = RelayCommand.FromAsync(() =>
            BulkAsync(CanBulkRemove, r => _client.RemoveDownloadAsync(r.Id, false, "none"), removeOnSuccess: true, closeModal: true));
        BulkPauseCommand = RelayCommand.FromAsync(() => BulkAsync(CanBulkPause, r => _client.PauseDownloadAsync(r.Id)));
        BulkResumeCommand = RelayCommand.FromAsync(() => BulkAsync(CanBulkResume, r => _client.ResumeDownloadNowAsync(r.Id)));
        BulkCancelCommand = RelayCommand.FromAsync(() => BulkAsync(CanBulkCancel, r => _client.CancelDownloadAsync(r.Id)));
        BulkRetryCommand = RelayCommand.FromAsync(BulkRetryAsync);
        BulkMoveCommand = new RelayCommand(BeginBulkMove);
        AddStartTaskCommand = RelayCommand.FromAsync(() => CreateTaskAsync("start_queue"));
        AddPauseTaskCommand = RelayCommand.FromAsync(() => CreateTaskAsync("pause_active"));
        ToggleTaskCommand = RelayCommand.FromAsync(ToggleTaskAsync);
        DeleteTaskCommand = RelayCommand.FromAsync(DeleteTaskAsync);
        AddFolderCommand = RelayCommand.FromAsync(AddFolderAsync);
        RemoveFolderCommand = RelayCommand.FromAsync(RemoveFolderAsync);
        CheckBrowserIntegrationCommand = RelayCommand.FromAsync(CheckBrowserIntegrationAsync);
        RepairBrowserIntegrationCommand = new RelayCommand(RepairBrowserIntegration);
        RegisterForUserCommand = RelayCommand.FromAsync(RegisterForUserAsync);
        FixWithAdminCommand = RelayCommand.FromAsync(FixWithAdminAsync);
        CopyBrowserDiagnosticsCommand = new RelayCommand(CopyBrowserDiagnostics);
        ExportBugReportCommand = RelayCommand.FromAsync(BeginBugReportAsync);
        ConfirmBugReportCommand = RelayCommand.FromAsync(ConfirmBugReportAsync);
        SubmitAddUrlCommand = RelayCommand.FromAsync(() => SubmitAddUrlAsync(true));
        QueueAddUrlCommand = RelayCommand.FromAsync(() => SubmitAddUrlAsync(false));
        RemoveCompletedCommand = RelayCommand.FromAsync(RemoveCompletedAsync);
        ConfirmCaptureCommand = RelayCommand.FromAsync(ConfirmCaptureAsync);
        DismissCaptureCommand = RelayCommand.FromAsync(DismissCaptureAsync);
        OpenFileCommand = RelayCommand.FromAsync(OpenFileAsync);
        // Can run only when a row resolves; RaiseSelectedActionState re-queries this when the
        // selection changes.
        ShowDetailsCommand = new RelayCommand(p => _ = ShowDetailsAsync(Resolve(p)), p => Resolve(p) is not null);
        ClearSelectionCommand = new RelayCommand(ClearSelection);
        RedownloadCommand = RelayCommand.FromAsync(RedownloadAsync);
        // The start action depends on the status: paused rows resume now, failed rows retry now,
        // and any other status starts now.
        StartCommand = RelayCommand.FromAsync(p => RowActionAsync(p, r => r.Status switch
        {
            "paused" => _client.ResumeDownloadNowAsync(r.Id),
            "failed" => _client.RetryDownloadNowAsync(r.Id),
            _ => _client.StartDownloadNowAsync(r.Id),
        }));
        PauseCommand = RelayCommand.FromAsync(p => RowActionAsync(p, r => _client.PauseDownloadAsync(r.Id)));
        CancelCommand = RelayCommand.FromAsync(p => RowActionAsync(p, r => _client.CancelDownloadAsync(r.Id)));
        // Priority moves in steps of ten; SetPriorityAsync clamps the result to the range 1 to
        // 100.
        RaisePriorityCommand = RelayCommand.FromAsync(p => RowActionAsync(p, r => SetPriorityAsync(r, r.Priority + 10)));
        LowerPriorityCommand = RelayCommand.FromAsync(p => RowActionAsync(p, r => SetPriorityAsync(r, r.Priority - 10)));
        // Closing also hides the standalone add-link panel, so one Escape or Close action clears
        // both.
        CloseModalCommand = new RelayCommand(() =>
        {
            ActiveModal = null;
            ActionError = null;
            IsStandaloneAddUrlVisible = false;
        });
        OpenSettingsCommand = new RelayCommand(() =>
        {
            ActionError = null;
            ActiveModal = "settings";
            _ = LoadSettingsFoldersAsync();
        });
        OpenSchedulerCommand = new RelayCommand(() =>
        {
            // The scheduler's view state is loaded before the dialog shows, so its first frame has
            // the saved values; the daemon's task list loads afterwards.
            EnsureSchedulerViewState();
            ActionError = null;
            ActiveModal = "scheduler";
            _ = LoadSchedulerTasksAsync();
        });
        // A parameter that is not a string falls back to "all".
        SelectSidebarCommand = new RelayCommand(p => SelectSidebar(p as string ?? "all"));
        // An unknown or missing code switches to Persian, because FromCode defaults to it.
        SetLanguageCommand = new RelayCommand(p => SetLanguage(UiCulture.FromCode(p as string)));
        ShowWindowCommand = new RelayCommand(() => _window?.ShowAndFocus());
        ExitCommand = new RelayCommand(() => _window?.ExitUi());
        RetryConnectCommand = new RelayCommand(() => RetryConnectRequested?.Invoke());
    }

    // ---- services handed in by the window ----

    /// <summary>Connects the window's picker, saver and controller; clipboard requests go to it.</summary>
    public void AttachWindow(IWindowController window, IFolderPicker picker, IFileSaver saver)
    {
        _window = window;
        _folderPicker = picker;
        _fileSaver = saver;
        // The window's clipboard copy is subscribed each time this is called.
        ClipboardRequested += window.CopyToClipboard;
    }

    // ---- state ----

    public UiStrings T => UiStrings.For(_lang);
    public UiLang Lang => _lang;
    /// <summary>
    /// Only English is left-to-right; Persian and Arabic lay the window out right-to-left.
    /// </summary>
    public FlowDirection FlowDirection => _lang == UiLang.En ? FlowDirection.LeftToRight : FlowDirection.RightToLeft;
    public bool IsDemoMode { get; }

    /// <summary>"direct" for the self-updating build; the repair service picks host paths by it.</summary>
    public string UpdateDistribution { get; init; } = "direct";

    /// <summary>Registering the native host writes the Windows registry, so only Windows offers it.</summary>
    public bool IsBrowserIntegrationAvailable => OperatingSystem.IsWindows();

    public ObservableCollection<DownloadItemViewModel> Downloads => _store.Downloads;
    public SettingsSnapshotViewModel Settings => _store.Settings;
    public ObservableCollection<NotificationItem> Notifications => _notifications.Items;
    public BrowserCaptureDto? ActiveCapture => _store.ActiveCapture;
    public IReadOnlyList<SidebarItemViewModel> Sidebar { get; }

    public string? ActionError
    {
        get => _actionError;
        set { if (Set(ref _actionError, value)) Raise(nameof(HasActionError)); }
    }

    public bool HasActionError => !string.IsNullOrEmpty(ActionError);

    /// <summary>The open dialog's key, or null; every IsXxxVisible follows it.</summary>
    public string? ActiveModal
    {
        get => _activeModal;
        set
        {
            // Setting the same key again raises nothing and leaves ActionError as it was.
            if (!Set(ref _activeModal, value)) return;
            // A dialog opens with a clear error line: a message left by an earlier action is not its own.
            if (value is not null) ActionError = null;
            // Every visibility flag is raised, because both the flag of the closing dialog and the
            // flag of the opening one change.
            foreach (var name in new[]
            {
                nameof(IsModalVisible), nameof(IsRemoveConfirmVisible), nameof(IsRenameVisible), nameof(IsSpeedLimitVisible),
                nameof(IsRetryPolicyVisible), nameof(IsMoveVisible), nameof(IsBulkRemoveConfirmVisible), nameof(IsBugReportVisible),
                nameof(IsAddUrlVisible), nameof(IsDetailsVisible), nameof(IsSettingsVisible), nameof(IsSchedulerVisible),
            }) Raise(name);
        }
    }

    public bool IsModalVisible => ActiveModal is not null;
    public bool IsRemoveConfirmVisible => ActiveModal == "removeconfirm";
    public bool IsBugReportVisible => ActiveModal == "bugreport";
    public bool IsAddUrlVisible => ActiveModal == "addurl";
    public bool IsDetailsVisible => ActiveModal == "details";
    public bool IsSettingsVisible => ActiveModal == "settings";
    public bool IsSchedulerVisible => ActiveModal == "scheduler";

    /// <summary>The connection overlay (preparing, reconnecting, service down) covers the list.</summary>
    public DaemonLinkState LinkState
    {
        get => _linkState;
        set
        {
            if (!Set(ref _linkState, value)) return;
            Raise(nameof(IsOverlayVisible));
            Raise(nameof(IsDaemonDown));
            Raise(nameof(OverlayText));
        }
    }

    /// <summary>
    /// Demo mode never shows the overlay, whatever the link state.
    /// </summary>
    public bool IsOverlayVisible => !IsDemoMode && LinkState != DaemonLinkState.Connected;
    public bool IsDaemonDown => LinkState == DaemonLinkState.Down;
    public string OverlayText => LinkState switch
    {
        DaemonLinkState.Reconnecting => T.Reconnecting,
        DaemonLinkState.Down => T.DaemonDownBody,
        _ => T.Preparing,
    };

    /// <summary>The window's Retry on the service-down overlay; the connection loop listens.</summary>
    public event Action? RetryConnectRequested;

    public event Action? FocusSearchRequested;
    public event Action<ulong>? ProgressWindowRequested;

    public DownloadItemViewModel? Selected
    {
        get => _selected;
        set { if (Set(ref _selected, value)) RaiseSelectedActionState(); }
    }

    /// <summary>
    /// Counts checked rows, not Selected, so a Ctrl-selection of two rows is not a single selection
    /// even though Selected is set.
    /// </summary>
    public bool HasSingleSelection => SelectedCount == 1;

    public string SearchText
    {
        get => _searchText;
        // Each keystroke re-filters the list at once.
        set { if (Set(ref _searchText, value)) RefreshDerivedState(); }
    }

    public int ActiveCount { get => _activeCount; private set => Set(ref _activeCount, value); }
    public int QueuedCount { get => _queuedCount; private set => Set(ref _queuedCount, value); }

    /// <summary>Running and waiting downloads in start order: priority first, then age, then id, as
    /// the service breaks ties (downloads added within one millisecond share their age).</summary>
    public IReadOnlyList<SchedulerQueueRowViewModel> SchedulerQueueRows => Downloads
        .Where(d => d.IsQueuedStatus || d.IsDownloading)
        .OrderByDescending(d => d.Priority).ThenBy(d => d.CreatedAt).ThenBy(d => d.Id)
        .Select((d, i) => new SchedulerQueueRowViewModel(d, i + 1))
        .ToList();

    /// <summary>
    /// Builds the queue list again only to count it.
    /// </summary>
    public bool HasNoQueueRows => SchedulerQueueRows.Count == 0;

    public string AddUrlText { get => _addUrlText; set => Set(ref _addUrlText, value); }
    public bool AddUrlQueueOnly { get => _addUrlQueueOnly; set => Set(ref _addUrlQueueOnly, value); }

    /// <summary>The add-link panel shown in place of the list (the sidebar's add-link entry).</summary>
    public bool IsStandaloneAddUrlVisible
    {
        get => _isStandaloneAddUrlVisible;
        set { if (Set(ref _isStandaloneAddUrlVisible, value)) Raise(nameof(IsListVisible)); }
    }

    public bool IsListVisible => !IsStandaloneAddUrlVisible;

    public string BugReportPreview { get => _bugReportPreview; private set => Set(ref _bugReportPreview, value); }

    public DownloadItemViewModel? DetailsTarget { get => _detailsTarget; private set => Set(ref _detailsTarget, value); }
    public string DetailsSegments { get => _detailsSegments; private set => Set(ref _detailsSegments, value); }

    // ---- behaviour settings kept in UiSettings ----

    public bool ConfirmBeforeDelete { get => _uiSettings.ConfirmBeforeDelete; set => SaveSetting(s => s with { ConfirmBeforeDelete = value }); }
    public bool DoubleClickOpensFile { get => _uiSettings.DoubleClickOpensFile; set => SaveSetting(s => s with { DoubleClickOpensFile = value }); }
    public bool ClipboardWatchEnabled { get => _uiSettings.ClipboardWatchEnabled; set => SaveSetting(s => s with { ClipboardWatchEnabled = value }); }
    public bool ShowTray { get => _uiSettings.ShowTray; set => SaveSetting(s => s with { ShowTray = value }); }
    public bool MinimizeToTray { get => _uiSettings.MinimizeToTray; set => SaveSetting(s => s with { MinimizeToTray = value }); }
    public bool NotifyEnabled { get => _uiSettings.NotifyEnabled; set => SaveSetting(s => s with { NotifyEnabled = value }); }
    public bool NotifyCompleted { get => _uiSettings.NotifyCompleted; set => SaveSetting(s => s with { NotifyCompleted = value }); }
    public bool NotifyFailed { get => _uiSettings.NotifyFailed; set => SaveSetting(s => s with { NotifyFailed = value }); }
    public bool NotifyDisconnect { get => _uiSettings.NotifyDisconnect; set => SaveSetting(s => s with { NotifyDisconnect = value }); }

    /// <summary>
    /// Records compare by value, so a change that sets the current value neither saves nor raises.
    /// CallerMemberName supplies the property's name, such as ShowTray, for the raise.
    /// </summary>
    private void SaveSetting(Func<UiSettings, UiSettings> change, [CallerMemberName] string? name = null)
    {
        var next = change(_uiSettings);
        if (next == _uiSettings) return;
        _uiSettings = next;
        _uiSettingsStore.Save(next);
        Raise(name);
    }

    /// <summary>
    /// With the tray on, closing the window only hides it.
    /// </summary>
    public bool ShouldHideOnClose() => _uiSettings.ShowTray;

    /// <summary>
    /// Minimizing hides to the tray only when both the tray and minimize-to-tray are on.
    /// </summary>
    public bool ShouldHideOnMinimize() => _uiSettings.ShowTray && _uiSettings.MinimizeToTray;

    /// <summary>Tells once, the first time, that closing only hid the window.</summary>
    public void NotifyHiddenToTrayOnClose()
    {
        // The flag is saved right after the notice, so the note shows once across restarts.
        if (_uiSettings.CloseToTrayNoteShown) return;
        _notifications.ShowInfo(T.AppName, T.CloseToTrayNote);
        SaveSetting(s => s with { CloseToTrayNoteShown = true });
    }

    private void Notify(bool kindEnabled, string title, string message)
    {
        // The notice shows only when the master switch and the per-kind switch are both on and the
        // app is not in demo mode.
        if (_uiSettings.NotifyEnabled && kindEnabled && !IsDemoMode) _notifications.ShowInfo(title, message);
    }

    /// <summary>Switches the UI language: strings, direction, digits and dates, saved for next start.</summary>
    public void SetLanguage(UiLang lang)
    {
        _lang = lang;
        // UiCulture.Current is set before the rows refresh their dates, so those dates use the new
        // language's calendar and digits.
        UiCulture.Current = lang;
        _uiSettings = _uiSettings with { Language = UiCulture.Code(lang) };
        _uiSettingsStore.Save(_uiSettings);
        ApplySidebarLabels();
        // Row dates are cached strings, so each row must rebuild them; the raise below does not
        // reach them.
        foreach (var row in Downloads) row.RefreshLocalizedDates();
        foreach (var item in Sidebar) item.RefreshLocalizedCount();
        // An empty name tells every binding of this view model to read again.
        Raise(string.Empty);
    }

    // ---- commands ----

    public RelayCommand RemoveCommand { get; }
    public RelayCommand ConfirmRemoveCommand { get; }
    public RelayCommand RenameCommand { get; }
    public RelayCommand ConfirmRenameCommand { get; }
    public RelayCommand SetSpeedLimitCommand { get; }
    public RelayCommand ConfirmSpeedLimitCommand { get; }
    public RelayCommand ClearSpeedLimitCommand { get; }
    public RelayCommand SetGlobalSpeedPresetCommand { get; }
    public RelayCommand ToggleRowSelectionCommand { get; }
    public RelayCommand RetryNowCommand { get; }
    public RelayCommand RetryPolicyCommand { get; }
    public RelayCommand ConfirmRetryPolicyCommand { get; }
    public RelayCommand DisableRetryPolicyCommand { get; }
    public RelayCommand ShowInFolderCommand { get; }
    public RelayCommand MoveCommand { get; }
    public RelayCommand ConfirmMoveCommand { get; }
    public RelayCommand BulkRemoveCommand { get; }
    public RelayCommand ConfirmBulkRemoveCommand { get; }
    public RelayCommand BulkPauseCommand { get; }
    public RelayCommand BulkResumeCommand { get; }
    public RelayCommand BulkCancelCommand { get; }
    public RelayCommand BulkRetryCommand { get; }
    public RelayCommand BulkMoveCommand { get; }
    public RelayCommand AddStartTaskCommand { get; }
    public RelayCommand AddPauseTaskCommand { get; }
    public RelayCommand ToggleTaskCommand { get; }
    public RelayCommand DeleteTaskCommand { get; }
    public RelayCommand AddFolderCommand { get; }
    public RelayCommand RemoveFolderCommand { get; }
    public RelayCommand CheckBrowserIntegrationCommand { get; }
    public RelayCommand RepairBrowserIntegrationCommand { get; }
    public RelayCommand RegisterForUserCommand { get; }
    public RelayCommand FixWithAdminCommand { get; }
    public RelayCommand CopyBrowserDiagnosticsCommand { get; }
    public RelayCommand ExportBugReportCommand { get; }
    public RelayCommand ConfirmBugReportCommand { get; }
    public RelayCommand SubmitAddUrlCommand { get; }
    public RelayCommand QueueAddUrlCommand { get; }
    public RelayCommand RemoveCompletedCommand { get; }
    public RelayCommand ConfirmCaptureCommand { get; }
    public RelayCommand DismissCaptureCommand { get; }
    public RelayCommand OpenFileCommand { get; }
    public RelayCommand ShowDetailsCommand { get; }
    public RelayCommand ClearSelectionCommand { get; }
    public RelayCommand StartCommand { get; }
    public RelayCommand PauseCommand { get; }
    public RelayCommand CancelCommand { get; }
    public RelayCommand RaisePriorityCommand { get; }
    public RelayCommand LowerPriorityCommand { get; }
    public RelayCommand CloseModalCommand { get; }
    public RelayCommand OpenSettingsCommand { get; }
    public RelayCommand OpenSchedulerCommand { get; }
    public RelayCommand SelectSidebarCommand { get; }
    public RelayCommand SetLanguageCommand { get; }
    public RelayCommand ShowWindowCommand { get; }
    public RelayCommand ExitCommand { get; }
    public RelayCommand RetryConnectCommand { get; }

    // ---- guarded daemon calls ----

    /// <summary>The row a command acts on: its parameter, else the current row.</summary>
    private DownloadItemViewModel? Resolve(object? parameter) => parameter as DownloadItemViewModel ?? Selected;

    /// <summary>
    /// Runs one daemon call: clears ActionError first, and shows a refusal (file-operation
    /// messages in the UI's words) or the service being unreachable there.
    /// </summary>
    private async Task GuardAsync(Func<Task> action)
    {
        // The error line is cleared through _dispatch because callers may be off the UI thread.
        // Exceptions other than the two daemon types are not caught and reach the command.
        _dispatch(() => ActionError = null);
        try
        {
            await action().ConfigureAwait(false);
        }
        catch (DaemonErrorException ex)
        {
            // The daemon's refusal text is put into the UI's own words before it is shown.
            _dispatch(() => ActionError = T.FileOpMessage(ex.Message));
        }
        catch (DaemonUnavailableException)
        {
            _dispatch(() => ActionError = T.DaemonDownTitle);
        }
    }

    /// <summary>A one-row action from the menu or the selection; demo mode only explains itself.</summary>
    private Task RowActionAsync(object? parameter, Func<DownloadItemViewModel, Task> action)
    {
        var row = Resolve(parameter);
        // Returns without acting when no row resolves or when BlockedByMultiSelect refuses a
        // single-row action during a multi-selection.
        if (row is null || BlockedByMultiSelect()) return Task.CompletedTask;
        if (IsDemoMode)
        {
            ActionError = T.DemoActionNote;
            return Task.CompletedTask;
        }
        return GuardAsync(() => action(row));
    }

    private async Task SetPriorityAsync(DownloadItemViewModel row, long priority)
    {
        // For example, 95 plus 10 is clamped to 100, and 5 minus 10 is clamped to 1. The clamp
        // happens before the int cast, so the cast cannot overflow.
        var want = (int)Math.Clamp(priority, 1, 100);
        await _client.SetDownloadPriorityAsync(row.Id, want).ConfigureAwait(false);
        _dispatch(() =>
        {
            // The row is updated only after the daemon accepts. If the call throws, the row keeps
            // its old priority and GuardAsync shows the error.
            row.Priority = want;
            RefreshDerivedState();
        });
    }

    private Task OpenFileAsync(object? parameter)
    {
        var row = Resolve(parameter);
        if (row is null || BlockedByMultiSelect()) return Task.CompletedTask;
        // Rows that CanOpen rejects get an explanation instead of a daemon call.
        if (!CanOpen(row))
        {
            ActionError = T.OpenNotAllowedMsg;
            return Task.CompletedTask;
        }
        ForegroundGrant.AllowNextWindowToComeForward();
        return GuardAsync(() => _client.OpenDownloadFileAsync(row.Id));
    }

    /// <summary>Fetches a completed download's URL again when its file is gone: the stale record goes
    /// first (its file is already gone), so the file comes back under its own name in one row.</summary>
    private async Task RedownloadAsync(object? parameter)
    {
        // The steps run in order: remove the old record, add the URL, confirm it into the old
        // file's folder, then start it. If a later step fails, the removal has already happened,
        // and GuardAsync shows the error.
        var row = Resolve(parameter);
        if (row is null || BlockedByMultiSelect()) return;
        if (IsDemoMode)
        {
            ActionError = T.DemoActionNote;
            return;
        }
        await GuardAsync(async () =>
        {
            await _client.RemoveDownloadAsync(row.Id, false, "none").ConfigureAwait(false);
            var capture = await _client.AddUrlAsync(row.Url).ConfigureAwait(false);
            // The daemon's answers are JSON. The capture id from adding the URL feeds the
            // confirmation, and the download id from the confirmation feeds the start.
            var confirmed = await _client.ConfirmDownloadAsync(capture.GetProperty("capture_id").GetUInt64(), false,
                Path.GetDirectoryName(row.SavePath)).ConfigureAwait(false);
            try
            {
                await _client.StartDownloadNowAsync(confirmed.GetProperty("download_id").GetUInt64()).ConfigureAwait(false);
            }
            catch (DaemonErrorException)
            {
                // As in the add-link flow: the queue already ran it, and it proceeds either way.
            }
        }).ConfigureAwait(false);
    }

    /// <summary>Opens the details dialog and fills in the segment count from the daemon.</summary>
    public async Task ShowDetailsAsync(DownloadItemViewModel? row)
    {
        if (row is null) return;
        DetailsTarget = row;
        DetailsSegments = "—";
        // The dialog opens at once with "—", and the segment count fills in when the daemon
        // answers. Demo mode stops at the placeholder.
        ActiveModal = "details";
        if (IsDemoMode) return;
        try
        {
            var segments = await _client.ListSegmentsAsync(row.Id).ConfigureAwait(false);
            // A late answer for a row whose details were since replaced is dropped.
            _dispatch(() => { if (ReferenceEquals(DetailsTarget, row)) DetailsSegments = UiCulture.Digits(segments.Count.ToString(CultureInfo.InvariantCulture)); });
        }
        catch (Exception ex) when (ex is DaemonErrorException or DaemonUnavailableException)
        {
        }
    }

    /// <summary>The URL without its query and fragment, which may carry tokens.</summary>
    public static string RedactQuery(string url)
    {
        // For example, "/files/a.zip?t=1#x" becomes "/files/a.zip". A URL with neither character
        // is returned unchanged.
        var cut = url.IndexOfAny(new[] { '?', '#' });
        return cut < 0 ? url : url[..cut];
    }

    /// <summary>A copied download link opens the add-link dialog with it, when the watch is on.</summary>
    public void HandleClipboardLink(string url)
    {
        // With the watch off, copied links are ignored and not logged.
        if (!ClipboardWatchEnabled) return;
        _uiLog.Log("clipboard_link_detected");
        // The link replaces any text already in the add-link field.
        AddUrlText = url;
        ActionError = null;
        ActiveModal = "addurl";
    }

    /// <summary>Re-reads the registration after a repair so the status line is current.</summary>
    private void RefreshExtensionPresence() =>
        ApplyStartupIntegrationInspection(BrowserIntegrationChecker.InspectRegistration());

    // ---- selection ----

    /// <summary>
    /// A plain click selects only this row; toggle (Ctrl) flips it; extend (Shift) selects the
    /// visible rows from the anchor to this row.
    /// </summary>
    public void HandleRowClick(DownloadItemViewModel row, bool toggle, bool extend)
    {
        // A toggle moves Selected to the clicked row but keeps the anchor, so a later Shift-click
        // still extends from the last plain click.
        if (toggle)
        {
            ToggleRowSelection(row);
            Selected = row;
            return;
        }
        // Without an anchor, or when the anchor or the clicked row is filtered out, a Shift-click
        // falls back to a plain selection.
        if (extend && _selectionAnchor is { } anchor)
        {
            var visible = Downloads.Where(d => d.IsVisible).ToList();
            // For example, with the anchor at visible index 5 and the click at index 2, rows 2 to
            // 5 are selected. Hidden rows are cleared first, so they never stay selected.
            int a = visible.IndexOf(anchor), b = visible.IndexOf(row);
            if (a >= 0 && b >= 0)
            {
                foreach (var d in Downloads) d.IsSelected = false;
                for (var i = Math.Min(a, b); i <= Math.Max(a, b); i++) visible[i].IsSelected = true;
                Selected = row;
                RaiseSelectionState();
                return;
            }
        }
        SelectRow(row);
    }

    public void SelectRow(DownloadItemViewModel row)
    {
        // Every other row is unchecked, so exactly one row stays selected.
        foreach (var d in Downloads) d.IsSelected = d == row;
        Selected = row;
        _selectionAnchor = row;
        RaiseSelectionState();
    }

    private void ClearSelection()
    {
        foreach (var d in Downloads) d.IsSelected = false;
        Selected = null;
        _selectionAnchor = null;
        RaiseSelectionState();
    }

    /// <summary>Asks the view to focus the search box.</summary>
    public void FocusSearch() => FocusSearchRequested?.Invoke();

    private void RaiseSelectedActionState()
    {
        Raise(nameof(Selected));
        Raise(nameof(HasSingleSelection));
        // The command may still be null while the constructor's property setters run, hence the
        // null check.
        ShowDetailsCommand?.RaiseCanExecuteChanged();
    }

    // ---- derived state ----

    private void SelectSidebar(string key)
    {
        // "addurl" is not a filter key: it shows the standalone panel with an empty field and
        // leaves the current filter and active item unchanged.
        if (key == "addurl")
        {
            AddUrlText = "";
            IsStandaloneAddUrlVisible = true;
            return;
        }
        IsStandaloneAddUrlVisible = false;
        _sidebarKey = key;
        foreach (var item in Sidebar) item.IsActive = item.Key == key;
        RefreshDerivedState();
    }

    /// <summary>
    /// Any key other than these three is treated as a category name, so the five category entries
    /// filter by Category.
    /// </summary>
    private static bool InFilter(DownloadItemViewModel d, string key) => key switch
    {
        "all" => true,
        "unfinished" => d.IsUnfinished,
        "finished" => d.IsCompleted,
        _ => d.Category == key,
    };

    /// <summary>
    /// Recomputes row visibility (sidebar filter and search), the sidebar counts, the queue
    /// counters and rows, then checks completed files and the queue-done action.
    /// </summary>
    public void RefreshDerivedState()
    {
        // Search matches the trimmed text against the file name only, ignoring case; an empty
        // search matches every row that passes the filter.
        var search = SearchText.Trim();
        foreach (var d in Downloads)
            d.IsVisible = InFilter(d, _sidebarKey)
                          && (search.Length == 0 || d.Filename.Contains(search, StringComparison.OrdinalIgnoreCase));
        // Each sidebar count ignores the search text and counts every row in its filter.
        foreach (var item in Sidebar) item.Count = Downloads.Count(d => InFilter(d, item.Key));
        ActiveCount = Downloads.Count(d => d.IsDownloading);
        QueuedCount = Downloads.Count(d => d.IsQueuedStatus);
        // The Q column shows a waiting row's place in the start order.
        var queue = SchedulerQueueRows;
        // Only waiting rows get a position; running rows and all others show "—". For example,
        // with a running row at priority 60 and a queued row at 50, the queued row shows the
        // second position.
        foreach (var d in Downloads) d.QStr = queue.FirstOrDefault(q => q.Row == d && d.IsQueuedStatus)?.PositionStr ?? "—";
        Raise(nameof(SchedulerQueueRows));
        Raise(nameof(HasNoQueueRows));
        RaiseSelectionState();
        // The file check runs without being awaited; its result comes back later through
        // ApplyMissingFiles.
        _ = CheckMissingFilesAsync();
        MaybeRunQueueDoneAction();
    }

    /// <summary>Marks completed rows whose file the last check found missing.</summary>
    private void ApplyMissingFiles()
    {
        // A row that is no longer completed is cleared even if its id is still in the set.
        foreach (var d in Downloads) d.IsFileMissing = d.IsCompleted && _missingFiles.Contains(d.Id);
    }

    private void ApplySidebarLabels()
    {
        foreach (var item in Sidebar)
        {
            // The fallback label covers the "video" key, the last of the fixed keys.
            item.Label = item.Key switch
            {
                "all" => T.All,
                "unfinished" => T.Unfinished,
                "finished" => T.Finished,
                "compressed" => T.Compressed,
                "documents" => T.Documents,
                "music" => T.Music,
                "programs" => T.Programs,
                _ => T.Video,
            };
        }
    }

    /// <summary>
    /// The "all", "unfinished" and "finished" entries share the neutral fallback color; only
    /// categories get their own.
    /// </summary>
    private static IBrush SidebarDot(string key) => Brush.Parse(key switch
    {
        "compressed" => "#e8a33d",
        "documents" => "#5b86f7",
        "music" => "#c46ff0",
        "programs" => "#1fae63",
        "video" => "#f0596f",
        _ => "#a4adc6",
    });
}
