/*
 * Pairs a join rule with a text label and carries the pair across a byte-stream boundary. The
 * converter writes the rule and then the label, and reads them back in that same order.
 */
namespace FenteLix.Core
{

    /// <summary>
    /// Value equality covers both stored fields, so two choices with the same rule and label
    /// compare equal.
    /// </summary>
    internal record JoinRuleChoice : System.IEquatable<JoinRuleChoice>
    {
        private readonly FenteLix.Core.JoinRule @rule;
        private readonly string @label;
        public JoinRuleChoice(FenteLix.Core.JoinRule Rule, string Label)
        {
            this.@rule = Rule;
            this.@label = Label;
        }

        public FenteLix.Core.JoinRule Rule
        {
            get
            {
                return @rule;
            }

            init
            {
                @rule = value;
            }
        }

        public string Label
        {
            get
            {
                return @label;
            }

            init
            {
                @label = value;
            }
        }

        public void Deconstruct(out FenteLix.Core.JoinRule Rule, out string Label)
        {
            Rule = this.Rule;
            Label = this.Label;
        }
    }

    internal class FfiConverterTypeJoinRuleChoice : FfiConverterRustBuffer<JoinRuleChoice>
    {
        public static FfiConverterTypeJoinRuleChoice INSTANCE = new FfiConverterTypeJoinRuleChoice();

        public override JoinRuleChoice Read(BigEndianStream stream)
        {
            // C# evaluates arguments left to right, so the rule is read before the label. This
            // matches Write; swapping them would misread the stream.
            return new JoinRuleChoice(
                FfiConverterTypeJoinRule.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream)
                );
        }

        public override int AllocationSize(JoinRuleChoice value)
        {
            // The size is the rule's encoded size plus the label's, and it must match what Write
            // emits.
            return FfiConverterTypeJoinRule.INSTANCE.AllocationSize(value.Rule) +
                FfiConverterString.INSTANCE.AllocationSize(value.Label);
        }

        public override void Write(JoinRuleChoice value, BigEndianStream stream)
        {
            // This order must mirror Read.
            FfiConverterTypeJoinRule.INSTANCE.Write(value.Rule, stream);
            FfiConverterString.INSTANCE.Write(value.Label, stream);
        }
    }
}
