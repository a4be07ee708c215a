/*
 * Serializable layout: its tile size, ping interval, the devices it contains and the links joining
 * them by device Id.
 */
namespace FenteLix.Models;

public sealed class LinkData
{
    public Guid FromId { get; set; }
    public Guid ToId { get; set; }
}

public sealed class LayoutData
{
    public string Name { get; set; } = "";
    public int IntervalSeconds { get; set; } = 1;
    public string TileSize { get; set; } = "LARGE";
    public List<DeviceData> Devices { get; set; } = new();
    public List<LinkData> Links { get; set; } = new();
}
