/*
 * Checks and repairs the browser extension connection, and drives first-start setup and the
 * onboarding banner. CheckBrowserIntegrationAsync runs the checker and hands the report to
 * ApplyReport. ApplyReport fills BrowserRows, the status label, the summary and the fix flags, and
 * keeps the report in _lastReport for BuildBrowserDiagnostics. ApplyStartupIntegrationInspection
 * sets the same status fields from a startup result. Repair, per-user registration and the
 * machine-wide fix report through BrowserActionMsg, and a successful per-user registration runs
 * the check again. The first-run flag sits in _uiSettings and is saved through _uiSettingsStore,
 * and ShouldShowFirstRun and ShowOnboardingBanner are derived from it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Pdm.UI.Models;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

public partial class MainWindowViewModel
{
    // === Settings → Browser integration ======================================
    //
    // Inspection + repair.

    /// <summary>Per-(extension × browser) registration rows shown in Settings.</summary>
    public ObservableCollection<BrowserRegistrationStatus> BrowserRows { get; } = new();

    /// <summary>
    /// Starts at BrowserIntegrationChecker.DefaultExtensionId. The view may edit it, and it is
    /// trimmed before each registration call.
    /// </summary>
    private string _browserExtensionId = BrowserIntegrationChecker.DefaultExtensionId;
    /// <summary>Extension id targeted by the check / repair actions.</summary>
    public string BrowserExtensionId
    {
        get => _browserExtensionId;
        set => Set(ref _browserExtensionId, value);
    }

    /// <summary>
    /// Set before the checker runs and reset in a finally block, so the checking state ends on both
    /// the success path and the failure path.
    /// </summary>
    private bool _browserChecking;
    /// <summary>True while a check is in flight — drives the "Checking…" state.</summary>
    public bool BrowserChecking
    {
        get => _browserChecking;
        private set => Set(ref _browserChecking, value);
    }

    private bool _browserHealthy;
    /// <summary>True when the last check diagnosed <c>Healthy</c>.</summary>
    public bool BrowserHealthy
    {
        get => _browserHealthy;
        // BrowserUnhealthy is computed from this field, so it is raised whenever BrowserHealthy
        // really changes.
        private set { if (Set(ref _browserHealthy, value)) Raise(nameof(BrowserUnhealthy)); }
    }
    /// <summary>Complement of <see cref="BrowserHealthy"/> for XAML binding.</summary>
    public bool BrowserUnhealthy => !_browserHealthy;

    private string? _browserStatusLabel;
    /// <summary>Short status word ("Connected", "Repair needed", …) — placeholder-normalized.</summary>
    public string BrowserStatusLabel
    {
        // A null backing field reads as T.BiLblUnknown, so the binding never gets null.
        // BrowserSummary uses the same pattern with T.BiUnknown.
        get => _browserStatusLabel ?? T.BiLblUnknown;
        private set => Set(ref _browserStatusLabel, value);
    }

    private string? _browserSummary;
    /// <summary>One-line plain-language summary of the last check.</summary>
    public string BrowserSummary
    {
        get => _browserSummary ?? T.BiUnknown;
        private set => Set(ref _browserSummary, value);
    }

    /// <summary>Applies the startup integration inspection to the status fields.
    /// <c>null</c> = the check did not complete (stays unknown).</summary>
    public void ApplyStartupIntegrationInspection(RegistrationInspection? inspection)
    {
        // A null inspection leaves the health flag, the label and the summary exactly as they
        // were.
        if (!inspection.HasValue) return;
        // Every value other than Connected counts as unhealthy and gets the repair-needed label
        // and summary.
        BrowserHealthy = inspection == RegistrationInspection.Connected;
        BrowserStatusLabel = inspection == RegistrationInspection.Connected
            ? T.StBrowserStartupConnected : T.StBrowserStartupRepairNeeded;
        BrowserSummary = inspection == RegistrationInspection.Connected
            ? T.StBrowserStartupConnectedSummary : T.StBrowserStartupRepairSummary;
        _uiLog.Log($"browser_integration_startup_inspection={inspection}");
    }

    // === Guided setup wizard ==================================================
    // Auto-opens once on first launch; the same wizard stays reachable from
    // Settings.

    /// <summary>Whether the first-run wizard should auto-open (never completed/skipped).</summary>
    public bool ShouldShowFirstRun => !_uiSettings.FirstRunCompleted;

    /// <summary>Column widths + visibility, persisted across restarts via
    /// PersistColumnWidths.</summary>
    public ColumnLayoutViewModel Columns { get; }

    /// <summary>Writes the column layout back into the UI settings and saves.</summary>
    private void PersistColumnWidths()
    {
        // ApplyTo returns a new settings value, and it replaces _uiSettings before the save. Later
        // saves from other sections therefore keep the widths.
        _uiSettings = Columns.ApplyTo(_uiSettings);
        _uiSettingsStore.Save(_uiSettings);
    }

    /// <summary>Flips the first-run flag and persists it so the wizard never
    /// auto-opens again. Marking an already-completed run is a no-op.</summary>
    public void MarkFirstRunCompleted()
    {
        // An already completed run skips the save and the property raise.
        if (_uiSettings.FirstRunCompleted) return;
        // The `with` expression makes a copy with only FirstRunCompleted changed, and that copy
        // becomes the current settings.
        _uiSettings = _uiSettings with { FirstRunCompleted = true };
        _uiSettingsStore.Save(_uiSettings);
        // Only ShouldShowFirstRun is raised here. ShowOnboardingBanner depends on it too, so
        // OnboardingDismissCommand and RefreshOnboardingBanner raise it themselves.
        Raise(nameof(ShouldShowFirstRun));
    }

    /// <summary>Raised when the wizard should (re)open. Window-level consumer.</summary>
    public event Action? FirstRunWizardRequested;

    /// <summary>
    /// The command is built on first access through ??= and the same instance is reused after that.
    /// </summary>
    private RelayCommand? _runSetupWizard;
    /// <summary>Always-available settings entry that reopens the setup wizard.</summary>
    public RelayCommand RunSetupWizardCommand => _runSetupWizard ??= new RelayCommand(_ => FirstRunWizardRequested?.Invoke());

    // === Onboarding banner ===
    //
    // Real-mode only. The banner is hidden in demo, and gated on
    // ShouldShowFirstRun so it disappears as soon as the user completes or
    // skips the wizard.

    /// <summary>True when the top-bar onboarding banner should be visible.</summary>
    public bool ShowOnboardingBanner => ShouldShowFirstRun && !IsDemoMode;

    /// <summary>
    /// The banner commands are also created lazily and cached, like RunSetupWizardCommand.
    /// </summary>
    private RelayCommand? _onbSetup;
    /// <summary>Banner "Set up" — opens the first-run wizard.</summary>
    public RelayCommand OnboardingSetupCommand => _onbSetup ??= new RelayCommand(_ =>
    {
        _uiLog.Log("onboarding_banner_setup_clicked");
        FirstRunWizardRequested?.Invoke();
    });

    private RelayCommand? _onbDismiss;
    /// <summary>Banner "Later" — flips FirstRunCompleted=true (matches the
    /// wizard's "Finish" path so the wizard does not auto-open again).</summary>
    public RelayCommand OnboardingDismissCommand => _onbDismiss ??= new RelayCommand(_ =>
    {
        _uiLog.Log("onboarding_banner_dismissed");
        MarkFirstRunCompleted();
        // This raise is needed because MarkFirstRunCompleted does not raise ShowOnboardingBanner.
        Raise(nameof(ShowOnboardingBanner));
    });

    /// <summary>Recompute the banner gates after a wizard close (the wizard
    /// flips FirstRunCompleted; the banner must hide in the same tick so the
    /// user sees feedback instead of a stale top stripe).</summary>
    public void RefreshOnboardingBanner()
    {
        // Raises ShowOnboardingBanner again, and the getter reads the current FirstRunCompleted
        // value.
        Raise(nameof(ShowOnboardingBanner));
    }

    private string? _browserActionMsg;
    /// <summary>Repair / fix feedback; empty when none.</summary>
    public string? BrowserActionMsg
    {
        get => _browserActionMsg;
        private set { if (Set(ref _browserActionMsg, value)) Raise(nameof(HasBrowserActionMsg)); }
    }
    public bool HasBrowserActionMsg => !string.IsNullOrEmpty(BrowserActionMsg);

    private bool _canRegisterUser;
    /// <summary>True when "Register for my user" is the fix (no admin needed).</summary>
    public bool CanRegisterUser
    {
        get => _canRegisterUser;
        private set => Set(ref _canRegisterUser, value);
    }

    private bool _requiresAdminFix;
    /// <summary>True when the fix needs elevation.</summary>
    public bool RequiresAdminFix
    {
        get => _requiresAdminFix;
        private set => Set(ref _requiresAdminFix, value);
    }

    /// <summary>Clipboard sink wired by the view (this VM has no Avalonia reference).</summary>
    public event Action<string>? ClipboardRequested;

    /// <summary>Run the check, then publish the
    /// report. Any failure degrades to a check-failed state, never a dialog.</summary>
    private async Task CheckBrowserIntegrationAsync()
    {
        // Clears any earlier repair or registration message before the new check.
        BrowserActionMsg = null;
        // Demo mode only sets the label and the summary. It never calls the checker and never sets
        // BrowserChecking.
        if (IsDemoMode)
        {
            BrowserStatusLabel = T.BiLblDemo;
            BrowserSummary = T.DemoActionNote;
            return;
        }
        // Set on the calling context before the first await, so the checking state shows at once.
        BrowserChecking = true;
        _uiLog.Log("browser_integration_check_started");
        try
        {
            try
            {
                var report = await _browserChecker.CheckAsync(new BrowserIntegrationSignals()).ConfigureAwait(false);
                // After ConfigureAwait(false) the code may no longer be on the original context,
                // so the report is applied through _dispatch.
                _dispatch(() => ApplyReport(report));
            }
            catch (Exception)
            {
                // Any exception changes only the label and the summary. BrowserRows, _lastReport
                // and the fix flags keep the values from the last good check.
                _dispatch(() =>
                {
                    BrowserStatusLabel = T.BiLblCheckFailed;
                    BrowserSummary = T.BiCheckFailedSummary;
                });
                // The return still runs the outer finally, so BrowserChecking is reset on this
                // path too.
                return;
            }
        }
        finally
        {
            // The reset goes through _dispatch like the other updates made after the await.
            _dispatch(() => BrowserChecking = false);
        }
    }

    /// <summary>Run the native-host repair, report the per-browser results and
    /// refresh the extension presence.</summary>
    private void RepairBrowserIntegration()
    {
        BrowserActionMsg = null;
        if (IsDemoMode) { BrowserActionMsg = T.DemoActionNote; return; }
        // When integration is unavailable, no repair runs and only the unavailable message is
        // shown.
        if (!IsBrowserIntegrationAvailable) { BrowserActionMsg = T.StBrowserRepairUnavailable; return; }
        _uiLog.Log("browser_integration_repair_started");
        // Repair runs synchronously in this method. Its Outcome decides the first line of the
        // message, and it also writes two log entries.
        var r = NativeHostRepairService.Repair(UpdateDistribution, AppContext.BaseDirectory);
        _uiLog.Log($"browser_integration_repair_result={r.Outcome}");
        _uiLog.Log($"browser_integration_repair_detail={r.Detail}");
        // RepairPerBrowser is a separate call, and its results make the per-browser lines. Select
        // is lazy, so the labels are built when string.Join runs. The message reads as the head
        // line, then one "<Browser>: <state label>" line per entry, joined with "\n".
        var perBrowser = NativeHostRepairService.RepairPerBrowser(UpdateDistribution, AppContext.BaseDirectory)
            .Select(b => $"{b.Browser}: {BrowserRepairStateLabel(b.State)}");
        var head = r.Outcome == RepairOutcome.Succeeded ? T.StBrowserRepairOk : T.StBrowserRepairFail;
        BrowserActionMsg = head + "\n" + string.Join("\n", perBrowser);
        // Runs after the message is set, whatever the repair outcome was.
        RefreshExtensionPresence();
    }

    /// <summary>
    /// Every state other than Ready or Repaired, including any value added later, falls to the
    /// unavailable label.
    /// </summary>
    private string BrowserRepairStateLabel(BrowserRepairState state) => state switch
    {
        BrowserRepairState.Ready => T.StBrowserStateReady,
        BrowserRepairState.Repaired => T.StBrowserStateRepaired,
        _ => T.StBrowserStateUnavailable,
    };

    /// <summary>
    /// Health values without their own arm map to T.BiUnknown, the same text that BrowserSummary
    /// shows before any check.
    /// </summary>
    private string HealthSummary(BrowserIntegrationHealth health) => health switch
    {
        BrowserIntegrationHealth.Healthy => T.BiHealthy,
        BrowserIntegrationHealth.DaemonIssue => T.BiDaemonIssue,
        BrowserIntegrationHealth.RegistrationMissing => T.BiRegistrationMissing,
        BrowserIntegrationHealth.HkcuBlocked => T.BiHkcuBlocked,
        BrowserIntegrationHealth.Forbidden => T.BiForbidden,
        BrowserIntegrationHealth.HostExited => T.BiHostExited,
        BrowserIntegrationHealth.FramingCommunication => T.BiFraming,
        BrowserIntegrationHealth.ProtocolDaemon => T.BiProtocol,
        _ => T.BiUnknown,
    };

    /// <summary>Translate a per-extension diagnosis code into a plain-language label.</summary>
    public string BrowserRowDetail(string code)
    {
        // A null, empty or whitespace code gives an empty detail, not a label.
        if (string.IsNullOrWhiteSpace(code)) return "";
        // The text after the prefix is kept. For example, "manifest_problem:x" becomes
        // T.BiRowManifestProblem + ": x".
        if (code.StartsWith("manifest_problem:", StringComparison.Ordinal)) return T.BiRowManifestProblem + ": " + code["manifest_problem:".Length..];
        // An unknown code is returned as it is, so new codes from the checker still show up.
        return code switch
        {
            "ok" => T.BiRowOk,
            "host_missing" => T.BiRowHostMissing,
            "not_registered" => T.BiRowNotRegistered,
            "windows_only" => T.BiRowWindowsOnly,
            _ => code,
        };
    }

    /// <summary>
    /// Null until the first check succeeds, and a failed check never replaces it.
    /// BuildBrowserDiagnostics reads it.
    /// </summary>
    private BrowserIntegrationReport? _lastReport;

    private void ApplyReport(BrowserIntegrationReport report)
    {
        _lastReport = report;
        BrowserRows.Clear();
        // Each row is copied with a translated Detail for display, while report.Browsers keeps the
        // raw codes.
        foreach (var r in report.Browsers) BrowserRows.Add(r with { Detail = BrowserRowDetail(r.Detail) });
        // Keep the id the helper resolved when the caller left the field blank.
        if (!string.IsNullOrEmpty(report.ExtensionId) && string.IsNullOrWhiteSpace(BrowserExtensionId))
            BrowserExtensionId = report.ExtensionId;

        var result = report.Result;
        // The recommended fix is stored next to the two flags below. CanRegisterUser is true only
        // for RegisterForUser.
        _browserFix = result.Fix;
        BrowserHealthy = result.Health == BrowserIntegrationHealth.Healthy;
        BrowserStatusLabel = HealthLabel(result.Health);
        BrowserSummary = HealthSummary(result.Health);
        CanRegisterUser = result.Fix == RecommendedFix.RegisterForUser;
        RequiresAdminFix = result.RequiresAdmin;

        // Only diagnosis states and presence flags are logged.
        _uiLog.Log("browser_integration_check_completed");
        // Only enum and boolean values are written here, together with the completion marker
        // above.
        _uiLog.Log($"browser_integration_diagnosis={result.Health}");
        _uiLog.Log($"browser_hkcu_present={report.Signals.HkcuPresent}");
        _uiLog.Log($"browser_hklm_present={report.Signals.HklmPresent}");
        _uiLog.Log($"browser_manifest_valid={report.Signals.ManifestValid}");
        _uiLog.Log($"browser_self_test={report.Signals.SelfTestPassed}");
        _uiLog.Log($"browser_recommended_fix={result.Fix}");
    }

    /// <summary>
    /// This gives the short label for each health value, and HealthSummary gives the sentence.
    /// Values without an arm fall to T.BiLblUnknown.
    /// </summary>
    private string HealthLabel(BrowserIntegrationHealth health) => health switch
    {
        BrowserIntegrationHealth.Healthy => T.BiLblHealthy,
        BrowserIntegrationHealth.DaemonIssue => T.BiLblDaemonIssue,
        BrowserIntegrationHealth.RegistrationMissing => T.BiLblRegistrationMissing,
        BrowserIntegrationHealth.HkcuBlocked => T.BiLblHkcuBlocked,
        BrowserIntegrationHealth.Forbidden => T.BiLblForbidden,
        BrowserIntegrationHealth.HostExited => T.BiLblHostExited,
        BrowserIntegrationHealth.FramingCommunication => T.BiLblFraming,
        BrowserIntegrationHealth.ProtocolDaemon => T.BiLblProtocol,
        _ => T.BiLblUnknown,
    };

    /// <summary>Shared path: write the current user's HKCU registration, then
    /// re-inspect so the view reflects what is actually registered.</summary>
    private async Task RegisterForUserAsync()
    {
        BrowserActionMsg = null;
        if (IsDemoMode) { BrowserActionMsg = T.DemoActionNote; return; }
        _uiLog.Log("browser_integration_register_user_requested");
        // The trimmed extension id is sent, so spaces around the edited field do not reach the
        // registrar.
        var outcome = await _browserRegistrar.RegisterForUserAsync(BrowserExtensionId.Trim()).ConfigureAwait(false);
        // Only a successful registration runs the full check again.
        if (outcome.Success)
        {
            // Re-diagnose on the UI thread so a registered profile shows as registered. The check
            // clears the action message first, so the outcome is posted after it.
            _dispatch(() => _ = CheckBrowserIntegrationAsync());
        }
        // The outcome message is posted whether or not the registration succeeded.
        _dispatch(() => BrowserActionMsg = outcome.Message);
    }

    /// <summary>Machine-wide fix.</summary>
    private async Task FixWithAdminAsync()
    {
        BrowserActionMsg = null;
        if (IsDemoMode) { BrowserActionMsg = T.DemoActionNote; return; }
        _uiLog.Log("browser_integration_register_machine_requested");
        // Unlike RegisterForUserAsync, this method does not check again afterwards. The view keeps
        // the last report until the user runs a new check.
        var outcome = await _browserRegistrar.RegisterMachineWideAsync(BrowserExtensionId.Trim()).ConfigureAwait(false);
        _dispatch(() => BrowserActionMsg = outcome.Message);
    }

    /// <summary>Copy a diagnostics block to the clipboard: extension id,
    /// diagnosis, HKCU/HKLM presence, host exe presence, self-test result and
    /// per-browser rows.</summary>
    private void CopyBrowserDiagnostics()
    {
        var text = BuildBrowserDiagnostics();
        // With no subscriber nothing reaches the clipboard, yet the copied message below is still
        // set.
        ClipboardRequested?.Invoke(text);
        BrowserActionMsg = T.BiDiagCopied;
        _uiLog.Log("browser_integration_diagnostics_copied");
    }

    /// <summary>Plain-text diagnostics for the clipboard.</summary>
    public string BuildBrowserDiagnostics()
    {
        // The report is read into a local once, so every line below comes from the same report.
        var report = _lastReport;
        var sb = new StringBuilder();
        sb.AppendLine("PDM browser integration diagnostics");
        // A blank or whitespace id is written as "unknown".
        sb.AppendLine($"extension_id: {(string.IsNullOrWhiteSpace(BrowserExtensionId) ? "unknown" : BrowserExtensionId)}");
        // Before any successful check the block has only the header, the extension id and a "not
        // checked yet" status.
        if (report is null)
        {
            sb.AppendLine("status: not checked yet");
            return sb.ToString();
        }
        sb.AppendLine($"diagnosis: {report.Result.Health}");
        sb.AppendLine($"recommended_fix: {report.Result.Fix}");
        sb.AppendLine($"requires_admin: {report.Result.RequiresAdmin}");
        sb.AppendLine($"restart_browser: {report.Result.RestartBrowser}");
        sb.AppendLine($"hkcu_present: {report.Signals.HkcuPresent}");
        sb.AppendLine($"hklm_present: {report.Signals.HklmPresent}");
        sb.AppendLine($"manifest_valid: {report.Signals.ManifestValid}");
        sb.AppendLine($"host_exe_present: {report.Signals.ExeExists}");
        sb.AppendLine($"self_test: {report.Signals.SelfTestPassed}");
        sb.AppendLine($"daemon_connected: {report.Signals.DaemonConnected}");
        foreach (var row in report.Browsers)
            sb.AppendLine($"{row.Browser.ToLowerInvariant()}: hkcu={row.HkcuPresent} hklm={row.HklmPresent} manifest_valid={row.ManifestValid} exe={row.ExeExists}");
        return sb.ToString();
    }
}
