/*
 * Runs a five-step installer (welcome, licence, options, installing, finish) as a bindable view
 * model. Step is the one piece of state that the visibility flags, button label, button colour and
 * rebuilt step rows all derive from, and its setter raises each of them. Next on the options step
 * moves to step 4 and starts the injected install delegate. Its progress fractions are posted
 * through the dispatch delegate to drive the bar, percentage and file log. Success fills the bar,
 * waits through the settle delegate and moves to step 5; failure or an exception marks the failure
 * and returns to step 3.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using Avalonia;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Threading;

namespace Pdm.Setup;

/// <summary>
/// The installer's flow. It owns no UI, fires events where the window has to
/// act, and stays simple enough to test on its own.
///
/// The progress it shows is the fraction the install engine reports. A failed
/// install does not advance to the Finish step - it says so and goes back to
/// the options.
/// </summary>
public sealed class SetupViewModel : ObservableObject
{
    /// <summary>
    /// Arguments, in the order RunInstallAsync passes them: install path, desktop shortcut,
    /// startup, extension, progress sink and cancellation token.
    /// </summary>
    private readonly Func<string, bool, bool, bool, IProgress<double>, CancellationToken,
        Task<EngineResult>> _install;
    /// <summary>
    /// Every change to bound state after an await goes through this. The awaits use
    /// ConfigureAwait(false), so their continuations may run off the UI thread.
    /// </summary>
    private readonly Action<Action> _dispatch;
    /// <summary>
    /// Used only for the pause after a successful install, so a test can pass a delegate that
    /// completes at once.
    /// </summary>
    private readonly Func<TimeSpan, Task> _settle;

    public SetupViewModel(
        Func<string, bool, bool, bool, IProgress<double>, CancellationToken,
            Task<EngineResult>>? install = null,
        Action<Action>? dispatch = null,
        Func<TimeSpan, Task>? settle = null,
        bool isPersian = false)
    {
        // Each null argument falls back to the production dependency: the real engine, the
        // Avalonia UI dispatcher and Task.Delay.
        _install = install ?? EngineRunner.InstallAsync;
        _dispatch = dispatch ?? (a => Dispatcher.UIThread.Post(a));
        _settle = settle ?? Task.Delay;
        _isPersian = isPersian;
        // Assigned before RebuildSteps so the view model is fully set up when the first rows are
        // built; the setter also raises SpaceLine.
        InstallPath = DefaultInstallPath();

        // Builds the initial five rows for step 1, because the Step setter only rebuilds them when
        // the value changes.
        RebuildSteps();
        Raise(nameof(SpaceLine));
    }

    /// <summary>
    /// Resolves under the per-user local application data folder, e.g.
    /// ...\AppData\Local\Programs\PDM on Windows.
    /// </summary>
    public static string DefaultInstallPath() =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Programs", "PDM");

    // ---- language -------------------------------------------------------

    private bool _isPersian;
    public bool IsPersian => _isPersian;
    /// <summary>
    /// Every user-facing string is read through T, so switching language only requires re-raising
    /// the properties that read it.
    /// </summary>
    public SetupStrings T => _isPersian ? SetupStrings.Fa : SetupStrings.En;
    public FlowDirection FlowDirection => _isPersian ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
    public string LangLabel => _isPersian ? "FA" : "EN";
    /// <summary>"en" or "fa", for the app the installer launches.</summary>
    public string LanguageCode => _isPersian ? "fa" : "en";
    /// <summary>
    /// Mirrors text alignment for right-to-left Persian layout.
    /// </summary>
    public HorizontalAlignment StartAlign =>
        _isPersian ? HorizontalAlignment.Right : HorizontalAlignment.Left;

    /// <summary>
    /// The licence, in English or Persian to match the chosen language.
    /// </summary>
    public string LicenseBody => _isPersian ? LicenceFa : LicenceEn;

    /// <summary>
    /// Read through LicenseBody; it is not localized through T.
    /// </summary>
    private const string LicenceEn =
        "PERSIAN DOWNLOAD MANAGER\nEND-USER LICENSE AGREEMENT\n\n" +
        "1. GRANT OF LICENSE\nSubject to the terms of this Agreement, you are granted a non-exclusive, non-transferable license to install and use one copy of Persian Download Manager (\"PDM\") on a single device.\n\n" +
        "2. RESTRICTIONS\nYou may not reverse engineer, decompile, or disassemble the software, except and only to the extent that such activity is expressly permitted by applicable law.\n\n" +
        "3. UPDATES\nPDM checks for updates over a secure connection and downloads an update only after you explicitly choose to. Nothing is installed silently.\n\n" +
        "4. PRIVACY\nPDM does not collect cookies, tokens, headers, browsing history, or full URLs. Diagnostics are local and nothing is uploaded automatically.\n\n" +
        "5. THIRD-PARTY TOOLS\nThe optional video-download feature fetches the standalone yt-dlp and ffmpeg tools from their official sources on first use. They are not part of this package and are governed by their own licenses. PDM does not bypass DRM or platform restrictions; you are responsible for complying with the terms of the sites you download from.\n\n" +
        "6. DISCLAIMER OF WARRANTY\nThe software is provided \"as is\" without warranty of any kind, either expressed or implied.\n\n" +
        "7. TERMINATION\nThis license is effective until terminated. It will terminate automatically without notice if you fail to comply with any provision of this Agreement.";

    private const string LicenceFa =
        "پرشین دانلود منیجر\nتوافق\u200Cنامه مجوز کاربر نهایی\n\n" +
        "۱. اعطای مجوز\nبر اساس شرایط این توافق\u200Cنامه، مجوزی غیرانحصاری و غیرقابل انتقال برای نصب و استفاده از یک نسخه از پرشین دانلود منیجر («PDM») روی یک دستگاه به شما داده می\u200Cشود.\n\n" +
        "۲. محدودیت\u200Cها\nمهندسی معکوس، دیکامپایل یا جداسازی نرم\u200Cافزار مجاز نیست، مگر تا حدی که قانون حاکم صراحتاً اجازه دهد.\n\n" +
        "۳. به\u200Cروزرسانی\u200Cها\nPDM از طریق اتصال امن به\u200Cروزرسانی\u200Cها را بررسی می\u200Cکند و دانلود به\u200Cروزرسانی فقط پس از انتخاب صریح شما انجام می\u200Cشود. هیچ\u200Cچیز به\u200Cصورت بی\u200Cصدا نصب نمی\u200Cشود.\n\n" +
        "۴. حریم خصوصی\nPDM کوکی، توکن، هدر، تاریخچه مرور یا نشانی کامل صفحات را جمع\u200Cآوری نمی\u200Cکند. گزارش\u200Cهای عیب\u200Cیابی محلی هستند و هیچ\u200Cچیز به\u200Cصورت خودکار ارسال نمی\u200Cشود.\n\n" +
        "۵. ابزارهای شخص ثالث\nقابلیت اختیاری دانلود ویدیو، ابزارهای مستقل yt-dlp و ffmpeg را در اولین استفاده از منابع رسمی دریافت می\u200Cکند. این ابزارها بخشی از این بسته نیستند و مجوزهای خودشان بر آن\u200Cها حاکم است. PDM محدودیت\u200Cهای DRM یا سکوها را دور نمی\u200Cزند.\n\n" +
        "۶. سلب ضمانت\nاین نرم\u200Cافزار «همان\u200Cگونه که هست» و بدون هیچ\u200Cگونه ضمانت صریح یا ضمنی ارائه می\u200Cشود.\n\n" +
        "۷. فسخ\nاین مجوز تا زمان فسخ معتبر است و در صورت نقض هر یک از مفاد این توافق\u200Cنامه، به\u200Cطور خودکار و بدون اطلاع قبلی فسخ می\u200Cشود.";

    /// <summary>Shown under the title so the installer says which build it is.</summary>
    public string VersionLine =>
        "v" + typeof(SetupViewModel).Assembly.GetName().Version?.ToString(3);

    private RelayCommand? _toggleLang;
    /// <summary>
    /// Created lazily and cached, so bindings always see the same command instance.
    /// </summary>
    public RelayCommand ToggleLangCommand => _toggleLang ??= new RelayCommand(_ =>
    {
        _isPersian = !_isPersian;
        // T is raised first, and then each property that builds text from it or from the language
        // flag.
        Raise(nameof(T));
        Raise(nameof(FlowDirection));
        Raise(nameof(LangLabel));
        Raise(nameof(LicenseBody));
        Raise(nameof(NextLabel));
        Raise(nameof(SpaceLine));
        Raise(nameof(InstallStatus));
        Raise(nameof(StartAlign));
        // Step rows copy their label strings when built, so they must be rebuilt rather than only
        // notified.
        RebuildSteps();
    });

    // ---- step -----------------------------------------------------------

    private int _step = 1;
    public int Step
    {
        get => _step;
        private set
        {
            // Set returns true only on a real change, so assigning the current step raises nothing
            // and does not rebuild.
            if (Set(ref _step, value))
            {
                Raise(nameof(IsWelcome));
                Raise(nameof(IsLicense));
                Raise(nameof(IsOptions));
                Raise(nameof(IsInstalling));
                Raise(nameof(IsFinish));
                Raise(nameof(ShowBack));
                Raise(nameof(ShowCancel));
                Raise(nameof(NextLabel));
                Raise(nameof(NextBg));
                Raise(nameof(NextOpacity));
                RebuildSteps();
                // CanAdvance depends on Step (the licence gate), so the Next button must re-query
                // CanExecute.
                NextCommand.RaiseCanExecuteChanged();
            }
        }
    }

    public bool IsWelcome => Step == 1;
    public bool IsLicense => Step == 2;
    public bool IsOptions => Step == 3;
    public bool IsInstalling => Step == 4;
    public bool IsFinish => Step == 5;

    // The install itself is the point of no return, so step 4 hides both.
    public bool ShowBack => Step is > 1 and < 4;
    /// <summary>
    /// Cancel remains visible on steps 1 to 3, including the welcome step, where Back is hidden.
    /// </summary>
    public bool ShowCancel => Step < 4;

    /// <summary>
    /// For example, step 3 shows the install label and step 5 shows the finish label; steps 1, 2
    /// and 4 show the plain next label.
    /// </summary>
    public string NextLabel => Step switch { 3 => T.Install, 5 => T.Finish, _ => T.Next };

    // Blue advances; green on the last step.
    public IBrush NextBg => Step == 5 ? Green : Accent;
    /// <summary>
    /// Dims the button to 0.4 whenever Next would be refused: the licence is not agreed on step 2,
    /// or an install is running.
    /// </summary>
    public double NextOpacity => CanAdvance ? 1.0 : 0.4;

    /// <summary>
    /// The licence has to be agreed to before anything is written, and the
    /// step does not move without it.
    /// </summary>
    private bool CanAdvance => (Step != 2 || Agreed) && !Installing;

    /// <summary>
    /// Rebuilt from scratch rather than restyled in place so it is always
    /// true to the step it describes.
    /// </summary>
    private void RebuildSteps()
    {
        // With Step = 3, rows 1 and 2 are done (green circle, muted title), row 3 is current
        // (accent circle, tinted title background), and rows 4 and 5 have a transparent circle
        // with a faint ring. Pending is !done, so it is also true for the current row.
        Steps.Clear();
        var labels = new[] { T.StepWelcome, T.StepLicense, T.StepOptions, T.StepInstall, T.StepFinish };
        for (int i = 0; i < labels.Length; i++)
        {
            int n = i + 1;
            bool cur = Step == n, done = Step > n;
            Steps.Add(new StepRow(
                Num: n.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Title: labels[i],
                Done: done,
                Pending: !done,
                TitleBg: cur ? RowCurrentBg : Brushes.Transparent,
                TitleFg: cur ? AccentText : (done ? Muted : Faint),
                CircleBg: done ? Green : (cur ? Accent : Brushes.Transparent),
                CircleFg: done || cur ? Brushes.White : Faint,
                CircleBorder: done ? Green : (cur ? Accent : PendingRing)));
        }
    }

    /// <summary>
    /// The collection instance never changes; only its items are replaced, so a binding to it stays
    /// attached.
    /// </summary>
    public ObservableCollection<StepRow> Steps { get; } = new();

    // ---- navigation -----------------------------------------------------

    public RelayCommand NextCommand => _next ??= new RelayCommand(_ =>
    {
        // Repeats the CanExecute check, because the command can be executed without the button's
        // enabled state being consulted.
        if (!CanAdvance)
        {
            return;
        }

        if (Step == 3)
        {
            // Keep the Task so the window can wait for it to finish before
            // shutting down.
            Step = 4;
            _installTask = RunInstallAsync();
            return;
        }

        if (Step == 5)
        {
            OnFinish();
            return;
        }

        // Only steps 1 and 2 reach this line and move forward by one; step 4 is left only by
        // RunInstallAsync.
        if (Step < 4)
        {
            Step++;
        }
    }, _ => CanAdvance);
    private RelayCommand? _next;

    public RelayCommand BackCommand => _back ??= new RelayCommand(_ =>
    {
        // Back works only on steps 2 and 3, matching ShowBack, so it cannot leave the welcome step
        // or re-enter a running or finished install.
        if (Step is > 1 and < 4)
        {
            Step--;
        }
    });
    private RelayCommand? _back;

    /// <remarks>
    /// Available before the install starts, the licence step included.
    /// Refusing closes the installer; nothing has been written to disk by then.
    /// </remarks>
    public RelayCommand CancelCommand => _cancel ??= new RelayCommand(_ =>
    {
        if (Step < 4)
        {
            // The window handles closing; this class only raises the event.
            CloseRequested?.Invoke();
        }
    });
    private RelayCommand? _cancel;

    // ---- licence --------------------------------------------------------

    private bool _agreed;
    public bool Agreed
    {
        get => _agreed;
        private set
        {
            if (Set(ref _agreed, value))
            {
                Raise(nameof(NextOpacity));
                // The Agreed gate applies only on step 2, but it is re-queried on every toggle.
                NextCommand.RaiseCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// The setter is private, so this toggle is the only way to change agreement.
    /// </summary>
    public RelayCommand ToggleAgreeCommand => _toggleAgree ??= new RelayCommand(_ => Agreed = !Agreed);
    private RelayCommand? _toggleAgree;

    // ---- options --------------------------------------------------------

    public bool OptDesktop { get; set; } = true;
    /// <summary>
    /// These options are plain auto-properties that raise no notification of their own, so their
    /// toggle commands raise it after flipping.
    /// </summary>
    public bool OptStartup { get; set; } = true;
    public bool OptExtension { get; set; } = true;

    private string _installPath = "";
    public string InstallPath
    {
        get => _installPath;
        // A changed path can land on another drive, so the free-space line is recomputed.
        set { if (Set(ref _installPath, value)) Raise(nameof(SpaceLine)); }
    }

    public event Action? BrowseRequested;
    /// <summary>
    /// The window opens the folder picker and writes the chosen folder back to InstallPath.
    /// </summary>
    public RelayCommand BrowseCommand => _browse ??= new RelayCommand(_ => BrowseRequested?.Invoke());
    private RelayCommand? _browse;

    public RelayCommand ToggleDesktopCommand => _toggleDesktop ??= new RelayCommand(_ => { OptDesktop = !OptDesktop; Raise(nameof(OptDesktop)); });
    public RelayCommand ToggleStartupCommand => _toggleStartup ??= new RelayCommand(_ => { OptStartup = !OptStartup; Raise(nameof(OptStartup)); });
    public RelayCommand ToggleExtensionCommand => _toggleExtension ??= new RelayCommand(_ => { OptExtension = !OptExtension; Raise(nameof(OptExtension)); });
    private RelayCommand? _toggleDesktop, _toggleStartup, _toggleExtension;

    /// <summary>
    /// Free space where the install will land. Informational rather than a
    /// hard gate.
    /// </summary>
    public string SpaceLine
    {
        get
        {
            // The dash is shown whenever no root can be found or DriveInfo throws, for example on
            // a malformed path or a drive that is not ready.
            string free = "—";
            try
            {
                // For example, C:\Users\me\AppData\Local\Programs\PDM gives C:\. A relative path
                // gives an empty root and keeps the dash.
                string? root = Path.GetPathRoot(InstallPath);
                if (!string.IsNullOrEmpty(root))
                {
                    var drive = new DriveInfo(root);
                    free = Bytes(drive.AvailableFreeSpace);
                }
            }
            catch { }
            // The localized format receives two values: the fixed required-size text and the
            // measured free space.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, T.OptSpaceFmt, "113 MB", free);
        }
    }

    // ---- install --------------------------------------------------------

    private bool _installing;
    public bool Installing
    {
        get => _installing;
        // Installing is part of CanAdvance, so Next is dimmed and disabled for the whole run.
        private set { if (Set(ref _installing, value)) { Raise(nameof(NextOpacity)); NextCommand.RaiseCanExecuteChanged(); } }
    }

    private double _progress;
    public double ProgressValue { get => _progress; private set => Set(ref _progress, value); }

    private string _pctStr = "0%";
    public string PctStr { get => _pctStr; private set => Set(ref _pctStr, value); }

    private string _currentFile = "";
    public string CurrentFile { get => _currentFile; private set => Set(ref _currentFile, value); }

    public ObservableCollection<string> LogLines { get; } = new();

    private bool _installFailed;
    public bool InstallFailed { get => _installFailed; private set => Set(ref _installFailed, value); }

    public string InstallStatus => T.InstallTitle;

    /// <summary>
    /// Starts completed, so WaitForInstallAsync returns at once if no install was ever started.
    /// </summary>
    private Task _installTask = Task.CompletedTask;

    public event Action? CloseRequested;

    /// <summary>Resolves once the install has finished, one way or the other.</summary>
    public Task WaitForInstallAsync() => _installTask;

    /// <summary>
    /// Resets every piece of progress state first, so a retry after a failure starts from an empty
    /// bar and log.
    /// </summary>
    private async Task RunInstallAsync()
    {
        Installing = true;
        InstallFailed = false;
        ProgressValue = 0;
        PctStr = "0%";
        LogLines.Clear();
        // The first payload name is shown before any progress is reported.
        CurrentFile = PayloadFiles[0];

        var progress = new Progress<double>(p =>
        {
            _dispatch(() =>
            {
                // For example, p = 0.354 gives 35%, and with ten payload files ceil(3.54) = 4, so
                // the fourth file is current and the log grows to four lines. p = 0 still shows
                // the first file, and values above 1 are clamped to the last file.
                ProgressValue = p;
                PctStr = ((int)Math.Round(p * 100)).ToString(System.Globalization.CultureInfo.InvariantCulture) + "%";

                // The log and the current file follow the same fraction the
                // bar does.
                int shown = Math.Min(PayloadFiles.Length, Math.Max(1, (int)Math.Ceiling(p * PayloadFiles.Length)));
                CurrentFile = PayloadFiles[shown - 1];
                // The log only grows: a later, lower fraction leaves the lines already added.
                while (LogLines.Count < shown)
                {
                    LogLines.Add(PayloadFiles[LogLines.Count]);
                }
            });
        });

        // An exception from the engine is treated the same as a Failed result. The token passed is
        // None, so this path cannot cancel the engine.
        EngineResult result;
        try
        {
            result = await _install(InstallPath, OptDesktop, OptStartup, OptExtension, progress,
                CancellationToken.None).ConfigureAwait(false);
        }
        catch
        {
            result = EngineResult.Failed;
        }

        if (result == EngineResult.Success)
        {
            // Fill the bar and the log before letting go, so a fast machine does
            // not flash past the screen.
            _dispatch(() =>
            {
                // After success, fills the bar and the log even if the engine never reported the
                // last fractions.
                ProgressValue = 1;
                PctStr = "100%";
                CurrentFile = PayloadFiles[^1];
                while (LogLines.Count < PayloadFiles.Length)
                {
                    LogLines.Add(PayloadFiles[LogLines.Count]);
                }
            });
            // Runs for 650 ms in production; a test can pass an instant delegate.
            await _settle(TimeSpan.FromMilliseconds(650)).ConfigureAwait(false);
        }

        _dispatch(() =>
        {
            // Clears Installing before changing Step, so CanAdvance is already true when the step
            // change re-queries the Next command.
            Installing = false;
            if (result == EngineResult.Success)
            {
                Step = 5;
                return;
            }
            // The partial log is kept, and the current-file line shows the failure text instead.
            InstallFailed = true;
            CurrentFile = T.InstallFailed;
            // Back to Options rather than self-closing, so the failure is shown.
            Step = 3;
        });
    }

    // ---- finish ---------------------------------------------------------

    public RelayCommand ToggleRunCommand => _toggleRun ??= new RelayCommand(_ => { RunAfter = !RunAfter; Raise(nameof(RunAfter)); });
    private RelayCommand? _toggleRun;
    /// <summary>
    /// Defaults to launching the installed app when Finish is pressed.
    /// </summary>
    public bool RunAfter { get; set; } = true;

    /// <summary>
    /// Starts the installed app for its first-run wizard, in the chosen
    /// language, then closes.
    /// </summary>
    private void OnFinish()
    {
        if (RunAfter)
        {
            TryStart(Path.Combine(InstallPath, "ui", "pdm-ui.exe"),
                "--first-run --lang " + LanguageCode);
        }
        // Close is requested whether or not the launch succeeded, because TryStart swallows
        // errors.
        CloseRequested?.Invoke();
    }

    private static void TryStart(string path, string args)
    {
        try
        {
            // Without shell execute, the path must point to an executable. A missing file throws,
            // and the catch swallows it.
            Process.Start(new ProcessStartInfo(path, args) { UseShellExecute = false });
        }
        catch { }
    }

    /// <summary>
    /// Divides by 1024 until the value is under 1024 or the unit reaches TB. For example,
    /// 5,368,709,120 gives 5.0 GB and 268,435,456,000 gives 250 GB; one decimal place is shown only
    /// below 100.
    /// </summary>
    private static string Bytes(long b)
    {
        string[] u = { "B", "KB", "MB", "GB", "TB" };
        double v = b; int i = 0;
        while (v >= 1024 && i < u.Length - 1) { v /= 1024; i++; }
        return v.ToString(v >= 100 ? "0" : "0.0", System.Globalization.CultureInfo.InvariantCulture) + " " + u[i];
    }

    // ---- palette --------------------------------------------------------

    private static readonly IBrush Accent = B("#3b6ef5");
    private static readonly IBrush AccentText = B("#5b86f7");
    private static readonly IBrush Green = B("#1fae63");
    private static readonly IBrush Muted = B("#a4adc6");
    private static readonly IBrush Faint = B("#646e85");
    private static readonly IBrush RowCurrentBg = B("#1A5b86f7");
    private static readonly IBrush PendingRing = B("#24FFFFFF");

    /// <summary>
    /// Color.Parse accepts both #RRGGBB and #AARRGGBB, where the leading byte is alpha. The
    /// immutable brushes are shared statically across every row and instance.
    /// </summary>
    private static IBrush B(string hex) =>
        new ImmutableSolidColorBrush(Color.Parse(hex));

    /// <summary>
    /// The files the Installing step lists as it goes.
    /// </summary>
    private static readonly string[] PayloadFiles =
    {
        "pdm.exe",
        "pdmd.exe",
        "pdm-native-host.exe",
        @"ui\pdm-ui.exe",
        @"ui\pdm-ui.dll",
        @"ui\coreclr.dll",
        @"ui\hostfxr.dll",
        @"ui\Avalonia.dll",
        @"ui\libSkiaSharp.dll",
        @"ui\Vazirmatn.ttf",
    };
}
