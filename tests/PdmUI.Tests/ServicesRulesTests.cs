/*
 * Rule tables of the UI services: list formatting, digits and dates per language, which addresses
 * count as downloads, the settings file's fallbacks, the bug report's parts, the queue-done
 * command, and what the browser integration answers on this OS.
 */
using System.IO.Compression;
using Pdm.UI.Services;
using Pdm.UI.ViewModels;

namespace Pdm.UI.Tests;

/// <summary>
/// Rule tests for the formatting, language, address, settings, bug-report, queue-done and
/// browser-integration services, each pinned to concrete inputs and outputs. UiCulture.Current is
/// static, so any test that switches language goes through InLang to put it back.
/// </summary>
public class ServicesRulesTests
{
    /// <summary>Runs <paramref name="f"/> in <paramref name="lang"/>, then restores the language.</summary>
    private static T InLang<T>(UiLang lang, Func<T> f)
    {
        var before = UiCulture.Current;
        UiCulture.Current = lang;
        // The finally puts the previous language back even when f throws, so a later test never
        // inherits Arabic or English from an earlier one.
        try { return f(); } finally { UiCulture.Current = before; }
    }

    /// <summary>
    /// 1536 B/s is 1536 / 1024 = 1.5 KB/s, and 1572864 is 1.5 × 1024 × 1024 = 1.5 MB/s, so units
    /// step by 1024. Zero or negative speed is shown as a dash, not "0 B/s".
    /// </summary>
    [Theory]
    [InlineData(0, "—")]
    [InlineData(-5, "—")]
    [InlineData(512, "512 B/s")]
    [InlineData(1536, "1.5 KB/s")]
    [InlineData(1572864, "1.5 MB/s")]
    public void SpeedShowsBinaryUnitsAndADashWhenIdle(double bps, string text) => Assert.Equal(text, Formatting.Speed(bps));

    /// <summary>
    /// Sizes climb by 1024 up to TB and no further: 1024 × 1 TB shows as "1024 TB", not as a larger
    /// unit. A null size shows as a dash, while zero shows as "0 B".
    /// </summary>
    [Theory]
    [InlineData(null, "—")]
    [InlineData(0L, "0 B")]
    [InlineData(1023L, "1023 B")]
    [InlineData(1024L, "1 KB")]
    [InlineData(1099511627776L, "1 TB")]
    [InlineData(1125899906842624L, "1024 TB")]
    public void BytesStopsAtTerabytes(long? bytes, string text) => Assert.Equal(text, Formatting.Bytes(bytes));

    /// <summary>
    /// An ETA needs the downloading status, a known total and a speed above zero, or it is a dash.
    /// 100 bytes at 1 B/s is 100 s, shown "1:40". One byte at 3 B/s shows "0:01", so a fraction of
    /// a second rounds up to a whole second. 3600 s gains an hour field. Done past the total shows
    /// "0:00", and a huge remainder at a tiny speed is capped at "99:59:59".
    /// </summary>
    [Theory]
    [InlineData("paused", 0L, 100L, 10, "—")]
    [InlineData("downloading", 0L, null, 10, "—")]
    [InlineData("downloading", 0L, 100L, 0, "—")]
    [InlineData("downloading", 0L, 100L, 1, "1:40")]
    [InlineData("downloading", 0L, 1L, 3, "0:01")]
    [InlineData("downloading", 0L, 3600L, 1, "1:00:00")]
    [InlineData("downloading", 150L, 100L, 10, "0:00")]
    [InlineData("downloading", 0L, long.MaxValue, 1e-9, "99:59:59")]
    public void EtaOnlyWhileDownloadingWithATotalAndASpeed(string status, long done, long? total, double bps, string text) =>
        Assert.Equal(text, Formatting.Eta(status, done, total, bps));

    /// <summary>
    /// Completed is 100 whatever the counts. An unknown or zero total gives 0. Otherwise it is done
    /// / total even while paused: 50 / 200 = 25. 300 / 200 is clamped to 100.
    /// </summary>
    [Theory]
    [InlineData("completed", 0L, null, 100)]
    [InlineData("downloading", 50L, null, 0)]
    [InlineData("downloading", 50L, 0L, 0)]
    [InlineData("paused", 50L, 200L, 25)]
    [InlineData("downloading", 300L, 200L, 100)]
    public void ProgressIsClampedAndFullWhenCompleted(string status, long done, long? total, double percent) =>
        Assert.Equal(percent, Formatting.ProgressPercent(status, done, total));

    /// <summary>
    /// Only the last extension counts: "a.tar.gz" is a GZ. Case is ignored. "setup.AppImage" gets a
    /// category while its badge falls back to FILE. A name with no extension gets FILE and "other".
    /// </summary>
    [Theory]
    [InlineData("movie.mkv", "MKV", "video")]
    [InlineData("REPORT.PDF", "PDF", "documents")]
    [InlineData("a.tar.gz", "GZ", "compressed")]
    [InlineData("song.flac", "FLAC", "music")]
    [InlineData("setup.AppImage", "FILE", "programs")]
    [InlineData("disk.iso", "ISO", "other")]
    [InlineData("README", "FILE", "other")]
    public void BadgeAndCategoryComeFromTheExtension(string name, string badge, string category)
    {
        Assert.Equal(badge, Formatting.ExtBadge(name));
        Assert.Equal(category, Formatting.Category(name));
    }

    /// <summary>
    /// The result is head + "…" + tail, at most max characters: "abcdefghij" with max 7 and tail 3
    /// gives "abc" + "…" + "hij". When tail is larger than the room left, it is cut to fit: max 4
    /// keeps three tail characters. Max 1 leaves only the ellipsis, and max 0 leaves nothing.
    /// </summary>
    [Theory]
    [InlineData("short.zip", 10, 3, "short.zip")]
    [InlineData("abcdefghij", 7, 3, "abc…hij")]
    [InlineData("abcdefghij", 4, 10, "…hij")]
    [InlineData("abcdefghij", 1, 3, "…")]
    [InlineData("abcdefghij", 0, 3, "")]
    public void MiddleEllipsisKeepsTheTail(string s, int max, int tail, string text) =>
        Assert.Equal(text, Formatting.MiddleEllipsis(s, max, tail));

    [Fact]
    public void FailureLabelsFollowTheCurrentLanguage()
    {
        // A null category has no label at all. A known code such as "disk_full" gets its own
        // string. An unknown code such as "http_418" gets the generic one, in the language current
        // at the call.
        Assert.Equal("", InLang(UiLang.En, () => Formatting.FailureCategoryLabel(null)));
        Assert.Equal(UiStrings.For(UiLang.En).FcDiskFull, InLang(UiLang.En, () => Formatting.FailureCategoryLabel("disk_full")));
        Assert.Equal(UiStrings.For(UiLang.Ar).FcGeneric, InLang(UiLang.Ar, () => Formatting.FailureCategoryLabel("http_418")));
    }

    [Theory]
    [InlineData(UiLang.Fa, "۰۱۲۳۴۵۶۷۸۹ MB", "۱۴۰۳/۰۱/۰۱ ")]
    [InlineData(UiLang.Ar, "٠١٢٣٤٥٦٧٨٩ MB", "٢٠٢٤/٠٣/٢٠ ")]
    [InlineData(UiLang.En, "0123456789 MB", "2024-03-20 ")]
    public void DigitsAndDatesFollowTheLanguage(UiLang lang, string digits, string datePrefix)
    {
        // Every ASCII digit is swapped for the language's own digits, and other text such as " MB"
        // is left as is.
        Assert.Equal(digits, InLang(lang, () => UiCulture.Digits("0123456789 MB")));
        // 12:00 UTC, so the local date is the same day in every common time zone.
        Assert.StartsWith(datePrefix, InLang(lang, () => LocalizedDate.Format(1710936000000)));
        // Code and FromCode must round-trip, so a saved language code always loads back as the
        // same language.
        Assert.Equal(lang, UiCulture.FromCode(UiCulture.Code(lang)));
    }

    /// <summary>
    /// Codes are trimmed and matched without case (" AR " is Arabic). Anything unknown, and null,
    /// becomes Persian.
    /// </summary>
    [Theory]
    [InlineData(" AR ", UiLang.Ar)]
    [InlineData("de", UiLang.Fa)]
    [InlineData(null, UiLang.Fa)]
    public void UnknownLanguageCodesFallBackToPersian(string? code, UiLang lang) => Assert.Equal(lang, UiCulture.FromCode(code));

    /// <summary>
    /// Surrounding spaces are ignored, but the text must be an absolute address with an http or
    /// https scheme. Other schemes, bare hosts, file paths and empty text are refused.
    /// </summary>
    [Theory]
    [InlineData("https://example.com/a.zip", true)]
    [InlineData(" http://example.com ", true)]
    [InlineData("ftp://example.com/a.zip", false)]
    [InlineData("example.com/a.zip", false)]
    [InlineData("/tmp/a.zip", false)]
    [InlineData("", false)]
    public void OnlyAbsoluteHttpAddressesAreDownloadable(string url, bool ok) => Assert.Equal(ok, UrlValidation.IsDownloadableUrl(url));

    /// <summary>
    /// Only a single trimmed http(s) address whose path ends in a file name with an extension
    /// counts. HTML pages, folders, query-string files, dot-files and overlong extensions are
    /// turned down. So are text around the link, more than one line, ftp and null. Percent-encoded
    /// names pass.
    /// </summary>
    [Theory]
    [InlineData("  https://example.com/files/setup.exe \n", true)]
    [InlineData("https://example.com/my%20file.AppImage", true)]
    [InlineData("https://example.com/index.html", false)]
    [InlineData("https://example.com/files/", false)]
    [InlineData("https://example.com/get?file=a.zip", false)]
    [InlineData("https://example.com/.hidden", false)]
    [InlineData("https://example.com/a.verylongext", false)]
    [InlineData("see https://example.com/a.zip", false)]
    [InlineData("https://example.com/a.zip\nhttps://example.com/b.zip", false)]
    [InlineData("ftp://example.com/a.zip", false)]
    [InlineData(null, false)]
    public void ClipboardOpensTheDialogOnlyForOneFileLink(string? text, bool opens) =>
        Assert.Equal(opens, ClipboardLinkDetector.IsDownloadLink(text));

    [Theory]
    [InlineData(null, true, "fa")]
    [InlineData("{not json", true, "fa")]
    [InlineData("null", true, "fa")]
    [InlineData("{\"language\":\"en\"}", true, "en")]
    [InlineData("{\"confirm_before_delete\":false}", false, "fa")]
    public void SettingsFileFallsBackToDefaults(string? content, bool confirm, string language)
    {
        // A fresh temp folder per case means a missing file is really missing when content is
        // null.
        var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "ui-settings.json");
        if (content is not null) File.WriteAllText(path, content);
        var loaded = new JsonUiSettingsStore(path).Load();
        Assert.Equal(confirm, loaded.ConfirmBeforeDelete);
        Assert.Equal(language, loaded.Language);
        // The column width is never in the written JSON, so it must come from the defaults in
        // every case, even when other keys load.
        Assert.Equal(320, loaded.ColNameWidth);
    }

    [Fact]
    public void SettingsRoundTripThroughTheFile()
    {
        // The "pdm" subfolder does not exist yet, so Save must create the folders on its way to
        // the file.
        var store = new JsonUiSettingsStore(Path.Combine(Directory.CreateTempSubdirectory().FullName, "pdm", "ui-settings.json"));
        var changed = new UiSettings() with
        {
            FirstRunCompleted = true, CaptureSaveDir = "/data/in", SchedulerDaysMask = 31, SchedulerWhenDone = "sleep",
            HiddenColumns = "eta,q", ShowTray = false, NotifyFailed = false, Language = "ar",
        };
        store.Save(changed);
        // UiSettings is compared by value through record equality, so every changed field must
        // survive the write and the read.
        Assert.Equal(changed, store.Load());
    }

    [Fact]
    public async Task BugReportHoldsThePartsAndSaysWhenTheDaemonIsUnavailable()
    {
        // A unique pipe name that nothing serves, with a 200 ms timeout, makes the daemon part
        // fail quickly.
        var service = new BugReportService(new DaemonClient("pdm-nowhere-" + Guid.NewGuid().ToString("N"), TimeSpan.FromMilliseconds(200)));
        // Without the daemon, the report holds only the UI health and settings parts.
        Assert.Equal(2, (await service.BuildEntriesAsync("ui", "set", includeDaemon: false)).Count);
        var entries = await service.BuildEntriesAsync("app: PDM UI", "max: 3", includeDaemon: true);

        Assert.Equal(new[] { "ui_health.txt", "settings.txt", "daemon_diagnostics.json" }, entries.Select(e => e.Name));
        Assert.StartsWith("unavailable: ", entries[2].Content);
        // The daemon's failure reason is kept to one line after the "unavailable: " prefix.
        Assert.DoesNotContain('\n', entries[2].Content);
        // The preview puts each part under a "== name ==" header, with a blank line between parts.
        Assert.StartsWith("== ui_health.txt ==\napp: PDM UI\n\n== settings.txt ==\nmax: 3", BugReportService.BuildPreview(entries));

        using var zip = new ZipArchive(new MemoryStream(BugReportService.ToZip(entries)));
        Assert.Equal(entries.Select(e => e.Content),
            entries.Select(e => new StreamReader(zip.GetEntry(e.Name)!.Open()).ReadToEnd()));
        // The name stamps the given time as year, month and day, then hour, minute and second,
        // with no separators inside each group.
        Assert.Equal("pdm-bug-report-20261218-101500.zip", BugReportService.FileName(new DateTimeOffset(2026, 12, 18, 10, 15, 0, TimeSpan.Zero)));
    }

    [Fact]
    public async Task QueueDoneRunsTheSystemCommandFoundOnPath()
    {
        // systemctl is looked up on PATH only here, so on other systems the test returns early and
        // passes.
        if (!OperatingSystem.IsLinux()) return;
        var dir = Directory.CreateTempSubdirectory().FullName;
        var marker = Path.Combine(dir, "ran");
        // The script appends its arguments as one line to the marker file. That line shows exactly
        // which command ran.
        File.WriteAllText(Path.Combine(dir, "systemctl"), $"#!/bin/sh\necho \"$@\" >> '{marker}'\n");
        File.SetUnixFileMode(Path.Combine(dir, "systemctl"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        var path = Environment.GetEnvironmentVariable("PATH");
        // Putting the temp folder first makes this script win over any real systemctl. Tests run
        // one at a time, so no other test sees the changed PATH before the finally puts it back.
        Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
        try
        {
            var action = new SystemQueueDoneAction();
            // "nothing" must run no command at all, so the marker can end up holding only the
            // suspend line.
            action.Run("nothing");
            action.Run("sleep");
            // The shell creates the file before echo writes into it, so the wait is for the whole line.
            for (var i = 0; i < 50 && !(File.Exists(marker) && File.ReadAllText(marker).EndsWith('\n')); i++) await Task.Delay(100);
            Assert.Equal("suspend\n", File.ReadAllText(marker));
        }
        finally { Environment.SetEnvironmentVariable("PATH", path); }
    }

    [Fact]
    public async Task BrowserRowsAndVerdictOnThisOs()
    {
        // The ping delegate always answers true, so the report must say the daemon is connected.
        var report = await new BrowserIntegrationChecker(() => Task.FromResult(true), Path.GetTempPath()).CheckAsync(new BrowserIntegrationSignals());
        Assert.Equal(new[] { "Chrome", "Edge", "Firefox" }, report.Browsers.Select(b => b.Browser));
        Assert.True(report.Signals.DaemonConnected);
        if (OperatingSystem.IsWindows())
        {
            // On Windows the real registry decides each row, so only the shape of the detail codes
            // is checked.
            Assert.All(report.Browsers, b => Assert.Matches("^(ok|host_missing|not_registered|manifest_problem:.+)$", b.Detail));
            return;
        }
        Assert.All(report.Browsers, b => Assert.Equal("windows_only", b.Detail));
        // Elsewhere the verdict is a missing registration, with no recommended fix and both flags
        // false.
        Assert.Equal(new BrowserIntegrationResult(BrowserIntegrationHealth.RegistrationMissing, RecommendedFix.None, false, false), report.Result);
        Assert.Equal(RegistrationInspection.RepairNeeded, BrowserIntegrationChecker.InspectRegistration());
        Assert.Equal(RepairOutcome.Unavailable, NativeHostRepairService.Repair("direct", Path.GetTempPath()).Outcome);
        // Started under English, so the outcome's message can be compared with the English string.
        var outcome = await InLang(UiLang.En, () => new NativeHostRegistrar().RegisterForUserAsync(BrowserIntegrationChecker.DefaultExtensionId));
        Assert.Equal(new RegistrationOutcome(false, UiStrings.For(UiLang.En).StBrowserRepairUnavailable), outcome);
    }
}
