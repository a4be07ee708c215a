/*
 * Converts two tagged variant types, TextBlockKind and ThreadItem, to and from a big-endian
 * stream. Each variant is encoded as a 4-byte integer tag numbered from 1, followed by its fields
 * in declaration order, and each field is handled by its own field converter. In each converter,
 * Read decodes the tag and rebuilds the variant, AllocationSize adds the 4-byte tag to the size of
 * each field, and Write emits the same tag and fields. All three methods must agree on tag numbers
 * and field order, or a written value will be misread. An unknown tag or an unmatched variant
 * throws InternalException.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;



namespace FenteLix.Core {
/// <summary>
/// Fixed tag mapping: Paragraph 1, Quote 2, Code 3, ListItem 4, Heading 5.
/// </summary>
class FfiConverterTypeTextBlockKind: FfiConverterRustBuffer<TextBlockKind> {
    /// <summary>
    /// The converter has no instance state, so one shared object can serve every call.
    /// </summary>
    public static FfiConverterRustBuffer<TextBlockKind> INSTANCE = new FfiConverterTypeTextBlockKind();

    /// <summary>
    /// Reads the tag, then exactly the fields of that variant, which leaves the stream just past
    /// this value.
    /// </summary>
    public override TextBlockKind Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1:
                return new TextBlockKind.Paragraph(
                    );
            case 2:
                return new TextBlockKind.Quote(
                    );
            case 3:
                return new TextBlockKind.Code(
                    FfiConverterOptionalString.INSTANCE.Read(stream)
                    );
            case 4:
                // C# evaluates arguments left to right, so ordered, depth and number are read in
                // the order Write emits them. Swapping the two UInt32 reads would silently
                // exchange depth and number.
                return new TextBlockKind.ListItem(
                    FfiConverterBoolean.INSTANCE.Read(stream),
                    FfiConverterUInt32.INSTANCE.Read(stream),
                    FfiConverterUInt32.INSTANCE.Read(stream)
                    );
            case 5:
                return new TextBlockKind.Heading(
                    FfiConverterUInt32.INSTANCE.Read(stream)
                    );
            // A tag outside 1 to 5, such as 0 or 6, means the stream is out of step with this
            // layout. The message reports the raw integer.
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTextBlockKind.Read()", value));
        }
    }

    /// <summary>
    /// Must equal the byte count Write produces for the same value. Paragraph and Quote have no
    /// fields, so they need only the 4-byte tag.
    /// </summary>
    public override int AllocationSize(TextBlockKind value) {
        switch(value) {
            case TextBlockKind.Paragraph:
                return 4;
            case TextBlockKind.Quote:
                return 4;
            // The optional-string converter decides the size of language, whether or not a value
            // is present.
            case TextBlockKind.Code(var language):
                return 4
                    + FfiConverterOptionalString.INSTANCE.AllocationSize(language);
            case TextBlockKind.ListItem(var ordered, var depth, var number):
                return 4
                    + FfiConverterBoolean.INSTANCE.AllocationSize(ordered)
                    + FfiConverterUInt32.INSTANCE.AllocationSize(depth)
                    + FfiConverterUInt32.INSTANCE.AllocationSize(number);
            case TextBlockKind.Heading(var level):
                return 4
                    + FfiConverterUInt32.INSTANCE.AllocationSize(level);
            // Type patterns never match null, so a null value ends up here, as does any
            // TextBlockKind subtype not listed above.
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTextBlockKind.AllocationSize()", value));
        }
    }

    /// <summary>
    /// Emits the tag first, then the fields in the order Read consumes them.
    /// </summary>
    public override void Write(TextBlockKind value, BigEndianStream stream) {
        switch(value) {
            case TextBlockKind.Paragraph:
                stream.WriteInt(1);
                break;
            case TextBlockKind.Quote:
                stream.WriteInt(2);
                break;
            case TextBlockKind.Code(var language):
                stream.WriteInt(3);
                FfiConverterOptionalString.INSTANCE.Write(language, stream);
                break;
            case TextBlockKind.ListItem(var ordered, var depth, var number):
                stream.WriteInt(4);
                FfiConverterBoolean.INSTANCE.Write(ordered, stream);
                FfiConverterUInt32.INSTANCE.Write(depth, stream);
                FfiConverterUInt32.INSTANCE.Write(number, stream);
                break;
            case TextBlockKind.Heading(var level):
                stream.WriteInt(5);
                FfiConverterUInt32.INSTANCE.Write(level, stream);
                break;
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTextBlockKind.Write()", value));
        }
    }



    
}

/// <summary>
/// A closed set of thread entries as nested records. Each entry except Run carries an Id and one
/// more string, and Run wraps a Core.Run value.
/// </summary>
internal record ThreadItem {
    public record DateDivider(string Id, string Label): ThreadItem;
    public record Run(FenteLix.Core.Run RunValue): ThreadItem;
    public record Notice(string Id, string Text): ThreadItem;
    public record ReadMarker(string Id, string Text): ThreadItem;
    public record Start(string Id, string Text): ThreadItem;
}

/// <summary>
/// Fixed tag mapping: DateDivider 1, Run 2, Notice 3, ReadMarker 4, Start 5.
/// </summary>
class FfiConverterTypeThreadItem: FfiConverterRustBuffer<ThreadItem> {
    public static FfiConverterRustBuffer<ThreadItem> INSTANCE = new FfiConverterTypeThreadItem();

    /// <summary>
    /// Notice, ReadMarker and Start share the same two-string layout, so only the tag tells them
    /// apart. A wrong tag would decode as the wrong kind without any error.
    /// </summary>
    public override ThreadItem Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1:
                return new ThreadItem.DateDivider(
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream)
                    );
            // The whole Run payload is read by FfiConverterTypeRun, which consumes as many bytes
            // as a Run needs.
            case 2:
                return new ThreadItem.Run(
                    FfiConverterTypeRun.INSTANCE.Read(stream)
                    );
            case 3:
                return new ThreadItem.Notice(
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream)
                    );
            case 4:
                return new ThreadItem.ReadMarker(
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream)
                    );
            case 5:
                return new ThreadItem.Start(
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream)
                    );
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeThreadItem.Read()", value));
        }
    }

    /// <summary>
    /// For example, a DateDivider costs 4 + size(id) + size(label). That sum must match what Write
    /// emits, or the buffer sized from it will not fit.
    /// </summary>
    public override int AllocationSize(ThreadItem value) {
        switch(value) {
            case ThreadItem.DateDivider(var id, var label):
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(id)
                    + FfiConverterString.INSTANCE.AllocationSize(label);
            // Positional deconstruction binds runvalue to the record's RunValue property.
            case ThreadItem.Run(var runvalue):
                return 4
                    + FfiConverterTypeRun.INSTANCE.AllocationSize(runvalue);
            case ThreadItem.Notice(var id, var text):
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(id)
                    + FfiConverterString.INSTANCE.AllocationSize(text);
            case ThreadItem.ReadMarker(var id, var text):
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(id)
                    + FfiConverterString.INSTANCE.AllocationSize(text);
            case ThreadItem.Start(var id, var text):
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(id)
                    + FfiConverterString.INSTANCE.AllocationSize(text);
            // Reached for null or for any ThreadItem subtype not listed above.
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeThreadItem.AllocationSize()", value));
        }
    }

    /// <summary>
    /// For every string-pair variant, id is written before the second string, and Read depends on
    /// that order.
    /// </summary>
    public override void Write(ThreadItem value, BigEndianStream stream) {
        switch(value) {
            case ThreadItem.DateDivider(var id, var label):
                stream.WriteInt(1);
                FfiConverterString.INSTANCE.Write(id, stream);
                FfiConverterString.INSTANCE.Write(label, stream);
                break;
            case ThreadItem.Run(var runvalue):
                stream.WriteInt(2);
                FfiConverterTypeRun.INSTANCE.Write(runvalue, stream);
                break;
            case ThreadItem.Notice(var id, var text):
                stream.WriteInt(3);
                FfiConverterString.INSTANCE.Write(id, stream);
                FfiConverterString.INSTANCE.Write(text, stream);
                break;
            case ThreadItem.ReadMarker(var id, var text):
                stream.WriteInt(4);
                FfiConverterString.INSTANCE.Write(id, stream);
                FfiConverterString.INSTANCE.Write(text, stream);
                break;
            case ThreadItem.Start(var id, var text):
                stream.WriteInt(5);
                FfiConverterString.INSTANCE.Write(id, stream);
                FfiConverterString.INSTANCE.Write(text, stream);
                break;
            default:
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeThreadItem.Write()", value));
        }
    }
}



} // FenteLix.Core
