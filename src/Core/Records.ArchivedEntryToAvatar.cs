/*
 * Declares four immutable records (ArchivedEntry, ArchivedState, Ask, Avatar), each paired with a
 * converter that turns it to and from a big-endian byte stream. Read rebuilds a record one field
 * at a time in declaration order. Write emits the same fields in the same order. AllocationSize
 * adds up each field's encoded size so a buffer can be sized before Write runs. Each field is
 * handled by a shared per-type converter (string, integer, boolean, optional, sequence or enum),
 * so the three methods of a converter must list identical fields in identical order, or every
 * later field is read misaligned.
 */
#pragma warning disable 105
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

[assembly: DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory | DllImportSearchPath.UserDirectories)]
#pragma warning restore 105

#pragma warning disable 1591

namespace FenteLix.Core

{
    /// <summary>
    /// Count is carried as a string, not a number, so it crosses the boundary as text exactly like
    /// Title.
    /// </summary>
    internal record ArchivedEntry(
        string Title, 
        string Count
    );
    class FfiConverterTypeArchivedEntry: FfiConverterRustBuffer<ArchivedEntry> {
        /// <summary>
        /// The converter keeps no instance fields, so this single static instance serves every
        /// caller.
        /// </summary>
        public static FfiConverterTypeArchivedEntry INSTANCE = new FfiConverterTypeArchivedEntry();

        public override ArchivedEntry Read(BigEndianStream stream) {
            // C# evaluates constructor arguments left to right, so the first string in the stream
            // becomes Title and the second becomes Count.
            return new ArchivedEntry(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The result must equal the bytes Write produces for the same value, since it is the sum
        /// of the two string sizes Write emits.
        /// </summary>
        public override int AllocationSize(ArchivedEntry value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterString.INSTANCE.AllocationSize(value.Count);
        }

        public override void Write(ArchivedEntry value, BigEndianStream stream) {
                // Title goes first and Count second, mirroring Read; swapping them here alone
                // would silently exchange the two values.
                FfiConverterString.INSTANCE.Write(value.Title, stream);
                FfiConverterString.INSTANCE.Write(value.Count, stream);
        }
    }
    /// <summary>
    /// Rows sits between Title and Count, so its variable-length encoding decides where Count
    /// begins in the stream.
    /// </summary>
    internal record ArchivedState(
        string Title, 
        ChatRow[] Rows, 
        string Count, 
        string EmptyTitle, 
        string EmptyBody, 
        string Unarchive
    );
    class FfiConverterTypeArchivedState: FfiConverterRustBuffer<ArchivedState> {
        public static FfiConverterTypeArchivedState INSTANCE = new FfiConverterTypeArchivedState();

        public override ArchivedState Read(BigEndianStream stream) {
            // The sequence converter consumes all of Rows before Count is read; an empty Rows
            // array still takes its own encoded space.
            return new ArchivedState(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterSequenceTypeChatRow.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(ArchivedState value) {
            // The sizes are summed in the same field order as Write, including the Rows sequence's
            // full encoded size.
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterSequenceTypeChatRow.INSTANCE.AllocationSize(value.Rows) +
                FfiConverterString.INSTANCE.AllocationSize(value.Count) +
                FfiConverterString.INSTANCE.AllocationSize(value.EmptyTitle) +
                FfiConverterString.INSTANCE.AllocationSize(value.EmptyBody) +
                FfiConverterString.INSTANCE.AllocationSize(value.Unarchive);
        }

        public override void Write(ArchivedState value, BigEndianStream stream) {
                FfiConverterString.INSTANCE.Write(value.Title, stream);
                // Rows is written second, matching its position in Read and AllocationSize.
                FfiConverterSequenceTypeChatRow.INSTANCE.Write(value.Rows, stream);
                FfiConverterString.INSTANCE.Write(value.Count, stream);
                FfiConverterString.INSTANCE.Write(value.EmptyTitle, stream);
                FfiConverterString.INSTANCE.Write(value.EmptyBody, stream);
                FfiConverterString.INSTANCE.Write(value.Unarchive, stream);
        }
    }
    /// <summary>
    /// Progress, Note and InputHint are the nullable fields; their presence is encoded by the
    /// optional converters rather than by the record.
    /// </summary>
    internal record Ask(
        ulong Id, 
        AskKind Kind, 
        string Title, 
        string Body, 
        string Confirm, 
        string Cancel, 
        bool Destructive, 
        bool Busy, 
        float? Progress, 
        string? Note, 
        string? InputHint
    );
    class FfiConverterTypeAsk: FfiConverterRustBuffer<Ask> {
        public static FfiConverterTypeAsk INSTANCE = new FfiConverterTypeAsk();

        public override Ask Read(BigEndianStream stream) {
            // The order is Id, Kind, four strings, two booleans, an optional float and two
            // optional strings. Note and InputHint share a type, so reordering them in one method
            // would not fail but would swap their values.
            return new Ask(
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterTypeAskKind.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterOptionalFloat.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(Ask value) {
            return 
                FfiConverterUInt64.INSTANCE.AllocationSize(value.Id) +
                FfiConverterTypeAskKind.INSTANCE.AllocationSize(value.Kind) +
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterString.INSTANCE.AllocationSize(value.Body) +
                FfiConverterString.INSTANCE.AllocationSize(value.Confirm) +
                FfiConverterString.INSTANCE.AllocationSize(value.Cancel) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Destructive) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Busy) +
                FfiConverterOptionalFloat.INSTANCE.AllocationSize(value.Progress) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Note) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.InputHint);
        }

        public override void Write(Ask value, BigEndianStream stream) {
                FfiConverterUInt64.INSTANCE.Write(value.Id, stream);
                // Kind is delegated to its own converter, so its encoded width comes from that
                // converter rather than from here.
                FfiConverterTypeAskKind.INSTANCE.Write(value.Kind, stream);
                FfiConverterString.INSTANCE.Write(value.Title, stream);
                FfiConverterString.INSTANCE.Write(value.Body, stream);
                FfiConverterString.INSTANCE.Write(value.Confirm, stream);
                FfiConverterString.INSTANCE.Write(value.Cancel, stream);
                FfiConverterBoolean.INSTANCE.Write(value.Destructive, stream);
                FfiConverterBoolean.INSTANCE.Write(value.Busy, stream);
                // A null Progress is written through the optional converter, so null and 0.0
                // remain distinguishable on the other side.
                FfiConverterOptionalFloat.INSTANCE.Write(value.Progress, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.Note, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.InputHint, stream);
        }
    }
    /// <summary>
    /// Tint is a byte, so it is limited to 0 through 255.
    /// </summary>
    internal record Avatar(
        string Initials, 
        byte Tint, 
        string? Path, 
        bool Rounded
    );
    class FfiConverterTypeAvatar: FfiConverterRustBuffer<Avatar> {
        public static FfiConverterTypeAvatar INSTANCE = new FfiConverterTypeAvatar();

        public override Avatar Read(BigEndianStream stream) {
            // The fields are read in this order: Initials string, Tint byte, optional Path, then
            // Rounded boolean.
            return new Avatar(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt8.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(Avatar value) {
            // The optional Path's size depends on whether it is null, so an Avatar's size varies
            // with it as well as with the Initials length.
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Initials) +
                FfiConverterUInt8.INSTANCE.AllocationSize(value.Tint) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Path) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Rounded);
        }

        public override void Write(Avatar value, BigEndianStream stream) {
                FfiConverterString.INSTANCE.Write(value.Initials, stream);
                FfiConverterUInt8.INSTANCE.Write(value.Tint, stream);
                // Path is written through the optional converter, so a null Path is encoded rather
                // than skipped, and Rounded still lands in the position Read expects.
                FfiConverterOptionalString.INSTANCE.Write(value.Path, stream);
                FfiConverterBoolean.INSTANCE.Write(value.Rounded, stream);
        }
    }
}
