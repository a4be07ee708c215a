namespace FenteLix.ViewModels;

/// <summary>
/// Board actions a tile forwards, passing itself as the device.
/// </summary>
public interface IDeviceHost
{
    bool IsLinking { get; }
    void Edit(DeviceViewModel device);
    void BeginLink(DeviceViewModel device);
    void Remove(DeviceViewModel device);
    /// An ordinary click on the tile.
    void Clicked(DeviceViewModel device);
    /// The tile was dropped in a new position.
    void Moved(DeviceViewModel device);
}
