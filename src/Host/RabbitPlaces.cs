using FenteLix.Core;
using FenteLix.Screens;
using Action = FenteLix.Core.Action;

namespace FenteLix.Host;

/// <summary>
/// Answers the assistant's place lookups: with no query, where this machine is; with one, the
/// places Windows finds for it near here. The rows are those the place sheet lists, sent as the
/// sheet sends a place.
/// </summary>
static class RabbitPlaces
{
    /// <summary>The request last taken up; the shell repeats it until it is answered.</summary>
    static ulong? _asked;

    public static void Start(AppCore core)
    {
        core.Changed += state =>
        {
            if (state is State.Shell { V1.RabbitPlace: { } request } && request.Id != _asked)
            {
                _asked = request.Id;
                Answer(core, request);
            }
        };
    }

    static async void Answer(AppCore core, RabbitPlaceRequest request)
    {
        // Without location access the search runs anywhere and there is no current place.
        Position? here = await PlaceSearch.Ask() ? await PlaceSearch.Here() : null;
        FoundPlace[] found = request.Query is { Length: > 0 } query ? await PlaceSearch.Find(query, here) : [];
        var places = new List<SendPlace>();
        if (request.Query is null && here is not null)
            places.Add(new SendPlace(here.Latitude, here.Longitude, here.AccuracyM, Title: null, Address: null, Kind: null, IsCurrent: true));
        foreach (PlaceRow row in FentelixCoreMethods.LocationPlaces(here, found).Places)
            places.Add(new SendPlace(row.Latitude, row.Longitude, null, Title: row.Title, Address: row.Address, Kind: row.Kind, IsCurrent: false));
        core.Send(new Action.RabbitPlaces(request.Id, [.. places]));
    }
}
