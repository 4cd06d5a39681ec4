/*
 * Holds all user-facing text for the two supported languages as two instances of one class: the
 * static Fa (Persian) and En (English) tables. Each is built once with an object initializer that
 * assigns every property. Every property is required and init-only, so a property added here must
 * be assigned in both initializers or the type does not compile, and neither table can change
 * after construction. Entries whose names end in Fmt, and the notification bodies, contain
 * numbered placeholders for arguments supplied by whoever formats them. StatusLabel is the only
 * method: it turns a lowercase status keyword into the matching label from the instance it is
 * called on.
 */
using System;

namespace Pdm.UI.ViewModels;

/// <summary>UI string tables. Bilingual FA/EN.</summary>
public sealed class UiStrings
{
    /// <summary>
    /// Persian table. Static field initializers run in textual order, so Fa is built before En when
    /// the type is first used, and the readonly modifier stops the reference from being swapped
    /// later. Assignments inside the initializer need not follow the property declaration order
    /// below. Assigning the same member twice in one object initializer is a compile error, so a
    /// pasted duplicate key is caught at build time. Numbers inside the Persian sentences are
    /// written with Persian digits, but placeholders such as {0} stay ASCII, because composite
    /// formatting only parses ASCII digits as argument indices.
    /// </summary>
    public static readonly UiStrings Fa = new()
    {
        AppName = "پرشین دانلود منیجر", Ver = "v3.0",
        AddUrl = "افزودن لینک", WinMin = "کوچک کردن", WinMax = "بزرگ کردن", WinClose = "بستن",
        Resume = "ادامه", Stop = "توقف", StopAll = "توقف همه", Remove = "حذف",
        Options = "تنظیمات", Search = "جستجوی دانلود…",
        StatusGroup = "وضعیت", CatGroup = "دسته‌بندی", Scheduler = "زمان‌بند و صف",
        About = "درباره PDM", All = "همه دانلودها", Unfinished = "در حال انجام", Finished = "تکمیل‌شده",
        Compressed = "فشرده", Documents = "اسناد", Music = "موسیقی", Programs = "برنامه‌ها", Video = "ویدیو",
        ColName = "نام فایل", ColSize = "حجم", ColStatus = "وضعیت", ColSpeed = "سرعت", ColEta = "زمان مانده", ColQ = "صف",
        ColDate = "آخرین تلاش",
        Downloading = "در حال دریافت", Completed = "تکمیل شد", Paused = "متوقف", Queued = "در صف",
        Error = "خطا", Cancelled = "لغو شد",
        Active = "فعال", Done = "کامل", InQueue = "در صف",
        Empty = "دانلودی یافت نشد",
        MFile = "فایل", MDownloads = "دانلودها", MView = "نمایش", MHelp = "راهنما",
        MPauseAll = "توقف همه", MResumeAll = "ادامه همه", MStartQ = "ادامهٔ صف", MStopQ = "توقف موقت صف",
        MStopAll = "توقف کامل همه", MDelDone = "حذف همه تکمیل‌شده‌ها", MFind = "جستجو", MFindNext = "جستجوی بعدی",
        MSpeedLimit = "محدودکننده سرعت", MAddUrl = "افزودن دانلود جدید…",
        MExit = "خروج", MDarkMode = "پشتیبانی از حالت تیره", MLang = "زبان", MAbout = "درباره PDM",
        AuTitle = "افزودن دانلود جدید", AuSub = "آدرس فایل را وارد کنید یا از کلیپ‌بورد بچسبانید",
        AuAddr = "آدرس دانلود (URL)", AuCat = "دسته‌بندی",
        AuAuth = "احراز هویت سرور (اختیاری)", AuUser = "نام کاربری", AuPass = "گذرواژه",
        AuQueue = "افزودن به صف به‌جای شروع فوری",
        StartNow = "شروع دانلود", Later = "بعداً", Cancel = "انصراف",
        AbTagline = "مدیر دانلود حرفه‌ای، سریع و امن",
        AbFast = "تا ۸ برابر سریع‌تر", AbFastD = "تقسیم فایل به بخش‌های هم‌زمان",
        AbResume = "از سرگیری هوشمند", AbResumeD = "ادامه دانلودهای قطع‌شده",
        AbGrab = "گرابر رسانه", AbGrabD = "دریافت ویدیو از هر سایت",
        AbSecure = "اسکن امنیتی", AbSecureD = "بررسی خودکار بدافزار",
        UpdChannelStable = "پایدار", UpdChannelBeta = "آزمایشی",
        AbCopy = "© ۲۰۲۶ Persian Download Manager. تمامی حقوق محفوظ است.", AbWebsite = "وب‌سایت رسمی",
        ScTitle = "زمان‌بند و صف دانلود", ScSub = "دانلودها را برای ساعات کم‌ترافیک زمان‌بندی کنید",
        ScQueueTitle = "صف اصلی", ScAddQueue = "دانلودهای آماده در صف",
        DaemonDownTitle = "سرویس دانلود راه‌اندازی نشد.",
        DaemonDownBody = "برنامه نتوانست سرویس دانلود را به‌طور خودکار راه‌اندازی کند. دوباره تلاش کنید.",
        Retry = "تلاش مجدد",
        Reconnecting = "در حال برقراری مجدد ارتباط…",
        Preparing = "در حال آماده‌سازی سرویس دانلود…",
        CaptureTitle = "لینک دریافت‌شده از مرورگر", CaptureConfirm = "شروع دانلود", CaptureDismiss = "نادیده بگیر",
        CapDlgTitle = "اطلاعات فایل دانلود", CapUrl = "آدرس فایل (URL)", CapCategory = "دسته‌بندی",
        CapSaveAs = "ذخیره به‌عنوان", CapRememberPath = "این مسیر را برای دسته‌بندی به‌خاطر بسپار",
        CapNotes = "توضیحات", CapLater = "دانلود بعداً", CapSizeUnknown = "نامشخص",
        FmQuality = "کیفیت و فرمت", FmLoading = "در حال دریافت فرمت‌ها…",
        ProgFragments = "قطعه‌ها", ProgMerging = "در حال ادغام صدا و تصویر…",
        ProgHide = "پنهان کردن", ProgOpenFolder = "باز کردن پوشه پس از اتمام",
        ProgQueueSuspended = "صف دانلود متوقف است",
        ProgResumeQueue = "ادامه صف",
        ProgStartNow = "شروع دانلود",
        ProgWaitingSlot = "در انتظار جای خالی در صف",
        ProgRestart = "شروع مجدد دانلود",
        ProgNoRange = "این سرور از ادامه دانلود و اتصالات هم‌زمان پشتیبانی نمی‌کند",
        DemoBadge = "حالت نمایشی",
        DemoActionNote = "حالت نمایشی: فرمان به سرویس ارسال نشد",
        // --- Settings ---
        StTitle = "تنظیمات",                StCatGeneral = "عمومی",       StCatDownload = "ذخیره در", StCatConnection = "اتصال",
        StCatNotify = "اعلان‌ها",
        StCatProxy = "پروکسی",                StCatBrowser = "مرورگر",       StCatFileTypes = "انواع فایل",
        StConnGroup = "پیکربندی اتصال",     StDownloadGroup = "دسته‌بندی، انواع فایل، پوشه‌ها",    StDlFolder = "پوشه پیش‌فرض دانلود برای این دسته",
        SvTitle = "ذخیره در…",             SvGeneral = "عمومی", SvNew = "جدید", SvEdit = "ویرایش…",
        SvTypesLabel = "این نوع فایل‌ها خودکار در دسته قرار گیرند:",
        SvGeneralTypes = "فایل‌هایی که در هیچ دسته دیگری نیستند",
        SvOtherTypes = "سایر فایل‌هایی که در هیچ دسته دیگری نیستند",
        SvBrowse = "انتخاب…", SvFollowLast = "تغییر پوشه این دسته به آخرین مورد انتخابی",
        StGeneralGroup = "رفتار برنامه",
        SetAutostart = "شروع خودکار دانلودها هنگام افزودن", SetResume = "فعال‌سازی از سرگیری دانلودهای ناتمام",
        SetClip = "رصد کلیپ‌بورد برای لینک‌ها", SetBrowser = "یکپارچه‌سازی با مرورگر",
        SetConfirm = "پرسش قبل از حذف فایل",
        UpdCheck = "بررسی به‌روزرسانی", UpdChecking = "در حال بررسی…",
        UpdNoneFmt = "شما آخرین نسخه را دارید ({0}).",
        UpdAvailableFmt = "نسخه {0} در دسترس است — از صفحه دانلود دریافت و به‌صورت دستی نصب کنید.",
        UpdCritical = "این به‌روزرسانی حیاتی است.",
        UpdPauseFirst = "قبل از به‌روزرسانی، دانلودها را متوقف یا تمام کنید.",
        UpdError = "بررسی به‌روزرسانی ناموفق بود.",
        UpdNotConfigured = "منبع به‌روزرسانی هنوز پیکربندی نشده است.",
        UpdOpenPage = "صفحه دانلود",
        UpdAvail = "نسخه جدید در دسترس است!", UpdWhats = "تغییرات این نسخه",
        UpdNow = "دانلود به‌روزرسانی", UpdLater = "بعداً", UpdDownload = "دانلود به‌روزرسانی",
        UpdDownloading = "در حال دانلود به‌روزرسانی…", UpdVerifying = "در حال بررسی صحت فایل…",
        UpdCancelDownload = "لغو", UpdCancelled = "دانلود لغو شد.",
        UpdReady = "دانلود کامل و تأیید شد — آمادهٔ نصب.",
        UpdReadyTitle = "بستهٔ به‌روزرسانی آماده است", UpdReadyVersion = "نسخه",
        UpdReadyZipNote = "این یک بستهٔ فشردهٔ قابل‌حمل (ZIP) است. نصب خودکار هنوز در دسترس نیست؛ فایل تأییدشده روی سیستم شما ذخیره شده و اجرا نشده است.",
        UpdReadyFilename = "نام فایل", UpdReadySize = "حجم", UpdReadyChecksum = "SHA-256", UpdReadyLocation = "محل ذخیره",
        UpdOpenFolder = "نمایش در پوشه", UpdRetry = "تلاش دوباره",
        UpdFeedUnavailable = "فید به‌روزرسانی پایدار هنوز در دسترس نیست.",
        UpdStoreAvailable = "به‌روزرسانی از طریق مایکروسافت استور در دسترس است.",
        UpdStoreCheckUnavailable = "بررسی خودکار در این نسخه در دسترس نیست؛ از مایکروسافت استور به‌روزرسانی می‌شود.",
        UpdSource = "منبع نصب", UpdSourceStore = "مایکروسافت استور", UpdSourceDirect = "وب‌سایت رسمی", UpdSourceTest = "آزمایشی", UpdChannel = "کانال",
        UpdLastCheck = "آخرین بررسی", UpdOpenStore = "باز کردن مایکروسافت استور",
        UpdUnsignedWarn = "این نسخه هنوز دارای امضای دیجیتال نیست و ممکن است هنگام نصب دستی، هشدار «ناشر ناشناس» ویندوز نمایش داده شود.",
        StProxyGroup = "تنظیمات شبکه", StProxyHost = "آدرس پروکسی", StProxyPort = "پورت", StProxyPlaceholder = "پشتیبانی از پروکسی هنوز در دسترس نیست.",
        StMaxDl = "حداکثر دانلود هم‌زمان", StMaxConnections = "حداکثر اتصال هر دانلود",
        StFileTypesGroup = "انواع فایل قابل دانلود", StFileTypes = "دانلود خودکار این نوع فایل‌ها آغاز شود:", StFileTypesHint = "(نام‌ها را با فاصله جدا کنید)",
        StFileTypesDefault = "پیش‌فرض",
        StSiteExclusions = "از سایت‌های زیر دانلود خودکار آغاز نشود:",
        FtAddr = "از آدرس‌های زیر دانلود خودکار آغاز نشود:", FtEditList = "ویرایش لیست…",
        StBrowserGroup = "یکپارچه‌سازی با مرورگر و سیستم",
        StBrowserStoreUnavailable = "یکپارچه‌سازی با مرورگر در نسخهٔ مایکروسافت استور در دسترس نیست. برای افزونهٔ مرورگر، نسخهٔ مستقیم را از وب‌سایت رسمی نصب کنید.",
        StBrowserRepair = "تعمیر یکپارچه‌سازی مرورگر",
        StBrowserRepairOk = "یکپارچه‌سازی مرورگر بررسی و تعمیر شد.",
        StBrowserRepairFail = "تعمیر انجام نشد. لطفاً بعداً دوباره تلاش کنید.",
        StBrowserRepairUnavailable = "این قابلیت در این نسخه در دسترس نیست.",
        StBrowserStateReady = "آماده",
        StBrowserStateRepaired = "تعمیر شد",
        StBrowserStateUnavailable = "در دسترس نیست",
        BrEnabled = "یکپارچه‌سازی پیشرفته مرورگر فعال است", BrNotConnected = "مرورگر متصل نیست",
        BrRestart = "راه‌اندازی مجدد", BrLaunch = "اجرای PDM هنگام راه‌اندازی ویندوز",
        BrClip = "شروع خودکار دانلود لینک‌های کپی‌شده در کلیپ‌بورد",
        BrCapture = "دریافت دانلودها از مرورگرهای زیر:", BrAdd = "افزودن مرورگر…",
        BrAddInfo = "برای افزودن یک مرورگر، افزونه PDM را در آن نصب و ثبت کنید (تنظیمات ← مرورگر ← بررسی یکپارچگی).",
        BrKeys = "سفارشی‌سازی کلیدها برای جلوگیری یا اجبار دانلود با PDM", BrKeysBtn = "کلیدها…",
        BrMenu = "سفارشی‌سازی منوی PDM در منوی راست‌کلیک مرورگرها", BrPanels = "سفارشی‌سازی پنل دانلود PDM در مرورگرها",
        BrEdit = "ویرایش…", StSpeedLimit = "محدودیت سرعت (KB/s)", StQueueSuspend = "توقف صف دانلود",
        StUnlimited = "نامحدود", Save = "ذخیره",
        // --- Details panel commands ---
        CmStart = "شروع دانلود", CmResume = "ادامه دانلود", CmPause = "توقف دانلود",
        CmCancel = "لغو دانلود", CmRaise = "افزایش اولویت", CmLower = "کاهش اولویت", CmDetails = "مشخصات",
        // --- Details panel ---
        DetTitle = "وضعیت دانلود", DetStatus = "وضعیت", DetRate = "نرخ انتقال", DetLeft = "زمان باقی‌مانده",
        DetGot = "دریافت‌شده", DetResume = "قابلیت ادامه", DetConns = "اتصالات هم‌زمان", DetPriority = "اولویت",
        DetSource = "منبع", DetSaveAs = "ذخیره در", DetSegments = "بخش‌ها",
        Yes = "بله", No = "خیر", Close = "بستن",
        // --- Removal flow ---
        NotImplemented = "این قابلیت هنوز پیاده‌سازی نشده است",
        RemoveTitle = "حذف از فهرست", CmRemove = "حذف از فهرست",
        RemoveMsg = "دانلود انتخاب‌شده از فهرست حذف شود؟ فایل دانلودشده روی دیسک باقی می‌ماند.",
        RemoveActiveMsg = "قبل از حذف، دانلود را متوقف یا لغو کنید.", RemoveAlsoDelete = "فایل دانلودشده از دیسک هم حذف شود",
        RemovePermanentWarn = "حذف فایل دائمی است (به سطل بازیافت منتقل نمی‌شود).", CmOpenFile = "باز کردن فایل",
        CmShowInFolder = "نمایش در پوشه", OpenNotAllowedMsg = "فقط دانلودهای تکمیل‌شده قابل باز شدن هستند.",
        NtRemovedTitle = "از فهرست حذف شد", NtRemovedDeletedTitle = "حذف شد و فایل پاک شد",
        NtRemovedTrashedTitle = "حذف شد و فایل به سطل بازیافت رفت",
        RemoveToTrash = "انتقال به سطل بازیافت", RemovePermanentOpt = "حذف دائمی فایل",
        // --- Rename flow ---
        CmRename = "تغییر نام", RenameTitle = "تغییر نام فایل", RenameLabel = "نام جدید فایل",
        RenameNotAllowedMsg = "فقط نام دانلودهای تکمیل‌شده قابل تغییر است.",
        // --- Bulk actions ---
        BulkFailedFmt = "{0} عملیات ناموفق بود.",
        SelectedCountFmt = "{0} انتخاب‌شده",
        BulkSummaryFmt = "{0} انتخاب‌شده، {1} انجام شد، {2} رد شد.",
        SingleOnlyMsg = "این عملیات فقط روی یک مورد قابل انجام است.",
        BulkPause = "توقف", BulkResume = "ادامه", BulkCancel = "لغو", BulkRemove = "حذف از فهرست", BulkClear = "لغو انتخاب",
        // --- Move-file flow ---
        CmMove = "انتقال به…",
        MoveTitle = "انتقال فایل", MoveLabel = "پوشهٔ مقصد",
        MoveNotAllowedMsg = "فقط دانلودهای تکمیل‌شده قابل انتقال هستند.",
        NtMovedTitle = "فایل منتقل شد",
        BulkMove = "انتقال", BulkMoveSummaryFmt = "{0} انتخاب‌شده، {1} منتقل شد، {2} رد شد.",
        // --- Bulk remove flow ---
        BulkRemoveTitle = "حذف از فهرست",
        BulkRemoveMsg = "دانلودهای انتخاب‌شده از فهرست/تاریخچه حذف شوند؟ فایل‌ها روی دیسک باقی می‌مانند.",
        // --- Move-folder management + speed limit ---
        StFoldersGroup = "پوشه‌های انتقال", StAddFolder = "افزودن پوشه…", StFolderDefault = "پیش‌فرض",
        SetSpeedLimit = "تنظیم محدودیت سرعت…", SpeedLimitTitle = "محدودیت سرعت دانلود",
        SpeedLimitLabel = "بیشینه سرعت", SpeedLimitHint = "۰ یا خالی = نامحدود",
        SpeedLimitCurrentFmt = "کنونی: {0}", SpeedLimitUnlimited = "نامحدود", SpeedLimitClear = "حذف محدودیت",
        SpeedLimitInvalidMsg = "مقدار سرعت نامعتبر است.",
        DetailsSpeedLimit = "محدودیت سرعت",
        // --- Retry UI ---
        CmRetryNow = "تلاش مجدد", RetryNotAllowedMsg = "فقط دانلودهای ناموفق قابل تلاش مجدد هستند.",
        StatusRetryWaiting = "در انتظار تلاش مجدد",
        DetFailure = "علت خطا", DetRetries = "تلاش‌ها", DetNextRetry = "تلاش بعدی",
        CmRetryPolicy = "سیاست تلاش مجدد…",
        RetryPolicyTitle = "سیاست تلاش مجدد", RetryPolicyEnableLabel = "تلاش مجدد خودکار برای این دانلود",
        RetryPolicyMaxLabel = "بیشینه تلاش‌ها", RetryPolicyDisable = "غیرفعال‌سازی",
        RetryDefaultsInvalidMsg = "بیشینه تلاش‌ها باید بین ۰ تا ۱۰ باشد.",
        StRetryGroup = "تلاش مجدد خودکار", StRetryEnable = "فعال برای دانلودهای جدید", StRetryMax = "تعداد تلاش مجدد",
        BulkRetry = "تلاش مجدد انتخاب‌شده‌ها",
        BulkRetrySummaryFmt = "{0} انتخاب‌شده، {1} تلاش مجدد، {2} رد شد.",
        // --- Diagnostics export (local-only) ---
        StDiagnosticsGroup = "گزارش خطا",
        StDiagnosticsBlurb = "خروجی گزارش خطا به‌صورت محلی ساخته می‌شود و برای پیدا کردن باگ‌ها کمک می‌کند. این گزارش شامل لینک کامل، کوکی، توکن، رمز عبور، محتوای فایل یا مسیر خصوصی فایل‌ها نیست. هیچ چیزی به‌صورت خودکار ارسال نمی‌شود.",
        ExportBugReport = "خروجی گزارش خطا…",
        BugReportTitle = "خروجی گزارش خطا", BugReportSave = "ذخیره گزارش",
        BugReportSavedTitle = "گزارش خطا ذخیره شد", BugReportFailedMsg = "ذخیره گزارش ناموفق بود.",
        ScTime = "ساعت", ScRepeat = "تکرار روزانه", ScAddStart = "افزودن وظیفهٔ شروع صف",
        ScAddPause = "افزودن وظیفهٔ توقف", ScNoTasks = "وظیفهٔ زمان‌بندی‌شده‌ای نیست",
        ScTasksTitle = "وظایف زمان‌بندی", ScStartQueue = "شروع صف", ScPauseActive = "توقف فعال‌ها", ScDelete = "حذف",
        ScEnabled = "فعال", ScDaily = "روزانه",
        TrayShow = "نمایش PDM", TrayExit = "خروج", TrayActive = "فعال",
        StMinTray = "کوچک‌سازی به سینی سیستم", StStartMin = "اجرای پنهان در سینی", StShowTray = "نمایش آیکون در سینی سیستم",
        StTrayGroup = "سینی سیستم", CloseToTrayNote = "PDM در سینی سیستم فعال است؛ دانلودها ادامه دارند.",
        StNotifyGroup = "اعلان‌ها", StNotifyEnable = "فعال‌سازی اعلان‌ها",
        StNotifyCompleted = "اعلان تکمیل دانلود", StNotifyFailed = "اعلان خطای دانلود",
        StNotifyDisconnect = "اعلان قطع ارتباط با سرویس",
        NtCompletedTitle = "دانلود تکمیل شد", NtCompletedBody = "{0}", NtFailedTitle = "دانلود ناموفق", NtFailedBody = "{0} — {1}",
        NtDisconnectTitle = "ارتباط با سرویس قطع شد",
        NtDisconnectBody = "دانلودها در سرویس ادامه دارند؛ در حال اتصال مجدد…",
    };

    /// <summary>
    /// English table, holding the same set of properties as Fa. Placeholder indices must match the
    /// Persian entry for each key: BulkSummaryFmt uses {0}, {1} and {2} in both tables, so the same
    /// three arguments fill the same slots whichever table is active. Group and column headings
    /// such as STATUS and NAME are stored already in capitals, so their casing comes from this
    /// data. Double quotes inside a value are escaped with a backslash, as in UpdUnsignedWarn.
    /// </summary>
    public static readonly UiStrings En = new()
    {
        AppName = "Persian Download Manager", Ver = "v3.0",
        AddUrl = "Add URL", WinMin = "Minimize", WinMax = "Maximize", WinClose = "Close",
        Resume = "Resume", Stop = "Stop", StopAll = "Stop All", Remove = "Delete",
        Options = "Options", Search = "Search downloads…",
        StatusGroup = "STATUS", CatGroup = "CATEGORIES", Scheduler = "Scheduler & Queue",
        About = "About PDM", All = "All Downloads", Unfinished = "Unfinished", Finished = "Finished",
        Compressed = "Compressed", Documents = "Documents", Music = "Music", Programs = "Programs", Video = "Video",
        ColName = "NAME", ColSize = "SIZE", ColStatus = "STATUS", ColSpeed = "SPEED", ColEta = "TIME LEFT", ColQ = "Q",
        ColDate = "LAST TRY DATE",
        Downloading = "Receiving", Completed = "Complete", Paused = "Paused", Queued = "Queued",
        Error = "Error", Cancelled = "Cancelled",
        Active = "active", Done = "done", InQueue = "queued",
        Empty = "No downloads found",
        MFile = "File", MDownloads = "Downloads", MView = "View", MHelp = "Help",
        MPauseAll = "Pause All", MResumeAll = "Resume All", MStartQ = "Resume Queue", MStopQ = "Pause Queue",
        MStopAll = "Stop All", MDelDone = "Delete All Completed", MFind = "Find", MFindNext = "Find Next",
        MSpeedLimit = "Speed Limiter", MAddUrl = "Add new download…",
        MExit = "Exit", MDarkMode = "Dark Mode support", MLang = "Language", MAbout = "About PDM",
        AuTitle = "Add New Download", AuSub = "Enter a file address or paste from clipboard",
        AuAddr = "Download URL", AuCat = "Category",
        AuAuth = "Server authentication (optional)", AuUser = "Username", AuPass = "Password",
        AuQueue = "Add to queue instead of starting now",
        StartNow = "Start Download", Later = "Later", Cancel = "Cancel",
        AbTagline = "A fast, secure, professional download manager",
        AbFast = "Up to 8× faster", AbFastD = "Splits files into parallel segments",
        AbResume = "Smart resume", AbResumeD = "Recover interrupted downloads",
        AbGrab = "Media grabber", AbGrabD = "Capture video from any site",
        AbSecure = "Security scan", AbSecureD = "Automatic malware checks",
        UpdChannelStable = "Stable", UpdChannelBeta = "Beta",
        AbCopy = "© 2026 Persian Download Manager. All rights reserved.", AbWebsite = "Official website",
        ScTitle = "Scheduler & Queue", ScSub = "Schedule downloads for off-peak hours",
        ScQueueTitle = "Main queue", ScAddQueue = "Downloads ready in queue",
        DaemonDownTitle = "The download service could not be started.",
        DaemonDownBody = "PDM could not start its download service automatically. Please try again.",
        Retry = "Retry",
        Reconnecting = "Reconnecting to download service…",
        Preparing = "Preparing download service…",
        CaptureTitle = "Link captured from browser", CaptureConfirm = "Start Download", CaptureDismiss = "Dismiss",
        CapDlgTitle = "Download file information", CapUrl = "File address (URL)", CapCategory = "Category",
        CapSaveAs = "Save as", CapRememberPath = "Remember this path for the category",
        CapNotes = "Description", CapLater = "Download Later", CapSizeUnknown = "Unknown",
        FmQuality = "Quality & format", FmLoading = "Fetching formats…",
        ProgFragments = "Fragments", ProgMerging = "Merging audio and video…",
        ProgHide = "Hide", ProgOpenFolder = "Open folder when finished",
        ProgQueueSuspended = "Queue is paused",
        ProgResumeQueue = "Resume queue",
        ProgStartNow = "Start now",
        ProgWaitingSlot = "Waiting for a free slot",
        ProgRestart = "Restart download",
        ProgNoRange = "This server does not support resume or multiple connections",
        DemoBadge = "Demo mode",
        DemoActionNote = "Demo mode: action not sent to daemon",
        // --- Settings ---
        StTitle = "Settings",               StCatGeneral = "General",      StCatDownload = "Save to",
        StCatConnection = "Connection",
        StCatNotify = "Notifications",
        StCatProxy = "Proxy",                 StCatBrowser = "Browser",      StCatFileTypes = "File types",
        StConnGroup = "Connection setup",     StDownloadGroup = "Categories, file types, folders", StDlFolder = "Default download folder for this category",
        SvTitle = "Save to…",                 SvGeneral = "General", SvNew = "New", SvEdit = "Edit…",
        SvTypesLabel = "These file types are automatically placed in this category:",
        SvGeneralTypes = "Files that belong to no other category",
        SvOtherTypes = "Other files that belong to no other category",
        SvBrowse = "Browse…", SvFollowLast = "Change this category's folder to the last chosen one",
        StGeneralGroup = "Application behavior",
        SetAutostart = "Start downloads automatically when added", SetResume = "Enable resuming of unfinished downloads",
        SetClip = "Monitor clipboard for links", SetBrowser = "Browser integration",
        SetConfirm = "Confirm before deleting files",
        UpdCheck = "Check for updates", UpdChecking = "Checking…",
        UpdNoneFmt = "You are on the latest version ({0}).",
        UpdAvailableFmt = "Version {0} is available — download it and install manually.",
        UpdCritical = "This is a critical update.",
        UpdPauseFirst = "Pause or finish downloads before updating.",
        UpdError = "The update check failed.",
        UpdNotConfigured = "The update source is not configured yet.",
        UpdOpenPage = "Download page",
        UpdAvail = "A new version is available!", UpdWhats = "What's new",
        UpdNow = "Download update", UpdLater = "Later", UpdDownload = "Download update",
        UpdDownloading = "Downloading update…", UpdVerifying = "Verifying integrity…",
        UpdCancelDownload = "Cancel", UpdCancelled = "Download cancelled.",
        UpdReady = "Downloaded and verified — ready to install.",
        UpdReadyTitle = "Update package ready", UpdReadyVersion = "Version",
        UpdReadyZipNote = "This is a portable ZIP package. Automatic installation is not available yet — the verified file is saved on your PC and has not been run.",
        UpdReadyFilename = "File name", UpdReadySize = "Size", UpdReadyChecksum = "SHA-256", UpdReadyLocation = "Saved to",
        UpdOpenFolder = "Show in folder", UpdRetry = "Try again",
        UpdFeedUnavailable = "The stable update feed is not available yet.",
        UpdStoreAvailable = "An update is available through the Microsoft Store.",
        UpdStoreCheckUnavailable = "Automatic checking is unavailable in this build; updates come from the Microsoft Store.",
        UpdSource = "Install source", UpdSourceStore = "Microsoft Store", UpdSourceDirect = "Official website", UpdSourceTest = "Test", UpdChannel = "Channel",
        UpdLastCheck = "Last check", UpdOpenStore = "Open Microsoft Store",
        UpdUnsignedWarn = "This build is not digitally signed. Windows may display an \"Unknown publisher\" warning during manual installation.",
        StProxyGroup = "Network settings", StProxyHost = "Proxy host", StProxyPort = "Port", StProxyPlaceholder = "Proxy support is not available yet.",
        StMaxDl = "Max simultaneous downloads", StMaxConnections = "Max connections per download",
        StFileTypesGroup = "Downloadable file types", StFileTypes = "Automatically start downloading the following file types:", StFileTypesHint = "(separate names by spaces)",
        StFileTypesDefault = "Default",
        StSiteExclusions = "Don't start downloading automatically from the following sites:",
        FtAddr = "Don't start downloading automatically from the following addresses:", FtEditList = "Edit list…",
        StBrowserGroup = "Browser & system integration",
        StBrowserStoreUnavailable = "Browser integration is not available in the Microsoft Store build. For the browser extension, install the direct build from the official website.",
        StBrowserRepair = "Repair browser integration",
        StBrowserRepairOk = "Browser integration checked and repaired.",
        StBrowserRepairFail = "Repair could not complete. Please try again later.",
        StBrowserRepairUnavailable = "This action is not available in this build.",
        StBrowserStateReady = "Ready",
        StBrowserStateRepaired = "Repaired",
        StBrowserStateUnavailable = "Unavailable",
        BrEnabled = "Advanced browser integration is enabled", BrNotConnected = "Browser not connected",
        BrRestart = "Restart", BrLaunch = "Launch PDM at Windows startup",
        BrClip = "Start downloading links copied to the clipboard automatically",
        BrCapture = "Capture downloads from the following browsers:", BrAdd = "Add browser…",
        BrAddInfo = "To add a browser, install and register the PDM extension in it (Settings → Browser → check integration).",
        BrKeys = "Customize keys to prevent or force downloading with PDM", BrKeysBtn = "Keys…",
        BrMenu = "Customize the PDM menu in browsers' right-click menu", BrPanels = "Customize the PDM download panel in browsers",
        BrEdit = "Edit…", StSpeedLimit = "Speed limit (KB/s)", StQueueSuspend = "Suspend the download queue",
        StUnlimited = "Unlimited", Save = "Save",
        // --- Details panel commands ---
        CmStart = "Start Download", CmResume = "Resume Download", CmPause = "Stop Download",
        CmCancel = "Cancel Download", CmRaise = "Increase priority", CmLower = "Decrease priority", CmDetails = "Properties",
        // --- Details panel ---
        DetTitle = "Download Status", DetStatus = "Status", DetRate = "Transfer rate", DetLeft = "Time left",
        DetGot = "Downloaded", DetResume = "Resume capability", DetConns = "Concurrent connections", DetPriority = "Priority",
        DetSource = "Source", DetSaveAs = "Save as", DetSegments = "Segments",
        Yes = "Yes", No = "No", Close = "Close",
        // --- Removal flow ---
        NotImplemented = "This feature is not implemented yet",
        RemoveTitle = "Remove from list", CmRemove = "Remove from list",
        RemoveMsg = "Remove the selected download from the list? The downloaded file is kept on disk.",
        RemoveActiveMsg = "Pause or cancel the download before removing it.", RemoveAlsoDelete = "Also delete downloaded file from disk",
        RemovePermanentWarn = "File deletion is permanent (not sent to the Recycle Bin).", CmOpenFile = "Open file",
        CmShowInFolder = "Show in folder", OpenNotAllowedMsg = "Only completed downloads can be opened.",
        NtRemovedTitle = "Removed from list", NtRemovedDeletedTitle = "Removed and file deleted",
        NtRemovedTrashedTitle = "Removed and file sent to Recycle Bin",
        RemoveToTrash = "Send file to Recycle Bin/Trash", RemovePermanentOpt = "Permanently delete file",
        // --- Rename flow ---
        CmRename = "Rename", RenameTitle = "Rename file", RenameLabel = "New file name",
        RenameNotAllowedMsg = "Only completed downloads can be renamed.",
        // --- Bulk actions ---
        BulkFailedFmt = "{0} operation(s) failed.",
        SelectedCountFmt = "{0} selected",
        BulkSummaryFmt = "{0} selected, {1} updated, {2} skipped.",
        SingleOnlyMsg = "This action works on a single item only.",
        BulkPause = "Pause", BulkResume = "Resume", BulkCancel = "Cancel", BulkRemove = "Remove from list", BulkClear = "Clear selection",
        // --- Move-file flow ---
        CmMove = "Move to…",
        MoveTitle = "Move file", MoveLabel = "Destination folder",
        MoveNotAllowedMsg = "Only completed downloads can be moved.",
        NtMovedTitle = "File moved",
        BulkMove = "Move", BulkMoveSummaryFmt = "{0} selected, {1} moved, {2} skipped.",
        // --- Bulk remove flow ---
        BulkRemoveTitle = "Remove from list",
        BulkRemoveMsg = "Remove the selected downloads from the list/history? The files are kept on disk.",
        // --- Move-folder management + speed limit ---
        StFoldersGroup = "Move folders", StAddFolder = "Add folder…", StFolderDefault = "default",
        SetSpeedLimit = "Set speed limit…", SpeedLimitTitle = "Download speed limit",
        SpeedLimitLabel = "Max speed", SpeedLimitHint = "0 or empty = unlimited",
        SpeedLimitCurrentFmt = "Current: {0}", SpeedLimitUnlimited = "unlimited", SpeedLimitClear = "Clear limit",
        SpeedLimitInvalidMsg = "Invalid speed limit value.",
        DetailsSpeedLimit = "Speed limit",
        // --- Retry UI ---
        CmRetryNow = "Retry now", RetryNotAllowedMsg = "Only failed downloads can be retried.",
        StatusRetryWaiting = "Waiting for retry",
        DetFailure = "Failure", DetRetries = "Retries", DetNextRetry = "Next retry",
        CmRetryPolicy = "Retry policy…",
        RetryPolicyTitle = "Retry policy", RetryPolicyEnableLabel = "Auto-retry this download",
        RetryPolicyMaxLabel = "Max retries", RetryPolicyDisable = "Disable",
        RetryDefaultsInvalidMsg = "Max retries must be between 0 and 10.",
        StRetryGroup = "Auto-retry", StRetryEnable = "Enable for new downloads", StRetryMax = "Retry attempts",
        BulkRetry = "Retry selected",
        BulkRetrySummaryFmt = "{0} selected, {1} retried, {2} skipped.",
        // --- Diagnostics export (local-only) ---
        StDiagnosticsGroup = "Bug report",
        StDiagnosticsBlurb = "Export a local bug report. The report helps diagnose crashes and download failures. It does not include full URLs, cookies, tokens, passwords, file contents, or private file paths. Nothing is uploaded automatically.",
        ExportBugReport = "Export bug report…",
        BugReportTitle = "Export bug report", BugReportSave = "Save report",
        BugReportSavedTitle = "Bug report saved", BugReportFailedMsg = "Could not save the bug report.",
        ScTime = "Time", ScRepeat = "Repeat daily", ScAddStart = "Add start-queue task",
        ScAddPause = "Add pause-active task", ScNoTasks = "No scheduled tasks",
        ScTasksTitle = "Scheduled tasks", ScStartQueue = "Start queue", ScPauseActive = "Pause active", ScDelete = "Delete",
        ScEnabled = "Enabled", ScDaily = "daily",
        TrayShow = "Show PDM", TrayExit = "Exit", TrayActive = "active",
        StMinTray = "Minimize to tray", StStartMin = "Start minimized to tray", StShowTray = "Show tray icon",
        StTrayGroup = "System tray", CloseToTrayNote = "PDM is still running in the tray; downloads continue.",
        StNotifyGroup = "Notifications", StNotifyEnable = "Enable notifications",
        StNotifyCompleted = "Notify on completed downloads", StNotifyFailed = "Notify on failed downloads",
        StNotifyDisconnect = "Notify on daemon disconnect",
        NtCompletedTitle = "Download completed", NtCompletedBody = "{0}", NtFailedTitle = "Download failed", NtFailedBody = "{0} — {1}",
        NtDisconnectTitle = "Daemon disconnected",
        NtDisconnectBody = "Downloads continue in the daemon; reconnecting…",
    };

    /// <summary>
    /// The required modifier forces every object initializer to set this property, and init
    /// prevents any later assignment. Together they hold the rule that each table is complete and
    /// fixed once created.
    /// </summary>
    public required string AppName { get; init; }
    /// <summary>
    /// Both tables hold the same literal "v3.0", so a version change has to be made in both
    /// initializers; nothing links the two values.
    /// </summary>
    public required string Ver { get; init; }
    /// <summary>
    /// Labels for the window's minimize, maximize and close buttons. WinClose and Close hold the
    /// same English word but are separate properties, so editing one leaves the other as it is.
    /// </summary>
    public required string WinMin { get; init; }
    public required string WinMax { get; init; }
    public required string WinClose { get; init; }
    /// <summary>
    /// AddUrl ("Add URL") and MAddUrl ("Add new download…") are worded differently for the same
    /// action, and each can change on its own.
    /// </summary>
    public required string AddUrl { get; init; }
    public required string Resume { get; init; }
    public required string Stop { get; init; }
    public required string StopAll { get; init; }
    /// <summary>
    /// In English Remove is "Delete", while the removal-flow entries CmRemove, RemoveTitle and
    /// BulkRemove say "Remove from list". They are independent values, so changing the wording of
    /// one does not change the others.
    /// </summary>
    public required string Remove { get; init; }
    public required string Options { get; init; }
    /// <summary>
    /// The trailing ellipsis here and in other entries is one ellipsis character rather than three
    /// dots. Keeping the same form when editing keeps menu and button text consistent.
    /// </summary>
    public required string Search { get; init; }
    /// <summary>
    /// Side-panel group headings. The English values are stored in capitals; the Persian values
    /// have no letter case.
    /// </summary>
    public required string StatusGroup { get; init; }
    public required string CatGroup { get; init; }
    public required string Scheduler { get; init; }
    public required string About { get; init; }
    /// <summary>
    /// Names of the three status filters: all downloads, unfinished ones and finished ones.
    /// </summary>
    public required string All { get; init; }
    public required string Unfinished { get; init; }
    public required string Finished { get; init; }
    /// <summary>
    /// Category names shown under CatGroup. They are plain display text, so a category added
    /// elsewhere needs a new property here and an entry in both tables.
    /// </summary>
    public required string Compressed { get; init; }
    public required string Documents { get; init; }
    public required string Music { get; init; }
    public required string Programs { get; init; }
    public required string Video { get; init; }
    /// <summary>
    /// Column headers of the download list. ColQ is a single "Q" in English, so it fits a narrow
    /// queue column; ColDate is the last-try date header.
    /// </summary>
    public required string ColName { get; init; }
    public required string ColSize { get; init; }
    public required string ColStatus { get; init; }
    public required string ColSpeed { get; init; }
    public required string ColEta { get; init; }
    public required string ColQ { get; init; }
    public required string ColDate { get; init; }
    /// <summary>
    /// The six labels returned by StatusLabel. The status "failed" maps to Error, not to a property
    /// named Failed, so renaming Error means updating the matching arm in StatusLabel as well.
    /// </summary>
    public required string Downloading { get; init; }
    public required string Completed { get; init; }
    public required string Paused { get; init; }
    public required string Queued { get; init; }
    public required string Error { get; init; }
    public required string Cancelled { get; init; }
    /// <summary>
    /// Short counter words, lowercase in English ("active", "done", "queued"). InQueue and Queued
    /// have the same English word but different casing and are separate properties.
    /// </summary>
    public required string Active { get; init; }
    public required string Done { get; init; }
    public required string InQueue { get; init; }
    /// <summary>
    /// Empty is the "No downloads found" message shown for an empty list. It is an instance
    /// property of this class, not string.Empty, and is never a blank value.
    /// </summary>
    public required string Empty { get; init; }
    /// <summary>
    /// Top-level menu titles. The M prefix groups the menu entries that follow, such as MPauseAll
    /// and MExit.
    /// </summary>
    public required string MFile { get; init; }
    public required string MDownloads { get; init; }
    public required string MView { get; init; }
    public required string MHelp { get; init; }
    /// <summary>
    /// Queue and bulk menu commands. MStopAll and StopAll have the same English text "Stop All" but
    /// stay separate so the menu and toolbar wording can differ.
    /// </summary>
    public required string MPauseAll { get; init; }
    public required string MResumeAll { get; init; }
    public required string MStartQ { get; init; }
    public required string MStopQ { get; init; }
    public required string MAddUrl { get; init; }
    public required string MExit { get; init; }
    /// <summary>
    /// Label for the dark-mode menu item; any theme switching happens outside this class.
    /// </summary>
    public required string MDarkMode { get; init; }
    public required string MLang { get; init; }
    public required string MAbout { get; init; }
    public required string MStopAll { get; init; }
    public required string MDelDone { get; init; }
    public required string MFind { get; init; }
    public required string MFindNext { get; init; }
    public required string MSpeedLimit { get; init; }
    /// <summary>
    /// Title and subtitle of the add-download dialog. The Au prefix marks its fields.
    /// </summary>
    public required string AuTitle { get; init; }
    public required string AuSub { get; init; }
    public required string AuAddr { get; init; }
    public required string AuCat { get; init; }
    /// <summary>
    /// Labels for the optional server-authentication fields. Only the label text is stored here; no
    /// user name or password is kept in this class.
    /// </summary>
    public required string AuAuth { get; init; }
    public required string AuUser { get; init; }
    public required string AuPass { get; init; }
    /// <summary>
    /// Checkbox text offering to queue instead of starting now; the choice itself is made outside
    /// this class.
    /// </summary>
    public required string AuQueue { get; init; }
    /// <summary>
    /// Shared dialog button labels. StartNow and CaptureConfirm hold the same English text but are
    /// separate properties.
    /// </summary>
    public required string StartNow { get; init; }
    public required string Later { get; init; }
    public required string Cancel { get; init; }
    /// <summary>
    /// About-page tagline followed by feature titles paired with descriptions: each Ab property has
    /// a matching AbXxxD description line.
    /// </summary>
    public required string AbTagline { get; init; }
    /// <summary>
    /// The speed factor in "Up to 8× faster" exists only as text, written with Persian digits in Fa
    /// and Latin digits in En; no value in this class computes or checks it.
    /// </summary>
    public required string AbFast { get; init; }
    public required string AbFastD { get; init; }
    public required string AbResume { get; init; }
    public required string AbResumeD { get; init; }
    public required string AbGrab { get; init; }
    public required string AbGrabD { get; init; }
    public required string AbSecure { get; init; }
    public required string AbSecureD { get; init; }
    /// <summary>
    /// Update-channel names. They sit among the About entries in the initializers, but initializer
    /// placement has no effect on behavior.
    /// </summary>
    public required string UpdChannelStable { get; init; }
    public required string UpdChannelBeta { get; init; }
    public required string AbCopy { get; init; }
    public required string AbWebsite { get; init; }
    /// <summary>
    /// Scheduler window title, subtitle and main-queue headings.
    /// </summary>
    public required string ScTitle { get; init; }
    public required string ScSub { get; init; }
    public required string ScQueueTitle { get; init; }
    public required string ScAddQueue { get; init; }
    /// <summary>
    /// Title and body shown when the download service cannot be started, with Retry as the action
    /// label. DaemonDownBody offers no detail, so any error text has to come from elsewhere.
    /// </summary>
    public required string DaemonDownTitle { get; init; }
    public required string DaemonDownBody { get; init; }
    public required string Retry { get; init; }
    /// <summary>
    /// Progress messages for connection states: Reconnecting for a lost link to the service,
    /// Preparing for startup.
    /// </summary>
    public required string Reconnecting { get; init; }
    public required string Preparing { get; init; }
    /// <summary>
    /// Prompt shown for a link captured from a browser, with its confirm and dismiss labels.
    /// </summary>
    public required string CaptureTitle { get; init; }
    public required string CaptureConfirm { get; init; }
    public required string CaptureDismiss { get; init; }
    /// <summary>
    /// Field labels of the captured-download information dialog. CapSizeUnknown is the text for a
    /// file whose size is not known.
    /// </summary>
    public required string CapDlgTitle { get; init; }
    public required string CapUrl { get; init; }
    public required string CapCategory { get; init; }
    public required string CapSaveAs { get; init; }
    public required string CapRememberPath { get; init; }
    /// <summary>
    /// CapNotes is "Description" in English; the name and the shown text differ, so search by the
    /// text when looking for it in the UI.
    /// </summary>
    public required string CapNotes { get; init; }
    public required string CapLater { get; init; }
    public required string CapSizeUnknown { get; init; }
    /// <summary>
    /// Format-picker heading and the message shown while formats are being fetched.
    /// </summary>
    public required string FmQuality { get; init; }
    public required string FmLoading { get; init; }
    /// <summary>
    /// Progress-window labels. ProgFragments names the fragment count and ProgMerging describes the
    /// audio-and-video merge step.
    /// </summary>
    public required string ProgFragments { get; init; }
    public required string ProgMerging { get; init; }
    public required string ProgHide { get; init; }
    public required string ProgOpenFolder { get; init; }
    /// <summary>
    /// Messages for a download that cannot start yet: a suspended queue, or no free slot. Each has
    /// its matching action label (ProgResumeQueue, ProgStartNow).
    /// </summary>
    public required string ProgQueueSuspended { get; init; }
    public required string ProgResumeQueue { get; init; }
    public required string ProgStartNow { get; init; }
    public required string ProgWaitingSlot { get; init; }
    public required string ProgRestart { get; init; }
    /// <summary>
    /// Warning that the server supports neither resume nor multiple connections. It is plain text;
    /// the check that decides when to show it is not in this class.
    /// </summary>
    public required string ProgNoRange { get; init; }
    /// <summary>
    /// Demo-mode badge and the note that an action was not sent to the service.
    /// </summary>
    public required string DemoBadge { get; init; }
    public required string DemoActionNote { get; init; }
    // --- Settings ---
    public required string StTitle { get; init; }
    /// <summary>
    /// Settings category tabs. StCatDownload is "Save to", the same wording as SvTitle without its
    /// ellipsis, and the two are kept as separate properties.
    /// </summary>
    public required string StCatGeneral { get; init; }
    public required string StCatDownload { get; init; }
    public required string StCatConnection { get; init; }
    public required string StCatNotify { get; init; }
    public required string StCatProxy { get; init; }
    public required string StCatBrowser { get; init; }
    public required string StCatFileTypes { get; init; }
    /// <summary>
    /// Group headings inside the Connection and Download settings tabs, plus the default-folder
    /// label.
    /// </summary>
    public required string StConnGroup { get; init; }
    public required string StDownloadGroup { get; init; }
    public required string StDlFolder { get; init; }
    /// <summary>
    /// Labels of the "Save to…" category editor, which uses the Sv prefix.
    /// </summary>
    public required string SvTitle { get; init; }
    public required string SvGeneral { get; init; }
    public required string SvNew { get; init; }
    public required string SvEdit { get; init; }
    public required string SvTypesLabel { get; init; }
    /// <summary>
    /// SvGeneralTypes and SvOtherTypes differ only by the word "Other" in English. Both exist, so
    /// each can describe a different catch-all list.
    /// </summary>
    public required string SvGeneralTypes { get; init; }
    public required string SvOtherTypes { get; init; }
    public required string SvBrowse { get; init; }
    public required string SvFollowLast { get; init; }
    /// <summary>
    /// General-behavior checkbox labels under StGeneralGroup.
    /// </summary>
    public required string StGeneralGroup { get; init; }
    public required string SetAutostart { get; init; }
    public required string SetResume { get; init; }
    public required string SetClip { get; init; }
    public required string SetBrowser { get; init; }
    /// <summary>
    /// SetConfirm asks before deleting files. It is separate from RemoveMsg, which belongs to the
    /// remove-from-list confirmation.
    /// </summary>
    public required string SetConfirm { get; init; }
    /// <summary>
    /// Update-check button and its in-progress text.
    /// </summary>
    public required string UpdCheck { get; init; }
    public required string UpdChecking { get; init; }
    /// <summary>
    /// One placeholder. Formatting the English value with "3.1" gives "You are on the latest
    /// version (3.1).". The Persian value uses the same {0}.
    /// </summary>
    public required string UpdNoneFmt { get; init; }
    /// <summary>
    /// One placeholder for the new version. Formatting with "3.2" gives "Version 3.2 is available —
    /// download it and install manually.".
    /// </summary>
    public required string UpdAvailableFmt { get; init; }
    /// <summary>
    /// Status lines for the outcome of an update check: critical update, pause downloads first,
    /// failed check, no configured source, and the download-page link label.
    /// </summary>
    public required string UpdCritical { get; init; }
    public required string UpdPauseFirst { get; init; }
    public required string UpdError { get; init; }
    public required string UpdNotConfigured { get; init; }
    public required string UpdOpenPage { get; init; }
    /// <summary>
    /// Update-prompt texts. UpdNow and UpdDownload hold identical English text "Download update"
    /// but remain separate properties.
    /// </summary>
    public required string UpdAvail { get; init; }
    public required string UpdWhats { get; init; }
    public required string UpdNow { get; init; }
    public required string UpdLater { get; init; }
    public required string UpdDownload { get; init; }
    /// <summary>
    /// Progress texts for the download and integrity-check stages of an update, followed by the
    /// cancel label and the cancelled message.
    /// </summary>
    public required string UpdDownloading { get; init; }
    public required string UpdVerifying { get; init; }
    public required string UpdCancelDownload { get; init; }
    public required string UpdCancelled { get; init; }
    /// <summary>
    /// UpdReady is shown after a download passes verification; UpdReadyTitle heads the panel that
    /// shows the package details.
    /// </summary>
    public required string UpdReady { get; init; }
    public required string UpdReadyTitle { get; init; }
    /// <summary>
    /// States that the verified ZIP package was saved and not run; automatic installation is
    /// described as unavailable.
    /// </summary>
    public required string UpdReadyZipNote { get; init; }
    public required string UpdReadyVersion { get; init; }
    /// <summary>
    /// Field labels for the ready-package panel. UpdReadyChecksum holds only the literal label
    /// "SHA-256"; no hash is computed or stored in this class.
    /// </summary>
    public required string UpdReadyFilename { get; init; }
    public required string UpdReadySize { get; init; }
    public required string UpdReadyChecksum { get; init; }
    public required string UpdReadyLocation { get; init; }
    /// <summary>
    /// Action labels on the ready-package panel: show the file in its folder, or try the update
    /// again.
    /// </summary>
    public required string UpdOpenFolder { get; init; }
    public required string UpdRetry { get; init; }
    /// <summary>
    /// Texts for an unavailable stable feed and for builds updated through the Microsoft Store
    /// rather than through the in-app check.
    /// </summary>
    public required string UpdFeedUnavailable { get; init; }
    public required string UpdStoreAvailable { get; init; }
    public required string UpdStoreCheckUnavailable { get; init; }
    /// <summary>
    /// Install-source labels (store, official website, test) and the channel label. The display
    /// text for each source is chosen by reading the matching property.
    /// </summary>
    public required string UpdSource { get; init; }
    public required string UpdSourceStore { get; init; }
    public required string UpdSourceDirect { get; init; }
    public required string UpdSourceTest { get; init; }
    public required string UpdChannel { get; init; }
    /// <summary>
    /// Last-check label and the button text for opening the store.
    /// </summary>
    public required string UpdLastCheck { get; init; }
    public required string UpdOpenStore { get; init; }
    /// <summary>
    /// Unsigned-build warning. The English value escapes its inner quotes with \", while the
    /// Persian value uses guillemets, which need no escaping.
    /// </summary>
    public required string UpdUnsignedWarn { get; init; }
    /// <summary>
    /// Proxy settings labels. StProxyPlaceholder states that proxy support is not available yet.
    /// </summary>
    public required string StProxyGroup { get; init; }
    public required string StProxyHost { get; init; }
    public required string StProxyPort { get; init; }
    public required string StProxyPlaceholder { get; init; }
    /// <summary>
    /// Labels for the concurrency limits. No default or maximum numbers are stored here; the limits
    /// exist only where the values are handled.
    /// </summary>
    public required string StMaxDl { get; init; }
    public required string StMaxConnections { get; init; }
    /// <summary>
    /// File-type auto-download labels. StFileTypesHint says names are separated by spaces; that is
    /// only instruction text, and no parsing happens in this class.
    /// </summary>
    public required string StFileTypesGroup { get; init; }
    public required string StFileTypes { get; init; }
    public required string StFileTypesHint { get; init; }
    public required string StFileTypesDefault { get; init; }
    /// <summary>
    /// StSiteExclusions and FtAddr both introduce an exclusion list, one by site and one by
    /// address, with FtEditList as the label of the list editor button.
    /// </summary>
    public required string StSiteExclusions { get; init; }
    public required string FtAddr { get; init; }
    public required string FtEditList { get; init; }
    /// <summary>
    /// Browser-integration group heading and the note that the store build has no browser
    /// integration.
    /// </summary>
    public required string StBrowserGroup { get; init; }
    public required string StBrowserStoreUnavailable { get; init; }
    /// <summary>
    /// Repair button and its three outcome messages: repaired, failed, or not available in this
    /// build.
    /// </summary>
    public required string StBrowserRepair { get; init; }
    public required string StBrowserRepairOk { get; init; }
    public required string StBrowserRepairFail { get; init; }
    public required string StBrowserRepairUnavailable { get; init; }
    /// <summary>
    /// Short state words for the browser-integration status indicator.
    /// </summary>
    public required string StBrowserStateReady { get; init; }
    public required string StBrowserStateRepaired { get; init; }
    public required string StBrowserStateUnavailable { get; init; }
    /// <summary>
    /// Advanced browser-integration labels. BrLaunch covers starting with Windows and BrClip covers
    /// automatic downloads from copied links, which is a different setting from SetClip's clipboard
    /// monitoring.
    /// </summary>
    public required string BrEnabled { get; init; }
    public required string BrNotConnected { get; init; }
    public required string BrRestart { get; init; }
    public required string BrLaunch { get; init; }
    public required string BrClip { get; init; }
    public required string BrCapture { get; init; }
    public required string BrAdd { get; init; }
    /// <summary>
    /// Instructions for adding a browser. The arrow separators between menu steps are part of the
    /// text in both tables.
    /// </summary>
    public required string BrAddInfo { get; init; }
    /// <summary>
    /// Labels and button text for customizing keys, the right-click menu and the download panel.
    /// </summary>
    public required string BrKeys { get; init; }
    public required string BrKeysBtn { get; init; }
    public required string BrMenu { get; init; }
    public required string BrPanels { get; init; }
    public required string BrEdit { get; init; }
    /// <summary>
    /// The unit KB/s is written into the label text, so changing the unit used elsewhere means
    /// editing both tables as well.
    /// </summary>
    public required string StSpeedLimit { get; init; }
    public required string StQueueSuspend { get; init; }
    /// <summary>
    /// StUnlimited ("Unlimited") and SpeedLimitUnlimited ("unlimited") differ in casing in English
    /// and are separate properties.
    /// </summary>
    public required string StUnlimited { get; init; }
    public required string Save { get; init; }
    // --- Details panel commands ---
    public required string CmStart { get; init; }
    /// <summary>
    /// Details-panel commands. CmPause reads "Stop Download" in English even though the property
    /// name says pause.
    /// </summary>
    public required string CmResume { get; init; }
    public required string CmPause { get; init; }
    public required string CmCancel { get; init; }
    /// <summary>
    /// Priority buttons and the properties-dialog command.
    /// </summary>
    public required string CmRaise { get; init; }
    public required string CmLower { get; init; }
    public required string CmDetails { get; init; }
    // --- Details panel ---
    public required string DetTitle { get; init; }
    /// <summary>
    /// Field labels in the details panel: status, rate, time left, downloaded amount, resume
    /// capability, connections, priority, source, save location and segments.
    /// </summary>
    public required string DetStatus { get; init; }
    public required string DetRate { get; init; }
    public required string DetLeft { get; init; }
    public required string DetGot { get; init; }
    public required string DetResume { get; init; }
    public required string DetConns { get; init; }
    public required string DetPriority { get; init; }
    public required string DetSource { get; init; }
    public required string DetSaveAs { get; init; }
    public required string DetSegments { get; init; }
    /// <summary>
    /// Generic dialog answers and the close button.
    /// </summary>
    public required string Yes { get; init; }
    public required string No { get; init; }
    public required string Close { get; init; }
    // --- Removal ---
    public required string NotImplemented { get; init; }
    /// <summary>
    /// NotImplemented is a general message for features not yet available. The removal entries that
    /// follow belong to the remove-from-list flow.
    /// </summary>
    public required string RemoveTitle { get; init; }
    /// <summary>
    /// RemoveMsg says the downloaded file stays on disk. RemoveActiveMsg is the message for trying
    /// to remove an active download.
    /// </summary>
    public required string RemoveMsg { get; init; }
    public required string RemoveActiveMsg { get; init; }
    public required string CmRemove { get; init; }
    /// <summary>
    /// Option to also delete the file, and the warning that this deletion skips the Recycle Bin.
    /// The warning text must agree with how deletion is actually carried out elsewhere.
    /// </summary>
    public required string RemoveAlsoDelete { get; init; }
    public required string RemovePermanentWarn { get; init; }
    // --- Removal flow ---
    public required string CmOpenFile { get; init; }
    public required string CmShowInFolder { get; init; }
    public required string OpenNotAllowedMsg { get; init; }
    /// <summary>
    /// Three notification titles, one for each removal outcome: removed only, removed with the file
    /// deleted, removed with the file sent to the Recycle Bin.
    /// </summary>
    public required string NtRemovedTitle { get; init; }
    public required string NtRemovedDeletedTitle { get; init; }
    public required string NtRemovedTrashedTitle { get; init; }
    /// <summary>
    /// Labels for the two file-disposal choices, moving to the trash or deleting permanently.
    /// </summary>
    public required string RemoveToTrash { get; init; }
    public required string RemovePermanentOpt { get; init; }
    // --- Rename flow ---
    public required string CmRename { get; init; }
    /// <summary>
    /// Rename dialog title and input label.
    /// </summary>
    public required string RenameTitle { get; init; }
    public required string RenameLabel { get; init; }
    /// <summary>
    /// Like OpenNotAllowedMsg and MoveNotAllowedMsg, this limits the action to completed downloads
    /// in text only. The status check itself is not in this class.
    /// </summary>
    public required string RenameNotAllowedMsg { get; init; }
    // --- Bulk actions ---
    public required string BulkFailedFmt { get; init; }
    /// <summary>
    /// One placeholder for the number of selected items. Formatting with 4 gives "4 selected".
    /// </summary>
    public required string SelectedCountFmt { get; init; }
    /// <summary>
    /// Three placeholders: selected, updated and skipped counts. Formatting with 5, 3 and 2 gives
    /// "5 selected, 3 updated, 2 skipped.". The Persian value keeps the same indices in its own
    /// word order.
    /// </summary>
    public required string BulkSummaryFmt { get; init; }
    /// <summary>
    /// Message for an action that accepts only one selected item.
    /// </summary>
    public required string SingleOnlyMsg { get; init; }
    /// <summary>
    /// Bulk action-bar labels. BulkRemove repeats CmRemove's English text but is a separate
    /// property.
    /// </summary>
    public required string BulkPause { get; init; }
    public required string BulkResume { get; init; }
    public required string BulkCancel { get; init; }
    public required string BulkRemove { get; init; }
    /// <summary>
    /// Label for clearing the current multi-selection.
    /// </summary>
    public required string BulkClear { get; init; }
    // --- Move-file flow ---
    public required string CmMove { get; init; }
    /// <summary>
    /// Move-to dialog title, folder label, and the completed-only restriction message.
    /// </summary>
    public required string MoveTitle { get; init; }
    public required string MoveLabel { get; init; }
    public required string MoveNotAllowedMsg { get; init; }
    /// <summary>
    /// Notification title after a move, and the bulk move button.
    /// </summary>
    public required string NtMovedTitle { get; init; }
    public required string BulkMove { get; init; }
    /// <summary>
    /// Three placeholders as in BulkSummaryFmt, with "moved" in the middle slot. Formatting with 6,
    /// 4 and 2 gives "6 selected, 4 moved, 2 skipped.".
    /// </summary>
    public required string BulkMoveSummaryFmt { get; init; }
    // --- Bulk remove flow ---
    public required string BulkRemoveTitle { get; init; }
    public required string BulkRemoveMsg { get; init; }
    // --- Move-folder management + speed limit ---
    public required string StFoldersGroup { get; init; }
    public required string StAddFolder { get; init; }
    public required string StFolderDefault { get; init; }
    /// <summary>
    /// Speed-limit menu item, dialog title and input label.
    /// </summary>
    public required string SetSpeedLimit { get; init; }
    public required string SpeedLimitTitle { get; init; }
    public required string SpeedLimitLabel { get; init; }
    /// <summary>
    /// The hint says 0 or empty means unlimited, written with a Persian zero in Fa. That meaning
    /// exists only as text; no value here enforces it.
    /// </summary>
    public required string SpeedLimitHint { get; init; }
    /// <summary>
    /// One placeholder for the current limit. Formatting with SpeedLimitUnlimited gives "Current:
    /// unlimited" in English.
    /// </summary>
    public required string SpeedLimitCurrentFmt { get; init; }
    public required string SpeedLimitUnlimited { get; init; }
    /// <summary>
    /// Clear-limit button and the invalid-value message.
    /// </summary>
    public required string SpeedLimitClear { get; init; }
    public required string SpeedLimitInvalidMsg { get; init; }
    /// <summary>
    /// Speed-limit label used in the details panel, separate from StSpeedLimit, which carries the
    /// KB/s unit.
    /// </summary>
    public required string DetailsSpeedLimit { get; init; }
    // --- Retry UI ---
    public required string CmRetryNow { get; init; }
    public required string RetryNotAllowedMsg { get; init; }
    /// <summary>
    /// StatusLabel returns this for no status keyword, so showing it requires reading the property
    /// directly.
    /// </summary>
    public required string StatusRetryWaiting { get; init; }
    /// <summary>
    /// Details-panel labels for the failure reason, retry count and next retry time.
    /// </summary>
    public required string DetFailure { get; init; }
    public required string DetRetries { get; init; }
    public required string DetNextRetry { get; init; }
    /// <summary>
    /// Retry-policy dialog labels, with the disable button.
    /// </summary>
    public required string CmRetryPolicy { get; init; }
    public required string RetryPolicyTitle { get; init; }
    public required string RetryPolicyEnableLabel { get; init; }
    public required string RetryPolicyMaxLabel { get; init; }
    public required string RetryPolicyDisable { get; init; }
    /// <summary>
    /// The range 0 to 10 appears only in this message, with Persian digits in Fa. Nothing in this
    /// class checks the number, so a change to the accepted range needs both tables edited to
    /// match.
    /// </summary>
    public required string RetryDefaultsInvalidMsg { get; init; }
    /// <summary>
    /// Settings labels for auto-retry defaults on new downloads.
    /// </summary>
    public required string StRetryGroup { get; init; }
    public required string StRetryEnable { get; init; }
    public required string StRetryMax { get; init; }
    public required string BulkRetry { get; init; }
    /// <summary>
    /// Three placeholders: selected, retried and skipped. Formatting with 3, 2 and 1 gives "3
    /// selected, 2 retried, 1 skipped.".
    /// </summary>
    public required string BulkRetrySummaryFmt { get; init; }
    /// <summary>
    /// Bug-report settings heading and blurb. The blurb lists what the report omits and says
    /// nothing is sent automatically; these statements live only in the text and must stay true for
    /// the export code.
    /// </summary>
    public required string StDiagnosticsGroup { get; init; }
    public required string StDiagnosticsBlurb { get; init; }
    /// <summary>
    /// Export command, dialog title, save button, and the saved and failed messages.
    /// </summary>
    public required string ExportBugReport { get; init; }
    public required string BugReportTitle { get; init; }
    public required string BugReportSave { get; init; }
    public required string BugReportSavedTitle { get; init; }
    public required string BugReportFailedMsg { get; init; }
    /// <summary>
    /// Scheduler task-editor labels: time, daily repeat, and buttons for adding start-queue or
    /// pause-active tasks.
    /// </summary>
    public required string ScTime { get; init; }
    public required string ScRepeat { get; init; }
    public required string ScAddStart { get; init; }
    public required string ScAddPause { get; init; }
    /// <summary>
    /// Empty-list message and the list heading for scheduled tasks.
    /// </summary>
    public required string ScNoTasks { get; init; }
    public required string ScTasksTitle { get; init; }
    /// <summary>
    /// Action names for scheduled tasks (start queue, pause active), the delete button, and the
    /// enabled and daily markers. ScDaily is lowercase in English.
    /// </summary>
    public required string ScStartQueue { get; init; }
    public required string ScPauseActive { get; init; }
    public required string ScDelete { get; init; }
    public required string ScEnabled { get; init; }
    public required string ScDaily { get; init; }
    /// <summary>
    /// Tray menu labels. TrayActive ("active") has the same English text as Active but is a
    /// separate property.
    /// </summary>
    public required string TrayShow { get; init; }
    public required string TrayExit { get; init; }
    public required string TrayActive { get; init; }
    /// <summary>
    /// Tray behavior settings: minimize to tray, start minimized, and show the tray icon.
    /// </summary>
    public required string StMinTray { get; init; }
    public required string StStartMin { get; init; }
    public required string StShowTray { get; init; }
    public required string StTrayGroup { get; init; }
    /// <summary>
    /// CloseToTrayNote tells the user the app keeps running in the tray and downloads continue.
    /// </summary>
    public required string CloseToTrayNote { get; init; }
    /// <summary>
    /// Notification settings: a master switch and separate toggles for completed, failed and
    /// disconnect events.
    /// </summary>
    public required string StNotifyGroup { get; init; }
    public required string StNotifyEnable { get; init; }
    public required string StNotifyCompleted { get; init; }
    public required string StNotifyFailed { get; init; }
    public required string StNotifyDisconnect { get; init; }
    /// <summary>
    /// NtCompletedBody is just "{0}" in both tables, so the whole notification body is the first
    /// format argument. Formatting with "movie.mp4" gives "movie.mp4".
    /// </summary>
    public required string NtCompletedTitle { get; init; }
    public required string NtCompletedBody { get; init; }
    /// <summary>
    /// Title for the failed-download notification.
    /// </summary>
    public required string NtFailedTitle { get; init; }
    /// <summary>
    /// Two placeholders joined by an em dash. Formatting with "file.zip" and "timeout" gives
    /// "file.zip — timeout"; the Persian value uses the same layout.
    /// </summary>
    public required string NtFailedBody { get; init; }
    /// <summary>
    /// Disconnect notification. The body says downloads continue in the service while the
    /// connection is restored.
    /// </summary>
    public required string NtDisconnectTitle { get; init; }
    public required string NtDisconnectBody { get; init; }

    /// <summary>
    /// Maps a status keyword to this instance's label with a string switch, which matches ordinally
    /// and is case-sensitive. "failed" on En returns "Error", and on Fa returns Fa's Error text.
    /// Any other input, including "Failed" with a capital F or an unknown word such as "seeding",
    /// falls through to the discard and is returned unchanged; a null argument also reaches the
    /// discard and comes back as null. Because the method reads instance properties, Fa.StatusLabel
    /// and En.StatusLabel return labels in different languages for the same keyword.
    /// </summary>
    public string StatusLabel(string status) => status switch
    {
        "downloading" => Downloading,
        "completed" => Completed,
        "paused" => Paused,
        "queued" => Queued,
        "failed" => Error,
        "cancelled" => Cancelled,
        _ => status,
    };
}
