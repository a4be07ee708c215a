/*
 * Round-trips Action, State and NotifyError values through the generated converters, checking each
 * value twice on the way. AllocationSize must cover what Write produced, and Read must consume
 * every byte. One case pins the exact big-endian bytes of a small Action so the layout itself is
 * tested, not only symmetry. Unknown tags and a buffer cut short must throw InternalException
 * rather than yield a value. The last test writes an empty array into a default RustBuffer.
 */
using FenteLix.Core;
using Action = FenteLix.Core.Action;

namespace FenteLix.Tests;

// The converters' Read/Write/AllocationSize over an in-memory stream: the same path Lower and
// Lift take inside a native buffer, without the native library.
public class CoreConvertersTests
{
    /// <summary>
    /// Every round trip goes through here, so an AllocationSize smaller than the real encoding
    /// fails at the write, before any equality check.
    /// </summary>
    static byte[] Write<T>(FfiConverterRustBuffer<T> converter, T value)
    {
        var memory = new MemoryStream();
        converter.Write(value, new BigEndianStream(memory));
        // Lower allocates exactly AllocationSize bytes, so a value that writes more cannot cross.
        Assert.True(converter.AllocationSize(value) >= memory.Length);
        return memory.ToArray();
    }

    /// <summary>
    /// The no-remaining check catches a Read that stops early even when the value it built compares
    /// equal. For example, a Typing read that skipped its flag byte would leave 1 of its 11 bytes
    /// behind.
    /// </summary>
    static T Read<T>(FfiConverterRustBuffer<T> converter, byte[] bytes)
    {
        var stream = new BigEndianStream(new MemoryStream(bytes));
        var value = converter.Read(stream);
        Assert.False(stream.HasRemaining());
        return value;
    }

    [Fact]
    public void ActionsRoundTripWithEveryFieldKind()
    {
        // The cases cover an absent and a present optional string, a multi-byte UTF-8 path and
        // ulong.MaxValue, which exercises the top bit of an unsigned 64-bit value. They also cover
        // empty and non-empty lists, a nested SendPlace with optional doubles and an enum, and a
        // null enum.
        Action[] actions =
        [
            new Action.SendVoice("!room:x", null, "/tmp/v.ogg", "audio/ogg", 4200, [0, 7, 65535]),
            new Action.SendVoice("!room:x", "$root", "/tmp/ü.ogg", "audio/ogg", ulong.MaxValue, []),
            new Action.SendLocation("!room:x", null,
                new SendPlace(51.5, -0.125, null, "Café", null, PlaceKind.Coffee, true)),
            new Action.SendLocation("!room:x", "$root",
                new SendPlace(-33.75, 151.25, 12.5, null, "1 Road", null, false)),
            new Action.EditFilter("f1", FilterFocus.Chats),
            new Action.EditFilter("f2", null),
            new Action.Typing("!room:x", false),
        ];
        foreach (var action in actions)
        {
            var back = Read(FfiConverterTypeAction.INSTANCE, Write(FfiConverterTypeAction.INSTANCE, action));
            Assert.True(Structural.Equal(action, back), $"{action} came back as {back}");
        }
    }

    [Fact]
    public void WireIsBigEndianWithUtf8ByteLengths()
    {
        // Typing is tag 148: i32 tag, i32 byte length and the UTF-8 bytes of the room, one flag byte.
        var bytes = Write(FfiConverterTypeAction.INSTANCE, new Action.Typing("é", true));
        // The length field is 2 because it counts UTF-8 bytes (C3 A9), not the single char of "é".
        // Big-endian puts 148 in the last byte of the tag, and the trailing 1 is true.
        Assert.Equal(new byte[] { 0, 0, 0, 148, 0, 0, 0, 2, 0xC3, 0xA9, 1 }, bytes);
    }

    /// <summary>
    /// With full set, every optional and list is filled. With it clear, they are null, empty or "",
    /// so presence and absence of each field are both encoded. One count is "2" against "", so an
    /// empty string is tested as distinct from a missing one.
    /// </summary>
    static RabbitState Rabbit(bool full) => new(
        Enabled: full,
        Greeting: "Hello",
        Placeholder: "Ask",
        SearchPlaceholder: "Search",
        Suggestions: full ? [new RabbitSuggestion("s1", "Plan a trip", "Plan a trip to ")] : [],
        Mood: full ? RabbitMood.Thinking : RabbitMood.Idle,
        Status: full ? "Thinking…" : null,
        Conversation: full
            ? new RabbitConversation("!r:x",
                [new ThreadItem.DateDivider("d1", "Today"), new ThreadItem.Notice("n1", "Started")],
                ["pending"], false, true)
            : null,
        Editing: full ? new RabbitEditing("c1", "Edit", "text") : null,
        Menu: new RabbitMenu("Model",
            new RabbitModel("Small", "On this device", full ? "Remove download" : null, "Reads", "All chats",
                "Leave out", full ? "2" : "", "Note", "More", "Suggestions", full, "Clear history"),
            "History",
            full ? [new RabbitHistoryGroup("Today", [new RabbitHistoryRow("!r:x", "Trip", "10:00", true)])] : [],
            "Nothing yet"),
        Labels: new RabbitLabels("Rabbit", "History", "Menu", "New chat", "Back", "Search", "Create", "Settings",
            "Add media", "Dictate", "Stop", "Send", "Listening", "Mic needed", "Open settings", "Retry", "Not sent"));

    [Fact]
    public void StatesRoundTripWithNestedRecordsAndOptionals()
    {
        // The third state nests a list of rows, each carrying an Avatar record with its own
        // optional field.
        State[] states =
        [
            new State.Rabbit(Rabbit(full: true)),
            new State.Rabbit(Rabbit(full: false)),
            new State.RabbitLeaveOut(new RabbitLeaveOutState("Leave out", "Note",
                [new RabbitLeaveOutRow("!r:x", "Chat", new Avatar("C", 200, null, true), true, false)])),
        ];
        foreach (var state in states)
        {
            var back = Read(FfiConverterTypeState.INSTANCE, Write(FfiConverterTypeState.INSTANCE, state));
            Assert.True(Structural.Equal(state, back), $"{state} came back as {back}");
        }
        // The two Rabbit states differ only in optionals and nested values, and must not read back alike.
        Assert.False(Structural.Equal(
            Read(FfiConverterTypeState.INSTANCE, Write(FfiConverterTypeState.INSTANCE, states[0])), states[1]));
    }

    [Theory]
    [InlineData(new byte[] { 0, 0, 0, 0 })]
    [InlineData(new byte[] { 0, 0, 0, 225 })]
    [InlineData(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF })]
    public void UnknownActionTagIsRejected(byte[] bytes)
    {
        // Tag 0, tag 225 and all-ones, which reads as -1 for an i32 tag, are each rejected.
        Assert.Throws<InternalException>(() => FfiConverterTypeAction.INSTANCE.Read(new BigEndianStream(new MemoryStream(bytes))));
    }

    [Fact]
    public void UnknownStateTagAndTruncatedBufferAreRejected()
    {
        // A State tag of 25 is rejected the same way an unknown Action tag is.
        Assert.Throws<InternalException>(() =>
            FfiConverterTypeState.INSTANCE.Read(new BigEndianStream(new MemoryStream([0, 0, 0, 25]))));
        // Typing on "é" cut before its flag byte.
        Assert.Throws<InternalException>(() =>
            FfiConverterTypeAction.INSTANCE.Read(new BigEndianStream(new MemoryStream([0, 0, 0, 148, 0, 0, 0, 2, 0xC3, 0xA9]))));
    }

    [Fact]
    public void NotifyErrorCarriesItsMessage()
    {
        // The error converter must bring back both the Failed case and its message text.
        var bytes = Write(FfiConverterTypeNotifyError.INSTANCE, new NotifyException.Failed("offline"));
        var back = Read(FfiConverterTypeNotifyError.INSTANCE, bytes);
        Assert.Equal("offline", Assert.IsType<NotifyException.Failed>(back).Message);
    }

    /// <summary>
    /// There is no assertion: the test passes as long as the write does not throw.
    /// </summary>
    [Fact]
    public void EmptyStringFitsABufferWithNoCapacity()
    {
        // rustbuffer_alloc(0) of a uniffi core hands back capacity 0, and String.Lower("") writes an empty array into it.
        default(RustBuffer).AsWriteableStream().WriteBytes([]);
    }
}
