/*
 * Drives DeviceViewModel and LinkViewModel against Board, a fake host that records each forwarded
 * call as a string. It covers a live ping to loopback with its status change and history, then a
 * reset. It also checks grid snapping on drop, resizing a tile, editing, and a link whose end
 * points follow its tiles until disposed.
 */
using FenteLix.Models;
using FenteLix.Services;
using FenteLix.ViewModels;

namespace FenteLix.Tests;

public class MonitorDeviceTests
{
    /// <summary>The board as the tiles see it: it records what they forward.</summary>
    sealed class Board : IDeviceHost
    {
        public List<string> Calls { get; } = [];
        public bool IsLinking { get; set; }
        public void Edit(DeviceViewModel device) => Calls.Add("EDIT " + device.Address);
        public void BeginLink(DeviceViewModel device) => Calls.Add("LINK " + device.Address);
        public void Remove(DeviceViewModel device) => Calls.Add("REMOVE " + device.Address);
        public void Clicked(DeviceViewModel device) => Calls.Add("CLICKED " + device.Address);
        public void Moved(DeviceViewModel device) => Calls.Add("MOVED " + device.Address);
    }

    /// <summary>
    /// Tiles are Large and placed at 40,40 unless a test says otherwise. The name is empty, so the
    /// heading falls back to the address.
    /// </summary>
    static DeviceViewModel Device(Board board, string address = "127.0.0.1", double x = 40, double y = 40) =>
        new(new DeviceData { Name = "", Address = address, X = x, Y = y }, board, false, TileSize.Large);

    [Fact]
    public async Task ADeviceStartedAgainstLoopbackReportsReplies()
    {
        var device = Device(new Board());
        // Continuations run asynchronously so the awaiting test does not resume on the thread
        // raising Pinged. TrySetResult ignores later pings once the first has been captured.
        var pinged = new TaskCompletionSource<(long? Ms, DeviceStatus Before, DeviceStatus After, TimeSpan? Duration)>(
            TaskCreationOptions.RunContinuationsAsynchronously);
        device.Pinged += (_, ms, before, after, duration) => pinged.TrySetResult((ms, before, after, duration));

        device.Start(1);
        try
        {
            var first = await pinged.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.NotNull(first.Ms);
            Assert.Equal((DeviceStatus.Pending, DeviceStatus.Up), (first.Before, first.After));
            // The first reply has no status before it to time.
            Assert.Null(first.Duration);
            Assert.Equal(DeviceStatus.Up, device.Status);
            Assert.Equal("> 127.0.0.1", device.Heading);
            Assert.StartsWith("UP FOR ", device.StatusText);
            Assert.Equal(first.Ms, device.History.Single());
        }
        finally
        {
            // Stopping in finally keeps the pinger from running on when an assertion fails.
            device.Stop();
        }

        // The tile's reset: the statistics start again and the board hears of it. The history shown
        // before is a copy, so the sparkline's old value does not change under it.
        var shown = device.History;
        var reset = 0;
        device.StatisticsReset += _ => reset++;
        device.ResetCommand.Execute(null);
        Assert.Equal(1, reset);
        Assert.Equal(DeviceStatus.Pending, device.Status);
        Assert.Empty(device.History);
        Assert.NotEmpty(shown);
    }

    [Fact]
    public void ADraggedTileSnapsToTheGridAndTheBoardHearsOfIt()
    {
        var board = new Board();
        var device = Device(board);
        // MoveTo clamps x to 0 but does not snap: y stays 131 until NotifyMoved snaps it to 140
        // and tells the board.
        device.MoveTo(-15, 131);
        Assert.Equal((0, 131), (device.X, device.Y));
        device.NotifyMoved();
        Assert.Equal((0, 140), (device.X, device.Y));
        device.NotifyClicked();
        device.EditCommand.Execute(null);
        device.LinkCommand.Execute(null);
        device.RemoveCommand.Execute(null);
        Assert.Equal(["MOVED 127.0.0.1", "CLICKED 127.0.0.1", "EDIT 127.0.0.1", "LINK 127.0.0.1", "REMOVE 127.0.0.1"], board.Calls);

        // CanDrag reads the board's IsLinking each time, so it turns false as soon as linking
        // starts.
        Assert.True(device.CanDrag);
        board.IsLinking = true;
        Assert.False(device.CanDrag);
    }

    [Fact]
    public void ANewTileSizeKeepsTheGridPlaceAndGivesTheSizeBeforeTheTileIsDrawn()
    {
        // A Large tile is 300 × 240 and a Small one 160 × 60. Changing size moves 380,320 to
        // 240,140, and ToData already reports the new place.
        var device = Device(new Board(), x: 380, y: 320);
        Assert.Equal((300, 240), (device.Width, device.Height));
        device.ApplyTileSize(TileSize.Small);
        Assert.Equal((240, 140), (device.X, device.Y));
        Assert.Equal((160, 60), (device.Width, device.Height));
        var data = device.ToData();
        Assert.Equal((device.Id, 240.0, 140.0), (data.Id, data.X, data.Y));
    }

    [Fact]
    public void AnEditKeepsTheIdAndShowsTheNewName()
    {
        var device = Device(new Board());
        // The three arguments come back as Name, Address and Group in ToData, and the heading
        // shows the new name.
        device.Update("ROUTER", "localhost", "CORE");
        Assert.Equal("> ROUTER", device.Heading);
        Assert.Equal(("ROUTER", "localhost", "CORE"), (device.ToData().Name, device.ToData().Address, device.ToData().Group));
    }

    [Fact]
    public void ALinkFollowsItsTilesUntilDisposed()
    {
        var board = new Board();
        var a = Device(board, "127.0.0.1", 40, 40);
        var b = Device(board, "127.0.0.2", 380, 40);
        LinkViewModel? removed = null;
        var link = new LinkViewModel(a, b, l => removed = l);
        Assert.True(link.Connects(b, a));
        Assert.True(link.Touches(b));
        // The end points are tile centres: a at 40,40 plus half of 300 × 240 gives 190,160, and b
        // at 380,40 gives 530,160.
        Assert.Equal((190, 160, 530, 160), (link.X1, link.Y1, link.X2, link.Y2));

        var changed = new List<string?>();
        link.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
        b.MoveTo(400, 100);
        // One MoveTo raises X2 and Y2 twice each, giving four change events.
        Assert.Equal(["X2", "Y2", "X2", "Y2"], changed);
        Assert.Equal((550, 220), (link.X2, link.Y2));

        // A second Dispose is harmless. After disposing, moving b raises nothing, so the count
        // stays 4.
        link.Dispose();
        link.Dispose();
        b.MoveTo(0, 0);
        Assert.Equal(4, changed.Count);

        // RemoveCommand still hands the link to the callback after Dispose.
        link.RemoveCommand.Execute(null);
        Assert.Same(link, removed);
        Assert.Equal((a.Id, b.Id), (link.ToData().FromId, link.ToData().ToId));
    }
}
