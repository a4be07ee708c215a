using System.Text.Json;

namespace FenteLix.Host;

/// How wide the rooms column is. The top bar spans the window, so the detail begins at the
/// left pane's right edge.
static class WindowLayout {
    /// <summary>
    /// The saved width is not clamped to MinList or MaxList on read, so callers must keep it inside
    /// that range.
    /// </summary>
    public const double DefaultList = 360, MinList = 280, MaxList = 560;

    // Four icon buttons sit in the detail top bar. This is their floor with margins.
    public const double MinDetail = 380;

    static string File => System.IO.Path.Combine(CoreSetup.Folder, "layout.json");

    public static double ListWidth {
        get {
            try {
                var saved = JsonSerializer.Deserialize<Saved>(System.IO.File.ReadAllText(File));
                // A missing file, a null record or a zero or negative width all fall back to
                // DefaultList.
                return saved?.List is { } w && w > 0 ? w : DefaultList;
            } catch (Exception ex) when (ex is System.IO.IOException or JsonException or UnauthorizedAccessException) {
                return DefaultList;
            }
        }
        set {
            try {
                // Write failures are swallowed, so a width that cannot be saved quietly reverts on
                // the next read.
                System.IO.File.WriteAllText(File, JsonSerializer.Serialize(new Saved(value)));
            } catch (Exception ex) when (ex is System.IO.IOException or UnauthorizedAccessException) {
            }
        }
    }

    sealed record Saved(double List);
}
