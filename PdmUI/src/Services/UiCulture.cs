/*
 * The UI language and the digit and date conventions that follow it. UiCulture.Current is the one
 * process-wide language (set by the main view model and the start code); Digits turns ASCII digits
 * into the current language's digits, Code and FromCode map the language to and from its two-letter
 * code. PersianDigits.Localize converts on request, for views that carry their own language.
 * LocalizedDate formats a Unix time in local time: the Persian calendar for fa, the Gregorian
 * calendar for en and ar, with the language's digits.
 */
using System.Globalization;
using System.Text;

namespace Pdm.UI.Services;

/// <summary>The languages the UI ships text for.</summary>
public enum UiLang { Fa, En, Ar }

/// <summary>The current UI language and its digit conversion.</summary>
public static class UiCulture
{
    /// <summary>The language every formatter reads; Persian until the settings say otherwise.</summary>
    public static UiLang Current { get; set; } = UiLang.Fa;

    /// <summary>ASCII digits in <paramref name="s"/> as the current language's digits.</summary>
    public static string Digits(string s) => Digits(s, Current);

    /// <summary>ASCII digits as <paramref name="lang"/>'s digits: Persian (U+06F0…) for fa,
    /// Arabic-Indic (U+0660…) for ar, unchanged for en.</summary>
    public static string Digits(string s, UiLang lang) => lang switch
    {
        UiLang.Fa => MapDigits(s, '\u06F0'),
        UiLang.Ar => MapDigits(s, '\u0660'),
        _ => s,
    };

    /// <summary>The two-letter code stored in the settings and passed as --lang.</summary>
    public static string Code(UiLang lang) => lang switch
    {
        UiLang.En => "en",
        UiLang.Ar => "ar",
        _ => "fa",
    };

    /// <summary>The language for a code; anything unknown (or null) is Persian, the default.</summary>
    public static UiLang FromCode(string? code) => code?.Trim().ToLowerInvariant() switch
    {
        "en" => UiLang.En,
        "ar" => UiLang.Ar,
        _ => UiLang.Fa,
    };

    /// <summary>Replaces '0'..'9' with the ten digits starting at <paramref name="zero"/>.</summary>
    internal static string MapDigits(string s, char zero)
    {
        var sb = new StringBuilder(s.Length);
        foreach (var c in s) sb.Append(c is >= '0' and <= '9' ? (char)(zero + (c - '0')) : c);
        return sb.ToString();
    }
}

/// <summary>Persian digits for views that decide the language themselves (the first-run wizard).</summary>
public static class PersianDigits
{
    /// <summary>ASCII digits as Persian digits when <paramref name="persian"/> is true, else unchanged.</summary>
    public static string Localize(string s, bool persian) => persian ? UiCulture.MapDigits(s, '\u06F0') : s;
}

/// <summary>Local date and time in the current UI language.</summary>
public static class LocalizedDate
{
    private static readonly PersianCalendar Persian = new();

    /// <summary>
    /// fa: Persian calendar "yyyy/MM/dd HH:mm" with Persian digits; ar: Gregorian "yyyy/MM/dd HH:mm"
    /// with Arabic-Indic digits; en: "yyyy-MM-dd HH:mm".
    /// </summary>
    public static string Format(long unixMs)
    {
        var t = DateTimeOffset.FromUnixTimeMilliseconds(unixMs).ToLocalTime().DateTime;
        var lang = UiCulture.Current;
        var text = lang switch
        {
            UiLang.Fa => string.Create(CultureInfo.InvariantCulture,
                $"{Persian.GetYear(t):0000}/{Persian.GetMonth(t):00}/{Persian.GetDayOfMonth(t):00} {t:HH:mm}"),
            UiLang.Ar => t.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture),
            _ => t.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
        };
        return UiCulture.Digits(text, lang);
    }
}
