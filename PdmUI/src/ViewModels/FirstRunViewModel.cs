/*
 * Drives a four-step first-run wizard and keeps its bindable state in step with the current step
 * and UI language. Navigation commands move the private Step, and its setter re-raises every
 * step-dependent property and rebuilds the step list. The store commands hand a store page to the
 * browser launcher. The verify and repair commands run injected async checks and publish results
 * through the dispatch delegate, which then rebuilds the three verify rows. Changing the language
 * re-raises localized properties and rebuilds both collections, because their items hold text
 * captured when they were built.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using Avalonia.Media;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

/// <summary>
/// The first-run wizard. Steps: 1 Welcome → 2 Extension → 3 Verify →
/// 4 Finish. The UI language can be cycled in place (fa → en → ar), which
/// also swaps the flow direction.
///
/// Verification, repair, and store-opening are injected as delegates so the
/// intact and repair-needed branches are testable without spawning the real
/// HKCU checker or shelling out to a browser/installer binary.
/// </summary>
public sealed class FirstRunViewModel : ViewModelBase
{
    private const string ChromeStoreUrl =
        "https://chromewebstore.google.com/detail/EXTENSION_ID";

    private const string FirefoxAmoUrl = "https://addons.mozilla.org/firefox/addon/ADDON_SLUG/";

    private static readonly IBrush Accent = B("#3b6ef5");
    private static readonly IBrush AccentText = B("#5b86f7");
    private static readonly IBrush Green = B("#1fae63");
    private static readonly IBrush GreenText = B("#34d27e");
    private static readonly IBrush Text = B("#eaeefb");
    private static readonly IBrush Muted = B("#a4adc6");
    private static readonly IBrush Faint = B("#646e85");
    private static readonly IBrush Amber = B("#e8a33d");
    private static readonly IBrush Transparent = Brushes.Transparent;
    private static readonly IBrush RowCurrentBg = B("#1A5b86f7");
    private static readonly IBrush PendingRing = B("#24FFFFFF");

    private static IBrush B(string hex) => new Avalonia.Media.Immutable.ImmutableSolidColorBrush(Color.Parse(hex));

    private readonly Func<Task<RegistrationInspection>> _inspect;
    private readonly Func<Task<bool>> _hostPing;
    private readonly Func<Task<bool>> _daemonPing;
    private readonly Func<Task<bool>> _repair;
    private readonly Action _markCompleted;
    private readonly Action<Action> _dispatch;
    private readonly IUiLogService _log;
    private readonly IBrowserLauncher _launcher;
    private readonly IBrowserIconProvider _icons;

    private RelayCommand? _toggleLang;
    private RelayCommand? _next;
    private RelayCommand? _back;
    private RelayCommand? _skip;
    private RelayCommand? _openChrome;
    private RelayCommand? _openEdge;
    private RelayCommand? _openFirefox;
    private RelayCommand? _verify;
    private RelayCommand? _repairCmd;

    public DetectedBrowsers Browsers { get; }

    /// <summary>Raised when the wizard asks its window to close.</summary>
    public event Action? CloseRequested;

    /// <summary>
    /// Every collaborator is optional. With nothing injected, verification always yields a
    /// repair-needed verdict with both pings failed, repair reports failure, completion does
    /// nothing and dispatch runs the action inline on the calling thread. An explicit lang wins
    /// over isPersian.
    /// </summary>
    public FirstRunViewModel(
        DetectedBrowsers browsers,
        Func<Task<RegistrationInspection>>? inspect = null,
        Func<Task<bool>>? hostPing = null,
        Func<Task<bool>>? daemonPing = null,
        Func<Task<bool>>? repair = null,
        Action? markCompleted = null,
        Action<Action>? dispatch = null,
        bool isPersian = true,
        UiLang? lang = null,
        IUiLogService? log = null,
        IBrowserLauncher? launcher = null,
        IBrowserIconProvider? icons = null)
    {
        _log = log ?? new NullUiLogService();
        _launcher = launcher ?? new BrowserLauncher();
        // Real browser logos are only loaded on Windows. Elsewhere the provider yields no icon, so
        // the icon properties are null.
        _icons = icons ?? (OperatingSystem.IsWindows()
            ? new BrowserIcons()
            : new NullBrowserIconProvider());

        Browsers = browsers;
        _inspect = inspect ?? (() => Task.FromResult(RegistrationInspection.RepairNeeded));
        _hostPing = hostPing ?? (() => Task.FromResult(false));
        _daemonPing = daemonPing ?? (() => Task.FromResult(false));
        _repair = repair ?? (() => Task.FromResult(false));
        _markCompleted = markCompleted ?? (() => { });
        _dispatch = dispatch ?? (a => a());
        _lang = lang ?? (isPersian ? UiLang.Fa : UiLang.En);
        // Both collections must be filled here so the first binding already sees four step rows
        // and three pending verify rows.
        RebuildSteps();
        RebuildVerifyRows();
        _log.Log("wizard_opened", $"browsers chrome={browsers.Chrome} edge={browsers.Edge} firefox={browsers.Firefox}");
    }

    // ---------- language ----------

    private UiLang _lang;
    public UiLang Lang => _lang;
    public bool IsPersian => _lang == UiLang.Fa;
    public bool IsRtlUi => _lang is UiLang.Fa or UiLang.Ar;
    public UiStrings T => UiStrings.For(_lang);

    /// <summary>
    /// The product name in the current UI language.
    /// </summary>
    public string AppName => _lang switch
    {
        UiLang.En => "Persian Download Manager",
        UiLang.Ar => "بيرشين لإدارة التنزيلات",
        _ => "پرشین دانلود منیجر",
    };

    /// <summary>
    /// Shown version string.
    /// </summary>
    public string AppVersionDisplay => AppVersion.Display;

    public FlowDirection FlowDirection => IsRtlUi ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

    /// <summary>
    /// Label on the topbar cycle control: the code of the current UI language.
    /// </summary>
    public string LangLabel => _lang switch
    {
        UiLang.En => "EN",
        UiLang.Ar => "AR",
        _ => "FA",
    };

    public RelayCommand ToggleLangCommand => _toggleLang ??= new RelayCommand(_ =>
    {
        // Cycles through the languages in the order Fa, En, Ar and back to Fa. Any other value
        // also lands on Fa.
        _lang = _lang switch
        {
            UiLang.Fa => UiLang.En,
            UiLang.En => UiLang.Ar,
            _ => UiLang.Fa,
        };
        Raise("T");
        Raise("FlowDirection");
        Raise("LangLabel");
        Raise("IsPersian");
        Raise("AppName");
        Raise("VerdictText");
        Raise("NextLabel");
        // Rows are rebuilt rather than re-raised because each row holds the strings of the
        // language that was active when it was built.
        RebuildSteps();
        RebuildVerifyRows();
    });

    // ---------- steps ----------

    public ObservableCollection<FirstRunStep> Steps { get; } = new();
    public ObservableCollection<VerifyRow> VerifyRows { get; } = new();

    private int _step = 1;

    public int Step
    {
        get => _step;
        private set
        {
            // Set returns false when the value is unchanged, so re-assigning the same step raises
            // nothing and does not rebuild the rows.
            if (!Set(ref _step, value)) return;
            Raise("IsWelcomeStep");
            Raise("IsExtensionStep");
            Raise("IsVerifyStep");
            Raise("IsFinishStep");
            Raise("ShowBack");
            Raise("ShowSkip");
            Raise("NextLabel");
            Raise("NextBg");
            RebuildSteps();
        }
    }

    public bool IsWelcomeStep => Step == 1;
    public bool IsExtensionStep => Step == 2;
    public bool IsVerifyStep => Step == 3;
    public bool IsFinishStep => Step == 4;
    /// <summary>
    /// Back is hidden on the first step, where there is nothing to return to, and on the finish
    /// step. Skip is hidden only on the finish step.
    /// </summary>
    public bool ShowBack => Step is > 1 and < 4;
    public bool ShowSkip => Step < 4;

    public string NextLabel => Step == 4 ? T.FrDone : T.FrNext;
    public IBrush NextBg => Step == 4 ? Green : Accent;

    /// <summary>
    /// Rebuilds all four rows from scratch on every step or language change. For example, at Step
    /// 2, row 1 is done (green fill, white number, muted title). Row 2 is active (highlighted
    /// background, accent fill and title). Rows 3 and 4 are pending (transparent fill, faint number
    /// and title, pending ring).
    /// </summary>
    private void RebuildSteps()
    {
        Steps.Clear();
        // Step numbers are localized only for Persian. Arabic keeps the invariant digits.
        var persianDigits = _lang == UiLang.Fa;
        string[] titles = { T.FrStepWelcome, T.FrStepExtension, T.FrStepVerify, T.FrStepFinish };
        for (var i = 0; i < titles.Length; i++)
        {
            var num = i + 1;
            var active = Step == num;
            var done = Step > num;
            Steps.Add(new FirstRunStep(
                PersianDigits.Localize(num.ToString(CultureInfo.InvariantCulture), persianDigits),
                titles[i],
                done,
                !done,
                active ? RowCurrentBg : Transparent,
                active ? AccentText : done ? Muted : Faint,
                done ? Green : active ? Accent : Transparent,
                done || active ? Brushes.White : Faint,
                done ? Green : active ? Accent : PendingRing));
        }
    }

    /// <summary>
    /// On the finish step, Next becomes the Done action and completes the wizard instead of
    /// advancing.
    /// </summary>
    public RelayCommand NextCommand => _next ??= new RelayCommand(_ =>
    {
        if (Step < 4)
        {
            Step += 1;
            _log.Log("wizard_next", $"step={Step}");
        }
        else
        {
            _log.Log("wizard_finished", null);
            Complete();
        }
    });

    public RelayCommand BackCommand => _back ??= new RelayCommand(_ =>
    {
        // Guards the lower bound even though the button is hidden on step 1, so executing the
        // command directly cannot push Step below 1.
        if (Step > 1)
        {
            Step -= 1;
            _log.Log("wizard_back", $"step={Step}");
        }
    });

    public RelayCommand SkipCommand => _skip ??= new RelayCommand(_ =>
    {
        _log.Log("wizard_skipped", $"step={Step}");
        Complete();
    });

    /// <summary>
    /// Both finishing and skipping come through here, so completion is always recorded before the
    /// window is asked to close.
    /// </summary>
    private void Complete()
    {
        _markCompleted();
        CloseRequested?.Invoke();
    }

    // ---------- step 2: extension ----------

    /// <summary>Per-browser logo; null when none is available.</summary>
    public IImage? ChromeIcon => _icons.For(TargetBrowser.Chrome);
    public IImage? EdgeIcon => _icons.For(TargetBrowser.Edge);
    public IImage? FirefoxIcon => _icons.For(TargetBrowser.Firefox);

    public bool ChromeDetected => Browsers.Chrome;
    public bool EdgeDetected => Browsers.Edge;
    public bool FirefoxDetected => Browsers.Firefox;
    public bool NoBrowserDetected => !Browsers.Any;

    public RelayCommand OpenChromeStoreCommand => _openChrome ??= new RelayCommand(_ =>
        OpenStore(ChromeStoreUrl, TargetBrowser.Chrome, "chrome"));

    /// <summary>
    /// Edge is sent to the same store page as Chrome. Only the target browser differs.
    /// </summary>
    public RelayCommand OpenEdgeStoreCommand => _openEdge ??= new RelayCommand(_ =>
        OpenStore(ChromeStoreUrl, TargetBrowser.Edge, "edge"));

    public RelayCommand OpenFirefoxStoreCommand => _openFirefox ??= new RelayCommand(_ =>
        OpenStore(FirefoxAmoUrl, TargetBrowser.Firefox, "firefox"));

    private void OpenStore(string url, TargetBrowser browser, string label)
    {
        // Prefer the named browser executable; fall back to the OS default
        // browser only when the target is unavailable so the user still lands
        // on the store page instead of a dead button.
        var opened = _launcher.Open(url, browser);
        // The launcher returns the browser it actually used. Any mismatch with the requested
        // browser is logged as a fallback to the default browser.
        _log.Log(
            "wizard_store_opened",
            opened == browser ? label : label + " fell_back_to_default");
    }

    // ---------- step 3: verify ----------

    private bool _verifyRunning;

    public bool VerifyRunning
    {
        get => _verifyRunning;
        private set
        {
            // Both buttons follow the flag, so neither can start a second run while one is going.
            if (!Set(ref _verifyRunning, value)) return;
            VerifyCommand.RaiseCanExecuteChanged();
            RepairCommand.RaiseCanExecuteChanged();
        }
    }

    private bool _verifyRan;

    /// <summary>False until the first registration check finishes.</summary>
    public bool VerifyRan
    {
        get => _verifyRan;
        private set => Set(ref _verifyRan, value);
    }

    /// <summary>
    /// All three stay null until a check finishes, and VerifyAsync resets them to null while a
    /// check runs. Null drives the empty verdict and the pending rows.
    /// </summary>
    private RegistrationInspection? _registration;
    private bool? _hostOk;
    private bool? _daemonOk;

    /// <summary>Verdict sentence; empty until the first check completes.</summary>
    public string VerdictText => _registration switch
    {
        null => "",
        RegistrationInspection.Connected when _hostOk == true && _daemonOk == true => T.FrConnected,
        RegistrationInspection.PolicyBlocked => T.FrPolicyBlocked,
        _ => T.FrRepairNeeded,
    };

    public IBrush VerdictBrush => _registration switch
    {
        null => Transparent,
        RegistrationInspection.Connected when _hostOk == true && _daemonOk == true => GreenText,
        RegistrationInspection.PolicyBlocked => Muted,
        _ => Amber,
    };

    public bool IsConnected =>
        _registration == RegistrationInspection.Connected && _hostOk == true && _daemonOk == true;

    /// <summary>
    /// Repair is offered only after at least one check, and never when connected or when policy
    /// blocks registration, since repair is not offered for a block.
    /// </summary>
    public bool ShowRepair =>
        VerifyRan && !IsConnected && _registration != RegistrationInspection.PolicyBlocked;

    private void RebuildVerifyRows()
    {
        VerifyRows.Clear();
        // The registration row maps to "blocked" for a policy block, "ok" for connected and "fail"
        // otherwise. Null stays pending.
        VerifyRows.Add(Row(
            T.FrVerifyRegistration,
            _registration switch
            {
                null => null,
                RegistrationInspection.Connected => "ok",
                RegistrationInspection.PolicyBlocked => "blocked",
                _ => "fail",
            }));
        VerifyRows.Add(Row(T.FrVerifyHost, _hostOk == null ? null : _hostOk == true ? "ok" : "fail"));
        VerifyRows.Add(Row(T.FrVerifyDaemon, _daemonOk == null ? null : _daemonOk == true ? "ok" : "fail"));
        Raise("VerdictText");
        Raise("VerdictBrush");
        Raise("IsConnected");
        Raise("ShowRepair");
    }

    /// <summary>
    /// Any state other than the three known ones, including null, renders the pending marker.
    /// </summary>
    private static VerifyRow Row(string label, string? state) => state switch
    {
        "ok" => new VerifyRow(label, "✓", GreenText),
        "fail" => new VerifyRow(label, "✗", Amber),
        "blocked" => new VerifyRow(label, "–", Muted),
        _ => new VerifyRow(label, "…", Faint),
    };

    /// <summary>
    /// The task is discarded; VerifyAsync catches failures of the checks itself. CanExecute stays
    /// false while a check or repair is running.
    /// </summary>
    public RelayCommand VerifyCommand => _verify ??= new RelayCommand(
        _ => _ = VerifyAsync(),
        _ => !VerifyRunning);

    private async Task VerifyAsync()
    {
        // Clears the previous results first, so the rows show pending markers for the duration of
        // the check.
        VerifyRunning = true;
        _registration = null;
        _hostOk = null;
        _daemonOk = null;
        _dispatch(RebuildVerifyRows);
        _log.Log("wizard_verify_started", null);
        try
        {
            try
            {
                // The three checks run one after another. An exception from any of them skips the
                // remaining ones and goes to the catch below.
                var reg = await _inspect().ConfigureAwait(false);
                var host = await _hostPing().ConfigureAwait(false);
                var daemon = await _daemonPing().ConfigureAwait(false);

                _log.Log("wizard_verify_result", $"registration={reg} host={host} daemon={daemon}");
                // Results are applied through dispatch because ConfigureAwait(false) may have left
                // the UI thread.
                _dispatch(() =>
                {
                    _registration = reg;
                    _hostOk = host;
                    _daemonOk = daemon;
                    VerifyRan = true;
                    RebuildVerifyRows();
                });
            }
            catch (Exception ex)
            {
                // Keep the UI in repair state rather than a stuck checking state.
                _log.Log("wizard_verify_failed", ex.GetType().Name);
                _dispatch(() =>
                {
                    // A failed check is shown as a full failure: repair-needed with both pings
                    // false. ShowRepair therefore becomes true.
                    _registration = RegistrationInspection.RepairNeeded;
                    _hostOk = false;
                    _daemonOk = false;
                    VerifyRan = true;
                    RebuildVerifyRows();
                });
            }
        }
        finally
        {
            _dispatch(() =>
            {
                VerifyRunning = false;
                // Raised explicitly so the bound button re-enables once VerifyRunning is cleared.
                VerifyCommand.RaiseCanExecuteChanged();
            });
        }
    }

    public RelayCommand RepairCommand => _repairCmd ??= new RelayCommand(
        _ => _ = RepairAsync(),
        _ => !VerifyRunning);

    private async Task RepairAsync()
    {
        VerifyRunning = true;
        _log.Log("wizard_repair_started", null);
        try
        {
            // The repair result is only logged. The verdict shown comes from the re-check that
            // follows.
            var ok = await _repair().ConfigureAwait(false);
            _log.Log("wizard_repair_result", ok ? "succeeded" : "failed");
        }
        catch (Exception ex)
        {
            _log.Log("wizard_repair_threw", ex.GetType().Name);
        }
        finally
        {
            _dispatch(() => VerifyRunning = false);
        }

        // Re-verify regardless of the repair outcome so the verdict is current, on the UI thread
        // like the rest of the bound state.
        _dispatch(() => _ = VerifyAsync());
    }
}
