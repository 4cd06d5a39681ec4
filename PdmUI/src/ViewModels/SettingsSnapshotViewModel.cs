/*
 * Mirrors the engine's settings as bindable properties for the desktop interface, with every
 * setter going through Set from ViewModelBase. The two Apply overloads copy either a full settings
 * DTO or only the speed cap, so setting changes flow in through the same setters the UI binds to.
 */
using System;
using Pdm.UI.Models;
using Pdm.UI.Services;

namespace Pdm.UI.ViewModels;

/// <summary>
/// Engine settings mirrored from the core.
/// </summary>
public sealed class SettingsSnapshotViewModel : ViewModelBase {
    private uint _maxConcurrentDownloads;
    private bool _queueSuspended;
    private ulong _speedLimitBytes;
    private string _defaultSaveDir = "";
    private bool _defaultAutoRetryEnabled = true;
    private long _defaultMaxRetries = 3;
    private uint _maxConnectionsPerDownload;
    private string _captureFileTypes = "";
    private string _captureSiteExclusions = "";
    private string _captureBrowsers = "";

    /// <summary>
    /// Stripping in the setter means paths from Apply and from the UI are both stored without the
    /// prefix.
    /// </summary>
    public string DefaultSaveDir { get => _defaultSaveDir; set { Set(ref _defaultSaveDir, StripExtendedPrefix(value)); } }

    /// <summary>
    /// Removes the Windows extended-length prefix (`\\?\C:\…`, `\\?\UNC\…`) so the
    /// folder box / off-folder label never shows the raw prefix.
    /// </summary>
    internal static string StripExtendedPrefix(string path) {
        // A null path becomes an empty string, and an empty path is returned unchanged.
        if (string.IsNullOrEmpty(path)) return path ?? "";
        // The UNC form must be tested before the shorter prefix, or \\?\UNC\server\share would
        // become UNC\server\share. Here path[8..] skips the eight-character prefix, giving
        // \\server\share.
        if (path.StartsWith(@"\\?\UNC\", StringComparison.Ordinal)) return @"\\" + path[8..];
        // For example, \\?\C:\Data becomes C:\Data.
        if (path.StartsWith(@"\\?\", StringComparison.Ordinal)) return path[4..];
        return path;
    }
    public uint MaxConcurrentDownloads { get => _maxConcurrentDownloads; set { Set(ref _maxConcurrentDownloads, value); } }
    public bool QueueSuspended { get => _queueSuspended; set { Set(ref _queueSuspended, value); } }
    public ulong SpeedLimitBytes { get => _speedLimitBytes; set {
        // SpeedLimitStr and HasSpeedLimit have no fields of their own, so they are raised here
        // whenever Set returns true.
        if (Set(ref _speedLimitBytes, value)) { Raise(nameof(SpeedLimitStr)); Raise(nameof(HasSpeedLimit)); }
    } }

    /// <summary>True when a speed cap is actually applied (≠ 0).</summary>
    public bool HasSpeedLimit => SpeedLimitBytes != 0;

    /// <summary>
    /// Zero means no cap and shows ∞; any other value is formatted by Formatting.Speed and then
    /// passed through UiCulture.Digits.
    /// </summary>
    public string SpeedLimitStr => SpeedLimitBytes == 0 ? "∞" : UiCulture.Digits(Formatting.Speed(SpeedLimitBytes));
    public bool DefaultAutoRetryEnabled { get => _defaultAutoRetryEnabled; set { Set(ref _defaultAutoRetryEnabled, value); } }
    public long DefaultMaxRetries { get => _defaultMaxRetries; set { Set(ref _defaultMaxRetries, value); } }
    public uint MaxConnectionsPerDownload { get => _maxConnectionsPerDownload; set { Set(ref _maxConnectionsPerDownload, value); } }
    public string CaptureFileTypes { get => _captureFileTypes; set { Set(ref _captureFileTypes, value); } }
    public string CaptureSiteExclusions { get => _captureSiteExclusions; set { Set(ref _captureSiteExclusions, value); } }
    public string CaptureBrowsers { get => _captureBrowsers; set { Set(ref _captureBrowsers, value); } }

    public void Apply(AppSettingsDto dto) {
        DefaultSaveDir = dto.DefaultSaveDir;
        MaxConcurrentDownloads = dto.MaxConcurrentDownloads;
        QueueSuspended = dto.QueueSuspended;
        SpeedLimitBytes = dto.SpeedLimitBytes;
        DefaultAutoRetryEnabled = dto.DefaultAutoRetryEnabled;
        DefaultMaxRetries = dto.DefaultMaxRetries;
        MaxConnectionsPerDownload = dto.MaxConnectionsPerDownload;
        CaptureFileTypes = dto.CaptureFileTypes;
        CaptureSiteExclusions = dto.CaptureSiteExclusions;
        CaptureBrowsers = dto.CaptureBrowsers;
    }

    /// <summary>
    /// Only the cap changes, and the setter refreshes both derived properties.
    /// </summary>
    public void Apply(SpeedLimitDto dto) { SpeedLimitBytes = dto.BytesPerSecond; }
}
