/*
 * The sample rows of demo mode (--demo), which runs with no download service: one download in
 * each state, across the categories, so every filter, count and row style has something to show.
 */
using Pdm.UI.Models;

namespace Pdm.UI.Services;

public static class DemoData
{
    public static AppSnapshotDto Snapshot()
    {
        var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        DownloadSummaryDto Row(ulong id, string name, string status, long done, long? total, long priority = 0) => new()
        {
            Id = id, Filename = name, Status = status, DownloadedBytes = done, TotalBytes = total, Priority = priority,
            Url = "https://example.com/files/" + name, SavePath = "/home/user/Downloads/" + name,
            CreatedAt = now - (long)id * 3_600_000, ResumeCapable = true, SupportsRange = true,
        };
        return new AppSnapshotDto
        {
            Downloads =
            [
                Row(1, "ubuntu-24.04-desktop-amd64.iso", "downloading", 1_830_000_000, 6_100_000_000, 50),
                Row(2, "lecture-recording.mp4", "queued", 0, 740_000_000, 40),
                Row(3, "project-archive.zip", "paused", 52_000_000, 210_000_000),
                Row(4, "annual-report.pdf", "completed", 4_800_000, 4_800_000),
                Row(5, "podcast-episode-12.mp3", "completed", 61_000_000, 61_000_000),
                Row(6, "setup-tool.msi", "failed", 1_200_000, 38_000_000) with { ErrorCode = "http_404", FailureCategory = "http_404", ErrorMessage = "HTTP 404" },
            ],
            QueueStatus = new QueueStatusDto { ActiveCount = 1, QueuedCount = 1 },
        };
    }
}
