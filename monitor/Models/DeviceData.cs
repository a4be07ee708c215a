/*
 * Stores one monitored device's identity, target address, group and canvas position.
 */
namespace FenteLix.Models;

public sealed class DeviceData
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public string Name { get; set; } = "";
    public string Address { get; set; } = "";
    public string Group { get; set; } = "";
    public double X { get; set; }
    public double Y { get; set; }
}
