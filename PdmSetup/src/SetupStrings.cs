/*
 * Wizard text lives in one sealed type whose properties are all required and init-only, so an
 * instance can only be built with every string set and cannot be changed afterwards. Two
 * ready-made static instances, Fa and En, each set every property.
 */
namespace Pdm.Setup;

/// <summary>Wizard copy — the installer's own words.</summary>
public sealed class SetupStrings
{
    /// <summary>
    /// Because each property is required, adding a new one breaks compilation until both Fa and En
    /// set it, which stops the two instances from drifting apart.
    /// </summary>
    public required string SetupTitle { get; init; }
    public required string AppName { get; init; }
    /// <summary>
    /// Step labels are separate from the page titles below, so a step name and its page heading may
    /// differ, as StepOptions and OptionsTitle do in En.
    /// </summary>
    public required string StepWelcome { get; init; }
    public required string StepLicense { get; init; }
    public required string StepOptions { get; init; }
    public required string StepInstall { get; init; }
    public required string StepFinish { get; init; }

    public required string WelcomeTitle { get; init; }
    public required string WelcomeBody { get; init; }
    public required string WelcomeHint { get; init; }

    public required string LicenseTitle { get; init; }
    public required string LicenseAgree { get; init; }

    public required string OptionsTitle { get; init; }
    public required string OptPath { get; init; }
    public required string OptBrowse { get; init; }
    /// <summary>
    /// A composite format string where {0} takes the space required and {1} the space available,
    /// and both instances keep both placeholders in that order. Formatting it with fewer than two
    /// arguments throws FormatException, and a translation that added {2} would throw the same when
    /// given two.
    /// </summary>
    public required string OptSpaceFmt { get; init; }
    public required string OptDesktop { get; init; }
    public required string OptStartup { get; init; }
    public required string OptExtension { get; init; }

    public required string InstallTitle { get; init; }
    public required string InstallFailed { get; init; }

    public required string FinishTitle { get; init; }
    public required string FinishBody { get; init; }
    public required string FinishRun { get; init; }

    /// <summary>
    /// Button captions are kept apart from the step names even where the text matches, as Install
    /// and StepInstall or Finish and StepFinish do in both instances.
    /// </summary>
    public required string Back { get; init; }
    public required string Cancel { get; init; }
    public required string Next { get; init; }
    public required string Install { get; init; }
    public required string Finish { get; init; }

    public static readonly SetupStrings Fa = new()
    {
        SetupTitle = "نصب پرشین دانلود منیجر",
        AppName = "پرشین دانلود منیجر",
        StepWelcome = "خوش\u200Cآمد",
        StepLicense = "توافق\u200Cنامه",
        StepOptions = "گزینه\u200Cهای نصب",
        StepInstall = "نصب",
        StepFinish = "پایان",

        WelcomeTitle = "به نصب پرشین دانلود منیجر خوش آمدید",
        WelcomeBody = "این برنامه پرشین دانلود منیجر را روی رایانه شما نصب می\u200Cکند. پیشنهاد می\u200Cشود قبل از ادامه، سایر برنامه\u200Cها را ببندید تا فایل\u200Cهای سیستمی بدون نیاز به راه\u200Cاندازی مجدد به\u200Cروز شوند.",
        WelcomeHint = "برای ادامه روی «بعدی» کلیک کنید.",

        LicenseTitle = "توافق\u200Cنامه مجوز",
        LicenseAgree = "شرایط توافق\u200Cنامه را می\u200Cپذیرم",

        OptionsTitle = "گزینه\u200Cهای نصب",
        OptPath = "پوشه مقصد",
        OptBrowse = "انتخاب…",
        OptSpaceFmt = "فضای لازم: {0} — فضای آزاد: {1}",
        OptDesktop = "ایجاد میان\u200Cبر روی دسکتاپ",
        OptStartup = "اجرای PDM هنگام راه\u200Cاندازی ویندوز",
        OptExtension = "باز کردن صفحه افزونه مرورگر پس از نصب",

        InstallTitle = "در حال نصب…",
        InstallFailed = "نصب کامل نشد. لطفاً دوباره تلاش کنید.",

        FinishTitle = "نصب با موفقیت انجام شد",
        FinishBody = "پرشین دانلود منیجر روی رایانه شما نصب شد. با اجرای برنامه، راهنمای راه\u200Cاندازی، نصب افزونهٔ مرورگر را گام به گام انجام می\u200Cدهد.",
        FinishRun = "اجرای پرشین دانلود منیجر",

        Back = "قبلی",
        Cancel = "انصراف",
        Next = "بعدی",
        Install = "نصب",
        Finish = "پایان",
    };

    /// <summary>
    /// Sets the same properties as Fa in the same order, so an edit to one instance can be checked
    /// line by line against the other.
    /// </summary>
    public static readonly SetupStrings En = new()
    {
        SetupTitle = "Persian Download Manager Setup",
        AppName = "Persian Download Manager",
        StepWelcome = "Welcome",
        StepLicense = "License",
        StepOptions = "Options",
        StepInstall = "Install",
        StepFinish = "Finish",

        WelcomeTitle = "Welcome to Persian Download Manager Setup",
        WelcomeBody = "Setup will install Persian Download Manager on your computer. It is recommended that you close all other applications before continuing, so system files can be updated without a reboot.",
        WelcomeHint = "Click Next to continue.",

        LicenseTitle = "License Agreement",
        LicenseAgree = "I accept the terms of the License Agreement",

        OptionsTitle = "Install Options",
        OptPath = "Destination folder",
        OptBrowse = "Browse…",
        OptSpaceFmt = "Space required: {0} — Space available: {1}",
        OptDesktop = "Create a desktop shortcut",
        OptStartup = "Launch PDM on Windows startup",
        OptExtension = "Open the browser extension page after install",

        InstallTitle = "Installing…",
        InstallFailed = "Installation did not complete. Please try again.",

        FinishTitle = "Installation complete",
        FinishBody = "Persian Download Manager has been installed on your computer. When you run it, the setup guide walks you through installing the browser extension.",
        FinishRun = "Run Persian Download Manager",

        Back = "Back",
        Cancel = "Cancel",
        Next = "Next",
        Install = "Install",
        Finish = "Finish",
    };
}
