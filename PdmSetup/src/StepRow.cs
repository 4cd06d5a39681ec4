using Avalonia.Media;

namespace Pdm.Setup;

/* One row of the step list beside the wizard, styled for the current step. */
public sealed record StepRow(string Num, string Title, bool Done, bool Pending,
    IBrush TitleBg, IBrush TitleFg, IBrush CircleBg, IBrush CircleFg, IBrush CircleBorder);
