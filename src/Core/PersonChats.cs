
/*
 * Serializes PersonChats to and from a BigEndianStream; the converter is declared ahead of the
 * record it handles. Fields go in the record's order: Title, the Rooms sequence, AddLabel,
 * SplitLabel, then the optional SplitAllLabel and SendOn.
 */
namespace FenteLix.Core {
internal class FfiConverterTypePersonChats: FfiConverterRustBuffer<PersonChats> {
    public static FfiConverterTypePersonChats INSTANCE = new FfiConverterTypePersonChats();

    public override PersonChats Read(BigEndianStream stream) {
        // The two nullable fields, SplitAllLabel and SendOn, are read through optional converters
        // that supply the nullable types the record's last two parameters expect.
        return new PersonChats(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypePersonRoom.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeSendOnSetting.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PersonChats value) {
        // AddLabel and SplitLabel are both plain strings next to each other in the layout, so
        // swapping them in any of the three methods would still compile but would exchange their
        // values.
        return
            FfiConverterString.INSTANCE.AllocationSize(value.@Title) +
            FfiConverterSequenceTypePersonRoom.INSTANCE.AllocationSize(value.@Rooms) +
            FfiConverterString.INSTANCE.AllocationSize(value.@AddLabel) +
            FfiConverterString.INSTANCE.AllocationSize(value.@SplitLabel) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.@SplitAllLabel) +
            FfiConverterOptionalTypeSendOnSetting.INSTANCE.AllocationSize(value.@SendOn);
    }

    public override void Write(PersonChats value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.@Title, stream);
        FfiConverterSequenceTypePersonRoom.INSTANCE.Write(value.@Rooms, stream);
        FfiConverterString.INSTANCE.Write(value.@AddLabel, stream);
        FfiConverterString.INSTANCE.Write(value.@SplitLabel, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.@SplitAllLabel, stream);
        FfiConverterOptionalTypeSendOnSetting.INSTANCE.Write(value.@SendOn, stream);
    }
}


internal record PersonChats (
    string Title, 
    PersonRoom[] Rooms, 
    string AddLabel, 
    string SplitLabel, 
    string? SplitAllLabel, 
    SendOnSetting? SendOn
) {
}
}
