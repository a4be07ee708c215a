using System.Globalization;

namespace FenteLix;

/// <summary>
/// What the command line asks of this run: a screenshot to write, a client size, an interface
/// scale, a demo screen, and a demo line to burn. Every flag takes the argument that follows it.
/// A value that does not parse leaves its member null, so the window keeps its default.
/// "--background" is not among them: Startup and Activation read it from the command line.
/// </summary>
sealed record LaunchOptions(string? Shot, (int width, int height)? Size, uint? Scale, string? Demo, double? BurnAt, string? Burn)
{
    public static LaunchOptions Parse(IReadOnlyList<string> args)
    {
        string? shot = null, demo = null, burn = null;
        (int, int)? size = null;
        uint? scale = null;
        double? burnAt = null;
        // A flag at the very end has no value and is ignored, as are arguments that are no flag
        // of ours (Velopack's, a toast's).
        for (int i = 0; i + 1 < args.Count; i++)
        {
            string value = args[i + 1];
            switch (args[i])
            {
                case "--shot": shot = value; break;
                case "--size": size = ParseSize(value); break;
                case "--scale": scale = uint.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out uint s) && s > 0 ? s : null; break;
                case "--demo": demo = value; break;
                case "--burn-at": burnAt = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double t) && t >= 0 ? t : null; break;
                case "--burn": burn = value; break;
                default: continue;
            }
            i++;
        }
        return new LaunchOptions(shot, size, scale, demo, burnAt, burn);
    }

    // "1280x800": width and height in pixels, both above zero.
    static (int, int)? ParseSize(string value)
    {
        var parts = value.Split('x', 'X');
        return parts.Length == 2
            && int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out int w) && w > 0
            && int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out int h) && h > 0
            ? (w, h) : null;
    }
}
