/*
 * The main window's start and list jobs: demo start to a window with its sample rows, sidebar
 * filters and search over the rows, column widths kept across a restart, and the rules the list
 * rests on (typed clock times, redacted URLs).
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Pdm.UI.Services;
using Pdm.UI.ViewModels;

namespace Pdm.UI.Tests;

/// <summary>
/// Each test builds its own view model or window from the demo data or from a fresh temporary
/// settings file, so no test's result depends on another test's state.
/// </summary>
public class MainWindowTests
{
    [AvaloniaFact]
    public void DemoStartOpensTheWindowWithSampleRowsAndCounts()
    {
        var window = ((App)Avalonia.Application.Current!).Compose(new Program.StartOptions(false, null, true), out var vm);
        window.Show();
        // RunJobs drains the dispatcher's queued work, so the list has realised its items before
        // ItemCount is read.
        Dispatcher.UIThread.RunJobs();

        // With no filter or search set, the "all" count and the list control both show the six
        // demo rows, and two of those rows count as finished.
        Assert.Equal(6, vm.Downloads.Count);
        Assert.False(vm.IsOverlayVisible);
        Assert.Equal(6, vm.Sidebar.Single(s => s.Key == "all").Count);
        Assert.Equal(2, vm.Sidebar.Single(s => s.Key == "finished").Count);
        Assert.Equal(6, window.FindControl<ItemsControl>("DownloadsList")!.ItemCount);
        window.Close();
    }

    [Fact]
    public void SidebarFiltersAndSearchChooseTheVisibleRows()
    {
        var vm = TestApp.Demo();
        // Visible reads the IsVisible flags again on each call, so each assertion sees the filter
        // set just before it.
        string[] Visible() => vm.Downloads.Where(d => d.IsVisible).Select(d => d.Filename).ToArray();

        vm.SelectSidebarCommand.Execute("finished");
        Assert.Equal(new[] { "annual-report.pdf", "podcast-episode-12.mp3" }, Visible());
        vm.SelectSidebarCommand.Execute("unfinished");
        // "unfinished" leaves 4 of the 6 rows, the rows outside the 2 that "finished" shows.
        Assert.Equal(4, Visible().Length);
        vm.SelectSidebarCommand.Execute("music");
        Assert.Equal(new[] { "podcast-episode-12.mp3" }, Visible());
        vm.SelectSidebarCommand.Execute("all");
        // The search matches regardless of case: "REPORT" finds "annual-report.pdf". The sidebar
        // counts follow the search too, so "documents" drops to 1.
        vm.SearchText = "REPORT";
        Assert.Equal(new[] { "annual-report.pdf" }, Visible());
        Assert.Equal(1, vm.Sidebar.Single(s => s.Key == "documents").Count);
    }

    [Fact]
    public void ColumnWidthsAreKeptAcrossARestart()
    {
        // A new temporary directory keeps any earlier settings file out of the result.
        var store = new JsonUiSettingsStore(Path.Combine(Directory.CreateTempSubdirectory().FullName, "ui.json"));
        TestApp.Demo(store).Columns.NameWidth = new GridLength(412);

        // The second Demo call reads the same store file, as a restart would, and so picks up the
        // 412 written by the first view model.
        var restarted = TestApp.Demo(store);
        Assert.Equal(412, restarted.Columns.NameWidth.Value);
        // A column that was not resized keeps the UiSettings default.
        Assert.Equal(new UiSettings().ColSizeWidth, restarted.Columns.SizeWidth.Value);
    }

    /// <summary>
    /// Hours and minutes may be written in other scripts' digits, '.' splits them as ':' does, and
    /// spaces around the parts are allowed. For example "08:05" gives 8*60+5 = 485, and a bare "8"
    /// gives 480. An hour of 24, a minute of 60, a missing hour, three parts, letters and an empty
    /// string give null.
    /// </summary>
    [Theory]
    [InlineData("08:05", 485)]
    [InlineData("۸:۰۵", 485)]
    [InlineData("٨.٣٠", 510)]
    [InlineData(" 8 : 30 ", 510)]
    [InlineData("8", 480)]
    [InlineData("23:59", 1439)]
    [InlineData("24:00", null)]
    [InlineData("7:60", null)]
    [InlineData(":30", null)]
    [InlineData("1:2:3", null)]
    [InlineData("8h", null)]
    [InlineData("", null)]
    public void ParseClockReadsAnyDigitsAndRejectsImpossibleTimes(string text, int? minutes) =>
        Assert.Equal(minutes, MainWindowViewModel.ParseClock(text));

    /// <summary>
    /// The query and the fragment are both cut off, and a URL with neither comes back unchanged.
    /// </summary>
    [Theory]
    [InlineData("https://h/f.zip?token=x", "https://h/f.zip")]
    [InlineData("https://h/f.zip#frag", "https://h/f.zip")]
    [InlineData("https://h/f.zip", "https://h/f.zip")]
    public void RedactQueryDropsQueryAndFragment(string url, string shown) =>
        Assert.Equal(shown, MainWindowViewModel.RedactQuery(url));
}
