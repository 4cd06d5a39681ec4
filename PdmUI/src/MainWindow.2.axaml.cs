/*
 * Builds parts of the main window in code. The constructor wires geometry persistence, manual
 * startup placement and search filtering into the view model. BuildDownloadRow constructs one
 * downloads-list row whose bindings read a DownloadRow data context, and reach the window's view
 * model for commands and text through a "$parent[Window].DataContext." prefix. Double-tapping a
 * row goes to RowDoubleTapped, which selects the row and toggles it. ShowMessage opens a modal
 * text dialog with buttons from Btn, and ApplyTheme re-applies the palette and this window's title
 * bar; Btn reads the palette active when it is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text.Json;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform.Storage;
using Pdm.UI.Models;
using Pdm.UI.ViewModels;

namespace Pdm.UI;

public partial class MainWindow : Window, IWindowController, IFolderPicker, IFileSaver
{
    public MainWindow()
    {
        // Must run first: it loads the markup that creates named controls such as SearchBox, which
        // the handler below subscribes to.
        InitializeComponent();

        // Remember geometry between runs; restored later, before the first real frame.
        _geometry.Attach(this, AppSettings.WindowGeometry(_vm.Settings));

        // A position computed before setting is looked up against the *current* screen by
        // Window.set_Position — which still snaps to the primary monitor when WindowStartupLocation
        // is CenterOwner. Use Manual from the start and pick the screen ourselves.
        WindowStartupLocation = WindowStartupLocation.Manual;

        // Each edit copies the text into the view model, with null turned into an empty string,
        // and then signals IconCache that the visible set may have changed.
        SearchBox.TextChanged += (_, _) =>
        {
            _vm.SearchText = SearchBox.Text ?? string.Empty;
            IconCache.SignalViewChanged();
        };
    }

    // Row double-tap toggles pause/resume — only for active rows; for failed/completed
    // the Details button stays intact so a stray second click can't wipe their record.
    private void RowDoubleTapped(object? sender, TappedEventArgs e)
    {
        // Leaves the event unhandled unless the tap came from a Visual whose DataContext is a
        // cancellable DownloadRow, so non-active rows ignore double-taps.
        if (e.Source is not Visual v ||
            v.DataContext is not DownloadRow r ||
            !r.IsCancellable)
            return;
        // The row is made the selection first because ToggleSelected takes no argument; marking
        // the event handled keeps it from bubbling further.
        _vm.SelectedDownload = r;
        _vm.ToggleSelected();
        e.Handled = true;
    }

    // Row of the downloads list: a selectable button carrying the row's context menu, the file
    // icon (or extension badge) with name and progress, then size, status, speed, queue, ETA and date.
    private Button BuildDownloadRow()
    {
        // Prefix that climbs from the row's own context to the ancestor Window's DataContext. For
        // example, window + "T." + "CmPause" yields "$parent[Window].DataContext.T.CmPause".
        const string window = "$parent[Window].DataContext.";
        (string Class, string Path)[] states =
        {
            ("st-downloading", "IsDownloading"), ("st-completed", "IsCompleted"), ("st-paused", "IsPaused"),
            ("st-queued", "IsQueuedStatus"), ("st-failed", "IsFailed"), ("st-cancelled", "IsCancelled"),
        };

        // Header and command bind through the window, and the gate binds only when both gate and
        // gatePath are given. The empty Binding passes the item's own DataContext as the command
        // parameter, the same context the gate path reads.
        MenuItem Cm(string header, string command, AvaloniaProperty? gate = null, string? gatePath = null)
        {
            var item = new MenuItem();
            item.Bind(MenuItem.HeaderProperty, new Binding(window + "T." + header));
            if (gate is not null && gatePath is not null)
                item.Bind(gate, new Binding(gatePath));
            item.Bind(MenuItem.CommandProperty, new Binding(window + command));
            item.Bind(MenuItem.CommandParameterProperty, new Binding());
            return item;
        }

        // Each class is switched on while its bound path is true and off otherwise.
        static void BindStates(StyledElement element, IEnumerable<(string Class, string Path)> map)
        {
            foreach (var (cls, path) in map)
                element.BindClass(cls, new Binding(path), null);
        }

        // A dynamic resource, so the value follows later changes to that resource key, unlike a
        // brush read once.
        static void BindResource(AvaloniaObject target, AvaloniaProperty property, string key) =>
            target.Bind(property, new DynamicResourceExtension(key));

        static TextBlock Label(string path, double fontSize, params string[] classes)
        {
            var text = new TextBlock { FontSize = fontSize };
            text.Classes.AddRange(classes);
            text.Bind(TextBlock.TextProperty, new Binding(path));
            return text;
        }

        var row = new Button();
        row.Classes.Add("row");
        // Selection styling and visibility come from the row itself; a row with IsVisible false
        // takes no layout space instead of being removed from the list.
        row.BindClass("selected", new Binding("IsSelected"), null);
        row.Bind(Visual.IsVisibleProperty, new Binding("IsVisible"));
        // Direct plus Bubble lets the handler see double-taps raised on the button and ones
        // bubbling up from its content.
        row.AddHandler(InputElement.DoubleTappedEvent, RowDoubleTapped, RoutingStrategies.Direct | RoutingStrategies.Bubble);
        // Resume, Pause, Cancel, Open, Rename and Move are disabled by their gates. Retry Now uses
        // IsVisible instead, so it is hidden rather than greyed out when CanRetry is false.
        row.ContextMenu = new ContextMenu
        {
            Items =
            {
                Cm("CmResume", "AdvanceSelectedCommand", InputElement.IsEnabledProperty, "CanContinue"),
                Cm("CmPause", "PauseSelectedCommand", InputElement.IsEnabledProperty, "IsDownloading"),
                Cm("CmCancel", "CancelSelectedCommand", InputElement.IsEnabledProperty, "IsUnfinished"),
                new Separator(),
                Cm("CmRaise", "RaisePriorityCommand"),
                Cm("CmLower", "LowerPriorityCommand"),
                new Separator(),
                Cm("CmOpenFile", "OpenFileCommand", InputElement.IsEnabledProperty, "IsCompleted"),
                Cm("CmShowInFolder", "ShowInFolderCommand"),
                Cm("CmRename", "RenameSelectedCommand", InputElement.IsEnabledProperty, "IsCompleted"),
                Cm("CmMove", "MoveSelectedCommand", InputElement.IsEnabledProperty, "IsCompleted"),
                Cm("SetSpeedLimit", "SetSpeedLimitCommand"),
                Cm("CmRetryNow", "RetryNowCommand", Visual.IsVisibleProperty, "CanRetry"),
                Cm("CmRetryPolicy", "RetryPolicyCommand"),
                new Separator(),
                Cm("CmRemove", "RemoveSelectedCommand"),
                Cm("CmDetails", "ShowDetailsCommand"),
            },
        };

        var rowItem = new Border();
        rowItem.Classes.Add("rowitem");
        rowItem.BindClass("selected", new Binding("IsSelected"), null);
        // The thickness comes from the window's view model, so one value applies to every row.
        rowItem.Bind(Border.BorderThicknessProperty, new Binding(window + "RowAccentThickness"));
        row.Content = rowItem;

        var inner = new Border { BorderThickness = new Thickness(0, 0, 0, 1), Padding = new Thickness(14, 9) };
        BindResource(inner, Border.BorderBrushProperty, "PdmBorder2");
        rowItem.Child = inner;

        // A star column for the name, then 14-pixel gutters at odd indices between fixed columns:
        // size 84 at 2, status 150 at 4, speed 96 at 6, queue 40 at 8, ETA 76 at 10 and date 108
        // at 12.
        var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,14,84,14,150,14,96,14,40,14,76,14,108") };
        inner.Child = grid;

        // Column 0: icon or extension badge, then name over the progress bar.
        var badgeText = Label("ExtBadge", 10, "mono");
        badgeText.FontWeight = FontWeight.Bold;
        badgeText.Foreground = Brushes.White;
        badgeText.HorizontalAlignment = HorizontalAlignment.Center;
        badgeText.VerticalAlignment = VerticalAlignment.Center;
        var badge = new Border { CornerRadius = new CornerRadius(10), Child = badgeText };
        // The negated path makes the badge and the icon below mutually exclusive: exactly one
        // shows, depending on HasFileIcon.
        badge.Bind(Visual.IsVisibleProperty, new Binding("!HasFileIcon"));
        // The badge colour is derived from the same ExtBadge text by the converter.
        badge.Bind(Border.BackgroundProperty, new Binding("ExtBadge") { Converter = ExtBadgeBrushConverter.Instance });

        var icon = new Image
        {
            Width = 32, Height = 32, Stretch = Stretch.Uniform,
            HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
        };
        icon.Bind(Image.SourceProperty, new Binding("FileIcon"));
        icon.Bind(Visual.IsVisibleProperty, new Binding("HasFileIcon"));

        var iconBox = new Panel { Width = 38, Height = 38, VerticalAlignment = VerticalAlignment.Center, Children = { badge, icon } };
        DockPanel.SetDock(iconBox, Dock.Left);

        var name = new TextBlock { FontSize = 13, FontWeight = FontWeight.SemiBold, TextTrimming = TextTrimming.CharacterEllipsis };
        name.Bind(TextBlock.TextProperty, new Binding("Filename"));
        BindResource(name, TextBlock.ForegroundProperty, "PdmText");

        var bar = new ProgressBar();
        bar.Classes.Add("rowbar");
        // Picks indexes 1, 2 and 4 from states, so the bar only gets the completed, paused and
        // failed classes.
        BindStates(bar, new[] { states[1], states[2], states[4] });
        bar.Bind(ProgressBar.ValueProperty, new Binding("ProgressPercent"));

        var nameBlock = new StackPanel
        {
            Margin = new Thickness(12, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center, Spacing = 7,
            Children = { name, bar },
        };
        var nameCell = new DockPanel { Children = { iconBox, nameBlock } };
        Grid.SetColumn(nameCell, 0);

        var size = Label("SizeStr", 12, "mono", "text2");
        Grid.SetColumn(size, 2);
        // Forces left-to-right so a number and its unit keep their order even when the window's
        // layout flows right to left.
        size.FlowDirection = FlowDirection.LeftToRight;
        size.HorizontalAlignment = HorizontalAlignment.Right;
        size.VerticalAlignment = VerticalAlignment.Center;

        // Column 4: status dot and label, percentage, speed-limit and retry-wait chips.
        var dot = new Avalonia.Controls.Shapes.Ellipse { Width = 7, Height = 7 };
        BindStates(dot, states);

        var status = new TextBlock { FontSize = 12, FontWeight = FontWeight.Medium };
        BindStates(status, states);
        // The label depends on both the row's Status and the window's T, so it is re-evaluated
        // when either changes.
        status.Bind(TextBlock.TextProperty, new MultiBinding
        {
            Converter = StatusLabelConverter.Instance,
            Bindings = { new Binding("Status"), new Binding(window + "T") },
        });

        var pct = Label("PctStr", 11, "mono", "muted");
        pct.FlowDirection = FlowDirection.LeftToRight;
        pct.VerticalAlignment = VerticalAlignment.Center;

        var limitText = Label("SpeedLimitStr", 10.5, "mono");
        limitText.FlowDirection = FlowDirection.LeftToRight;
        BindResource(limitText, TextBlock.ForegroundProperty, "PdmAccent");
        var limit = new Border
        {
            VerticalAlignment = VerticalAlignment.Center, CornerRadius = new CornerRadius(5),
            Padding = new Thickness(6, 1), Child = limitText,
        };
        limit.Bind(Visual.IsVisibleProperty, new Binding("HasSpeedLimit"));
        BindResource(limit, Border.BackgroundProperty, "PdmAccentSoft");

        // The chip text is bound through the window, so it is the same for every row; only its
        // visibility depends on the row.
        var retryText = Label(window + "T.StatusRetryWaiting", 10.5, "mono");
        BindResource(retryText, TextBlock.ForegroundProperty, "PdmAmber");
        var retry = new Border
        {
            VerticalAlignment = VerticalAlignment.Center, CornerRadius = new CornerRadius(5),
            Padding = new Thickness(6, 1), Child = retryText,
        };
        retry.Bind(Visual.IsVisibleProperty, new Binding("IsWaitingForRetry"));
        BindResource(retry, Border.BackgroundProperty, "PdmAmberSoft");

        var statusCell = new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = 7, VerticalAlignment = VerticalAlignment.Center,
            Children = { dot, status, pct, limit, retry },
        };
        Grid.SetColumn(statusCell, 4);

        var speed = Label("SpeedStr", 12, "mono");
        Grid.SetColumn(speed, 6);
        BindResource(speed, TextBlock.ForegroundProperty, "PdmText");
        speed.FlowDirection = FlowDirection.LeftToRight;
        speed.HorizontalAlignment = HorizontalAlignment.Right;
        speed.VerticalAlignment = VerticalAlignment.Center;

        var queue = Label("QStr", 11.5, "mono");
        Grid.SetColumn(queue, 8);
        queue.FontWeight = FontWeight.SemiBold;
        BindResource(queue, TextBlock.ForegroundProperty, "PdmAccent");
        queue.HorizontalAlignment = HorizontalAlignment.Center;
        queue.VerticalAlignment = VerticalAlignment.Center;

        var eta = Label("EtaStr", 11.5, "mono", "muted");
        Grid.SetColumn(eta, 10);
        eta.FlowDirection = FlowDirection.LeftToRight;
        eta.HorizontalAlignment = HorizontalAlignment.Right;
        eta.VerticalAlignment = VerticalAlignment.Center;

        var date = Label("DateStr", 11, "mono", "muted");
        Grid.SetColumn(date, 12);
        date.HorizontalAlignment = HorizontalAlignment.Right;
        date.VerticalAlignment = VerticalAlignment.Center;

        // Cells are placed by their Grid.SetColumn values, not by order here; the odd columns stay
        // empty as gutters.
        grid.Children.AddRange(new Control[] { nameCell, size, statusCell, speed, queue, eta, date });
        return row;
    }

    private async void ShowMessage(string? message)
    {
        // Null, empty or whitespace-only messages show no dialog.
        if (string.IsNullOrWhiteSpace(message)) return;
        // Declared before it is assigned so the OK handler can capture it and close the dialog;
        // the assignment finishes before any click can happen.
        Window box = null!;
        box = new Window
        {
            Title = _vm.T.AppName, Icon = Icon,
            Width = 430, SizeToContent = SizeToContent.Height,
            MinWidth = 370, MinHeight = 180,
            Background = PdmTheme.CurrentWindowBrush(),
            CanResize = false, ShowInTaskbar = false,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
            Content = new Grid
            {
                RowDefinitions = new RowDefinitions("Auto,*,Auto"),
                Children =
                {
                    new DialogHeader(_vm.T.AppName),
                    new ScrollViewer
                    {
                        [Grid.RowProperty] = 1,
                        Margin = new Thickness(22, 18, 22, 16), MaxHeight = 400,
                        Content = new TextBlock
                        {
                            Text = message, TextWrapping = Avalonia.Media.TextWrapping.Wrap,
                            FontSize = 13, Foreground = PdmTheme.CurrentPalette().Text,
                        },
                    },
                    new StackPanel
                    {
                        [Grid.RowProperty] = 2, Margin = new Thickness(16), Orientation = Avalonia.Layout.Orientation.Horizontal,
                        HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Right,
                        Children =
                        {
                            Btn(_vm.T.BtnCopyDetails, async _ =>
                            {
                                // Uses this main window's clipboard; if there is none, Copy does
                                // nothing.
                                var clip = TopLevel.GetTopLevel(this)?.Clipboard;
                                if (clip is not null)
                                    await clip.SetTextAsync(message);
                            }),
                            new Border { Width = 8 },
                            Btn(_vm.T.BtnOk, _ => box.Close(), primary: true),
                        },
                    },
                },
            },
        };
        // Themes the dialog's title bar before it is shown.
        PdmTheme.ApplyTitleBar(box);
        // The dialog result is discarded; awaiting only keeps the method until the dialog closes.
        _ = await box.ShowDialog<bool>(this);
    }

    // Apply a theme mode. "system" re-resolves from the OS each time it is
    // applied (so the window follows a light/dark switch while it's open).
    private void ApplyTheme(string? name)
    {
        // Resolves the name and applies it app-wide, then restyles only this window's title bar;
        // other open windows are not touched here.
        PdmTheme.Apply(PdmTheme.Resolve(name));
        PdmTheme.ApplyTitleBar(this);
    }

    // Build a themed button for the add/edit dialogs (accent when `primary`).
    private static Button Btn(string text, Action<RoutedEventArgs> handler, bool primary = false)
    {
        // The palette is read once here and its brushes are assigned directly, so an existing
        // button keeps these colours if the theme changes later.
        var p = PdmTheme.CurrentPalette();
        var button = new Button
        {
            Content = text, Padding = new Thickness(18, 9), FontWeight = FontWeight.SemiBold,
            Background = primary ? p.Accent : p.Panel2,
            Foreground = primary ? new SolidColorBrush(0xffffffff) : p.Text,
            BorderBrush = primary ? p.Accent : p.Border2, BorderThickness = new Thickness(1),
        };
        // Click is adapted to the handler's one-argument shape, and the sender is dropped.
        button.Click += (_, e) => handler(e);
        return button;
    }
}
