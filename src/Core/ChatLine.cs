/*
 * Defines the ChatLine record and a converter that reads and writes it on a big-endian byte
 * stream. Read rebuilds a ChatLine by calling one field converter after another, and Write emits
 * the same fields in the same sequence. AllocationSize adds up what each field converter reports
 * for the value. No field carries a name or tag in the stream, so only its position tells Read
 * which field comes next.
 */
using System.Diagnostics.CodeAnalysis;


namespace FenteLix.Core;

/// <summary>
/// Each nullable member below is paired with an Optional converter in the methods that follow, and
/// each non-nullable one with a plain converter.
/// </summary>
record ChatLine(
    string @Id,
    string? @EventId,
    LineKind @Kind,
    Quote? @Reply,
    ReactionChip[] @Reactions,
    uint @Carrots,
    bool @ICarroted,
    bool @Edited,
    SendStatus @Send,
    string? @SendError,
    bool @CanSendAnyway,
    float? @UploadProgress,
    RabbitHoleSummary? @RabbitHole,
    bool @CanReply,
    bool @CanEdit,
    bool @CanDelete,
    bool @MentionsMe,
    string? @Permalink,
    bool @Pinned,
    bool @CanPin,
    bool @CanForward,
    Bridge? @NetworkMark
);

/// <summary>
/// The three methods must keep one field order. Adding, removing or moving a field in one but not
/// the others shifts every later field, so Read would bind bytes to the wrong parameters.
/// </summary>
class FfiConverterTypeChatLine: FfiConverterRustBuffer<ChatLine> {
    /// <summary>
    /// The converter holds no fields of its own, so this one shared object serves every read and
    /// write.
    /// </summary>
    public static FfiConverterTypeChatLine INSTANCE = new FfiConverterTypeChatLine();

    /// <summary>
    /// C# evaluates arguments left to right even when they are named, so each converter takes its
    /// bytes from the stream in exactly the listed order. The names only bind the results to the
    /// record's parameters.
    /// </summary>
    public override ChatLine Read(BigEndianStream stream) {
        return new ChatLine(
            Id: FfiConverterString.INSTANCE.Read(stream),
            EventId: FfiConverterOptionalString.INSTANCE.Read(stream),
            Kind: FfiConverterTypeLineKind.INSTANCE.Read(stream),
            Reply: FfiConverterOptionalTypeQuote.INSTANCE.Read(stream),
            Reactions: FfiConverterSequenceTypeReactionChip.INSTANCE.Read(stream),
            Carrots: FfiConverterUInt32.INSTANCE.Read(stream),
            ICarroted: FfiConverterBoolean.INSTANCE.Read(stream),
            Edited: FfiConverterBoolean.INSTANCE.Read(stream),
            Send: FfiConverterTypeSendStatus.INSTANCE.Read(stream),
            SendError: FfiConverterOptionalString.INSTANCE.Read(stream),
            CanSendAnyway: FfiConverterBoolean.INSTANCE.Read(stream),
            UploadProgress: FfiConverterOptionalFloat.INSTANCE.Read(stream),
            RabbitHole: FfiConverterOptionalTypeRabbitHoleSummary.INSTANCE.Read(stream),
            CanReply: FfiConverterBoolean.INSTANCE.Read(stream),
            CanEdit: FfiConverterBoolean.INSTANCE.Read(stream),
            CanDelete: FfiConverterBoolean.INSTANCE.Read(stream),
            MentionsMe: FfiConverterBoolean.INSTANCE.Read(stream),
            Permalink: FfiConverterOptionalString.INSTANCE.Read(stream),
            Pinned: FfiConverterBoolean.INSTANCE.Read(stream),
            CanPin: FfiConverterBoolean.INSTANCE.Read(stream),
            CanForward: FfiConverterBoolean.INSTANCE.Read(stream),
            NetworkMark: FfiConverterOptionalTypeBridge.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size is the plain sum of every field converter's size for this value. Variable-length
    /// members such as Id, Reactions and the optional strings make it differ from one line to the
    /// next.
    /// </summary>
    public override int AllocationSize(ChatLine value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.@Id) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.@EventId) +
            FfiConverterTypeLineKind.INSTANCE.AllocationSize(value.@Kind) +
            FfiConverterOptionalTypeQuote.INSTANCE.AllocationSize(value.@Reply) +
            FfiConverterSequenceTypeReactionChip.INSTANCE.AllocationSize(value.@Reactions) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.@Carrots) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@ICarroted) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@Edited) +
            FfiConverterTypeSendStatus.INSTANCE.AllocationSize(value.@Send) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.@SendError) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanSendAnyway) +
            FfiConverterOptionalFloat.INSTANCE.AllocationSize(value.@UploadProgress) +
            FfiConverterOptionalTypeRabbitHoleSummary.INSTANCE.AllocationSize(value.@RabbitHole) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanReply) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanEdit) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanDelete) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@MentionsMe) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.@Permalink) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@Pinned) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanPin) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanForward) +
            FfiConverterOptionalTypeBridge.INSTANCE.AllocationSize(value.@NetworkMark);
    }

    /// <summary>
    /// Writes the fields in the order Read expects. For example, a line whose EventId is null still
    /// gets an EventId entry from the optional converter before Kind, so Kind's bytes sit where
    /// Read looks for them.
    /// </summary>
    public override void Write(ChatLine value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.@Id, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.@EventId, stream);
            FfiConverterTypeLineKind.INSTANCE.Write(value.@Kind, stream);
            FfiConverterOptionalTypeQuote.INSTANCE.Write(value.@Reply, stream);
            FfiConverterSequenceTypeReactionChip.INSTANCE.Write(value.@Reactions, stream);
            FfiConverterUInt32.INSTANCE.Write(value.@Carrots, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@ICarroted, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@Edited, stream);
            FfiConverterTypeSendStatus.INSTANCE.Write(value.@Send, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.@SendError, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanSendAnyway, stream);
            FfiConverterOptionalFloat.INSTANCE.Write(value.@UploadProgress, stream);
            FfiConverterOptionalTypeRabbitHoleSummary.INSTANCE.Write(value.@RabbitHole, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanReply, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanEdit, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanDelete, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@MentionsMe, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.@Permalink, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@Pinned, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanPin, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanForward, stream);
            // This is the last field in the shared order. A new member must take the same position
            // here, in Read and in AllocationSize.
            FfiConverterOptionalTypeBridge.INSTANCE.Write(value.@NetworkMark, stream);
    }
}
