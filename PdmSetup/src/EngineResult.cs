namespace Pdm.Setup;

/* How an engine run ended. */
public enum EngineResult
{
    /// <summary>The engine exited 0.</summary>
    Success,
    /// <summary>The engine ran and failed, or could not be started.</summary>
    Failed,
    /// <summary>No engine is embedded in this assembly.</summary>
    EngineMissing,
}
