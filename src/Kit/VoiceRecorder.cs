using System.Diagnostics;
using Windows.Media.Capture;
using Windows.Media.MediaProperties;
using Windows.Storage;

namespace FenteLix.Kit;

/// <summary>
/// One voice clip from the default microphone, written as a WAV file (16-bit PCM) in the temporary
/// folder. Finish hands back the clip with its length and its waveform; Cancel drops it.
/// </summary>
internal sealed class VoiceRecorder
{
    /// <summary>Waveform bars at most, each the loudest stretch of its share of the clip.</summary>
    internal const int Bars = 100;
    /// <summary>A full-scale bar, as the timeline draws them.</summary>
    internal const ushort Full = 1024;

    private readonly MediaCapture _capture;
    private readonly StorageFile _file;
    private readonly Stopwatch _clock = Stopwatch.StartNew();
    private bool _done;

    private VoiceRecorder(MediaCapture capture, StorageFile file)
    {
        _capture = capture;
        _file = file;
    }

    /// <summary>Seconds since the capture began.</summary>
    public double Elapsed => _clock.Elapsed.TotalSeconds;

    /// <summary>Starts capturing, or null when there is no microphone or no access to it.</summary>
    public static async Task<VoiceRecorder?> Start()
    {
        MediaCapture? capture = null;
        try
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "FenteLix", "voice")).FullName;
            var dir = await StorageFolder.GetFolderFromPathAsync(folder);
            var file = await dir.CreateFileAsync(Guid.NewGuid().ToString("N") + ".wav", CreationCollisionOption.GenerateUniqueName);
            capture = new MediaCapture();
            await capture.InitializeAsync(new MediaCaptureInitializationSettings
            {
                StreamingCaptureMode = StreamingCaptureMode.Audio,
                MediaCategory = MediaCategory.Speech,
            });
            await capture.StartRecordToStorageFileAsync(MediaEncodingProfile.CreateWav(AudioEncodingQuality.Low), file);
            return new VoiceRecorder(capture, file);
        }
        catch (Exception)
        {
            // No microphone, access denied, or the file could not be made.
            capture?.Dispose();
            return null;
        }
    }

    /// <summary>Stops and drops the clip.</summary>
    public async void Cancel()
    {
        if (!await Stop())
            return;
        try
        {
            File.Delete(_file.Path);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // The temporary folder keeps it.
        }
    }

    /// <summary>Stops and hands back the clip, or null when it could not be closed.</summary>
    public async Task<Recording?> Finish()
    {
        ulong heard = (ulong)_clock.ElapsedMilliseconds;
        if (!await Stop())
            return null;
        try
        {
            var (duration, waveform) = Read(await File.ReadAllBytesAsync(_file.Path));
            return new Recording(_file.Path, duration ?? heard, waveform);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            return null;
        }
    }

    /// <summary>True the first time; the file is then complete.</summary>
    private async Task<bool> Stop()
    {
        if (_done)
            return false;
        _done = true;
        _clock.Stop();
        try
        {
            await _capture.StopRecordAsync();
            return true;
        }
        catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException or InvalidOperationException)
        {
            return false;
        }
        finally
        {
            _capture.Dispose();
        }
    }

    /// <summary>
    /// The length and the waveform of a 16-bit PCM WAV file. The length is null when the file
    /// is no such WAV (the waveform is then empty); a data chunk that claims more than the file
    /// holds is read to the file's end.
    /// </summary>
    internal static (ulong? DurationMs, List<ushort> Waveform) Read(byte[] wav)
    {
        if (wav.Length < 12 || !Tag(wav, 0, "RIFF") || !Tag(wav, 8, "WAVE"))
            return (null, []);
        int channels = 0, rate = 0, bits = 0, format = 0;
        for (int at = 12; at + 8 <= wav.Length;)
        {
            long size = BitConverter.ToUInt32(wav, at + 4);
            int body = at + 8;
            if (Tag(wav, at, "fmt ") && size >= 16 && body + 16 <= wav.Length)
            {
                format = BitConverter.ToUInt16(wav, body);
                channels = BitConverter.ToUInt16(wav, body + 2);
                rate = BitConverter.ToInt32(wav, body + 4);
                bits = BitConverter.ToUInt16(wav, body + 14);
            }
            else if (Tag(wav, at, "data"))
            {
                // PCM, or the extensible form that carries it.
                if ((format != 1 && format != 0xFFFE) || bits != 16 || channels == 0 || rate <= 0)
                    return (null, []);
                int length = (int)Math.Min(size, wav.Length - body);
                int frames = length / (2 * channels);
                return ((ulong)frames * 1000 / (ulong)rate, Waveform(wav.AsSpan(body, frames * 2 * channels), channels));
            }
            // Chunks are padded to an even length.
            at = (int)Math.Min(int.MaxValue, body + size + (size & 1));
        }
        return (null, []);
    }

    private static bool Tag(byte[] data, int at, string tag) =>
        at + 4 <= data.Length && data[at] == tag[0] && data[at + 1] == tag[1] && data[at + 2] == tag[2] && data[at + 3] == tag[3];

    /// <summary>One bar per equal share of the frames (fewer for a very short clip): its loudest sample, scaled to Full.</summary>
    private static List<ushort> Waveform(ReadOnlySpan<byte> samples, int channels)
    {
        int frames = samples.Length / (2 * channels);
        int bars = Math.Min(Bars, frames);
        var waveform = new List<ushort>(bars);
        for (int bar = 0; bar < bars; bar++)
        {
            int from = (int)((long)frames * bar / bars), to = (int)((long)frames * (bar + 1) / bars);
            int peak = 0;
            for (int i = from * channels; i < to * channels; i++)
                peak = Math.Max(peak, Math.Abs((int)BitConverter.ToInt16(samples.Slice(i * 2, 2))));
            waveform.Add((ushort)Math.Min(Full, peak * Full / 32767));
        }
        return waveform;
    }
}
