/*
 * Covers the rules behind device tiles: how PingStats turns replies and losses into a status, loss
 * and timing figures and a bounded history; which addresses TargetAddress accepts; and how
 * TileMetrics snaps, scales and counts grid columns.
 */
using FenteLix.Models;
using FenteLix.Services;

namespace FenteLix.Tests;

public class PingRulesTests
{
    static readonly DateTime Now = new(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    [Fact]
    public void StatusGoesUpAfterAReplyAndDownOnlyAfterTheThirdLoss()
    {
        var stats = new PingStats();
        // Add returns true only when the status changes; the first reply brings the device Up.
        Assert.True(stats.Add(10, Now));
        Assert.Equal(DeviceStatus.Up, stats.Status);
        Assert.False(stats.Add(null, Now.AddSeconds(1)));
        Assert.False(stats.Add(null, Now.AddSeconds(2)));
        Assert.Equal(DeviceStatus.Up, stats.Status);
        // The third loss in a row brings it Down, and StatusSinceUtc takes that sample's time.
        Assert.True(stats.Add(null, Now.AddSeconds(3)));
        Assert.Equal(DeviceStatus.Down, stats.Status);
        Assert.Equal(Now.AddSeconds(3), stats.StatusSinceUtc);
        // 3 of the 4 samples were lost, giving 75, and the only reply sets the average at 10.
        Assert.Equal(75, stats.LossPercent);
        Assert.Equal(10, stats.AvgMs);
    }

    [Fact]
    public void HistoryKeepsTheNewestSamplesUpToItsSize()
    {
        var stats = new PingStats();
        // Adds 0 up to HistorySize+4, so the five oldest fall out and History starts at 5.
        for (var i = 0; i < PingStats.HistorySize + 5; i++) stats.Add(i, Now);
        Assert.Equal(PingStats.HistorySize, stats.History.Count);
        Assert.Equal(5, stats.History[0]);
        // MinMs stays 0 after 0 has left the history, so it is not taken from History alone.
        Assert.Equal(0, stats.MinMs);
    }

    /// <summary>
    /// Spaces around the text are accepted. A leading zero, an octet over 255, three parts, bad
    /// IPv6 hex and characters not allowed in host names are refused.
    /// </summary>
    [Theory]
    [InlineData("192.168.1.1", true)]
    [InlineData(" host.example ", true)]
    [InlineData("fe80::1", true)]
    [InlineData("", false)]
    [InlineData("256.1.1.1", false)]
    [InlineData("01.1.1.1", false)]
    [InlineData("1.2.3", false)]
    [InlineData("fe80::zz", false)]
    [InlineData("bad_host!", false)]
    public void TargetAddressAcceptsAndRejects(string text, bool accepted) =>
        Assert.Equal(accepted, TargetAddress.Validate(text) is null);

    [Fact]
    public void TileMetricsSnapsScalesAndCountsColumns()
    {
        // 31 goes to 40, and a negative value or NaN goes to 0.
        Assert.Equal(40, TileMetrics.Snap(31));
        Assert.Equal(0, TileMetrics.Snap(-50));
        Assert.Equal(0, TileMetrics.Snap(double.NaN));
        // One large pitch to the right of the left edge becomes one small pitch.
        Assert.Equal((240, 140), TileMetrics.Scale(380, 320, TileSize.Large, TileSize.Small));
        // Zero width still gives 3 columns, and a very wide one stops at 8.
        Assert.Equal(3, TileMetrics.ColumnsForWidth(0, TileSize.Large));
        Assert.Equal(5, TileMetrics.ColumnsForWidth(40 + 5 * 340 + 10, TileSize.Large));
        Assert.Equal(8, TileMetrics.ColumnsForWidth(10000, TileSize.Large));
    }
}
