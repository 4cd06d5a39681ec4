/*
 * The small pieces of OS shell integration: ForegroundGrant lets a window that another process
 * opens (the file or folder the user asked for) come to the front on Windows; FileIcons supplies
 * the shell's icon per file extension for the list rows, cached per extension; WindowsShellIcon
 * turns the shell's icon for a path (or just an extension) into an Avalonia bitmap. Everything here
 * answers "nothing" (no grant, a null icon) on other OSes, where the list shows its text badge.
 */
using System.Runtime.InteropServices;
using Avalonia;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;

namespace Pdm.UI.Services;

/// <summary>Foreground permission for the next window another process opens.</summary>
public static class ForegroundGrant
{
    private const int AsfwAny = -1;

    [DllImport("user32.dll")]
    private static extern bool AllowSetForegroundWindow(int processId);

    /// <summary>
    /// Windows refuses focus to a window opened by a background process; the UI holds the
    /// foreground, so it passes the right on. Other OSes have no such rule: nothing to grant.
    /// </summary>
    public static void AllowNextWindowToComeForward()
    {
        if (OperatingSystem.IsWindows()) AllowSetForegroundWindow(AsfwAny);
    }
}

/// <summary>Per-extension file icons for the download list.</summary>
public sealed class FileIcons
{
    /// <summary>The shared cache the list rows read.</summary>
    public static FileIcons Current { get; } = new();

    private readonly Dictionary<string, IImage?> _cache = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The shell's icon for the file's extension, or null (no icon, or not Windows).</summary>
    public IImage? GetIcon(string filename)
    {
        if (!OperatingSystem.IsWindows()) return null;
        var ext = Path.GetExtension(filename);
        // Cached per extension, a null result too: every row of a type shares one lookup.
        lock (_cache)
        {
            if (!_cache.TryGetValue(ext, out var icon))
                _cache[ext] = icon = WindowsShellIcon.Extract("file" + ext, byExtension: true);
            return icon;
        }
    }
}

/// <summary>The Windows shell's 32×32 icon as an Avalonia bitmap.</summary>
public static class WindowsShellIcon
{
    private const uint ShgfiIcon = 0x100, ShgfiUseFileAttributes = 0x10, FileAttributeNormal = 0x80, DiNormal = 3;
    private const int Size = 32;

    /// <summary>The icon of the file at <paramref name="path"/> (e.g. a browser's exe); null on failure.</summary>
    public static IImage? ExtractFromFile(string path) => Extract(path, byExtension: false);

    /// <summary>
    /// Asks the shell for the icon (by extension only when <paramref name="byExtension"/>, so the
    /// file need not exist), draws it into a 32-bit top-down DIB and copies the pixels into a bitmap.
    /// </summary>
    internal static IImage? Extract(string path, bool byExtension)
    {
        if (!OperatingSystem.IsWindows()) return null;
        var info = new ShFileInfo();
        IntPtr dc = IntPtr.Zero, dib = IntPtr.Zero;
        try
        {
            SHGetFileInfo(path, byExtension ? FileAttributeNormal : 0, ref info, (uint)Marshal.SizeOf<ShFileInfo>(),
                ShgfiIcon | (byExtension ? ShgfiUseFileAttributes : 0));
            if (info.hIcon == IntPtr.Zero) return null;
            var header = new BitmapInfoHeader { biSize = 40, biWidth = Size, biHeight = -Size, biPlanes = 1, biBitCount = 32 };
            dc = CreateCompatibleDC(IntPtr.Zero);
            dib = CreateDIBSection(dc, ref header, 0, out var bits, IntPtr.Zero, 0);
            if (dib == IntPtr.Zero) return null;
            var old = SelectObject(dc, dib);
            DrawIconEx(dc, 0, 0, info.hIcon, Size, Size, 0, IntPtr.Zero, DiNormal);
            SelectObject(dc, old);
            return new Bitmap(PixelFormat.Bgra8888, AlphaFormat.Premul, bits, new PixelSize(Size, Size), new Vector(96, 96), Size * 4);
        }
        catch
        {
            return null; // An icon is cosmetic; the row keeps its text badge.
        }
        finally
        {
            if (dib != IntPtr.Zero) DeleteObject(dib);
            if (dc != IntPtr.Zero) DeleteDC(dc);
            if (info.hIcon != IntPtr.Zero) DestroyIcon(info.hIcon);
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct ShFileInfo
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)] public string szTypeName;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct BitmapInfoHeader
    {
        public int biSize, biWidth, biHeight;
        public short biPlanes, biBitCount;
        public int biCompression, biSizeImage, biXPelsPerMeter, biYPelsPerMeter, biClrUsed, biClrImportant;
    }

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr SHGetFileInfo(string path, uint attributes, ref ShFileInfo info, uint size, uint flags);
    [DllImport("user32.dll")] private static extern bool DestroyIcon(IntPtr icon);
    [DllImport("user32.dll")]
    private static extern bool DrawIconEx(IntPtr dc, int x, int y, IntPtr icon, int cx, int cy, uint step, IntPtr brush, uint flags);
    [DllImport("gdi32.dll")] private static extern IntPtr CreateCompatibleDC(IntPtr dc);
    [DllImport("gdi32.dll")]
    private static extern IntPtr CreateDIBSection(IntPtr dc, ref BitmapInfoHeader header, uint usage, out IntPtr bits, IntPtr section, uint offset);
    [DllImport("gdi32.dll")] private static extern IntPtr SelectObject(IntPtr dc, IntPtr obj);
    [DllImport("gdi32.dll")] private static extern bool DeleteObject(IntPtr obj);
    [DllImport("gdi32.dll")] private static extern bool DeleteDC(IntPtr dc);
}
