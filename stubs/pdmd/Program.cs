/*
 * Stand-in for the download service (pdmd), which is not part of this repository. It lets the
 * window be run and tried for real on this machine: real HTTP downloads, the queue, pause and
 * resume, file operations, scheduler tasks and captures, all in memory.
 *
 *   pdmd                                  serve on the pipe named by PDM_PIPE (default "pdmd"),
 *                                         saving into PDM_DOWNLOAD_DIR (default ~/Downloads)
 *   pdmd capture <url> [--filename F]     hand a link to the running service the way the browser
 *                                         extension's native host does; prints the capture id
 *                                         (exit 0), exit 1 when no service answers, 2 when it
 *                                         refuses
 */
using System.Runtime.InteropServices;
using Pdm.Daemon;
using Pdm.UI.Services;

if (args is ["capture", var captureUrl, .. var rest]) return await CaptureAsync(captureUrl, rest);
if (args.Length > 0)
{
    Console.Error.WriteLine("usage: pdmd | pdmd capture <url> [--filename F]");
    return 2;
}

var pipeName = DaemonClient.DefaultPipeName;
// A second service on the same pipe would take the socket away from the first.
if (await new DaemonClient(pipeName, TimeSpan.FromMilliseconds(500)).PingAsync())
{
    Console.Error.WriteLine($"pdmd: a download service already answers on pipe '{pipeName}'");
    return 1;
}

var saveDir = Environment.GetEnvironmentVariable("PDM_DOWNLOAD_DIR") is { Length: > 0 } dir
    ? Path.GetFullPath(dir)
    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
Directory.CreateDirectory(saveDir);

using var stop = new CancellationTokenSource();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Cancel(); };
using var onTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, ctx => { ctx.Cancel = true; stop.Cancel(); });

var engine = new Engine(saveDir);
var scheduler = new Scheduler(engine);
Console.WriteLine($"pdmd (stand-in) pid {Environment.ProcessId}: pipe '{pipeName}', saving to {saveDir}");
var schedule = scheduler.RunAsync(stop.Token);
await new Server(engine, scheduler, pipeName).RunAsync(stop.Token);
await schedule;
return 0;

/// <summary>The capture verb: one create_capture request to the running service.</summary>
static async Task<int> CaptureAsync(string url, string[] options)
{
    var at = Array.IndexOf(options, "--filename");
    var suggestedFilename = at >= 0 && at + 1 < options.Length ? options[at + 1] : null;
    try
    {
        var data = await new DaemonClient().SendAsync("create_capture", new { url, suggestedFilename });
        Console.WriteLine(data.GetProperty("capture_id").GetUInt64());
        return 0;
    }
    catch (DaemonUnavailableException ex)
    {
        Console.Error.WriteLine($"pdmd: no download service answers: {ex.Message}");
        return 1;
    }
    catch (DaemonErrorException ex)
    {
        Console.Error.WriteLine($"pdmd: {ex.Message}");
        return 2;
    }
}
