/*
 * Exercises the host-side helpers. VoiceRecorder.Read turns WAV bytes into a duration and a
 * waveform of loudness bars. Notices.Decide plans toasts, spoken notices and removals, and returns
 * a Kept set that the next call takes as its already-shown set. LockOverlay.Settable applies the
 * PIN rule, and Reminders.Due and Next pick what to raise now and when to wake. The Wav builder
 * writes the header by hand, so a test can choose format, channels, an extra chunk and a false
 * data length.
 */
using System.Text;
using FenteLix.Core;
using FenteLix.Kit;

namespace FenteLix.Tests;

public class HostServicesTests
{
    /// <summary>A 16-bit PCM WAV: the chunks given, then the samples; dataSize overrides the data chunk's stated length.</summary>
    static byte[] Wav(short[] samples, int rate = 8000, short channels = 1, short format = 1, uint? dataSize = null, byte[]? extra = null)
    {
        var stream = new MemoryStream();
        var w = new BinaryWriter(stream);
        w.Write(Encoding.ASCII.GetBytes("RIFF"));
        // The RIFF size field is left 0, so these clips never state a correct overall length.
        w.Write(0u);
        w.Write(Encoding.ASCII.GetBytes("WAVE"));
        w.Write(Encoding.ASCII.GetBytes("fmt "));
        w.Write(16u);
        w.Write(format);
        w.Write(channels);
        w.Write(rate);
        // The byte rate is rate × channels × 2, for example 8000 × 1 × 2 = 16000 bytes per second,
        // and block align is 2 bytes per channel per frame.
        w.Write(rate * channels * 2);
        w.Write((short)(channels * 2));
        w.Write((short)16);
        if (extra is not null)
        {
            w.Write(Encoding.ASCII.GetBytes("LIST"));
            w.Write((uint)extra.Length);
            w.Write(extra);
            // RIFF chunks are padded to an even length. The extra [1, 2, 3] gets one zero byte
            // that its stated size of 3 does not count.
            if (extra.Length % 2 == 1) w.Write((byte)0);
        }
        w.Write(Encoding.ASCII.GetBytes("data"));
        // The dataSize override lets a header claim more sample bytes than actually follow.
        w.Write(dataSize ?? (uint)(samples.Length * 2));
        foreach (short s in samples) w.Write(s);
        return stream.ToArray();
    }

    [Fact]
    public void AVoiceClipGetsItsLengthAndAWaveformOfItsLoudness()
    {
        // One second: silent, then full scale.
        short[] samples = [.. Enumerable.Repeat((short)0, 4000), .. Enumerable.Repeat(short.MaxValue, 4000)];

        var (duration, waveform) = VoiceRecorder.Read(Wav(samples, extra: [1, 2, 3]));

        Assert.Equal(1000ul, duration);
        Assert.Equal(VoiceRecorder.Bars, waveform.Count);
        Assert.All(waveform.Take(50), bar => Assert.Equal(0, bar));
        Assert.All(waveform.Skip(50), bar => Assert.Equal(VoiceRecorder.Full, bar));
    }

    [Fact]
    public void AClipWhoseHeaderOverstatesItsDataIsReadToTheEnd()
    {
        // Stereo, a quarter of a second, the loudest sample negative and in the right channel.
        short[] samples = [.. Enumerable.Range(0, 4000).Select(i => i % 2 == 1 ? short.MinValue : (short)0)];

        var (duration, waveform) = VoiceRecorder.Read(Wav(samples, channels: 2, dataSize: uint.MaxValue));

        Assert.Equal(250ul, duration);
        Assert.All(waveform, bar => Assert.Equal(VoiceRecorder.Full, bar));
    }

    [Fact]
    public void AFileThatIsNoPcmWavHasNoLengthAndNoWaveform()
    {
        // Format 3 is not the PCM format 1 the builder writes by default. Both this and a file
        // with no RIFF header give a null duration and no bars.
        var (duration, waveform) = VoiceRecorder.Read(Wav([1, 2, 3], format: 3));
        Assert.Null(duration);
        Assert.Empty(waveform);
        Assert.Null(VoiceRecorder.Read(Encoding.ASCII.GetBytes("not a wave file")).DurationMs);
    }

    /// <summary>
    /// The event id is "$e" plus the id, and the room is also passed as the title argument.
    /// </summary>
    static OsNotice Notice(ulong id, string room) =>
        new(id, room, "$e" + id, null, room, "Ana", "hello", true, NoticeKind.Dm, "hello", "Ana", "@ana:example.org",
            null, "Ana", null, null, false, false);

    [Fact]
    public void EachNoticeIsShownOnceAndClearedOrReadOnesGo()
    {
        // The third notice repeats id 2, which must be toasted only once. "!d" is the one room
        // listed for removal.
        var state = new NoticesState([Notice(1, "!a"), Notice(2, "!b"), Notice(2, "!b")],
            [new NoticeClear("!c", "$old")], 3, [], ["!d"]);

        var first = Host.Notices.Decide(state, new HashSet<ulong>(), foreground: false);
        // Feeding first.Kept back in as the shown set is how the host remembers across calls, so
        // the same state gives nothing fresh the second time.
        var again = Host.Notices.Decide(state, first.Kept, foreground: false);

        Assert.Equal([1ul, 2ul], first.Toast.Select(n => n.Id));
        Assert.Equal([1ul, 2ul], first.Fresh.Select(n => n.Id));
        Assert.Equal(["!c/$old"], first.Remove.Select(c => c.RoomId + "/" + c.EventId));
        Assert.Equal(["!d"], first.RemoveRooms);
        Assert.Empty(again.Fresh);
        Assert.Empty(again.Toast);
    }

    [Fact]
    public void WithTheWindowInFrontANoticeIsSaidThereUnlessItsRoomIsOpen()
    {
        // "!open" in the fourth list is the room open in the window.
        var state = new NoticesState([Notice(1, "!open"), Notice(2, "!other")], [], 1, ["!open"], []);

        var plan = Host.Notices.Decide(state, new HashSet<ulong>(), foreground: true);

        Assert.Empty(plan.Toast);
        Assert.Equal([2ul], plan.Say.Select(n => n.Id));
        Assert.Equal([1ul, 2ul], plan.Fresh.Select(n => n.Id));
    }

    [Fact]
    public void TheShownSetKeepsOnlyTheNoticesTheStateStillHolds()
    {
        // Id 1 was shown but the state no longer holds it, so it drops out of Kept. Id 2 is
        // neither fresh nor toasted because it was already shown.
        var plan = Host.Notices.Decide(new NoticesState([Notice(2, "!a")], [], 0, [], []), new HashSet<ulong> { 1, 2 }, false);

        Assert.Equal([2ul], plan.Kept);
        Assert.Empty(plan.Fresh);
    }

    /// <summary>
    /// Only exactly four ASCII digits typed the same twice pass. Arabic-Indic digits are rejected
    /// even though they are Unicode decimal digits.
    /// </summary>
    [Theory]
    [InlineData("0429", "0429", true)]
    [InlineData("0429", "0428", false)]
    [InlineData("042", "042", false)]
    [InlineData("04a9", "04a9", false)]
    [InlineData("\u0660\u0664\u0662\u0669", "\u0660\u0664\u0662\u0669", false)]
    public void OnlyTheSameFourDigitsTwiceMakeAPinThePadCanType(string pin, string again, bool settable) =>
        Assert.Equal(settable, Screens.LockOverlay.Settable(pin, again));

    static LocalReminder Reminder(string id, ulong at) => new(id, at, "Call Ana", "about the trip", "!a");

    [Fact]
    public void AReminderIsRaisedAtItsTimeOnceAndTheTimerAimsAtTheNext()
    {
        // At time 1000, Due includes "past" (500) and "now" (1000, so the bound is inclusive). It
        // leaves out "later" (3000) and "raised". Next is the earliest unraised time, 500, even
        // though that time has already passed.
        LocalReminder[] list = [Reminder("past", 500), Reminder("now", 1000), Reminder("later", 3000), Reminder("raised", 100)];
        var raised = new HashSet<string> { "raised" };

        Assert.Equal(["past", "now"], Host.Reminders.Due(list, raised, 1000).Select(r => r.Id));
        Assert.Equal(500ul, Host.Reminders.Next(list, raised));
        raised.UnionWith(["past", "now"]);
        Assert.Empty(Host.Reminders.Due(list, raised, 1000));
        Assert.Equal(3000ul, Host.Reminders.Next(list, raised));
    }
}
