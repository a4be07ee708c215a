/*
 * Turns a plans screen state, a poll with its answers, and a geographic position into a stream of
 * serialized fields and back. It also declares the Poll, PollAnswer and Position records that hold
 * them. Each converter class has three matched methods: Read rebuilds a value by reading its
 * fields one at a time, AllocationSize adds up the sizes that the field converters report, and
 * Write emits the same fields in the same order. Nested values go to the converter named for the
 * inner type. The methods share no state, but their field order is a contract: whatever Write
 * emits, Read must consume in exactly that order.
 */
namespace FenteLix.Core {
    /// <summary>
    /// Serializes PlansState, a value of 41 fields, by handing every field to the converter for its
    /// type, with no logic of its own beyond keeping the order.
    /// </summary>
    class FfiConverterTypePlansState: FfiConverterRustBuffer<PlansState> {
        /// <summary>
        /// Shared instance used by callers; the class holds no fields, so one instance can serve
        /// any number of reads and writes.
        /// </summary>
        public static FfiConverterTypePlansState INSTANCE = new FfiConverterTypePlansState();

        /// <summary>
        /// Consumes the 41 fields in the order Write produces them and passes them positionally to
        /// the PlansState constructor. The argument order here must therefore match both Write and
        /// the record's parameter list. A stream written in any other order does not reproduce the
        /// original value.
        /// </summary>
        public override PlansState Read(BigEndianStream stream) {
            return new PlansState(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterTypePlanTier.INSTANCE.Read(stream),
                FfiConverterTypePlanStatus.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterTypePlanSource.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterSequenceTypePlanOption.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterTypePurchaseChannel.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterSequenceTypePlanOverage.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalTypeAvatar.INSTANCE.Read(stream),
                FfiConverterSequenceTypeOrbitNetwork.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterOptionalUInt32.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterSequenceTypeBridgeNetwork.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterOptionalTypePlanPurchased.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterTypeLegalLinks.INSTANCE.Read(stream),
                FfiConverterTypePlanPeriod.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterSequenceString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterSequenceString.INSTANCE.Read(stream),
                FfiConverterOptionalTypeGiftSheet.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// Sums the size each field converter reports, term for term with Write, so the total
        /// covers what Write will emit. A field added to Write without a matching term here leaves
        /// the total short by that field's size.
        /// </summary>
        public override int AllocationSize(PlansState value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterTypePlanTier.INSTANCE.AllocationSize(value.Tier) +
                FfiConverterTypePlanStatus.INSTANCE.AllocationSize(value.Status) +
                FfiConverterString.INSTANCE.AllocationSize(value.Summary) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Renews) +
                FfiConverterTypePlanSource.INSTANCE.AllocationSize(value.Source) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.SourceWords) +
                FfiConverterSequenceTypePlanOption.INSTANCE.AllocationSize(value.Options) +
                FfiConverterString.INSTANCE.AllocationSize(value.BillingId) +
                FfiConverterTypePurchaseChannel.INSTANCE.AllocationSize(value.Purchase) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Loading) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Error) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.RestoreButton) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.ManageButton) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Warning) +
                FfiConverterSequenceTypePlanOverage.INSTANCE.AllocationSize(value.Overage) +
                FfiConverterString.INSTANCE.AllocationSize(value.ChooseButton) +
                FfiConverterString.INSTANCE.AllocationSize(value.Unavailable) +
                FfiConverterString.INSTANCE.AllocationSize(value.HeroTitle) +
                FfiConverterString.INSTANCE.AllocationSize(value.HeroBody) +
                FfiConverterOptionalTypeAvatar.INSTANCE.AllocationSize(value.HeroAvatar) +
                FfiConverterSequenceTypeOrbitNetwork.INSTANCE.AllocationSize(value.HeroNetworks) +
                FfiConverterString.INSTANCE.AllocationSize(value.CurrentTag) +
                FfiConverterString.INSTANCE.AllocationSize(value.PerMonth) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.InUse) +
                FfiConverterOptionalUInt32.INSTANCE.AllocationSize(value.Limit) +
                FfiConverterString.INSTANCE.AllocationSize(value.InUseWords) +
                FfiConverterSequenceTypeBridgeNetwork.INSTANCE.AllocationSize(value.InUseNetworks) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Over) +
                FfiConverterOptionalTypePlanPurchased.INSTANCE.AllocationSize(value.Purchased) +
                FfiConverterString.INSTANCE.AllocationSize(value.RenewalNote) +
                FfiConverterTypeLegalLinks.INSTANCE.AllocationSize(value.Legal) +
                FfiConverterTypePlanPeriod.INSTANCE.AllocationSize(value.Period) +
                FfiConverterString.INSTANCE.AllocationSize(value.PeriodMonthly) +
                FfiConverterString.INSTANCE.AllocationSize(value.PeriodYearly) +
                FfiConverterString.INSTANCE.AllocationSize(value.PeriodSave) +
                FfiConverterSequenceString.INSTANCE.AllocationSize(value.StoreProducts) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.GiveButton) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.GiftLine) +
                FfiConverterSequenceString.INSTANCE.AllocationSize(value.SavedGifts) +
                FfiConverterOptionalTypeGiftSheet.INSTANCE.AllocationSize(value.Gift)
            ;
        }

        /// <summary>
        /// Emits the fields in the same order that Read consumes them and AllocationSize counts
        /// them.
        /// </summary>
        public override void Write(PlansState value, BigEndianStream stream) {
                FfiConverterString.INSTANCE.Write(value.Title, stream);
                FfiConverterTypePlanTier.INSTANCE.Write(value.Tier, stream);
                FfiConverterTypePlanStatus.INSTANCE.Write(value.Status, stream);
                FfiConverterString.INSTANCE.Write(value.Summary, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.Renews, stream);
                FfiConverterTypePlanSource.INSTANCE.Write(value.Source, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.SourceWords, stream);
                FfiConverterSequenceTypePlanOption.INSTANCE.Write(value.Options, stream);
                FfiConverterString.INSTANCE.Write(value.BillingId, stream);
                FfiConverterTypePurchaseChannel.INSTANCE.Write(value.Purchase, stream);
                FfiConverterBoolean.INSTANCE.Write(value.Loading, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.Error, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.RestoreButton, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.ManageButton, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.Warning, stream);
                FfiConverterSequenceTypePlanOverage.INSTANCE.Write(value.Overage, stream);
                // ChooseButton, Unavailable, HeroTitle and HeroBody are all strings. Swapping two
                // of these calls here without the same swap in Read would still read back as
                // strings, but each text would land in the other's property.
                FfiConverterString.INSTANCE.Write(value.ChooseButton, stream);
                FfiConverterString.INSTANCE.Write(value.Unavailable, stream);
                FfiConverterString.INSTANCE.Write(value.HeroTitle, stream);
                FfiConverterString.INSTANCE.Write(value.HeroBody, stream);
                FfiConverterOptionalTypeAvatar.INSTANCE.Write(value.HeroAvatar, stream);
                FfiConverterSequenceTypeOrbitNetwork.INSTANCE.Write(value.HeroNetworks, stream);
                FfiConverterString.INSTANCE.Write(value.CurrentTag, stream);
                FfiConverterString.INSTANCE.Write(value.PerMonth, stream);
                // InUse always goes through the plain UInt32 converter, while Limit goes through
                // the optional one, so only Limit can be absent.
                FfiConverterUInt32.INSTANCE.Write(value.InUse, stream);
                FfiConverterOptionalUInt32.INSTANCE.Write(value.Limit, stream);
                FfiConverterString.INSTANCE.Write(value.InUseWords, stream);
                FfiConverterSequenceTypeBridgeNetwork.INSTANCE.Write(value.InUseNetworks, stream);
                FfiConverterBoolean.INSTANCE.Write(value.Over, stream);
                FfiConverterOptionalTypePlanPurchased.INSTANCE.Write(value.Purchased, stream);
                FfiConverterString.INSTANCE.Write(value.RenewalNote, stream);
                FfiConverterTypeLegalLinks.INSTANCE.Write(value.Legal, stream);
                FfiConverterTypePlanPeriod.INSTANCE.Write(value.Period, stream);
                FfiConverterString.INSTANCE.Write(value.PeriodMonthly, stream);
                FfiConverterString.INSTANCE.Write(value.PeriodYearly, stream);
                FfiConverterString.INSTANCE.Write(value.PeriodSave, stream);
                FfiConverterSequenceString.INSTANCE.Write(value.StoreProducts, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.GiveButton, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.GiftLine, stream);
                FfiConverterSequenceString.INSTANCE.Write(value.SavedGifts, stream);
                // Gift is the last field, so it must also stay the last argument in Read and the
                // last term in AllocationSize.
                FfiConverterOptionalTypeGiftSheet.INSTANCE.Write(value.Gift, stream);
        }
    }
    /// <summary>
    /// Holds a poll with its positional parameters in the order FfiConverterTypePoll reads and
    /// writes them. Because Answers is an array, record equality compares it by reference. Two
    /// polls whose answer arrays hold equal items but are separate arrays are therefore not equal.
    /// </summary>
    record Poll(
        string Question,
        PollAnswer[] Answers,
        string Summary,
        bool Ended,
        bool CanVote,
        bool CanEnd
    ) {
    }
    /// <summary>
    /// Applies the same read, size and write pattern to Poll's six fields, passing the answers to
    /// the PollAnswer sequence converter.
    /// </summary>
    class FfiConverterTypePoll: FfiConverterRustBuffer<Poll> {
        public static FfiConverterTypePoll INSTANCE = new FfiConverterTypePoll();

        /// <summary>
        /// Three booleans in a row are read positionally into Ended, CanVote and CanEnd. Reordering
        /// them in Write alone would swap the flags with no type mismatch to reveal it.
        /// </summary>
        public override Poll Read(BigEndianStream stream) {
            return new Poll(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterSequenceTypePollAnswer.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// Lists the same six fields as Write, in the same order, so the size matches what Write
        /// emits.
        /// </summary>
        public override int AllocationSize(Poll value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Question) +
                FfiConverterSequenceTypePollAnswer.INSTANCE.AllocationSize(value.Answers) +
                FfiConverterString.INSTANCE.AllocationSize(value.Summary) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Ended) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.CanVote) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.CanEnd)
            ;
        }

        /// <summary>
        /// The answers array is written between Question and Summary, matching its position in
        /// Read.
        /// </summary>
        public override void Write(Poll value, BigEndianStream stream) {
                FfiConverterString.INSTANCE.Write(value.Question, stream);
                FfiConverterSequenceTypePollAnswer.INSTANCE.Write(value.Answers, stream);
                FfiConverterString.INSTANCE.Write(value.Summary, stream);
                FfiConverterBoolean.INSTANCE.Write(value.Ended, stream);
                FfiConverterBoolean.INSTANCE.Write(value.CanVote, stream);
                FfiConverterBoolean.INSTANCE.Write(value.CanEnd, stream);
        }
    }
    /// <summary>
    /// One answer within a poll. Share is a single-precision float and goes through the float
    /// converter, not the double converter that Position uses; a change of its type must change all
    /// three methods of FfiConverterTypePollAnswer.
    /// </summary>
    record PollAnswer(
        string Id,
        string Text,
        uint Votes,
        float Share,
        bool Mine,
        bool Winning
    ) {
    }
    /// <summary>
    /// Converts PollAnswer field by field with the same three matched methods.
    /// </summary>
    class FfiConverterTypePollAnswer: FfiConverterRustBuffer<PollAnswer> {
        public static FfiConverterTypePollAnswer INSTANCE = new FfiConverterTypePollAnswer();

        /// <summary>
        /// Id is read before Text. Both are strings, so this order is the only thing that tells
        /// them apart in the stream.
        /// </summary>
        public override PollAnswer Read(BigEndianStream stream) {
            return new PollAnswer(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterFloat.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// Six terms, one per field, in Write's order.
        /// </summary>
        public override int AllocationSize(PollAnswer value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterString.INSTANCE.AllocationSize(value.Text) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.Votes) +
                FfiConverterFloat.INSTANCE.AllocationSize(value.Share) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Mine) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Winning)
            ;
        }

        /// <summary>
        /// Votes is written as an unsigned 32-bit value, then Share as a float, mirroring Read.
        /// </summary>
        public override void Write(PollAnswer value, BigEndianStream stream) {
                FfiConverterString.INSTANCE.Write(value.Id, stream);
                FfiConverterString.INSTANCE.Write(value.Text, stream);
                FfiConverterUInt32.INSTANCE.Write(value.Votes, stream);
                FfiConverterFloat.INSTANCE.Write(value.Share, stream);
                FfiConverterBoolean.INSTANCE.Write(value.Mine, stream);
                FfiConverterBoolean.INSTANCE.Write(value.Winning, stream);
        }
    }
    /// <summary>
    /// A geographic point. AccuracyM is nullable and goes through the optional double converter, so
    /// a position can be written with no accuracy at all.
    /// </summary>
    record Position(
        double Latitude,
        double Longitude,
        double? AccuracyM
    ) {
    }
    /// <summary>
    /// Converts Position using two plain double fields followed by one optional double.
    /// </summary>
    class FfiConverterTypePosition: FfiConverterRustBuffer<Position> {
        public static FfiConverterTypePosition INSTANCE = new FfiConverterTypePosition();

        /// <summary>
        /// Worked example: writing Position(1.5, 2.5, null) emits Latitude, then Longitude, then
        /// the optional accuracy, and this method reads them back in that order to get Latitude 1.5
        /// and Longitude 2.5. If Write put Longitude first, the result would be Latitude 2.5 and
        /// Longitude 1.5.
        /// </summary>
        public override Position Read(BigEndianStream stream) {
            return new Position(
                FfiConverterDouble.INSTANCE.Read(stream),
                FfiConverterDouble.INSTANCE.Read(stream),
                FfiConverterOptionalDouble.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// Both coordinates always add the double converter's size; only the accuracy term goes
        /// through the optional converter, so only that term can vary with whether a value is
        /// present.
        /// </summary>
        public override int AllocationSize(Position value) {
            return 
                FfiConverterDouble.INSTANCE.AllocationSize(value.Latitude) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.Longitude) +
                FfiConverterOptionalDouble.INSTANCE.AllocationSize(value.AccuracyM)
            ;
        }

        /// <summary>
        /// Latitude first, then Longitude, then the optional accuracy; Read relies on this order.
        /// </summary>
        public override void Write(Position value, BigEndianStream stream) {
                FfiConverterDouble.INSTANCE.Write(value.Latitude, stream);
                FfiConverterDouble.INSTANCE.Write(value.Longitude, stream);
                FfiConverterOptionalDouble.INSTANCE.Write(value.AccuracyM, stream);
        }
    }
}
