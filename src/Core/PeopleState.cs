
/*
 * Reads, sizes and writes PeopleState and Person records on a BigEndianStream by chaining field
 * converters in declaration order. PeopleState's Results array goes through
 * FfiConverterSequenceTypePerson. Each Person nests its Avatar through FfiConverterTypeAvatar.
 * Because nothing in the stream marks where a field starts, all three methods of a converter must
 * visit the fields in the same order.
 */
namespace FenteLix.Core {
internal record PeopleState (
    string Query, 
    bool Busy, 
    Person[] Results, 
    string Hint, 
    string? StartsWith
) {
}

internal class FfiConverterTypePeopleState: FfiConverterRustBuffer<PeopleState> {
    public static FfiConverterTypePeopleState INSTANCE = new FfiConverterTypePeopleState();

    public override PeopleState Read(BigEndianStream stream) {
        // StartsWith is nullable, so it goes through the optional string converter, while Query
        // and Hint use the plain one. Busy sits between Query and Results in the byte order.
        return new PeopleState(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterSequenceTypePerson.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PeopleState value) {
        // This sum mirrors Write field by field. A field added to the record must go here, into
        // Read and into Write, all at the same position.
        return
            FfiConverterString.INSTANCE.AllocationSize(value.@Query) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@Busy) +
            FfiConverterSequenceTypePerson.INSTANCE.AllocationSize(value.@Results) +
            FfiConverterString.INSTANCE.AllocationSize(value.@Hint) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.@StartsWith);
    }

    public override void Write(PeopleState value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.@Query, stream);
        FfiConverterBoolean.INSTANCE.Write(value.@Busy, stream);
        FfiConverterSequenceTypePerson.INSTANCE.Write(value.@Results, stream);
        FfiConverterString.INSTANCE.Write(value.@Hint, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.@StartsWith, stream);
    }
}


internal record Person (
    string UserId, 
    string Name, 
    Avatar Avatar
) {
}

internal class FfiConverterTypePerson: FfiConverterRustBuffer<Person> {
    public static FfiConverterTypePerson INSTANCE = new FfiConverterTypePerson();

    public override Person Read(BigEndianStream stream) {
        // The order is UserId, then Name, then Avatar. Both strings use the same converter, so
        // only their position tells them apart.
        return new Person(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAvatar.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Person value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.@UserId) +
            FfiConverterString.INSTANCE.AllocationSize(value.@Name) +
            FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.@Avatar);
    }

    public override void Write(Person value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.@UserId, stream);
        FfiConverterString.INSTANCE.Write(value.@Name, stream);
        FfiConverterTypeAvatar.INSTANCE.Write(value.@Avatar, stream);
    }
}
}
