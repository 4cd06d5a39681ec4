/*
 * Connects the Avalonia window to the main view model. It turns list key presses and row pointer
 * presses into selection calls, lets the settings card be dragged by changing its translate
 * offset, and polls the clipboard every two seconds for download links. It also gives the view
 * model window control, a folder picker and a file saver, and it hides to the tray instead of
 * closing or minimizing when the view model asks. The view model's search-focus and modal-closed
 * hooks are attached only when the DataContext changes, so the view model has to be assigned after
 * construction.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Pdm.UI.ViewModels;

namespace Pdm.UI;

public partial class MainWindow : Window, IWindowController, IFolderPicker, IFileSaver
{
    /// <summary>
    /// Drag state: whether a drag is active, the pointer start in the card parent's coordinates,
    /// and the offset when the drag began. Each move recomputes from this origin, so per-event
    /// deltas don't pile up errors.
    /// </summary>
    private bool _settingsDragging;
    private Point _settingsDragStart;
    private double _settingsDragOrigX;
    private double _settingsDragOrigY;
    /// <summary>
    /// The last text the poller read. A link is acted on only when the clipboard differs from this
    /// value.
    /// </summary>
    private string? _lastClipboardText;
    private bool _clipboardRead;

    public MainWindow()
    {
        InitializeComponent();
        // Tunnel routing with handledEventsToo set means the list sees each press before the rows
        // do, even when a row marks it handled.
        DownloadsList.AddHandler(PointerPressedEvent, DownloadsPointerPressed, Avalonia.Interactivity.RoutingStrategies.Tunnel, true);
        DownloadsList.Focusable = true;
        DataContextChanged += (_, _) =>
        {
            if (DataContext is not MainWindowViewModel vm)
                return;
            vm.FocusSearchRequested += () => SearchBox.Focus();
            // A closed dialog hands the keyboard back to the list, as a row click does, rather than
            // to the first focusable button.
            vm.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(MainWindowViewModel.ActiveModal) && vm.ActiveModal is null)
                    DownloadsList.Focus();
            };
        };
        StartClipboardMonitor();
        SettingsModalCard.PropertyChanged += (_, e) =>
        {
            if (e.Property != IsVisibleProperty)
                return;
            // Each time the card appears its offset resets to zero, so a card dragged away earlier
            // reopens at its layout position.
            if (e.NewValue is true && SettingsOffset is { } offset)
            {
                offset.X = 0;
                offset.Y = 0;
            }
        };
    }

    private MainWindowViewModel? ViewModel => DataContext as MainWindowViewModel;

    private TranslateTransform? SettingsOffset =>
        SettingsModalCard.RenderTransform as TranslateTransform;

    private void SettingsDragStart(object? sender, PointerPressedEventArgs e)
    {
        if (SettingsOffset is not { } offset)
            return;
        _settingsDragging = true;
        // The card's own parent mirrors like its offset in right-to-left, so the drag follows the pointer.
        _settingsDragStart = e.GetPosition(SettingsModalCard.GetVisualParent());
        _settingsDragOrigX = offset.X;
        _settingsDragOrigY = offset.Y;
        // Capture keeps move and release events coming to the handle when a quick drag leaves it.
        // For example, a start at (100,50) with offset (0,0) and a move to (130,40) gives an
        // offset of (30,-10).
        e.Pointer.Capture(sender as IInputElement);
    }

    private void SettingsDragMove(object? sender, PointerEventArgs e)
    {
        if (!_settingsDragging || SettingsOffset is not { } offset)
            return;
        var pos = e.GetPosition(SettingsModalCard.GetVisualParent());
        offset.X = _settingsDragOrigX + (pos.X - _settingsDragStart.X);
        offset.Y = _settingsDragOrigY + (pos.Y - _settingsDragStart.Y);
    }

    private void SettingsDragEnd(object? sender, PointerReleasedEventArgs e)
    {
        _settingsDragging = false;
        e.Pointer.Capture(null);
    }

    private void StartClipboardMonitor()
    {
        var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
        timer.Tick += async (_, _) =>
        {
            // Polling stops early in demo mode, when watching is off, or when there is no
            // clipboard. A read that throws is dropped and tried again on the next tick.
            if (ViewModel is not { IsDemoMode: false, ClipboardWatchEnabled: true } vm || Clipboard is null)
                return;
            string? text;
            try
            {
                text = await Clipboard.GetTextAsync();
            }
            catch
            {
                return;
            }

            // The first read only records what was there at start, even an empty clipboard, so the
            // next copied link counts.
            if (_clipboardRead && text == _lastClipboardText)
                return;
            var first = !_clipboardRead;
            _clipboardRead = true;
            _lastClipboardText = text;
            if (first)
                return;
            // With a dialog open, the text is still recorded as seen above, so the same link won't
            // fire after the dialog closes.
            if (vm.ActiveModal is not null)
                return;

            // The trimmed link goes to the view model and the window is brought forward, even from
            // the tray.
            if (Services.ClipboardLinkDetector.IsDownloadLink(text))
            {
                vm.HandleClipboardLink(text!.Trim());
                ShowAndFocus();
            }
        };
        timer.Start();
    }

    public async Task<string?> PickFolderAsync()
    {
        var folders = await StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions
        {
            Title = "Add allowed folder",
            AllowMultiple = false,
        });
        // Null when the picker is cancelled or the chosen folder has no local path.
        return folders.FirstOrDefault()?.TryGetLocalPath();
    }

    public async Task<string?> SaveAsync(string suggestedName, byte[] content)
    {
        var file = await StorageProvider.SaveFilePickerAsync(new FilePickerSaveOptions
        {
            Title = "Export bug report",
            SuggestedFileName = suggestedName,
            DefaultExtension = "zip",
            FileTypeChoices = new[]
            {
                new FilePickerFileType("Zip archive")
                {
                    Patterns = new[] { "*.zip" },
                },
            },
        });
        // A cancelled dialog returns null and writes nothing.
        if (file is null)
            return null;
        await using var stream = await file.OpenWriteAsync();
        await stream.WriteAsync(content);
        // Falls back to the file name when the storage item has no local path.
        return file.TryGetLocalPath() ?? file.Name;
    }

    private void ListKeyDown(object? sender, KeyEventArgs e)
    {
        // Keys are ignored while a modal or overlay shows, or while a text box has focus, so
        // typing keeps its own arrows, Delete and Ctrl+A.
        if (ViewModel is null || ViewModel.IsModalVisible || ViewModel.IsOverlayVisible)
            return;
        if (FocusManager?.GetFocusedElement() is TextBox)
            return;
        // Only the keys in the switch set Handled. All other keys continue to their normal
        // handling.
        var ctrl = e.KeyModifiers.HasFlag(KeyModifiers.Control);
        var shift = e.KeyModifiers.HasFlag(KeyModifiers.Shift);

        switch (e.Key)
        {
            case Key.Delete:
                ViewModel.HandleDeleteKey();
                e.Handled = true;
                break;
            case Key.Up:
                // Shift extends the selection from the current row instead of moving it.
                ViewModel.MoveCurrent(-1, shift);
                e.Handled = true;
                break;
            case Key.Down:
                ViewModel.MoveCurrent(1, shift);
                e.Handled = true;
                break;
            case Key.A when ctrl:
                ViewModel.SelectAllVisible();
                e.Handled = true;
                break;
            case Key.Escape:
                ViewModel.ClearSelectionCommand.Execute(null);
                e.Handled = true;
                break;
            case Key.Enter:
                ViewModel.HandleEnterKey();
                e.Handled = true;
                break;
        }
    }

    public void ShowAndFocus()
    {
        Show();
        // Restoring from minimized lets Activate bring up a visible window rather than a taskbar
        // entry.
        if (WindowState == WindowState.Minimized)
            WindowState = WindowState.Normal;
        Activate();
    }

    public void HideToTray()
    {
        Hide();
    }

    public void CopyToClipboard(string text)
    {
        // The returned task isn't awaited, so this returns before the text is set.
        Clipboard?.SetTextAsync(text);
    }

    public void Minimize()
    {
        WindowState = WindowState.Minimized;
    }

    public void ExitUi()
    {
        (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.Shutdown();
    }

    protected override void OnClosing(WindowClosingEventArgs e)
    {
        // Only the user's close hides to the tray; the tray's Exit and the OS's shutdown close for real.
        if (e.CloseReason == WindowCloseReason.WindowClosing && ViewModel is { } vm && vm.ShouldHideOnClose())
        {
            // Cancelling the close keeps the window alive, and the view model is told so it can
            // react to the hide.
            e.Cancel = true;
            Hide();
            vm.NotifyHiddenToTrayOnClose();
        }

        base.OnClosing(e);
    }

    private void DownloadsPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        if (DataContext is not MainWindowViewModel vm)
            return;

        // Left press selects/toggles a row; right press only selects (keeps an
        // existing multi-selection when the pointer lands inside it).
        var properties = e.GetCurrentPoint(sender as Control).Properties;
        var isLeft = properties.IsLeftButtonPressed;
        var isRight = properties.IsRightButtonPressed;
        if (!isLeft && !isRight)
            return;

        // Only presses that land on a row go on. Presses on empty list space leave the selection
        // unchanged.
        var item = FindRow(e.Source as Visual);
        if (item is null)
            return;
        // The list takes the keyboard, so the next arrow key moves the selection rather than focus.
        DownloadsList.Focus();

        if (isRight)
        {
            if (!item.IsSelected)
                vm.HandleRowClick(item, toggle: false, extend: false);
        }
        else
        {
            // Ctrl toggles the row in the selection and Shift extends a range to it. Both can be
            // passed together.
            var toggle = e.KeyModifiers.HasFlag(KeyModifiers.Control);
            var extend = e.KeyModifiers.HasFlag(KeyModifiers.Shift);
            vm.HandleRowClick(item, toggle, extend);
        }
    }

    /// <summary>
    /// Walks up the visual tree from the pressed element to the first control whose DataContext is
    /// a download item. Returns null at the tree's root.
    /// </summary>
    private static DownloadItemViewModel? FindRow(Visual? from)
    {
        for (var v = from; v is not null; v = v.GetVisualParent())
        {
            if (v is Control c && c.DataContext is DownloadItemViewModel item)
                return item;
        }

        return null;
    }

    private void RowDoubleTapped(object? sender, TappedEventArgs e)
    {
        // A double-tap acts only when the details command could run for that item.
        if (sender is Control c && c.DataContext is DownloadItemViewModel item
            && DataContext is MainWindowViewModel vm && vm.ShowDetailsCommand.CanExecute(item))
        {
            vm.HandleRowDoubleClick(item);
        }
    }

    private void TitleBarPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        // Only the left button starts the platform's window move.
        if (!e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
            return;
        BeginMoveDrag(e);
    }

    private void CloseClicked(object? sender, PointerPressedEventArgs e)
    {
        // Marking the press handled stops it from going further up the tree.
        e.Handled = true;
        Close();
    }

    private void MinimizeClicked(object? sender, PointerPressedEventArgs e)
    {
        e.Handled = true;
        // When the view model asks, minimizing hides the window to the tray instead.
        if (ViewModel is { } vm && vm.ShouldHideOnMinimize())
        {
            Hide();
            return;
        }

        WindowState = WindowState.Minimized;
    }

    private void MaximizeClicked(object? sender, PointerPressedEventArgs e)
    {
        e.Handled = true;
        // Toggles between maximized and normal. A minimized window can't reach here because its
        // button isn't shown.
        WindowState = WindowState == WindowState.Maximized
            ? WindowState.Normal
            : WindowState.Maximized;
    }
}
