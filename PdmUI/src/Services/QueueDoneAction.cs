/*
 * What happens once the scheduler's queue empties: "sleep" or "shutdown" run the OS's own command
 * (systemctl on Linux; rundll32/shutdown on Windows), found through PATH so a test can put a fake
 * command first. Any other action, or an OS without a known command, does nothing. A command that
 * cannot start is logged and swallowed: the downloads are done either way.
 */
using System.Diagnostics;

namespace Pdm.UI.Services;

/// <summary>Runs the queue-done follow-up ("sleep", "shutdown"; anything else is nothing).</summary>
public interface IQueueDoneAction
{
    void Run(string action);
}

/// <summary>The OS's suspend and power-off commands.</summary>
public sealed class SystemQueueDoneAction(IUiLogService? log = null) : IQueueDoneAction
{
    public void Run(string action)
    {
        if (Command(action) is not { } command) return;
        try
        {
            using var _ = Process.Start(new ProcessStartInfo(command.File, command.Args) { UseShellExecute = false });
        }
        catch (Exception ex)
        {
            log?.Log("queue_done_action_failed", $"{action} {ex.GetType().Name}");
        }
    }

    /// <summary>The command line for an action on this OS, or null when there is none.</summary>
    private static (string File, string Args)? Command(string action) => action switch
    {
        "sleep" when OperatingSystem.IsWindows() => ("rundll32.exe", "powrprof.dll,SetSuspendState 0,1,0"),
        "shutdown" when OperatingSystem.IsWindows() => ("shutdown", "/s /t 0"),
        "sleep" when OperatingSystem.IsLinux() => ("systemctl", "suspend"),
        "shutdown" when OperatingSystem.IsLinux() => ("systemctl", "poweroff"),
        _ => null,
    };
}
