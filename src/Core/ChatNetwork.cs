/*
 * Pairs an optional Bridge with a text label as a record and converts it to and from a
 * BigEndianStream. The converter reads and writes Bridge first and Label second, and sizes the
 * value as the sum of both parts, so Read, AllocationSize and Write must agree on that order. The
 * record keeps both values in readonly fields behind init-only properties. It supplies its own
 * formatting, hashing, equality, copying and deconstruction over the two fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteLix.Core {
    // The FfiConverter which transforms the Records into bytes.
    internal class FfiConverterTypeChatNetwork: FfiConverterRustBuffer<ChatNetwork> {
        public static FfiConverterTypeChatNetwork INSTANCE = new FfiConverterTypeChatNetwork();

        /// <summary>
        /// Reads Bridge, which may be absent, before Label. Arguments are evaluated left to right,
        /// so the order written here fixes the order of the stream.
        /// </summary>
        public override ChatNetwork Read(BigEndianStream stream) {
            return new ChatNetwork(
                Bridge: FfiConverterOptionalTypeBridge.INSTANCE.Read(stream),
                Label: FfiConverterString.INSTANCE.Read(stream)
            );
        }

        
        /// <summary>
        /// Byte size is the optional bridge's encoded size plus the label's, matching exactly what
        /// Write emits.
        /// </summary>
        public override int AllocationSize(ChatNetwork value) {
            return (
                FfiConverterOptionalTypeBridge.INSTANCE.AllocationSize(value.Bridge) +
                FfiConverterString.INSTANCE.AllocationSize(value.Label)
            );
        }

        
        /// <summary>
        /// Must emit in the order Read consumes: bridge first, then label.
        /// </summary>
        public override void Write(ChatNetwork value, BigEndianStream stream) {
            FfiConverterOptionalTypeBridge.INSTANCE.Write(value.Bridge, stream);
            FfiConverterString.INSTANCE.Write(value.Label, stream);
        }
    }

    
    // `record` generates value-type equality.
    // https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record
    internal record ChatNetwork : IEquatable<ChatNetwork> {
        /// <summary>
        /// Backing fields read directly by Equals, GetHashCode and the copy constructor.
        /// </summary>
        private readonly Bridge bridge;
        private readonly string label;
        public ChatNetwork(Bridge Bridge, string Label) {
            this.bridge = Bridge;
            this.label = Label;
        }
    
        public Bridge Bridge {
            get {
                return this.bridge;
            }
            init {
                bridge = value;
            }
        }
        public string Label {
            get {
                return this.label;
            }
            init {
                label = value;
            }
        }

        ///<summary>
        /// Override ToString to match C#'s convention for record formatting.
        /// Reference: https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record#built-in-formatting-for-display
        ///</summary>
        public override string ToString() {
            // Produces text such as "ChatNetwork { Bridge = ..., Label = Work }"; when Bridge is
            // null, nothing is appended after its "=".
            var builder = new System.Text.StringBuilder();
            builder.Append("ChatNetwork");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        // Adapted from https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record#built-in-formatting-for-display
        protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
            // Guards against running out of stack if formatting Bridge recurses deeply.
            System.Runtime.CompilerServices.RuntimeHelpers
                .EnsureSufficientExecutionStack();
            builder.Append("Bridge = ");
            builder.Append(Bridge);
            builder.Append(", Label = ");
            builder.Append(Label);
            return true;
        }
    
        public override int GetHashCode() {
            #pragma warning disable 8073
            // Seeds the hash with the runtime type's hash, then folds in bridge and then label
            // with the same multiply-and-add step, so equal pairs hash alike.
            var hc = EqualityContract.GetHashCode();
            #pragma warning restore 8073
            hc = hc * -1521134295 + EqualityComparer<Bridge>.Default.GetHashCode(bridge);
            hc = hc * -1521134295 + EqualityComparer<string>.Default.GetHashCode(label);
            return hc;
        }

        // Note: records can be compared to one another, and this overrides the `==` operator.
        // Reference: https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record#built-in-equality
        public virtual bool Equals(ChatNetwork? other) {
            // Equal when the same reference, or when other is non-null, of the same runtime type,
            // and both bridge and label compare equal under their default comparers. The label
            // comparison is ordinal and case-sensitive, so "Work" and "work" differ.
            return ReferenceEquals(this, other) ||
            (other is not null &&
            EqualityContract == other.EqualityContract &&
            EqualityComparer<Bridge>.Default.Equals(bridge, other.bridge) &&
            EqualityComparer<string>.Default.Equals(label, other.label));
        }

        // Note: the protected copy constructor was added to mirror the behavior of
        // records in C#.
        // Reference: https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record#built-in-reference-equality
        protected ChatNetwork(ChatNetwork original) {
            // Copies both fields as they are, before any init assignments of a with-expression
            // run; a Bridge object is shared with the original rather than duplicated.
            this.bridge = original.bridge;
            this.label = original.label;
        }

        // Deconstruct method to allow destructuring
        // Reference: https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record#positional-syntax-for-property-definition
        public void Deconstruct(out Bridge Bridge, out string Label) {
            // Order matches the constructor, so var (bridge, label) = network assigns Bridge first
            // and Label second.
            Bridge = this.Bridge;
            Label = this.Label;
        }
    }
}
