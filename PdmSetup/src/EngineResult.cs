namespace Pdm.Setup;

/* How an engine run ended. Ok is the view model's name for Success: one value, two names. */
public enum EngineResult
{
    /// <summary>The engine exited 0.</summary>
    Success,
    /// <summary>Same value as <see cref="Success"/>.</summary>
    Ok = Success,
    /// <summary>The engine ran and failed, or could not be started.</summary>
    Failed,
    /// <summary>No engine is embedded in this assembly.</summary>
    EngineMissing,
}
