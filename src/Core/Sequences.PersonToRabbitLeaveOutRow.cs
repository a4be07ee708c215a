/*
 * Converts arrays of several record types to and from a length-prefixed layout in a
 * BigEndianStream, with one converter class per element type and every class built the same way.
 * Write puts an int count first and then passes each element to that element type's own converter.
 * Read takes the count and calls the element converter that many times, filling the array in index
 * order. AllocationSize mirrors Write: 4 bytes for the count plus the sum of the element
 * converter's sizes. These classes never touch element bytes themselves, so each element's layout
 * lives entirely in its FfiConverterType class, reached through that class's shared INSTANCE.
 */
using System;
using System.Linq;

namespace FenteLix.Core;

/// <summary>
/// Sequence converter for Person arrays; the element bytes come from FfiConverterTypePerson, so a
/// change to the Person layout needs no edit here.
/// </summary>
internal class FfiConverterSequenceTypePerson : FfiConverterRustBuffer<Person[]>
{
/// <summary>
/// Shared instance that other converters can call, in the same way this class calls
/// FfiConverterTypePerson.INSTANCE.
/// </summary>
public static FfiConverterSequenceTypePerson INSTANCE = new FfiConverterSequenceTypePerson();
public override Person[] Read(BigEndianStream stream)
{
    // The leading int is an element count, not a byte length; each element takes up whatever the
    // Person converter consumes.
    var len = stream.ReadInt();
    // A zero count returns an empty array rather than null, so a null written by Write reads back
    // as an empty array.
    if (len == 0) {
        return [];
    }
    // A negative count makes this allocation throw OverflowException before any element is read.
    var arr = new Person[len];
    // Binds the element reader once as a delegate. Each call must move the stream past exactly one
    // Person so that the next index starts at the right byte.
    Func<BigEndianStream, Person> readerFn = FfiConverterTypePerson.INSTANCE.Read;
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(Person[] value)
{
    // Budgets for the int count that Write emits in every case, including the zero it writes for
    // null.
    const int sizeForLength = 4;
    // Null costs only the count bytes, matching the single zero that Write emits for it.
    if (value is null) {
        return sizeForLength;
    }
    Func<Person, int> allocationSizeFn = FfiConverterTypePerson.INSTANCE.AllocationSize;
    // Example: three Persons sized 10, 12 and 8 sum to 30, so the method returns 34.
    // Enumerable.Sum over ints throws OverflowException if the total exceeds int.MaxValue.
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(Person[] value, BigEndianStream stream)
{
    // Null is encoded exactly like an empty array: a zero count with nothing after it.
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    // The count goes first because Read needs it to size the array before it reads any element.
    stream.WriteInt(value.Length);
    Action<Person, BigEndianStream> writerFn = FfiConverterTypePerson.INSTANCE.Write;
    // Elements must go out in index order, because Read fills arr[0], arr[1] and so on in the
    // order it meets them.
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Uses the same layout as the Person sequence, with each element handled by
/// FfiConverterTypePersonRoom.
/// </summary>
internal class FfiConverterSequenceTypePersonRoom : FfiConverterRustBuffer<PersonRoom[]>
{
public static FfiConverterSequenceTypePersonRoom INSTANCE = new FfiConverterSequenceTypePersonRoom();
public override PersonRoom[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    // Empty and null input both decode to an empty PersonRoom array, so this method never returns
    // null.
    if (len == 0) {
        return [];
    }
    var arr = new PersonRoom[len];
    Func<BigEndianStream, PersonRoom> readerFn = FfiConverterTypePersonRoom.INSTANCE.Read;
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(PersonRoom[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<PersonRoom, int> allocationSizeFn = FfiConverterTypePersonRoom.INSTANCE.AllocationSize;
    // Example: an empty array sums to 0, so the result is 4, the same as for null.
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(PersonRoom[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    // Example: two rooms produce the count 2 and then the two rooms' own bytes back to back, with
    // no separators between them.
    stream.WriteInt(value.Length);
    Action<PersonRoom, BigEndianStream> writerFn = FfiConverterTypePersonRoom.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts PhoneCountry arrays, taking each element from FfiConverterTypePhoneCountry.
/// </summary>
internal class FfiConverterSequenceTypePhoneCountry : FfiConverterRustBuffer<PhoneCountry[]>
{
public static FfiConverterSequenceTypePhoneCountry INSTANCE = new FfiConverterSequenceTypePhoneCountry();
public override PhoneCountry[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    if (len == 0) {
        return [];
    }
    var arr = new PhoneCountry[len];
    // There is no per-element tag or length. If the PhoneCountry converter reads a different
    // number of bytes than it wrote, every later element is misaligned.
    Func<BigEndianStream, PhoneCountry> readerFn = FfiConverterTypePhoneCountry.INSTANCE.Read;
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(PhoneCountry[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<PhoneCountry, int> allocationSizeFn = FfiConverterTypePhoneCountry.INSTANCE.AllocationSize;
    // Each element's size is asked of the element converter, so sizes that vary per item are
    // handled without any change here.
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(PhoneCountry[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    stream.WriteInt(value.Length);
    Action<PhoneCountry, BigEndianStream> writerFn = FfiConverterTypePhoneCountry.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts PickedPhoto arrays through FfiConverterTypePickedPhoto.
/// </summary>
internal class FfiConverterSequenceTypePickedPhoto : FfiConverterRustBuffer<PickedPhoto[]>
{
public static FfiConverterSequenceTypePickedPhoto INSTANCE = new FfiConverterSequenceTypePickedPhoto();
public override PickedPhoto[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    if (len == 0) {
        return [];
    }
    // The array is sized from the count alone, before any photo is read, so a count larger than
    // the data ends with the element reader running out of stream.
    var arr = new PickedPhoto[len];
    Func<BigEndianStream, PickedPhoto> readerFn = FfiConverterTypePickedPhoto.INSTANCE.Read;
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(PickedPhoto[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<PickedPhoto, int> allocationSizeFn = FfiConverterTypePickedPhoto.INSTANCE.AllocationSize;
    // Example: one photo sized 1000 bytes gives 1004.
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(PickedPhoto[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    stream.WriteInt(value.Length);
    Action<PickedPhoto, BigEndianStream> writerFn = FfiConverterTypePickedPhoto.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts PlaceRow arrays through FfiConverterTypePlaceRow.
/// </summary>
internal class FfiConverterSequenceTypePlaceRow : FfiConverterRustBuffer<PlaceRow[]>
{
public static FfiConverterSequenceTypePlaceRow INSTANCE = new FfiConverterSequenceTypePlaceRow();
public override PlaceRow[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    if (len == 0) {
        return [];
    }
    var arr = new PlaceRow[len];
    Func<BigEndianStream, PlaceRow> readerFn = FfiConverterTypePlaceRow.INSTANCE.Read;
    // Reads strictly in order; a failure inside the element reader stops the loop and no partial
    // array is returned.
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(PlaceRow[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<PlaceRow, int> allocationSizeFn = FfiConverterTypePlaceRow.INSTANCE.AllocationSize;
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(PlaceRow[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    // Example: five rows write the int 5 first, and then the five rows in index order.
    stream.WriteInt(value.Length);
    Action<PlaceRow, BigEndianStream> writerFn = FfiConverterTypePlaceRow.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts PlanOption arrays through FfiConverterTypePlanOption.
/// </summary>
internal class FfiConverterSequenceTypePlanOption : FfiConverterRustBuffer<PlanOption[]>
{
public static FfiConverterSequenceTypePlanOption INSTANCE = new FfiConverterSequenceTypePlanOption();
public override PlanOption[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    if (len == 0) {
        return [];
    }
    // Example: a count of 3 allocates three slots and calls the PlanOption reader three times.
    var arr = new PlanOption[len];
    Func<BigEndianStream, PlanOption> readerFn = FfiConverterTypePlanOption.INSTANCE.Read;
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(PlanOption[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<PlanOption, int> allocationSizeFn = FfiConverterTypePlanOption.INSTANCE.AllocationSize;
    // Relies on FfiConverterTypePlanOption.AllocationSize for each option, so this total is only
    // as accurate as that converter.
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(PlanOption[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    stream.WriteInt(value.Length);
    Action<PlanOption, BigEndianStream> writerFn = FfiConverterTypePlanOption.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts PlanOverage arrays through FfiConverterTypePlanOverage.
/// </summary>
internal class FfiConverterSequenceTypePlanOverage : FfiConverterRustBuffer<PlanOverage[]>
{
public static FfiConverterSequenceTypePlanOverage INSTANCE = new FfiConverterSequenceTypePlanOverage();
public override PlanOverage[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    // Only an exact zero takes this early return; any other count goes on to the allocation.
    if (len == 0) {
        return [];
    }
    var arr = new PlanOverage[len];
    Func<BigEndianStream, PlanOverage> readerFn = FfiConverterTypePlanOverage.INSTANCE.Read;
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(PlanOverage[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<PlanOverage, int> allocationSizeFn = FfiConverterTypePlanOverage.INSTANCE.AllocationSize;
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(PlanOverage[] value, BigEndianStream stream)
{
    // Writing null and then reading it back yields an empty PlanOverage array, not null.
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    stream.WriteInt(value.Length);
    Action<PlanOverage, BigEndianStream> writerFn = FfiConverterTypePlanOverage.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts PollAnswer arrays through FfiConverterTypePollAnswer.
/// </summary>
internal class FfiConverterSequenceTypePollAnswer : FfiConverterRustBuffer<PollAnswer[]>
{
public static FfiConverterSequenceTypePollAnswer INSTANCE = new FfiConverterSequenceTypePollAnswer();
public override PollAnswer[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    if (len == 0) {
        return [];
    }
    var arr = new PollAnswer[len];
    Func<BigEndianStream, PollAnswer> readerFn = FfiConverterTypePollAnswer.INSTANCE.Read;
    // Every index from 0 to len minus one is filled, so the returned array has no gaps.
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(PollAnswer[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<PollAnswer, int> allocationSizeFn = FfiConverterTypePollAnswer.INSTANCE.AllocationSize;
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(PollAnswer[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    // Example: four answers write the count 4 and then four answers that Read decodes in the same
    // order.
    stream.WriteInt(value.Length);
    Action<PollAnswer, BigEndianStream> writerFn = FfiConverterTypePollAnswer.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts PostItem arrays through FfiConverterTypePostItem.
/// </summary>
internal class FfiConverterSequenceTypePostItem : FfiConverterRustBuffer<PostItem[]>
{
public static FfiConverterSequenceTypePostItem INSTANCE = new FfiConverterSequenceTypePostItem();
public override PostItem[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    if (len == 0) {
        return [];
    }
    // A large count allocates the whole array up front, before any item is read.
    var arr = new PostItem[len];
    Func<BigEndianStream, PostItem> readerFn = FfiConverterTypePostItem.INSTANCE.Read;
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(PostItem[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<PostItem, int> allocationSizeFn = FfiConverterTypePostItem.INSTANCE.AllocationSize;
    // Example: items sized 20 and 44 give 64, so the method returns 68.
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(PostItem[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    stream.WriteInt(value.Length);
    Action<PostItem, BigEndianStream> writerFn = FfiConverterTypePostItem.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts RabbitCardButton arrays through FfiConverterTypeRabbitCardButton.
/// </summary>
internal class FfiConverterSequenceTypeRabbitCardButton : FfiConverterRustBuffer<RabbitCardButton[]>
{
public static FfiConverterSequenceTypeRabbitCardButton INSTANCE = new FfiConverterSequenceTypeRabbitCardButton();
public override RabbitCardButton[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    if (len == 0) {
        return [];
    }
    var arr = new RabbitCardButton[len];
    // The element reader comes from the shared FfiConverterTypeRabbitCardButton instance, so every
    // button in the array is decoded the same way.
    Func<BigEndianStream, RabbitCardButton> readerFn = FfiConverterTypeRabbitCardButton.INSTANCE.Read;
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(RabbitCardButton[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<RabbitCardButton, int> allocationSizeFn = FfiConverterTypeRabbitCardButton.INSTANCE.AllocationSize;
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(RabbitCardButton[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    // Write, AllocationSize and Read must use the same element converter for the byte counts and
    // the order to line up.
    stream.WriteInt(value.Length);
    Action<RabbitCardButton, BigEndianStream> writerFn = FfiConverterTypeRabbitCardButton.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts RabbitChoice arrays through FfiConverterTypeRabbitChoice.
/// </summary>
internal class FfiConverterSequenceTypeRabbitChoice : FfiConverterRustBuffer<RabbitChoice[]>
{
public static FfiConverterSequenceTypeRabbitChoice INSTANCE = new FfiConverterSequenceTypeRabbitChoice();
public override RabbitChoice[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    if (len == 0) {
        return [];
    }
    // Example: a count of 2 gives arr[0] and arr[1], read one after the other from the stream.
    var arr = new RabbitChoice[len];
    Func<BigEndianStream, RabbitChoice> readerFn = FfiConverterTypeRabbitChoice.INSTANCE.Read;
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(RabbitChoice[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<RabbitChoice, int> allocationSizeFn = FfiConverterTypeRabbitChoice.INSTANCE.AllocationSize;
    // An empty choice array sums to 0, giving 4, which is the count bytes alone.
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(RabbitChoice[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    stream.WriteInt(value.Length);
    Action<RabbitChoice, BigEndianStream> writerFn = FfiConverterTypeRabbitChoice.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts RabbitHistoryGroup arrays through FfiConverterTypeRabbitHistoryGroup.
/// </summary>
internal class FfiConverterSequenceTypeRabbitHistoryGroup : FfiConverterRustBuffer<RabbitHistoryGroup[]>
{
public static FfiConverterSequenceTypeRabbitHistoryGroup INSTANCE = new FfiConverterSequenceTypeRabbitHistoryGroup();
public override RabbitHistoryGroup[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    if (len == 0) {
        return [];
    }
    var arr = new RabbitHistoryGroup[len];
    // If a group holds its own nested arrays, the group converter reads them. This method only
    // counts and orders the groups.
    Func<BigEndianStream, RabbitHistoryGroup> readerFn = FfiConverterTypeRabbitHistoryGroup.INSTANCE.Read;
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(RabbitHistoryGroup[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<RabbitHistoryGroup, int> allocationSizeFn = FfiConverterTypeRabbitHistoryGroup.INSTANCE.AllocationSize;
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(RabbitHistoryGroup[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    // Example: one group writes the count 1 and then that group's full encoding.
    stream.WriteInt(value.Length);
    Action<RabbitHistoryGroup, BigEndianStream> writerFn = FfiConverterTypeRabbitHistoryGroup.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts RabbitHistoryRow arrays through FfiConverterTypeRabbitHistoryRow.
/// </summary>
internal class FfiConverterSequenceTypeRabbitHistoryRow : FfiConverterRustBuffer<RabbitHistoryRow[]>
{
public static FfiConverterSequenceTypeRabbitHistoryRow INSTANCE = new FfiConverterSequenceTypeRabbitHistoryRow();
public override RabbitHistoryRow[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    if (len == 0) {
        return [];
    }
    var arr = new RabbitHistoryRow[len];
    Func<BigEndianStream, RabbitHistoryRow> readerFn = FfiConverterTypeRabbitHistoryRow.INSTANCE.Read;
    // After the last row the stream sits right past this sequence, ready for whatever follows it.
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(RabbitHistoryRow[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<RabbitHistoryRow, int> allocationSizeFn = FfiConverterTypeRabbitHistoryRow.INSTANCE.AllocationSize;
    // Example: ten rows of 16 bytes each give 160, so the method returns 164.
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(RabbitHistoryRow[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    stream.WriteInt(value.Length);
    Action<RabbitHistoryRow, BigEndianStream> writerFn = FfiConverterTypeRabbitHistoryRow.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts RabbitHoleRow arrays through FfiConverterTypeRabbitHoleRow.
/// </summary>
internal class FfiConverterSequenceTypeRabbitHoleRow : FfiConverterRustBuffer<RabbitHoleRow[]>
{
public static FfiConverterSequenceTypeRabbitHoleRow INSTANCE = new FfiConverterSequenceTypeRabbitHoleRow();
public override RabbitHoleRow[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    if (len == 0) {
        return [];
    }
    var arr = new RabbitHoleRow[len];
    Func<BigEndianStream, RabbitHoleRow> readerFn = FfiConverterTypeRabbitHoleRow.INSTANCE.Read;
    for (int i = 0; i < len; i++) {
        // Each slot holds whatever the RabbitHoleRow reader returns; this loop adds no checks of
        // its own.
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(RabbitHoleRow[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<RabbitHoleRow, int> allocationSizeFn = FfiConverterTypeRabbitHoleRow.INSTANCE.AllocationSize;
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    return sizeForLength + sizeForItems;
}
public override void Write(RabbitHoleRow[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    // The count written here is value.Length, so Read allocates exactly as many slots as there are
    // rows.
    stream.WriteInt(value.Length);
    Action<RabbitHoleRow, BigEndianStream> writerFn = FfiConverterTypeRabbitHoleRow.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}

/// <summary>
/// Converts RabbitLeaveOutRow arrays through FfiConverterTypeRabbitLeaveOutRow, with the same
/// count-then-items layout as every other class here.
/// </summary>
internal class FfiConverterSequenceTypeRabbitLeaveOutRow : FfiConverterRustBuffer<RabbitLeaveOutRow[]>
{
public static FfiConverterSequenceTypeRabbitLeaveOutRow INSTANCE = new FfiConverterSequenceTypeRabbitLeaveOutRow();
public override RabbitLeaveOutRow[] Read(BigEndianStream stream)
{
    var len = stream.ReadInt();
    if (len == 0) {
        return [];
    }
    var arr = new RabbitLeaveOutRow[len];
    // The element reader is bound once, and every iteration shares the same stream position.
    Func<BigEndianStream, RabbitLeaveOutRow> readerFn = FfiConverterTypeRabbitLeaveOutRow.INSTANCE.Read;
    for (int i = 0; i < len; i++) {
        arr[i] = readerFn(stream);
    }
    return arr;
}
public override int AllocationSize(RabbitLeaveOutRow[] value)
{
    const int sizeForLength = 4;
    if (value is null) {
        return sizeForLength;
    }
    Func<RabbitLeaveOutRow, int> allocationSizeFn = FfiConverterTypeRabbitLeaveOutRow.INSTANCE.AllocationSize;
    var sizeForItems = value.Sum(item => allocationSizeFn(item));
    // Example: two rows sized 6 and 9 sum to 15, so the method returns 19.
    return sizeForLength + sizeForItems;
}
public override void Write(RabbitLeaveOutRow[] value, BigEndianStream stream)
{
    if (value is null) {
        stream.WriteInt(0);
        return;
    }
    // Example: an empty array writes the count 0 and nothing else, the same bytes that null
    // produces.
    stream.WriteInt(value.Length);
    Action<RabbitLeaveOutRow, BigEndianStream> writerFn = FfiConverterTypeRabbitLeaveOutRow.INSTANCE.Write;
    value.ForEach(item => writerFn(item, stream));
}
}
