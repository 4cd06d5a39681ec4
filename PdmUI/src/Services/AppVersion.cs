/*
 * Holds the one release version string and its display form with a leading "v".
 */
namespace Pdm.UI.Services;

/// <summary>
/// The release version, single-sourced.
/// </summary>
public static class AppVersion
{
    public const string Canonical = "0.9.9";

    public static string Display => "v" + Canonical;
}
