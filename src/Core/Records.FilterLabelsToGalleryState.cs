/*
 * Defines four kinds of value that cross a native boundary as byte buffers, each with its own
 * converter: a set of labels made only of strings, a filter pill, a found place with coordinates,
 * and a gallery state that holds a list of items. Each converter reads a value field by field from
 * a BigEndianStream, adds up per-field sizes in AllocationSize, and writes the same fields back in
 * the same order. Every field is handed to the shared INSTANCE of a converter for that field's
 * type. The three records spell out by hand the members a record normally gets: init-only
 * properties over readonly fields, value equality, hashing, printing, copying and deconstruction.
 * Field order is the contract between Read, AllocationSize and Write, so changing it in one method
 * and not the others shifts every later field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

#pragma warning disable 105

namespace FenteLix.Core {
    /// <summary>
    /// Converts the labels value, which is nineteen strings and nothing else, so every field goes
    /// through FfiConverterString.
    /// </summary>
    internal class FfiConverterTypeFilterLabels: FfiConverterRustBuffer<FilterLabels> {
        /// <summary>
        /// Single shared instance; the class has no other fields, so one object serves every
        /// caller.
        /// </summary>
        public static FfiConverterTypeFilterLabels INSTANCE = new FfiConverterTypeFilterLabels();

        /// <summary>
        /// Reads the nineteen strings in the order the named arguments are written, because C#
        /// evaluates arguments left to right even when they are named. Reordering the arguments
        /// here changes which bytes land in which label, with no error, since every field has the
        /// same type.
        /// </summary>
        public override FilterLabels Read(BigEndianStream stream) {
            return new FilterLabels(
                NewFilter: FfiConverterString.INSTANCE.Read(stream),
                EditFilter: FfiConverterString.INSTANCE.Read(stream),
                NameHint: FfiConverterString.INSTANCE.Read(stream),
                SearchEmoji: FfiConverterString.INSTANCE.Read(stream),
                Chats: FfiConverterString.INSTANCE.Read(stream),
                ChangeEmoji: FfiConverterString.INSTANCE.Read(stream),
                Rename: FfiConverterString.INSTANCE.Read(stream),
                EditChats: FfiConverterString.INSTANCE.Read(stream),
                Reorder: FfiConverterString.INSTANCE.Read(stream),
                Delete: FfiConverterString.INSTANCE.Read(stream),
                Hide: FfiConverterString.INSTANCE.Read(stream),
                Done: FfiConverterString.INSTANCE.Read(stream),
                Cancel: FfiConverterString.INSTANCE.Read(stream),
                HiddenSpaces: FfiConverterString.INSTANCE.Read(stream),
                Show: FfiConverterString.INSTANCE.Read(stream),
                ReorderTitle: FfiConverterString.INSTANCE.Read(stream),
                ReorderHint: FfiConverterString.INSTANCE.Read(stream),
                MoveUp: FfiConverterString.INSTANCE.Read(stream),
                MoveDown: FfiConverterString.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The size is the sum of the nineteen per-string sizes, each computed by
        /// FfiConverterString, so it must list exactly the fields that Write emits.
        /// </summary>
        public override int AllocationSize(FilterLabels value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.NewFilter) +
                FfiConverterString.INSTANCE.AllocationSize(value.EditFilter) +
                FfiConverterString.INSTANCE.AllocationSize(value.NameHint) +
                FfiConverterString.INSTANCE.AllocationSize(value.SearchEmoji) +
                FfiConverterString.INSTANCE.AllocationSize(value.Chats) +
                FfiConverterString.INSTANCE.AllocationSize(value.ChangeEmoji) +
                FfiConverterString.INSTANCE.AllocationSize(value.Rename) +
                FfiConverterString.INSTANCE.AllocationSize(value.EditChats) +
                FfiConverterString.INSTANCE.AllocationSize(value.Reorder) +
                FfiConverterString.INSTANCE.AllocationSize(value.Delete) +
                FfiConverterString.INSTANCE.AllocationSize(value.Hide) +
                FfiConverterString.INSTANCE.AllocationSize(value.Done) +
                FfiConverterString.INSTANCE.AllocationSize(value.Cancel) +
                FfiConverterString.INSTANCE.AllocationSize(value.HiddenSpaces) +
                FfiConverterString.INSTANCE.AllocationSize(value.Show) +
                FfiConverterString.INSTANCE.AllocationSize(value.ReorderTitle) +
                FfiConverterString.INSTANCE.AllocationSize(value.ReorderHint) +
                FfiConverterString.INSTANCE.AllocationSize(value.MoveUp) +
                FfiConverterString.INSTANCE.AllocationSize(value.MoveDown);
        }

        /// <summary>
        /// Writes the same nineteen strings in the order Read consumes them; a new label field must
        /// be added at the same position in all three methods.
        /// </summary>
        public override void Write(FilterLabels value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.NewFilter, stream);
            FfiConverterString.INSTANCE.Write(value.EditFilter, stream);
            FfiConverterString.INSTANCE.Write(value.NameHint, stream);
            FfiConverterString.INSTANCE.Write(value.SearchEmoji, stream);
            FfiConverterString.INSTANCE.Write(value.Chats, stream);
            FfiConverterString.INSTANCE.Write(value.ChangeEmoji, stream);
            FfiConverterString.INSTANCE.Write(value.Rename, stream);
            FfiConverterString.INSTANCE.Write(value.EditChats, stream);
            FfiConverterString.INSTANCE.Write(value.Reorder, stream);
            FfiConverterString.INSTANCE.Write(value.Delete, stream);
            FfiConverterString.INSTANCE.Write(value.Hide, stream);
            FfiConverterString.INSTANCE.Write(value.Done, stream);
            FfiConverterString.INSTANCE.Write(value.Cancel, stream);
            FfiConverterString.INSTANCE.Write(value.HiddenSpaces, stream);
            FfiConverterString.INSTANCE.Write(value.Show, stream);
            FfiConverterString.INSTANCE.Write(value.ReorderTitle, stream);
            FfiConverterString.INSTANCE.Write(value.ReorderHint, stream);
            FfiConverterString.INSTANCE.Write(value.MoveUp, stream);
            FfiConverterString.INSTANCE.Write(value.MoveDown, stream);
        }
    }



    /// <summary>
    /// Immutable value for one filter pill; two pills are equal when their contract types and all
    /// nine fields match. Avatar and Badge are the two nullable fields, and they pair with the
    /// optional converters used for them below.
    /// </summary>
    internal record FilterPill : IEquatable<FilterPill> {
        private readonly string id;
        private readonly FilterKind kind;
        private readonly string emoji;
        private readonly string name;
        private readonly Avatar? avatar;
        private readonly bool selected;
        private readonly uint count;
        private readonly string? badge;
        private readonly bool editable;

        /// <summary>
        /// Positional constructor; it stores the arguments as given with no checks, so a null
        /// passed for a non-nullable string is not rejected here.
        /// </summary>
        public FilterPill(string Id, FilterKind Kind, string Emoji, string Name, Avatar? Avatar, bool Selected, uint Count, string? Badge, bool Editable) {
            id = Id;
            kind = Kind;
            emoji = Emoji;
            name = Name;
            avatar = Avatar;
            selected = Selected;
            count = Count;
            badge = Badge;
            editable = Editable;
        }
        /// <summary>
        /// Equals compares this Type, so an instance of a derived record that overrides it never
        /// equals a plain FilterPill, even when all fields match.
        /// </summary>
        protected virtual Type EqualityContract { get => typeof(FilterPill); }
        public string Id { get => id; init => id = value; }
        public FilterKind Kind { get => kind; init => kind = value; }
        public string Emoji { get => emoji; init => emoji = value; }
        public string Name { get => name; init => name = value; }
        public Avatar? Avatar { get => avatar; init => avatar = value; }
        public bool Selected { get => selected; init => selected = value; }
        public uint Count { get => count; init => count = value; }
        public string? Badge { get => badge; init => badge = value; }
        public bool Editable { get => editable; init => editable = value; }

        /// <summary>
        /// Produces text such as "FilterPill { Id = a, Kind = ..., Editable = False }". The space
        /// before the closing brace is added only when PrintMembers reports that it printed
        /// something, which it always does here.
        /// </summary>
        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("FilterPill");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        /// <summary>
        /// Returns true to tell ToString that members were printed. Avatar and Badge go through
        /// StringBuilder.Append, so a null value prints nothing after its label, and the booleans
        /// print as True or False.
        /// </summary>
        protected virtual bool PrintMembers(System.Text.StringBuilder builder)
        {
            // Throws InsufficientExecutionStackException rather than overflowing the stack when
            // nested values print each other very deeply.
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Id = ");
            builder.Append(Id);
            builder.Append(", Kind = ");
            builder.Append((Kind).ToString());
            builder.Append(", Emoji = ");
            builder.Append(Emoji);
            builder.Append(", Name = ");
            builder.Append(Name);
            builder.Append(", Avatar = ");
            builder.Append(Avatar);
            builder.Append(", Selected = ");
            builder.Append((Selected).ToString());
            builder.Append(", Count = ");
            builder.Append((Count).ToString());
            builder.Append(", Badge = ");
            builder.Append(Badge);
            builder.Append(", Editable = ");
            builder.Append((Editable).ToString());
            return true;
        }

        /// <summary>
        /// Folds each field's hash into a running value. It starts from the type's hash, then for
        /// each field multiplies by the constant and adds that field's hash; after Id, for example,
        /// the value is typeHash * -1521134295 + hash(Id). In the default unchecked context, int
        /// overflow wraps. The fields are combined in the same set that Equals compares, so equal
        /// pills hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = EqualityComparer<Type>.Default.GetHashCode(EqualityContract);
            hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Id);
            hash = hash * -1521134295 + EqualityComparer<FilterKind>.Default.GetHashCode(Kind);
            hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Emoji);
            hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
            hash = hash * -1521134295 + EqualityComparer<Avatar?>.Default.GetHashCode(Avatar);
            hash = hash * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(Selected);
            hash = hash * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(Count);
            hash = hash * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(Badge);
            hash = hash * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(Editable);
            return hash;
        }

        /// <summary>
        /// Returns true at once for the same reference, then rejects null, a different
        /// EqualityContract, or the first unequal field in declaration order.
        /// </summary>
        public virtual bool Equals(FilterPill? other)
        {
            return ReferenceEquals(this, other)
                || (other is not null
                    && EqualityContract == other.EqualityContract
                    && EqualityComparer<string>.Default.Equals(Id, other.Id)
                    && EqualityComparer<FilterKind>.Default.Equals(Kind, other.Kind)
                    && EqualityComparer<string>.Default.Equals(Emoji, other.Emoji)
                    && EqualityComparer<string>.Default.Equals(Name, other.Name)
                    && EqualityComparer<Avatar?>.Default.Equals(Avatar, other.Avatar)
                    && EqualityComparer<bool>.Default.Equals(Selected, other.Selected)
                    && EqualityComparer<uint>.Default.Equals(Count, other.Count)
                    && EqualityComparer<string?>.Default.Equals(Badge, other.Badge)
                    && EqualityComparer<bool>.Default.Equals(Editable, other.Editable));
        }

        /// <summary>
        /// Copy constructor used by with-expressions; it copies each field value, so a reference
        /// field such as Avatar is shared with the original rather than cloned.
        /// </summary>
        protected FilterPill(FilterPill original)
        {
            id = original.id;
            kind = original.kind;
            emoji = original.emoji;
            name = original.name;
            avatar = original.avatar;
            selected = original.selected;
            count = original.count;
            badge = original.badge;
            editable = original.editable;
        }


        /// <summary>
        /// Lets a pill be unpacked into nine variables in constructor order, for example var (id,
        /// kind, _, _, _, selected, _, _, _) = pill.
        /// </summary>
        public void Deconstruct(out string Id, out FilterKind Kind, out string Emoji, out string Name, out Avatar? Avatar, out bool Selected, out uint Count, out string? Badge, out bool Editable)
        {
            Id = this.Id;
            Kind = this.Kind;
            Emoji = this.Emoji;
            Name = this.Name;
            Avatar = this.Avatar;
            Selected = this.Selected;
            Count = this.Count;
            Badge = this.Badge;
            Editable = this.Editable;
        }

    }

    /// <summary>
    /// Converts a pill with one converter per field type: string, the kind converter, optional
    /// avatar, boolean, unsigned 32-bit count and optional string.
    /// </summary>
    internal class FfiConverterTypeFilterPill: FfiConverterRustBuffer<FilterPill> {
        public static FfiConverterTypeFilterPill INSTANCE = new FfiConverterTypeFilterPill();

        /// <summary>
        /// Fields are read in the written order of the arguments, which is the wire order. Kind,
        /// Avatar and Badge each delegate to their own converter, so their encoding is defined
        /// there and not here.
        /// </summary>
        public override FilterPill Read(BigEndianStream stream) {
            return new FilterPill(
                Id: FfiConverterString.INSTANCE.Read(stream),
                Kind: FfiConverterTypeFilterKind.INSTANCE.Read(stream),
                Emoji: FfiConverterString.INSTANCE.Read(stream),
                Name: FfiConverterString.INSTANCE.Read(stream),
                Avatar: FfiConverterOptionalTypeAvatar.INSTANCE.Read(stream),
                Selected: FfiConverterBoolean.INSTANCE.Read(stream),
                Count: FfiConverterUInt32.INSTANCE.Read(stream),
                Badge: FfiConverterOptionalString.INSTANCE.Read(stream),
                Editable: FfiConverterBoolean.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The sum mirrors Write field for field. For the optional fields the size comes from the
        /// optional converters, so they also size a null Avatar or Badge.
        /// </summary>
        public override int AllocationSize(FilterPill value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterTypeFilterKind.INSTANCE.AllocationSize(value.Kind) +
                FfiConverterString.INSTANCE.AllocationSize(value.Emoji) +
                FfiConverterString.INSTANCE.AllocationSize(value.Name) +
                FfiConverterOptionalTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Selected) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.Count) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Badge) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Editable);
        }

        /// <summary>
        /// Writes the nine fields in the order Read expects. Kind must stay second and Avatar
        /// fifth, or a reader would hand the bytes at those positions to the wrong converter.
        /// </summary>
        public override void Write(FilterPill value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterTypeFilterKind.INSTANCE.Write(value.Kind, stream);
            FfiConverterString.INSTANCE.Write(value.Emoji, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterOptionalTypeAvatar.INSTANCE.Write(value.Avatar, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Selected, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Count, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Badge, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Editable, stream);
        }
    }



    /// <summary>
    /// Immutable place result with a title, an optional address, a list of category strings and two
    /// double coordinates.
    /// </summary>
    internal record FoundPlace : IEquatable<FoundPlace> {
        private readonly string title;
        private readonly string? address;
        /// <summary>
        /// Only the array reference is readonly; the elements of the array can still be changed
        /// through it.
        /// </summary>
        private readonly string[] categories;
        private readonly double latitude;
        private readonly double longitude;

        /// <summary>
        /// Stores the Categories array reference as passed, so any later change the caller makes to
        /// that array shows through this record.
        /// </summary>
        public FoundPlace(string Title, string? Address, string[] Categories, double Latitude, double Longitude) {
            title = Title;
            address = Address;
            categories = Categories;
            latitude = Latitude;
            longitude = Longitude;
        }
        /// <summary>
        /// Plays the same role as in FilterPill: two instances can be equal only when their
        /// contract types match.
        /// </summary>
        protected virtual Type EqualityContract { get => typeof(FoundPlace); }
        public string Title { get => title; init => title = value; }
        public string? Address { get => address; init => address = value; }
        public string[] Categories { get => categories; init => categories = value; }
        public double Latitude { get => latitude; init => latitude = value; }
        public double Longitude { get => longitude; init => longitude = value; }

        /// <summary>
        /// Prints as "FoundPlace { Title = ..., Address = ..., Categories = ..., Latitude = ...,
        /// Longitude = ... }".
        /// </summary>
        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("FoundPlace");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        /// <summary>
        /// Categories is appended as an object, so the text shows the array's type name,
        /// System.String[], and not the category strings. Latitude and Longitude use
        /// double.ToString(), which follows the current culture, so the decimal separator can vary
        /// between machines.
        /// </summary>
        protected virtual bool PrintMembers(System.Text.StringBuilder builder)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Title = ");
            builder.Append(Title);
            builder.Append(", Address = ");
            builder.Append(Address);
            builder.Append(", Categories = ");
            builder.Append(Categories);
            builder.Append(", Latitude = ");
            builder.Append((Latitude).ToString());
            builder.Append(", Longitude = ");
            builder.Append((Longitude).ToString());
            return true;
        }

        /// <summary>
        /// Categories adds the array's reference hash, in line with Equals, which also compares the
        /// array by reference; the doubles hash by value.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = EqualityComparer<Type>.Default.GetHashCode(EqualityContract);
            hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Title);
            hash = hash * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(Address);
            hash = hash * -1521134295 + EqualityComparer<string[]>.Default.GetHashCode(Categories);
            hash = hash * -1521134295 + EqualityComparer<double>.Default.GetHashCode(Latitude);
            hash = hash * -1521134295 + EqualityComparer<double>.Default.GetHashCode(Longitude);
            return hash;
        }

        /// <summary>
        /// Categories is compared with the default array comparer, which uses reference equality,
        /// so two places built from separate arrays that hold the same strings are not equal. The
        /// coordinates compare with double.Equals, under which NaN equals NaN.
        /// </summary>
        public virtual bool Equals(FoundPlace? other)
        {
            return ReferenceEquals(this, other)
                || (other is not null
                    && EqualityContract == other.EqualityContract
                    && EqualityComparer<string>.Default.Equals(Title, other.Title)
                    && EqualityComparer<string?>.Default.Equals(Address, other.Address)
                    && EqualityComparer<string[]>.Default.Equals(Categories, other.Categories)
                    && EqualityComparer<double>.Default.Equals(Latitude, other.Latitude)
                    && EqualityComparer<double>.Default.Equals(Longitude, other.Longitude));
        }

        /// <summary>
        /// Used by with-expressions; the copy shares the same Categories array instance as the
        /// original.
        /// </summary>
        protected FoundPlace(FoundPlace original)
        {
            title = original.title;
            address = original.address;
            categories = original.categories;
            latitude = original.latitude;
            longitude = original.longitude;
        }


        /// <summary>
        /// Unpacks in constructor order: title, address, categories, latitude, longitude.
        /// </summary>
        public void Deconstruct(out string Title, out string? Address, out string[] Categories, out double Latitude, out double Longitude)
        {
            Title = this.Title;
            Address = this.Address;
            Categories = this.Categories;
            Latitude = this.Latitude;
            Longitude = this.Longitude;
        }

    }

    /// <summary>
    /// Converter for places; Address uses the optional-string converter and Categories the
    /// string-sequence converter.
    /// </summary>
    internal class FfiConverterTypeFoundPlace: FfiConverterRustBuffer<FoundPlace> {
        public static FfiConverterTypeFoundPlace INSTANCE = new FfiConverterTypeFoundPlace();

        /// <summary>
        /// Reads the title, the optional address, the category sequence, then latitude and
        /// longitude, in that fixed order.
        /// </summary>
        public override FoundPlace Read(BigEndianStream stream) {
            return new FoundPlace(
                Title: FfiConverterString.INSTANCE.Read(stream),
                Address: FfiConverterOptionalString.INSTANCE.Read(stream),
                Categories: FfiConverterSequenceString.INSTANCE.Read(stream),
                Latitude: FfiConverterDouble.INSTANCE.Read(stream),
                Longitude: FfiConverterDouble.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Adds up the sizes of a string, an optional string, a sequence and two doubles; the
        /// sequence part is whatever FfiConverterSequenceString reports for the array.
        /// </summary>
        public override int AllocationSize(FoundPlace value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Address) +
                FfiConverterSequenceString.INSTANCE.AllocationSize(value.Categories) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.Latitude) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.Longitude);
        }

        /// <summary>
        /// Keeps the same field order as Read. Latitude must come before longitude on both sides:
        /// both are doubles, so a swap would not fail, it would only exchange the coordinates.
        /// </summary>
        public override void Write(FoundPlace value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Address, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.Categories, stream);
            FfiConverterDouble.INSTANCE.Write(value.Latitude, stream);
            FfiConverterDouble.INSTANCE.Write(value.Longitude, stream);
        }
    }



    /// <summary>
    /// Immutable snapshot of a gallery: a room id, a title, the items, a loading flag, a flag for
    /// whether more can be fetched, and text for the empty case.
    /// </summary>
    internal record GalleryState : IEquatable<GalleryState> {
        private readonly string roomId;
        private readonly string title;
        /// <summary>
        /// The array reference is fixed, but its elements stay changeable by anyone who holds the
        /// same array.
        /// </summary>
        private readonly GalleryItem[] items;
        private readonly bool loading;
        private readonly bool canLoadMore;
        private readonly string emptyText;

        /// <summary>
        /// Keeps the Items array as given, so the record and the caller share it.
        /// </summary>
        public GalleryState(string RoomId, string Title, GalleryItem[] Items, bool Loading, bool CanLoadMore, string EmptyText) {
            roomId = RoomId;
            title = Title;
            items = Items;
            loading = Loading;
            canLoadMore = CanLoadMore;
            emptyText = EmptyText;
        }
        /// <summary>
        /// Contract type checked by Equals; a derived type that overrides it is never equal to a
        /// plain GalleryState.
        /// </summary>
        protected virtual Type EqualityContract { get => typeof(GalleryState); }
        public string RoomId { get => roomId; init => roomId = value; }
        public string Title { get => title; init => title = value; }
        public GalleryItem[] Items { get => items; init => items = value; }
        public bool Loading { get => loading; init => loading = value; }
        public bool CanLoadMore { get => canLoadMore; init => canLoadMore = value; }
        public string EmptyText { get => emptyText; init => emptyText = value; }

        /// <summary>
        /// Prints as "GalleryState { RoomId = ..., Title = ..., Items = ..., Loading = ...,
        /// CanLoadMore = ..., EmptyText = ... }".
        /// </summary>
        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("GalleryState");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        /// <summary>
        /// Items is appended as an object, so it prints the array's type name rather than the
        /// gallery items; the two flags print as True or False.
        /// </summary>
        protected virtual bool PrintMembers(System.Text.StringBuilder builder)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("RoomId = ");
            builder.Append(RoomId);
            builder.Append(", Title = ");
            builder.Append(Title);
            builder.Append(", Items = ");
            builder.Append(Items);
            builder.Append(", Loading = ");
            builder.Append((Loading).ToString());
            builder.Append(", CanLoadMore = ");
            builder.Append((CanLoadMore).ToString());
            builder.Append(", EmptyText = ");
            builder.Append(EmptyText);
            return true;
        }

        /// <summary>
        /// Items hashes by array reference, which is consistent with Equals, so states whose equal
        /// items sit in different arrays usually hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = EqualityComparer<Type>.Default.GetHashCode(EqualityContract);
            hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(RoomId);
            hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Title);
            hash = hash * -1521134295 + EqualityComparer<GalleryItem[]>.Default.GetHashCode(Items);
            hash = hash * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(Loading);
            hash = hash * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(CanLoadMore);
            hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(EmptyText);
            return hash;
        }

        /// <summary>
        /// Items compares by reference, like the other arrays here. Two states that each hold their
        /// own items array are unequal even when the contents match, so a freshly read state never
        /// equals an earlier one unless it reuses the same array.
        /// </summary>
        public virtual bool Equals(GalleryState? other)
        {
            return ReferenceEquals(this, other)
                || (other is not null
                    && EqualityContract == other.EqualityContract
                    && EqualityComparer<string>.Default.Equals(RoomId, other.RoomId)
                    && EqualityComparer<string>.Default.Equals(Title, other.Title)
                    && EqualityComparer<GalleryItem[]>.Default.Equals(Items, other.Items)
                    && EqualityComparer<bool>.Default.Equals(Loading, other.Loading)
                    && EqualityComparer<bool>.Default.Equals(CanLoadMore, other.CanLoadMore)
                    && EqualityComparer<string>.Default.Equals(EmptyText, other.EmptyText));
        }

        /// <summary>
        /// Used by with-expressions; for example, state with { Loading = true } keeps the same
        /// Items array instance.
        /// </summary>
        protected GalleryState(GalleryState original)
        {
            roomId = original.roomId;
            title = original.title;
            items = original.items;
            loading = original.loading;
            canLoadMore = original.canLoadMore;
            emptyText = original.emptyText;
        }


        /// <summary>
        /// Unpacks in constructor order: room id, title, items, loading, can-load-more, empty text.
        /// </summary>
        public void Deconstruct(out string RoomId, out string Title, out GalleryItem[] Items, out bool Loading, out bool CanLoadMore, out string EmptyText)
        {
            RoomId = this.RoomId;
            Title = this.Title;
            Items = this.Items;
            Loading = this.Loading;
            CanLoadMore = this.CanLoadMore;
            EmptyText = this.EmptyText;
        }

    }

    /// <summary>
    /// Converter for gallery state; Items is handled by the gallery-item sequence converter and the
    /// two flags by the boolean converter.
    /// </summary>
    internal class FfiConverterTypeGalleryState: FfiConverterRustBuffer<GalleryState> {
        public static FfiConverterTypeGalleryState INSTANCE = new FfiConverterTypeGalleryState();

        /// <summary>
        /// Reads the room id, the title, the item sequence, the two flags and the empty text, in
        /// that order.
        /// </summary>
        public override GalleryState Read(BigEndianStream stream) {
            return new GalleryState(
                RoomId: FfiConverterString.INSTANCE.Read(stream),
                Title: FfiConverterString.INSTANCE.Read(stream),
                Items: FfiConverterSequenceTypeGalleryItem.INSTANCE.Read(stream),
                Loading: FfiConverterBoolean.INSTANCE.Read(stream),
                CanLoadMore: FfiConverterBoolean.INSTANCE.Read(stream),
                EmptyText: FfiConverterString.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Adds up the sizes of the six fields; the item sequence part is computed by its own
        /// converter from the array.
        /// </summary>
        public override int AllocationSize(GalleryState value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.RoomId) +
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterSequenceTypeGalleryItem.INSTANCE.AllocationSize(value.Items) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Loading) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.CanLoadMore) +
                FfiConverterString.INSTANCE.AllocationSize(value.EmptyText);
        }

        /// <summary>
        /// Loading and CanLoadMore are adjacent booleans, so swapping them on one side only would
        /// not break decoding but would silently swap their meanings; keep this order matched with
        /// Read.
        /// </summary>
        public override void Write(GalleryState value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.RoomId, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterSequenceTypeGalleryItem.INSTANCE.Write(value.Items, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Loading, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanLoadMore, stream);
            FfiConverterString.INSTANCE.Write(value.EmptyText, stream);
        }
    }

}
