using Windows.Media.Audio;
using Windows.Storage;
using FenteLix.Core;

namespace FenteLix.Kit;

/// <summary>
/// Audio feedback. Three sounds, nothing else: a tap, a carrot, a rabbit.
///
/// The AudioGraph is built when sounds are switched on, or on the first play, and only while sounds are on.
/// Building the graph can fail on a machine with no usable audio device; every play-path is wrapped. If
/// building fails we forget that we tried, so the next play will retry.
/// </summary>
internal static class Sounds
{
    /// <summary>
    /// Copies of each sound, played in turn so that quick repeats can overlap.
    /// </summary>
    private const int Voices = 4;

    /// <summary>
    /// What a build hands back, and what <see cref="_starting"/> hands to anyone who arrives while the
    /// graph is still being built.
    /// </summary>
    private sealed record Player(AudioGraph Graph, Voice Tap, Voice Carrot, Voice Rabbit);

    /// <summary>
    /// One effect's voices — <see cref="Voices"/> copies of the same file, all outputting into the one graph.
    /// A single input node cannot restart itself, so the oldest voice is restarted instead.
    /// </summary>
    private sealed class Voice
    {
        private readonly AudioFileInputNode[] _nodes;
        private int _next;

        private Voice(AudioFileInputNode[] nodes) => _nodes = nodes;

        /// <summary>One effect's voices, each a copy of the file.</summary>
        public static async Task<Voice?> Load(AudioGraph graph, AudioDeviceOutputNode output, string name)
        {
            // Sounds are looked up beside the executable, so a missing file leaves only that
            // effect silent rather than failing the build.
            var path = Path.Combine(AppContext.BaseDirectory, "Assets", "Sounds", name + ".wav");
            if (!File.Exists(path))
            {
                return null;
            }
            var file = await StorageFile.GetFileFromPathAsync(path);

            var nodes = new List<AudioFileInputNode>();
            // Copies that fail to load are skipped, so an effect may end up with fewer than Voices
            // copies.
            for (var i = 0; i < Voices; i++)
            {
                var result = await graph.CreateFileInputNodeAsync(file);
                if (result.Status == AudioFileNodeCreationStatus.Success)
                {
                    var node = result.FileInputNode;
                    node.Stop();                       // idle until asked: nothing plays at startup
                    node.AddOutgoingConnection(output);
                    nodes.Add(node);
                }
            }
            // An effect with no copies is null; play uses ?. so the other effects still work.
            return nodes.Count > 0 ? new Voice(nodes.ToArray()) : null;
        }

        public void Play()
        {
            var node = _nodes[_next];
            // Round robin over however many copies loaded: with four, a fifth quick play restarts
            // the first.
            _next = (_next + 1) % _nodes.Length;
            // Stop and seek before Start so a copy still ringing restarts from the beginning.
            node.Stop();
            node.Seek(TimeSpan.Zero);
            node.Start();
        }
    }

    private static bool _on = true;
    private static Task<Player?>? _starting;   // the build in progress, shared by whoever arrives meanwhile
    private static Player? _player;            // the voices, built once
    private static int _generation;            // Forget opens a new one, so a build that outlives it stands down

    /// <summary>Called by Settings whenever feedback changes.</summary>
    public static void Apply(Feedback feedback)
    {
        _on = feedback.Sounds;
        if (_on)
        {
            // The result is dropped; a failed build returns null through Failed and is retried on
            // the next play.
            Ready();          // build now
        }
        else
        {
            Forget();         // let it go silent even if the last play is still ringing
        }
    }

    public static void Tap() => Play(p => p.Tap);

    public static void Carrot() => Play(p => p.Carrot);

    public static void Rabbit() => Play(p => p.Rabbit);

    /// <summary>
    /// Fire-and-forget. Async rather than blocking on the build.
    /// </summary>
    private static async void Play(Func<Player, Voice?> pick)
    {
        try
        {
            if (!_on)
            {
                return;
            }
            // Sounds may be switched off while this await is pending, hence the second check of
            // _on.
            var player = await Ready();
            if (player != null && _on)
            {
                pick(player)?.Play();
            }
        }
        catch (Exception)
        {
            // Any play-path failure drops the graph, so the next play rebuilds it.
            Forget();
        }
    }

    /// <summary>
    /// The graph, built if need be. A caller arriving while it is being built awaits the same build.
    /// </summary>
    private static Task<Player?> Ready()
    {
        if (_player != null)
        {
            return Task.FromResult<Player?>(_player);
        }
        // A successful build leaves _starting set, but _player is then non-null and answers first.
        return _starting ??= Start();
    }

    private static async Task<Player?> Start()
    {
        // Taken before any await, so a Forget during the build is seen at the check below.
        var generation = _generation;
        AudioGraph? graph = null;
        try
        {
            var created = await AudioGraph.CreateAsync(new AudioGraphSettings(Windows.Media.Render.AudioRenderCategory.SoundEffects)
            {
                // Pure output: no capture.
                QuantumSizeSelectionMode = QuantumSizeSelectionMode.LowestLatency,
            });
            if (created.Status != AudioGraphCreationStatus.Success)
            {
                return Failed(generation);
            }
            graph = created.Graph;

            var device = await graph.CreateDeviceOutputNodeAsync();
            if (device.Status != AudioDeviceNodeCreationStatus.Success)
            {
                graph.Dispose();
                return Failed(generation);
            }

            var tap = await Voice.Load(graph, device.DeviceOutputNode, "ui_tap");
            var carrot = await Voice.Load(graph, device.DeviceOutputNode, "ui_carrot");
            var rabbit = await Voice.Load(graph, device.DeviceOutputNode, "ui_rabbit");

            // A device can go away mid-session (a Bluetooth headset powering off). Without this, playback just stopped
            // until restart; with it, the next play rebuilds against whatever device is default then.
            graph.UnrecoverableErrorOccurred += (_, _) => Forget();

            // Sounds may have been switched off, or the build forgotten, while this one was still running.
            if (!_on || generation != _generation)
            {
                // This graph was never published, so it is disposed here or nobody would.
                graph.Dispose();
                return Failed(generation);
            }

            graph.Start();
            _player = new Player(graph, tap!, carrot!, rabbit!);
            return _player;
        }
        catch (Exception)
        {
            // A Dispose that throws is swallowed so that Failed still runs.
            try { graph?.Dispose(); } catch (Exception) { }
            return Failed(generation);
        }
    }

    /// <summary>Give up on this build. Only from the build that is still the current one — a build left over from a
    /// forgotten graph must not clear the build its successor is waiting on. Returns null.</summary>
    private static Player? Failed(int generation)
    {
        // A stale build gets null but leaves the newer build's _starting alone.
        if (generation == _generation)
        {
            _starting = null;
        }
        return null;
    }

    private static void Forget()
    {
        var graph = _player?.Graph;
        // State is cleared and the generation bumped before Dispose, so a throwing Dispose leaves
        // nothing pointing at the old graph.
        _player = null;
        _starting = null;
        _generation++;
        try
        {
            graph?.Dispose();
        }
        catch (Exception) { }
    }
}
