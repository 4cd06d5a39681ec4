/*
 * Stand-in for the download service (pdmd), which is not part of this repository: the file side.
 * File names (from the URL or the server, never overwriting: "name (1).ext"), the allowed folders
 * ("default", "documents", "user:<n>"), and the file operations on a download: open, show in
 * folder, rename, move, remove (keep / trash / permanent) and the missing-file check. Refusals use
 * the exact messages the window maps to its own text (UiStrings.FileOpMessage).
 */
using System.ComponentModel;
using System.Diagnostics;
using Pdm.UI.Models;

namespace Pdm.Daemon;

public sealed partial class Engine
{
    private const string NotFound = "file not found", NotAFile = "target is not a file",
        NotAllowed = "file operation is not allowed", Failed = "file operation failed",
        InvalidName = "invalid filename", Exists = "a file with that name already exists";

    private static readonly char[] BadNameChars = "<>:\"/\\|?*".ToCharArray();
    private readonly Dictionary<int, string> _userFolders = new();
    private int _nextFolderId = 1;

    // ---- names ----

    /// <summary>A name that is safe on every OS, as the user or the server gave it.</summary>
    internal static bool ValidName(string? name) =>
        !string.IsNullOrWhiteSpace(name) && name.Length <= 255 && name is not ("." or "..")
        && name.IndexOfAny(BadNameChars) < 0 && !name.Any(char.IsControl) && !name.EndsWith('.') && !name.EndsWith(' ');

    /// <summary>Makes a given name safe (bad characters become '_'); null when nothing usable is left.</summary>
    private static string? SafeName(string? raw)
    {
        if (raw is null) return null;
        var name = new string(raw.Select(c => char.IsControl(c) || BadNameChars.Contains(c) ? '_' : c).ToArray()).Trim().TrimEnd('.');
        return ValidName(name) ? name : null;
    }

    private static string NameFromUrl(string url) =>
        (Uri.TryCreate(url, UriKind.Absolute, out var u) ? SafeName(Uri.UnescapeDataString(Path.GetFileName(u.AbsolutePath))) : null) ?? "download";

    /// <summary>The name in the folder, or "name (1).ext", "name (2).ext"... when a file or another
    /// download already has it.</summary>
    private string UniquePath(string dir, string name, Download self)
    {
        var stem = Path.GetFileNameWithoutExtension(name);
        var ext = Path.GetExtension(name);
        for (var i = 0; ; i++)
        {
            var path = Path.Combine(dir, i == 0 ? name : $"{stem} ({i}){ext}");
            if (!File.Exists(path) && !Directory.Exists(path) && !_downloads.Values.Any(d => d != self && d.SavePath == path))
                return path;
        }
    }

    /// <summary>Runs a file step; a failure becomes the matching refusal.</summary>
    private static void FileOp(Action step)
    {
        try { step(); }
        catch (FileNotFoundException) { throw new DaemonError(NotFound); }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException or NotSupportedException)
        {
            throw new DaemonError(Failed);
        }
    }

    /// <summary>The file of a finished download, or the refusal that says why there is none.</summary>
    private static string FinishedFile(Download d)
    {
        if (d.Status != "completed") throw new DaemonError(NotAllowed);
        return ExistingFile(d);
    }

    private static string ExistingFile(Download d)
    {
        if (Directory.Exists(d.SavePath)) throw new DaemonError(NotAFile);
        if (!File.Exists(d.SavePath)) throw new DaemonError(NotFound);
        return d.SavePath;
    }

    // ---- allowed folders ----

    private static string DocumentsDir => OperatingSystem.IsWindows()
        ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents");

    private List<(string Id, string Label, string Path)> Folders()
    {
        var list = new List<(string, string, string)>
        {
            ("default", $"{Path.GetFileName(SaveDir.TrimEnd(Path.DirectorySeparatorChar))} (default)", SaveDir),
            ("documents", "Documents", DocumentsDir),
        };
        list.AddRange(_userFolders.OrderBy(f => f.Key).Select(f => ($"user:{f.Key}", f.Value, f.Value)));
        return list;
    }

    public object ListFolders()
    {
        lock (_gate) return new { Folders = Folders().Select(f => new AllowedFolderDto(f.Id, f.Label)).ToList() };
    }

    /// <summary>Adds an existing folder as "user:n"; a folder already listed keeps its entry.</summary>
    public object AddFolder(string path)
    {
        if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path)) throw new DaemonError("folder not found");
        var full = Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
        lock (_gate)
        {
            var known = Folders().FirstOrDefault(f => string.Equals(Path.TrimEndingDirectorySeparator(f.Path), full, StringComparison.Ordinal));
            if (known.Id is null)
            {
                known = ($"user:{_nextFolderId}", full, full);
                _userFolders[_nextFolderId++] = full;
            }
            return new AllowedFolderDto(known.Id, known.Label);
        }
    }

    public object RemoveFolder(string folderId)
    {
        if (!folderId.StartsWith("user:", StringComparison.Ordinal)) throw new DaemonError("this folder cannot be removed");
        lock (_gate)
        {
            if (!int.TryParse(folderId.AsSpan(5), out var n) || !_userFolders.Remove(n)) throw new DaemonError("folder not found");
            return new { FolderId = folderId };
        }
    }

    // ---- operations on a download's file ----

    /// <summary>reveal_download_file / open_download_file through the OS's own opener.</summary>
    public object OpenFile(ulong id, bool reveal)
    {
        string path;
        lock (_gate)
        {
            var d = Get(id);
            path = reveal ? ExistingFile(d) : FinishedFile(d);
        }
        var start = new ProcessStartInfo { UseShellExecute = false };
        if (OperatingSystem.IsWindows())
        {
            if (reveal) { start.FileName = "explorer.exe"; start.Arguments = $"/select,\"{path}\""; }
            else { start.FileName = path; start.UseShellExecute = true; }
        }
        else if (OperatingSystem.IsMacOS())
        {
            start.FileName = "open";
            if (reveal) start.ArgumentList.Add("-R");
            start.ArgumentList.Add(path);
        }
        else
        {
            // xdg-open cannot select a file, so showing it opens its folder.
            start.FileName = "xdg-open";
            start.ArgumentList.Add(reveal ? Path.GetDirectoryName(path)! : path);
        }
        try { using var _ = Process.Start(start); }
        catch (Exception ex) when (ex is Win32Exception or InvalidOperationException) { throw new DaemonError(Failed); }
        return new { DownloadId = id, Path = path };
    }

    /// <summary>Removes a download that is not running; deleteFile with "trash" moves its file into
    /// the trash folder, with "permanent" deletes it, and "none" keeps it.</summary>
    public async Task<object> RemoveAsync(ulong id, bool deleteFile, string deleteMode)
    {
        if (deleteMode is not ("none" or "trash" or "permanent")) throw new DaemonError("unknown delete mode");
        Download d;
        lock (_gate)
        {
            d = Get(id);
            if (d.Status == "downloading") throw new DaemonError(NotAllowed);
            ClearRetry(d, announce: false);
        }
        await IdleAsync(d).ConfigureAwait(false);
        lock (_gate)
        {
            if (d.Status == "downloading") throw new DaemonError(NotAllowed);
            var outcome = "kept";
            if (deleteFile && deleteMode != "none" && File.Exists(d.SavePath))
            {
                if (deleteMode == "permanent")
                {
                    FileOp(() => File.Delete(d.SavePath));
                    outcome = "deleted";
                }
                else
                {
                    FileOp(() =>
                    {
                        Directory.CreateDirectory(TrashDir);
                        File.Move(d.SavePath, UniquePath(TrashDir, Path.GetFileName(d.SavePath), d));
                    });
                    outcome = "trashed";
                }
            }
            _downloads.Remove(id);
            Emit("download_removed", new { DownloadId = id });
            Pump();
            return new { DownloadId = id, File = outcome };
        }
    }

    public object Rename(ulong id, string newName)
    {
        Download d;
        string source, target;
        lock (_gate)
        {
            d = Get(id);
            source = FinishedFile(d);
            if (!ValidName(newName)) throw new DaemonError(InvalidName);
            target = Path.Combine(Path.GetDirectoryName(source)!, newName);
            if (target == source) return new { DownloadId = id, Filename = newName, SavePath = target };
            if (File.Exists(target) || Directory.Exists(target) || _downloads.Values.Any(o => o != d && o.SavePath == target))
                throw new DaemonError(Exists);
        }
        FileOp(() => File.Move(source, target));
        return Relocated(d, target);
    }

    /// <summary>Moves a finished file into one of the allowed folders, keeping its name.</summary>
    public object Move(ulong id, string folderId)
    {
        Download d;
        string source, target, folder;
        lock (_gate)
        {
            d = Get(id);
            source = FinishedFile(d);
            folder = Folders().FirstOrDefault(f => f.Id == folderId).Path ?? throw new DaemonError(NotAllowed);
            target = Path.Combine(Path.GetFullPath(folder), Path.GetFileName(source));
            if (target == Path.GetFullPath(source)) return new { DownloadId = id, Filename = d.Filename, SavePath = target };
            if (File.Exists(target) || Directory.Exists(target)) throw new DaemonError(Exists);
        }
        // Outside the lock: across file systems a move is a copy.
        FileOp(() =>
        {
            Directory.CreateDirectory(folder);
            File.Move(source, target);
        });
        return Relocated(d, target);
    }

    private object Relocated(Download d, string target)
    {
        lock (_gate)
        {
            d.SavePath = target;
            d.Filename = Path.GetFileName(target);
            d.UpdatedAt = Now();
            Emit("download_updated", new { DownloadId = d.Id, d.Filename, d.SavePath });
            return new { DownloadId = d.Id, d.Filename, d.SavePath };
        }
    }

    /// <summary>check_download_files: the finished downloads among the ids whose file is gone.</summary>
    public object CheckFiles(IEnumerable<ulong> ids)
    {
        lock (_gate)
        {
            var missing = ids.Where(id => _downloads.TryGetValue(id, out var d) && d.Status == "completed" && !File.Exists(d.SavePath)).ToList();
            return new { Missing = missing };
        }
    }
}
