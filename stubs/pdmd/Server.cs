/*
 * Stand-in for the download service (pdmd), which is not part of this repository: the pipe side.
 * It listens on the named pipe DaemonClient uses (a Unix socket on Linux and macOS) and serves any
 * number of connections at once; each one carries one request line {"cmd": ..., "args": {...}} and
 * gets one answer line {"ok": true, "data": ...} or {"ok": false, "error": "..."}, and then the
 * connection closes. Dispatch maps each command name and its snake_case arguments onto the engine
 * and the scheduler.
 */
using System.IO.Pipes;
using System.Text;
using System.Text.Json;
using Pdm.UI.Models;

namespace Pdm.Daemon;

/// <summary>The arguments of one request, read by their snake_case names.</summary>
internal readonly struct Args(JsonElement root)
{
    private JsonElement? Find(string key) =>
        root.ValueKind == JsonValueKind.Object && root.TryGetProperty(key, out var v) && v.ValueKind != JsonValueKind.Null ? v : null;

    private static DaemonError Bad(string key) => new($"missing or invalid argument: {key}");

    public ulong U64(string key) => Find(key) is { ValueKind: JsonValueKind.Number } v && v.TryGetUInt64(out var n) ? n : throw Bad(key);

    public long Long(string key) => OptLong(key) ?? throw Bad(key);

    public long? OptLong(string key) => Find(key) switch
    {
        null => null,
        { ValueKind: JsonValueKind.Number } v when v.TryGetInt64(out var n) => n,
        _ => throw Bad(key),
    };

    public string Str(string key) => OptStr(key) ?? throw Bad(key);

    public string? OptStr(string key) => Find(key) switch
    {
        null => null,
        { ValueKind: JsonValueKind.String } v => v.GetString(),
        _ => throw Bad(key),
    };

    public bool Bool(string key, bool fallback) => Find(key) switch
    {
        null => fallback,
        { ValueKind: JsonValueKind.True } => true,
        { ValueKind: JsonValueKind.False } => false,
        _ => throw Bad(key),
    };

    public ulong[] Ids(string key) => Find(key) is { ValueKind: JsonValueKind.Array } v
        ? v.EnumerateArray().Select(e => e.TryGetUInt64(out var n) ? n : throw Bad(key)).ToArray()
        : throw Bad(key);
}

public sealed class Server(Engine engine, Scheduler scheduler, string pipeName)
{
    private static readonly UTF8Encoding Utf8 = new(false);
    private readonly DateTimeOffset _startedAt = DateTimeOffset.UtcNow;

    public async Task RunAsync(CancellationToken ct)
    {
        // The next instance exists before the accepted one is served, so the pipe (on Unix, the
        // socket file) never disappears between two clients.
        var next = Listen();
        try
        {
            while (true)
            {
                var pipe = next;
                await pipe.WaitForConnectionAsync(ct).ConfigureAwait(false);
                next = Listen();
                _ = Task.Run(() => ServeAsync(pipe, ct), CancellationToken.None);
            }
        }
        catch (OperationCanceledException) { }
        finally
        {
            await next.DisposeAsync().ConfigureAwait(false);
        }
    }

    private NamedPipeServerStream Listen() => new(pipeName, PipeDirection.InOut,
        NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

    private async Task ServeAsync(NamedPipeServerStream pipe, CancellationToken ct)
    {
        await using (pipe.ConfigureAwait(false))
        {
            try
            {
                using var reader = new StreamReader(pipe, Utf8, false, 4096, leaveOpen: true);
                var line = await reader.ReadLineAsync(ct).ConfigureAwait(false);
                if (line is null) return;
                var answer = await AnswerAsync(line, ct).ConfigureAwait(false);
                await pipe.WriteAsync(Utf8.GetBytes(answer + "\n"), ct).ConfigureAwait(false);
                await pipe.FlushAsync(ct).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is IOException or OperationCanceledException or ObjectDisposedException)
            {
                // The client went away, or the service is stopping.
            }
        }
    }

    private async Task<string> AnswerAsync(string line, CancellationToken ct)
    {
        var cmd = "";
        try
        {
            using var request = JsonDocument.Parse(line);
            var root = request.RootElement;
            cmd = root.ValueKind == JsonValueKind.Object && root.TryGetProperty("cmd", out var c) && c.ValueKind == JsonValueKind.String
                ? c.GetString()! : throw new DaemonError("missing cmd");
            var args = new Args(root.TryGetProperty("args", out var a) ? a : default);
            var data = await DispatchAsync(cmd, args, ct).ConfigureAwait(false);
            if (cmd is not ("poll_events" or "ping" or "get_snapshot")) Console.WriteLine($"{DateTime.Now:HH:mm:ss} {cmd}: ok");
            return JsonSerializer.Serialize(new { Ok = true, Data = data }, Json.Options);
        }
        catch (Exception ex)
        {
            var error = ex switch { DaemonError => ex.Message, JsonException => "invalid request", _ => $"internal error: {ex.Message}" };
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {cmd}: {error}");
            return JsonSerializer.Serialize(new { Ok = false, Error = error }, Json.Options);
        }
    }

    private async Task<object> DispatchAsync(string cmd, Args a, CancellationToken ct) => cmd switch
    {
        "ping" => new { Pong = true, Pid = Environment.ProcessId },
        "get_snapshot" => engine.Snapshot(),
        "get_diagnostics" => Diagnostics(),
        "poll_events" => await engine.PollAsync(a.OptLong("after") ?? 0, a.OptLong("wait_ms") ?? 0, ct).ConfigureAwait(false),

        "add_url" => engine.CreateCapture(a.Str("url"), null, active: false),
        "create_capture" => engine.CreateCapture(a.Str("url"), a.OptStr("suggested_filename")),
        "confirm_download" => engine.Confirm(a.U64("capture_id"), a.OptStr("save_dir"), a.OptStr("media_format_label"), a.OptStr("media_title")),
        "cancel_capture" => engine.CancelCapture(a.U64("capture_id")),
        "probe_url" => await engine.ProbeAsync(a.Str("url"), ct).ConfigureAwait(false),
        // Media formats come from outside tools this stand-in does not have.
        "probe_media_formats" => new MediaProbeDto(),

        "start_download_now" or "resume_download_now" or "retry_download_now" => engine.StartNow(a.U64("download_id")),
        "start_download" => engine.Enqueue(a.U64("download_id")),
        "pause_download" => engine.Pause(a.U64("download_id")),
        "cancel_download" => await engine.CancelAsync(a.U64("download_id")).ConfigureAwait(false),
        "reveal_download_file" => engine.OpenFile(a.U64("download_id"), reveal: true),
        "open_download_file" => engine.OpenFile(a.U64("download_id"), reveal: false),
        "remove_download" => await engine.RemoveAsync(a.U64("download_id"), a.Bool("delete_file", false), a.OptStr("delete_mode") ?? "none").ConfigureAwait(false),
        "rename_download_file" => engine.Rename(a.U64("download_id"), a.Str("new_name")),
        "move_download_file" => engine.Move(a.U64("download_id"), a.Str("folder_id")),
        "set_download_speed_limit" => engine.SetDownloadLimit(a.U64("download_id"), a.U64("bytes_per_second")),
        "set_download_priority" => engine.SetPriority(a.U64("download_id"), a.Long("priority")),
        "get_download_retry_policy" => engine.RetryPolicy(a.U64("download_id")),
        "set_download_retry_policy" => engine.SetRetryPolicy(a.U64("download_id"), a.Bool("auto_retry_enabled", true), a.OptLong("max_retries")),
        "list_segments" => engine.Segments(a.U64("download_id")),
        "check_download_files" => engine.CheckFiles(a.Ids("download_ids")),

        "resume_queue" => engine.SetSuspended(false),
        "suspend_queue" => engine.SetSuspended(true),
        "set_max_concurrent" => engine.SetMaxConcurrent(a.Long("max_concurrent")),
        "set_speed_limit" => engine.SetGlobalLimit(a.U64("bytes_per_second")),

        "list_allowed_folders" => engine.ListFolders(),
        "add_allowed_folder" => engine.AddFolder(a.Str("path")),
        "remove_allowed_folder" => engine.RemoveFolder(a.Str("folder_id")),

        "list_scheduler_tasks" => scheduler.List(),
        "create_scheduler_task" => scheduler.Create(a.OptStr("name") ?? "", a.Str("action"), a.Long("run_at"),
            a.Bool("repeat_daily", false), (int)(a.OptLong("days_mask") ?? 0), (int?)a.OptLong("utc_offset_minutes")),
        "delete_scheduler_task" => scheduler.Delete(a.U64("task_id")),
        "enable_scheduler_task" => scheduler.Enable(a.U64("task_id"), a.Bool("enabled", true)),
        _ => throw new DaemonError("unknown command"),
    };

    /// <summary>get_diagnostics: what a bug report needs about the service, without the download list.</summary>
    private object Diagnostics() => new
    {
        Service = "pdmd (stand-in)",
        Version = typeof(Server).Assembly.GetName().Version?.ToString(),
        Pid = Environment.ProcessId,
        Pipe = pipeName,
        StartedAt = _startedAt.ToUnixTimeMilliseconds(),
        UptimeSeconds = (long)(DateTimeOffset.UtcNow - _startedAt).TotalSeconds,
        Os = System.Runtime.InteropServices.RuntimeInformation.OSDescription,
        Runtime = Environment.Version.ToString(),
        Health = engine.Health(),
        Settings = engine.Settings(),
        SchedulerTasks = scheduler.Count,
        TrashDir = engine.TrashDir,
    };
}
