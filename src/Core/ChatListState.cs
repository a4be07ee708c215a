/*
 * Carries a chat list screen's state as a record and turns it to and from a BigEndianStream.
 * FfiConverterTypeChatListState reads, sizes and writes the eleven fields in one fixed order,
 * handing each field to the converter for its type, so Read, AllocationSize and Write must stay in
 * step. ChatListState keeps the fields in readonly backing fields behind init-only properties. It
 * also spells out its own record members: text formatting, hashing, field-by-field equality,
 * copying for with-expressions and deconstruction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteLix.Core {
    // The FfiConverter which transforms the Records into bytes.
    internal class FfiConverterTypeChatListState: FfiConverterRustBuffer<ChatListState> {
        /// <summary>
        /// Single shared instance; the converter holds no state of its own, so one object serves
        /// every call.
        /// </summary>
        public static FfiConverterTypeChatListState INSTANCE = new FfiConverterTypeChatListState();

        /// <summary>
        /// Rebuilds a state by reading each field from the stream in turn. C# evaluates arguments
        /// in the order written, so the stream is consumed Title first and EmptyBody last, and this
        /// order must match the order Write emits them.
        /// </summary>
        public override ChatListState Read(BigEndianStream stream) {
            return new ChatListState(
                Title: FfiConverterString.INSTANCE.Read(stream),
                Rows: FfiConverterSequenceTypeChatRow.INSTANCE.Read(stream),
                Banner: FfiConverterOptionalTypeBanner.INSTANCE.Read(stream),
                Filters: FfiConverterSequenceTypeFilterPill.INSTANCE.Read(stream),
                Editing: FfiConverterOptionalTypeFilterEditor.INSTANCE.Read(stream),
                Reordering: FfiConverterBoolean.INSTANCE.Read(stream),
                ReorderingPins: FfiConverterBoolean.INSTANCE.Read(stream),
                FilterLabels: FfiConverterTypeFilterLabels.INSTANCE.Read(stream),
                Loading: FfiConverterBoolean.INSTANCE.Read(stream),
                EmptyTitle: FfiConverterString.INSTANCE.Read(stream),
                EmptyBody: FfiConverterString.INSTANCE.Read(stream)
            );
        }

        
        /// <summary>
        /// Returns the byte count Write will need by summing each field converter's own size for
        /// the same value, so a buffer can be sized before writing. A field that is added or
        /// removed must be changed here as well as in Read and Write.
        /// </summary>
        public override int AllocationSize(ChatListState value) {
            return (
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterSequenceTypeChatRow.INSTANCE.AllocationSize(value.Rows) +
                FfiConverterOptionalTypeBanner.INSTANCE.AllocationSize(value.Banner) +
                FfiConverterSequenceTypeFilterPill.INSTANCE.AllocationSize(value.Filters) +
                FfiConverterOptionalTypeFilterEditor.INSTANCE.AllocationSize(value.Editing) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Reordering) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.ReorderingPins) +
                FfiConverterTypeFilterLabels.INSTANCE.AllocationSize(value.FilterLabels) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Loading) +
                FfiConverterString.INSTANCE.AllocationSize(value.EmptyTitle) +
                FfiConverterString.INSTANCE.AllocationSize(value.EmptyBody)
            );
        }

        
        /// <summary>
        /// Writes the fields in the same order Read expects. The stream carries no field names, so
        /// swapping two lines of the same type, for example two of the booleans, would still
        /// produce bytes of the right size but decode into the wrong properties.
        /// </summary>
        public override void Write(ChatListState value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterSequenceTypeChatRow.INSTANCE.Write(value.Rows, stream);
            FfiConverterOptionalTypeBanner.INSTANCE.Write(value.Banner, stream);
            FfiConverterSequenceTypeFilterPill.INSTANCE.Write(value.Filters, stream);
            FfiConverterOptionalTypeFilterEditor.INSTANCE.Write(value.Editing, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Reordering, stream);
            FfiConverterBoolean.INSTANCE.Write(value.ReorderingPins, stream);
            FfiConverterTypeFilterLabels.INSTANCE.Write(value.FilterLabels, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Loading, stream);
            FfiConverterString.INSTANCE.Write(value.EmptyTitle, stream);
            FfiConverterString.INSTANCE.Write(value.EmptyBody, stream);
        }
    }

    
    // `record` generates value-type equality.
    // https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record
    internal record ChatListState : IEquatable<ChatListState> {
        /// <summary>
        /// Backing fields for the init-only properties; Equals, GetHashCode and the copy
        /// constructor read these directly rather than going through the properties.
        /// </summary>
        private readonly string title;
        private readonly ChatRow[] rows;
        private readonly Banner banner;
        private readonly FilterPill[] filters;
        private readonly FilterEditor editing;
        private readonly bool reordering;
        private readonly bool reorderingPins;
        private readonly FilterLabels filterLabels;
        private readonly bool loading;
        private readonly string emptyTitle;
        private readonly string emptyBody;
        /// <summary>
        /// Stores each argument as given, so Rows and Filters are the caller's own array objects
        /// and later changes to their elements show through this state.
        /// </summary>
        public ChatListState(string Title, ChatRow[] Rows, Banner Banner, FilterPill[] Filters, FilterEditor Editing, bool Reordering, bool ReorderingPins, FilterLabels FilterLabels, bool Loading, string EmptyTitle, string EmptyBody) {
            this.title = Title;
            this.rows = Rows;
            this.banner = Banner;
            this.filters = Filters;
            this.editing = Editing;
            this.reordering = Reordering;
            this.reorderingPins = ReorderingPins;
            this.filterLabels = FilterLabels;
            this.loading = Loading;
            this.emptyTitle = EmptyTitle;
            this.emptyBody = EmptyBody;
        }
    
        /// <summary>
        /// Each property pairs a getter with an init accessor that writes the readonly backing
        /// field. This lets object initializers and with-expressions set the value while the object
        /// is still being built.
        /// </summary>
        public string Title {
            get {
                return this.title;
            }
            init {
                title = value;
            }
        }
        /// <summary>
        /// Hands out the stored array itself; the property cannot be reassigned after construction,
        /// but the array's elements can still be changed through it.
        /// </summary>
        public ChatRow[] Rows {
            get {
                return this.rows;
            }
            init {
                rows = value;
            }
        }
        public Banner Banner {
            get {
                return this.banner;
            }
            init {
                banner = value;
            }
        }
        public FilterPill[] Filters {
            get {
                return this.filters;
            }
            init {
                filters = value;
            }
        }
        public FilterEditor Editing {
            get {
                return this.editing;
            }
            init {
                editing = value;
            }
        }
        public bool Reordering {
            get {
                return this.reordering;
            }
            init {
                reordering = value;
            }
        }
        public bool ReorderingPins {
            get {
                return this.reorderingPins;
            }
            init {
                reorderingPins = value;
            }
        }
        public FilterLabels FilterLabels {
            get {
                return this.filterLabels;
            }
            init {
                filterLabels = value;
            }
        }
        public bool Loading {
            get {
                return this.loading;
            }
            init {
                loading = value;
            }
        }
        public string EmptyTitle {
            get {
                return this.emptyTitle;
            }
            init {
                emptyTitle = value;
            }
        }
        public string EmptyBody {
            get {
                return this.emptyBody;
            }
            init {
                emptyBody = value;
            }
        }

        ///<summary>
        /// Override ToString to match C#'s convention for record formatting.
        /// Reference: https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record#built-in-formatting-for-display
        ///</summary>
        public override string ToString() {
            // Builds text such as "ChatListState { Title = Inbox, Rows = ..., EmptyBody = ... }":
            // the type name and opening brace, then the members, then a space before the closing
            // brace only when PrintMembers reports that it wrote something.
            var builder = new System.Text.StringBuilder();
            builder.Append("ChatListState");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        // Adapted from https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record#built-in-formatting-for-display
        protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
            // Throws InsufficientExecutionStackException when little stack is left, so deeply
            // nested formatting of member values ends with that exception rather than a stack
            // overflow.
            System.Runtime.CompilerServices.RuntimeHelpers
                .EnsureSufficientExecutionStack();
            // Members are written in declaration order, each preceded by its name and separated by
            // ", ".
            builder.Append("Title = ");
            builder.Append(Title);
            builder.Append(", Rows = ");
            // Appending an array writes its type name rather than its elements, so rows and
            // filters show up as "FenteLix.Core.ChatRow[]". A null Banner or Editing appends
            // nothing after its "=".
            builder.Append(Rows);
            builder.Append(", Banner = ");
            builder.Append(Banner);
            builder.Append(", Filters = ");
            builder.Append(Filters);
            builder.Append(", Editing = ");
            builder.Append(Editing);
            builder.Append(", Reordering = ");
            // Booleans append as True or False.
            builder.Append(Reordering);
            builder.Append(", ReorderingPins = ");
            builder.Append(ReorderingPins);
            builder.Append(", FilterLabels = ");
            builder.Append(FilterLabels);
            builder.Append(", Loading = ");
            builder.Append(Loading);
            builder.Append(", EmptyTitle = ");
            builder.Append(EmptyTitle);
            builder.Append(", EmptyBody = ");
            builder.Append(EmptyBody);
            // Always returns true, so ToString always adds the space before the closing brace.
            return true;
        }
    
        /// <summary>
        /// Starts from the hash of the runtime type, so a derived record with the same field values
        /// hashes differently. It then folds in each field in declaration order by multiplying the
        /// running value by -1521134295 and adding that field's hash. A null field contributes the
        /// default comparer's hash for null, which is 0.
        /// </summary>
        public override int GetHashCode() {
            #pragma warning disable 8073
            var hc = EqualityContract.GetHashCode();
            #pragma warning restore 8073
            hc = hc * -1521134295 + EqualityComparer<string>.Default.GetHashCode(title);
            // Arrays hash by reference here, so two states holding different array objects with
            // the same elements generally get different hash codes, which keeps the hash
            // consistent with Equals.
            hc = hc * -1521134295 + EqualityComparer<ChatRow[]>.Default.GetHashCode(rows);
            hc = hc * -1521134295 + EqualityComparer<Banner>.Default.GetHashCode(banner);
            hc = hc * -1521134295 + EqualityComparer<FilterPill[]>.Default.GetHashCode(filters);
            hc = hc * -1521134295 + EqualityComparer<FilterEditor>.Default.GetHashCode(editing);
            hc = hc * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(reordering);
            hc = hc * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(reorderingPins);
            hc = hc * -1521134295 + EqualityComparer<FilterLabels>.Default.GetHashCode(filterLabels);
            hc = hc * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(loading);
            hc = hc * -1521134295 + EqualityComparer<string>.Default.GetHashCode(emptyTitle);
            hc = hc * -1521134295 + EqualityComparer<string>.Default.GetHashCode(emptyBody);
            return hc;
        }

        // Note: records can be compared to one another, and this overrides the `==` operator.
        // Reference: https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record#built-in-equality
        public virtual bool Equals(ChatListState? other) {
            // Returns true at once for the same reference. Otherwise other must be non-null and of
            // the same runtime type, then the fields are compared in declaration order and the
            // check stops at the first difference.
            return ReferenceEquals(this, other) ||
            (other is not null &&
            EqualityContract == other.EqualityContract &&
            EqualityComparer<string>.Default.Equals(title, other.title) &&
            EqualityComparer<ChatRow[]>.Default.Equals(rows, other.rows) &&
            EqualityComparer<Banner>.Default.Equals(banner, other.banner) &&
            EqualityComparer<FilterPill[]>.Default.Equals(filters, other.filters) &&
            EqualityComparer<FilterEditor>.Default.Equals(editing, other.editing) &&
            EqualityComparer<bool>.Default.Equals(reordering, other.reordering) &&
            EqualityComparer<bool>.Default.Equals(reorderingPins, other.reorderingPins) &&
            EqualityComparer<FilterLabels>.Default.Equals(filterLabels, other.filterLabels) &&
            EqualityComparer<bool>.Default.Equals(loading, other.loading) &&
            EqualityComparer<string>.Default.Equals(emptyTitle, other.emptyTitle) &&
            EqualityComparer<string>.Default.Equals(emptyBody, other.emptyBody));
        }

        // Note: the protected copy constructor was added to mirror the behavior of
        // records in C#.
        // Reference: https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record#built-in-reference-equality
        protected ChatListState(ChatListState original) {
            // Copies every backing field from original; a with-expression uses this to clone the
            // record before applying its init assignments. Arrays and other reference fields are
            // shared with the original, not duplicated.
            this.title = original.title;
            this.rows = original.rows;
            this.banner = original.banner;
            this.filters = original.filters;
            this.editing = original.editing;
            this.reordering = original.reordering;
            this.reorderingPins = original.reorderingPins;
            this.filterLabels = original.filterLabels;
            this.loading = original.loading;
            this.emptyTitle = original.emptyTitle;
            this.emptyBody = original.emptyBody;
        }

        // Deconstruct method to allow destructuring
        // Reference: https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record#positional-syntax-for-property-definition
        public void Deconstruct(out string Title, out ChatRow[] Rows, out Banner Banner, out FilterPill[] Filters, out FilterEditor Editing, out bool Reordering, out bool ReorderingPins, out FilterLabels FilterLabels, out bool Loading, out string EmptyTitle, out string EmptyBody) {
            // Hands out the properties in the constructor's parameter order, so var (title, rows,
            // _, _, _, _, _, _, loading, _, _) = state picks Title, Rows and Loading by position.
            Title = this.Title;
            Rows = this.Rows;
            Banner = this.Banner;
            Filters = this.Filters;
            Editing = this.Editing;
            Reordering = this.Reordering;
            ReorderingPins = this.ReorderingPins;
            FilterLabels = this.FilterLabels;
            Loading = this.Loading;
            EmptyTitle = this.EmptyTitle;
            EmptyBody = this.EmptyBody;
        }
    }
}
