using FenteLix.Core;

// The burn, kit half: watching the room and deciding which line starts burning.
namespace FenteLix.Kit;

/// <summary>Every line of a room that is burning now; the view asks for its burn by id.</summary>
internal sealed class Burns : IDisposable
{
    /// <summary>
    /// Lines are keyed by id. _shown keeps each line as last seen before deletion, and that is the
    /// text the burn draws.
    /// </summary>
    private readonly Dictionary<string, ChatLine> _shown = [];
    private readonly Dictionary<string, bool> _burned = [];
    private readonly Dictionary<string, BurningLine> _active = [];

    /// <summary>Reads the room once: starts a burn for every line that has just been burned away, unless animations are off.</summary>
    public void Observe(RoomState room)
    {
        // Read on every call, so turning animations off stops new burns from the next call on.
        bool reduced = !new Windows.UI.ViewManagement.UISettings().AnimationsEnabled;
        foreach (var item in room.Items)
        {
            if (item is not ThreadItem.Run run) continue;
            foreach (var line in run.RunValue.Lines)
            {
                bool burned = line.Kind is LineKind.Deleted { Burned: true };
                // A burn starts only when a line seen unburned on an earlier call is now burned. A
                // line first seen already burned never animates, and one already burning is not
                // restarted.
                if (burned && _burned.TryGetValue(line.Id, out var was) && !was
                    && _shown.TryGetValue(line.Id, out var before) && !reduced
                    && !_active.ContainsKey(line.Id))
                {
                    string id = line.Id;
                    var burning = new BurningLine(before, Burn.Seed(id));
                    // Takes itself out by id once finished.
                    burning.Finished += () => _active.Remove(id);
                    _active[id] = burning;
                }
                _burned[line.Id] = burned;
                // Deleted versions are not stored, so the text from before deletion survives.
                if (line.Kind is not LineKind.Deleted) _shown[line.Id] = line;
            }
        }
    }

    /// <summary>The live burn for a line, if it is burning now.</summary>
    public BurningLine? For(string id) => _active.GetValueOrDefault(id);

    public void Dispose()
    {
        foreach (var burn in _active.Values) burn.Stop();
        _active.Clear();
    }
}
