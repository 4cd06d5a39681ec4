/*
 * Row records of the first-run wizard: a step in the step rail, with the brushes for its state,
 * and a verify result line with its mark.
 */
using Avalonia.Media;

namespace Pdm.UI.ViewModels;

public sealed record FirstRunStep(
    string Number, string Title, bool Done, bool Pending,
    IBrush RowBg, IBrush TitleFg, IBrush CircleFill, IBrush NumberFg, IBrush Ring);

public sealed record VerifyRow(string Label, string Mark, IBrush MarkBrush);
