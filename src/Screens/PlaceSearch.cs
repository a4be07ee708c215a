using Windows.Devices.Geolocation;
using Windows.Services.Maps;
using FenteLix.Core;

namespace FenteLix.Screens;

/// <summary>
/// Place search through Windows's own geocoder (MapLocationFinder): text in,
/// FoundPlace[] out. When a position is known the search is centred on it;
/// otherwise it searches anywhere.
/// </summary>
internal static class PlaceSearch
{
    /// <summary>Ask for location access.
    /// True if location access was granted.</summary>
    public static async Task<bool> Ask()
    {
        try
        {
            var access = await Geolocator.RequestAccessAsync();
            return access == GeolocationAccessStatus.Allowed;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>Where this machine is right now, or null when no position
    /// can be had.</summary>
    public static async Task<Position?> Here(TimeSpan? maximumAge = null, TimeSpan? timeout = null)
    {
        try
        {
            var locator = new Geolocator { DesiredAccuracy = PositionAccuracy.High };
            // By default a cached fix up to 30 seconds old is accepted, and the call waits up to
            // 15 seconds.
            var wanted = await locator.GetGeopositionAsync(
                maximumAge ?? TimeSpan.FromSeconds(30),
                timeout ?? TimeSpan.FromSeconds(15));
            var point = wanted.Coordinate.Point.Position;
            return new Position(
                point.Latitude, point.Longitude, wanted.Coordinate.Accuracy);
        }
        catch (Exception)
        {
            // Denied access, timeouts and errors all end up as null here.
            return null;
        }
    }

    /// <summary>Places matching the text, searched near the given position
    /// when there is one.</summary>
    public static async Task<FoundPlace[]> Find(
        string text, Position? near, uint max = 20)
    {
        try
        {
            var found = near is not null
                ? await Windows.Services.Maps.MapLocationFinder.FindLocationsAsync(
                    text,
                    new Geopoint(new BasicGeoposition
                    {
                        Latitude = near.Latitude,
                        Longitude = near.Longitude,
                    }),
                    max)
                : await FindAnywhere(text, max);
            // A failed status gives the same empty array as no matches, so callers cannot tell the
            // two apart.
            if (found.Status != MapLocationFinderStatus.Success)
            {
                return [];
            }

            // Results that Found rejects come back as null and are dropped here, which is why the
            // non-null assertion holds.
            return found.Locations
                .Select(Found)
                .Where(place => place is not null)
                .ToArray()!;
        }
        catch (Exception)
        {
            return [];
        }
    }

    /// <summary>A search with no centre; if that fails, a search centred on
    /// the origin.</summary>
    private static async Task<MapLocationFinderResult> FindAnywhere(
        string text, uint max)
    {
        try
        {
            var result = await Windows.Services.Maps.MapLocationFinder
                .FindLocationsAsync(text, null, max);
            if (result.Status == MapLocationFinderStatus.Success)
            {
                return result;
            }
        }
        catch (Exception)
        {
        }

        // Reached when the uncentred search fails or throws. It then searches centred on latitude
        // 0, longitude 0, and any exception it raises is caught in Find.
        return await Windows.Services.Maps.MapLocationFinder.FindLocationsAsync(
            text, new Geopoint(default), max);
    }

    private static FoundPlace? Found(MapLocation location)
    {
        var address = location.Address?.FormattedAddress;
        var label = location.DisplayName is { Length: > 0 } named
            ? named
            : address;
        // A result with neither a name nor an address is skipped.
        if (label is null || label.Length == 0)
        {
            return null;
        }

        var point = location.Point.Position;
        // When the address already serves as the label it is passed as null, so it is not shown
        // twice.
        return new FoundPlace(
            label,
            address == label ? null : address,
            [],
            point.Latitude,
            point.Longitude);
    }
}
