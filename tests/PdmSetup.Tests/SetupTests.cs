using Pdm.Setup;

namespace PdmSetup.Tests;

/* The installer's jobs run through the real EngineRunner and the embedded stand-in engine, which
   copies the folder named by PDM_SETUP_PAYLOAD. One class, so the tests that set that variable
   never run at the same time. The stand-in engine is a sh script, so these run outside Windows. */
[System.Runtime.Versioning.UnsupportedOSPlatform("windows")]
public sealed class SetupTests
{
    private static string NewDir() => Directory.CreateTempSubdirectory("pdm-setup-test-").FullName;

    /// <summary>A payload whose ui/pdm-ui writes its arguments to ran.txt beside it.</summary>
    private static string UsePayload()
    {
        var root = NewDir();
        var ui = Directory.CreateDirectory(Path.Combine(root, "ui")).FullName;
        var exe = Path.Combine(ui, "pdm-ui");
        File.WriteAllText(exe, "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/ran.txt\"\n");
        File.SetUnixFileMode(exe, File.GetUnixFileMode(exe) | UnixFileMode.UserExecute);
        File.WriteAllText(Path.Combine(root, "readme.txt"), "payload");
        Environment.SetEnvironmentVariable("PDM_SETUP_PAYLOAD", root);
        return root;
    }

    private static string ReadWhenThere(string path)
    {
        // The shell creates the file before echo writes into it, so the wait is for the whole line.
        for (int i = 0; i < 100 && !(File.Exists(path) && File.ReadAllText(path).EndsWith('\n')); i++) Thread.Sleep(100);
        return File.ReadAllText(path).Trim();
    }

    /// <summary>Walks the wizard to the install, with the extension page switched off, and waits for it to end.</summary>
    private static async Task<SetupViewModel> InstallThroughWizard(string dir)
    {
        var gate = new object();
        var vm = new SetupViewModel(dispatch: a => { lock (gate) a(); }, settle: _ => Task.CompletedTask)
        {
            InstallPath = dir,
        };
        vm.NextCommand.Execute(null);
        Assert.True(vm.IsLicense);
        Assert.False(vm.NextCommand.CanExecute(null));
        vm.NextCommand.Execute(null);
        Assert.True(vm.IsLicense);
        vm.ToggleAgreeCommand.Execute(null);
        vm.NextCommand.Execute(null);
        Assert.True(vm.IsOptions);
        vm.ToggleExtensionCommand.Execute(null);
        vm.NextCommand.Execute(null);
        Assert.True(vm.IsInstalling);
        await vm.WaitForInstallAsync();
        return vm;
    }

    [Fact]
    public async Task Wizard_installs_the_payload_and_finish_starts_the_app()
    {
        UsePayload();
        var dir = Path.Combine(NewDir(), "new folder");
        var vm = await InstallThroughWizard(dir);
        Assert.True(vm.IsFinish);
        Assert.Equal("payload", File.ReadAllText(Path.Combine(dir, "readme.txt")));
        Assert.Equal("desktopicon,startupicon,!extensionpage", File.ReadAllText(Path.Combine(dir, "setup-tasks.txt")).Trim());

        bool closed = false;
        vm.CloseRequested += () => closed = true;
        vm.NextCommand.Execute(null);
        Assert.True(closed);
        Assert.Equal("--first-run --lang en", ReadWhenThere(Path.Combine(dir, "ui", "ran.txt")));
    }

    [Fact]
    public async Task Failed_install_returns_to_options_with_the_failure_text()
    {
        Environment.SetEnvironmentVariable("PDM_SETUP_PAYLOAD", Path.Combine(NewDir(), "missing"));
        var vm = await InstallThroughWizard(Path.Combine(NewDir(), "dest"));
        Assert.True(vm.IsOptions);
        Assert.True(vm.InstallFailed);
        Assert.Equal(vm.T.InstallFailed, vm.CurrentFile);
    }

    [Fact]
    public void Command_line_modes_install_with_their_switches_and_exit_codes()
    {
        UsePayload();
        string a = NewDir(), b = NewDir(), c = NewDir();
        Assert.Equal(0, Program.Main(["/VERYSILENT", "--dir", a, "--no-launch"]));
        Assert.Equal("!desktopicon,!startupicon,!extensionpage", File.ReadAllText(Path.Combine(a, "setup-tasks.txt")).Trim());
        Assert.False(File.Exists(Path.Combine(a, "ui", "ran.txt")));

        Assert.Equal(0, Program.Main(["--run-engine", "--dir", b, "--no-desktop"]));
        Assert.Equal("!desktopicon,startupicon,!extensionpage", File.ReadAllText(Path.Combine(b, "setup-tasks.txt")).Trim());

        Assert.Equal(0, Program.Main(["/VERYSILENT", "--dir", c]));
        Assert.Equal("", ReadWhenThere(Path.Combine(c, "ui", "ran.txt")));

        Environment.SetEnvironmentVariable("PDM_SETUP_PAYLOAD", Path.Combine(a, "missing"));
        Assert.Equal(1, Program.Main(["--run-engine", "--dir", NewDir()]));
    }
}
