using System.ComponentModel;
using FenteLix.Models;

namespace FenteLix.ViewModels;

/// <summary>
/// The line between two tiles, from centre to centre. Its ends follow the tiles until it is
/// disposed.
/// </summary>
public sealed class LinkViewModel : ObservableObject, IDisposable
{
    private readonly Action<LinkViewModel> _remove;

    public LinkViewModel(DeviceViewModel from, DeviceViewModel to, Action<LinkViewModel> remove)
    {
        From = from;
        To = to;
        _remove = remove;
        RemoveCommand = new RelayCommand(() => _remove(this));
        From.PropertyChanged += OnDeviceChanged;
        To.PropertyChanged += OnDeviceChanged;
    }

    public DeviceViewModel From { get; }
    public DeviceViewModel To { get; }

    public double X1 => From.X + From.Width / 2;
    public double Y1 => From.Y + From.Height / 2;
    public double X2 => To.X + To.Width / 2;
    public double Y2 => To.Y + To.Height / 2;

    public RelayCommand RemoveCommand { get; }

    /// <summary>True for the pair in either direction.</summary>
    public bool Connects(DeviceViewModel a, DeviceViewModel b) =>
        (From == a && To == b) || (From == b && To == a);

    public bool Touches(DeviceViewModel device) => From == device || To == device;

    public LinkData ToData() => new() { FromId = From.Id, ToId = To.Id };

    /// <summary>Stops following the tiles. A second call does nothing.</summary>
    public void Dispose()
    {
        From.PropertyChanged -= OnDeviceChanged;
        To.PropertyChanged -= OnDeviceChanged;
    }

    private void OnDeviceChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is not (nameof(DeviceViewModel.X) or nameof(DeviceViewModel.Y)
            or nameof(DeviceViewModel.Width) or nameof(DeviceViewModel.Height)))
        {
            return;
        }

        if (sender == From)
        {
            OnPropertyChanged(nameof(X1));
            OnPropertyChanged(nameof(Y1));
        }
        else
        {
            OnPropertyChanged(nameof(X2));
            OnPropertyChanged(nameof(Y2));
        }
    }
}
