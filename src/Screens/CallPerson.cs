using System;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;
namespace FenteLix.Screens;

/// <summary>One person's picture on a call: a single brush that shows either the
/// live camera frames pulled from the engine or the person's still image.
/// </summary>
/// <remarks>Frames are premultiplied in place before the bitmap is invalidated.</remarks>
internal sealed class CallPerson
{
    readonly ImageBrush _picture;
    WriteableBitmap? _bitmap;
    ulong _seq;
    bool _hasPicture;
    string? _still;

    public CallPerson() =>
        _picture = new ImageBrush { Stretch = global::Microsoft.UI.Xaml.Media.Stretch.UniformToFill };

    public CallTile? Tile { get; private set; }

    public Brush Brush => _picture;

    public bool ShowsPicture => Tile is { Camera: true } && (_hasPicture || _still is not null);

    /// <summary>Takes the latest tile; its identity decides which engine source to pull from.
    /// Your own picture is mirrored; with the camera on and no frame yet, the still is shown.</summary>
    public void Update(CallTile tile)
    {
        // The mirror is set only when the tile first arrives or switches between you and someone
        // else, not on every update.
        var arrived = Tile is null || tile.IsMe != Tile.IsMe;
        Tile = tile;
        if (arrived)
            _picture.RelativeTransform = tile.IsMe ? new ScaleTransform { ScaleX = -1, CenterX = 0.5 } : null;
        // Camera off forgets the sequence and the live picture, so turning it back on shows the
        // still until a new first frame arrives.
        if (!tile.Camera)
        {
            _hasPicture = false;
            _seq = 0;
        }
        if (tile.Camera && !_hasPicture && tile.Still is { Length: > 0 } still && File.Exists(still))
        {
            if (_still != still)
            {
                _still = still;
                _picture.ImageSource = new BitmapImage(new Uri(still));
            }
            return;
        }
        // The live bitmap may be the source, so only a still image is cleared here.
        if (_still is not null && !_hasPicture) _picture.ImageSource = null;
        _still = null;
    }

    /// <returns>The first frame, so the caller rebuilds the clip once.</returns>
    public bool Pull(AppCore core)
    {
        if (Tile is not { Camera: true } tile) return false;
        CallFrame? frame;
        try { frame = core.CallFrame(tile.Identity, _seq); }
        catch (InternalException) { return false; }
        if (frame is null) return false;
        int w = (int)frame.Width, h = (int)frame.Height, n = w * h * 4;
        // n is four bytes per pixel, e.g. 640×480 gives 1,228,800; a frame with a shorter buffer
        // is skipped without advancing _seq.
        if (w == 0 || h == 0 || frame.Rgba.Length < n) return false;
        _seq = frame.Seq;
        if (_bitmap is null || _bitmap.PixelWidth != w || _bitmap.PixelHeight != h)
            _bitmap = new WriteableBitmap(w, h);
        if (!ReferenceEquals(_picture.ImageSource, _bitmap)) _picture.ImageSource = _bitmap;
        _still = null;
        // This rewrites frame.Rgba in place before it is copied.
        ToPremultipliedBgra(frame.Rgba.AsSpan(0, n));
        frame.Rgba.CopyTo(0, _bitmap.PixelBuffer, 0, n);
        _bitmap.Invalidate();
        if (_hasPicture) return false;
        _hasPicture = true;
        return true;
    }

    static void ToPremultipliedBgra(Span<byte> rgba)
    {
        // On little-endian Windows the lowest byte is the first in memory (red), and the write
        // puts it third, giving BGRA. With alpha 128, a channel of 255 becomes 128.
        var px = System.Runtime.InteropServices.MemoryMarshal.Cast<byte, uint>(rgba);
        for (int i = 0; i < px.Length; i++)
        {
            uint pixel = px[i], a = pixel >> 24, r = pixel & 0xFF, g = (pixel >> 8) & 0xFF, b = (pixel >> 16) & 0xFF;
            if (a != 255) { r = r * a / 255; g = g * a / 255; b = b * a / 255; }
            px[i] = (a << 24) | (r << 16) | (g << 8) | b;
        }
    }
}
