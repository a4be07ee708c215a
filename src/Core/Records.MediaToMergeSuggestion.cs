namespace FenteLix.Core;



// FfiConverterRecord for Media
internal class FfiConverterTypeMedia: FfiConverterRustBuffer<Media> {
    /// <summary>
    /// One shared instance, reused by every call, since the converter keeps no fields of its own.
    /// </summary>
    public static FfiConverterTypeMedia INSTANCE = new FfiConverterTypeMedia();

    

    /// <summary>
    /// Fields are read in the exact order the native core writes them and passed to the Media
    /// constructor by position, so reordering here, in Write or in the record's parameters shifts
    /// every later field.
    /// </summary>
    public override Media Read(BigEndianStream stream) {
        return new Media(
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Must equal the byte count Write produces, because the buffer is sized from this before
    /// writing. For example, no thumbnail with 640 by 480 and "image/png" gives 1 (absence tag) + 4
    /// + 4 + 4 (length) + 9 (UTF-8) = 22 bytes.
    /// </summary>
    public override int AllocationSize(Media value) {
        return (
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ThumbnailPath) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Width) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Height) +
            FfiConverterString.INSTANCE.AllocationSize(value.Mime)
        );
    }

    /// <summary>
    /// Writes in the same order Read consumes. A field added to the record needs a matching line
    /// here, in Read and in AllocationSize.
    /// </summary>
    public override void Write(Media value, BigEndianStream stream) {
            FfiConverterOptionalString.INSTANCE.Write(value.ThumbnailPath, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Width, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Height, stream);
            FfiConverterString.INSTANCE.Write(value.Mime, stream);
    }

    
}
/**
 * <summary>
 * A Matrix room member for the member list and profile/moderation sheets.
 * </summary>
 */
internal record Member (
    /**
     * <summary>
     * Full Matrix id.
     * </summary>
     */
    string UserId, 
    /**
     * <summary>
     * Display name (localpart when unset).
     * </summary>
     */
    string Name, 
    /**
     * <summary>
     * Avatar with initials fallback.
     * </summary>
     */
    Avatar Avatar, 
    /**
     * <summary>
     * The room role label (e.g. "Admin", "Moderator", "Member"), if not a
     * plain member.
     * </summary>
     */
    string? Role, 
    /**
     * <summary>
     * Bridge attribution for this ghost, if any.
     * </summary>
     */
    Bridge? Bridge, 
    /**
     * <summary>
     * Whether the signed-in user can kick them.
     * </summary>
     */
    bool CanKick, 
    /**
     * <summary>
     * Whether the signed-in user can ban them.
     * </summary>
     */
    bool CanBan, 
    string? Gift
) {
}

internal class FfiConverterTypeMember: FfiConverterRustBuffer<Member> {
    public static FfiConverterTypeMember INSTANCE = new FfiConverterTypeMember();

    

    /// <summary>
    /// Reads eight fields in Member's parameter order. Role, Bridge and Gift each begin with a
    /// presence tag, so an absent value still takes one byte.
    /// </summary>
    public override Member Read(BigEndianStream stream) {
        return new Member(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeBridge.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Each boolean adds one byte. Each string adds a 4-byte length plus its UTF-8 bytes.
    /// </summary>
    public override int AllocationSize(Member value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.UserId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Role) +
            FfiConverterOptionalTypeBridge.INSTANCE.AllocationSize(value.Bridge) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanKick) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanBan) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Gift)
        );
    }

    /// <summary>
    /// The order must mirror Read exactly. CanKick precedes CanBan, and swapping the two would
    /// still decode but would show the wrong permission for each.
    /// </summary>
    public override void Write(Member value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.UserId, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Role, stream);
            FfiConverterOptionalTypeBridge.INSTANCE.Write(value.Bridge, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanKick, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanBan, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Gift, stream);
    }

    
}

/**
 * <summary>
 * A host-chosen mention to pack into a composed message.
 * </summary>
 */
internal record MentionPick (
    /**
     * <summary>
     * The display text to rewrite into a pill (for example "@ada"); matched
     * as the exact ASCII sigil plus this.
     * </summary>
     */
    string Text, 
    /**
     * <summary>
     * The ghost it mentions; resolved to a display name and markup at send.
     * </summary>
     */
    string UserId
) {
}

internal class FfiConverterTypeMentionPick: FfiConverterRustBuffer<MentionPick> {
    public static FfiConverterTypeMentionPick INSTANCE = new FfiConverterTypeMentionPick();

    

    /// <summary>
    /// Text comes before UserId. Both are plain strings, so a mismatch between the two sides swaps
    /// the values without any read error.
    /// </summary>
    public override MentionPick Read(BigEndianStream stream) {
        return new MentionPick(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(MentionPick value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Text) +
            FfiConverterString.INSTANCE.AllocationSize(value.UserId)
        );
    }

    public override void Write(MentionPick value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Text, stream);
            FfiConverterString.INSTANCE.Write(value.UserId, stream);
    }

    
}
/**
 * <summary>
 * A ranked room member to autocomplete against (see [Core.mention_suggestions]).
 * </summary>
 */
internal record MentionSuggestion (
    /**
     * <summary>
     * Full Matrix id.
     * </summary>
     */
    string UserId, 
    /**
     * <summary>
     * Display name, falling back to the localpart.
     * </summary>
     */
    string Name, 
    /**
     * <summary>
     * Avatar with initials fallback.
     * </summary>
     */
    Avatar Avatar, 
    /**
     * <summary>
     * The inserted text: "@Name", or "@localpart" on a collision.
     * </summary>
     */
    string Text
) {
}

internal class FfiConverterTypeMentionSuggestion: FfiConverterRustBuffer<MentionSuggestion> {
    public static FfiConverterTypeMentionSuggestion INSTANCE = new FfiConverterTypeMentionSuggestion();

    

    /// <summary>
    /// UserId, Name and Text are all strings, so a misordered read yields swapped values rather
    /// than an error.
    /// </summary>
    public override MentionSuggestion Read(BigEndianStream stream) {
        return new MentionSuggestion(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(MentionSuggestion value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.UserId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
            FfiConverterString.INSTANCE.AllocationSize(value.Text)
        );
    }

    public override void Write(MentionSuggestion value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.UserId, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
            FfiConverterString.INSTANCE.Write(value.Text, stream);
    }

    
}
/**
 * <summary>
 * The merge room picker.
 * </summary>
 */
internal record MergePickerState (
    /**
     * <summary>
     * The room the merge is happening in.
     * </summary>
     */
    string RoomId, 
    string Title, 
    string Placeholder, 
    /**
     * <summary>
     * The search query (empty when none).
     * </summary>
     */
    string Query, 
    /**
     * <summary>
     * Candidate target rooms.
     * </summary>
     */
    ChatRow[] Rows, 
    /**
     * <summary>
     * Shown when [Self::rows] is empty.
     * </summary>
     */
    string Empty
) {
}

internal class FfiConverterTypeMergePickerState: FfiConverterRustBuffer<MergePickerState> {
    public static FfiConverterTypeMergePickerState INSTANCE = new FfiConverterTypeMergePickerState();

    

    /// <summary>
    /// Rows sits between Query and Empty and carries its own element count. An empty list therefore
    /// still takes its count prefix, and Empty follows directly after it.
    /// </summary>
    public override MergePickerState Read(BigEndianStream stream) {
        return new MergePickerState(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeChatRow.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// An empty Query still costs its 4-byte length prefix. Rows adds a 4-byte count plus each
    /// ChatRow's own size.
    /// </summary>
    public override int AllocationSize(MergePickerState value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Placeholder) +
            FfiConverterString.INSTANCE.AllocationSize(value.Query) +
            FfiConverterSequenceTypeChatRow.INSTANCE.AllocationSize(value.Rows) +
            FfiConverterString.INSTANCE.AllocationSize(value.Empty)
        );
    }

    /// <summary>
    /// The order must mirror Read. Five of the six fields are strings, so a misplaced one shows up
    /// as swapped text, not a decode failure.
    /// </summary>
    public override void Write(MergePickerState value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Placeholder, stream);
            FfiConverterString.INSTANCE.Write(value.Query, stream);
            FfiConverterSequenceTypeChatRow.INSTANCE.Write(value.Rows, stream);
            FfiConverterString.INSTANCE.Write(value.Empty, stream);
    }

    
}

/**
 * <summary>
 * A pending room merge: the banner suggesting another room be merged into
 * this one.
 * </summary>
 */
internal record MergeSuggestion (
    /**
     * <summary>
     * The other room to merge.
     * </summary>
     */
    string OtherRoomId, 
    string Text, 
    string MergeLabel, 
    string DismissLabel
) {
}
