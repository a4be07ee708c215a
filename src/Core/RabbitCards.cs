/*
 * Converts three card records to and from a big-endian byte stream. Each record has a converter
 * class with a shared INSTANCE. The converter reads, sizes and writes the record by passing each
 * field to the converter for that field's type, in the order the record declares its fields.
 * RabbitCard nests the other two records as arrays in its Buttons and Choices fields. Read,
 * AllocationSize and Write must list the fields in the same order, because nothing in the stream
 * marks where one field ends and the next begins.
 */
using System;
using System.Runtime.CompilerServices;
using System.Buffers.Binary;
using System.Runtime.ExceptionServices;

namespace FenteLix.Core {
    /// <summary>
    /// Avatar, Bridge, When, OpenRoom, OpenEvent, Progress and Place are nullable and go through
    /// the Optional converters below. The other members use plain converters, which do not expect
    /// null.
    /// </summary>
    record RabbitCard(
        string Id, 
        RabbitCardKind Kind, 
        string Label, 
        Avatar? Avatar, 
        Bridge? Bridge, 
        string Text, 
        string? When, 
        RabbitCardStatus Status, 
        RabbitCardButton[] Buttons, 
        RabbitChoice[] Choices, 
        string? OpenRoom, 
        string? OpenEvent, 
        float? Progress, 
        PlaceCard? Place
    );

    /// <summary>
    /// The converter holds no per-call state, so the single static INSTANCE serves every card.
    /// </summary>
    class FfiConverterTypeRabbitCard: FfiConverterRustBuffer<RabbitCard> {
        public static FfiConverterTypeRabbitCard INSTANCE = new FfiConverterTypeRabbitCard();

        public override RabbitCard Read(BigEndianStream stream) {
            // C# evaluates these arguments in the order they are written, even though they are
            // named, so the stream is consumed top to bottom. Reordering these lines would put the
            // wrong bytes into the wrong field.
            return new RabbitCard(
                Id: FfiConverterString.INSTANCE.Read(stream),
                Kind: FfiConverterTypeRabbitCardKind.INSTANCE.Read(stream),
                Label: FfiConverterString.INSTANCE.Read(stream),
                Avatar: FfiConverterOptionalTypeAvatar.INSTANCE.Read(stream),
                Bridge: FfiConverterOptionalTypeBridge.INSTANCE.Read(stream),
                Text: FfiConverterString.INSTANCE.Read(stream),
                When: FfiConverterOptionalString.INSTANCE.Read(stream),
                Status: FfiConverterTypeRabbitCardStatus.INSTANCE.Read(stream),
                Buttons: FfiConverterSequenceTypeRabbitCardButton.INSTANCE.Read(stream),
                Choices: FfiConverterSequenceTypeRabbitChoice.INSTANCE.Read(stream),
                OpenRoom: FfiConverterOptionalString.INSTANCE.Read(stream),
                OpenEvent: FfiConverterOptionalString.INSTANCE.Read(stream),
                Progress: FfiConverterOptionalFloat.INSTANCE.Read(stream),
                Place: FfiConverterOptionalTypePlaceCard.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Returns the encoded length as the sum of each field's size, using the same converters
        /// that Write uses. If a field is added to Write without a matching term here, the computed
        /// size no longer matches what Write emits.
        /// </summary>
        public override int AllocationSize(RabbitCard value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterTypeRabbitCardKind.INSTANCE.AllocationSize(value.Kind) +
                FfiConverterString.INSTANCE.AllocationSize(value.Label) +
                FfiConverterOptionalTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
                FfiConverterOptionalTypeBridge.INSTANCE.AllocationSize(value.Bridge) +
                FfiConverterString.INSTANCE.AllocationSize(value.Text) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.When) +
                FfiConverterTypeRabbitCardStatus.INSTANCE.AllocationSize(value.Status) +
                FfiConverterSequenceTypeRabbitCardButton.INSTANCE.AllocationSize(value.Buttons) +
                FfiConverterSequenceTypeRabbitChoice.INSTANCE.AllocationSize(value.Choices) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.OpenRoom) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.OpenEvent) +
                FfiConverterOptionalFloat.INSTANCE.AllocationSize(value.Progress) +
                FfiConverterOptionalTypePlaceCard.INSTANCE.AllocationSize(value.Place);
        }

        /// <summary>
        /// Emits the fields in exactly the order Read consumes them, from Id first to Place last. A
        /// new field must go in the same position in Read, AllocationSize and Write.
        /// </summary>
        public override void Write(RabbitCard value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterTypeRabbitCardKind.INSTANCE.Write(value.Kind, stream);
            FfiConverterString.INSTANCE.Write(value.Label, stream);
            FfiConverterOptionalTypeAvatar.INSTANCE.Write(value.Avatar, stream);
            FfiConverterOptionalTypeBridge.INSTANCE.Write(value.Bridge, stream);
            FfiConverterString.INSTANCE.Write(value.Text, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.When, stream);
            FfiConverterTypeRabbitCardStatus.INSTANCE.Write(value.Status, stream);
            // Buttons and Choices are written as whole arrays through sequence converters, each
            // built on the element types defined below.
            FfiConverterSequenceTypeRabbitCardButton.INSTANCE.Write(value.Buttons, stream);
            FfiConverterSequenceTypeRabbitChoice.INSTANCE.Write(value.Choices, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.OpenRoom, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.OpenEvent, stream);
            FfiConverterOptionalFloat.INSTANCE.Write(value.Progress, stream);
            FfiConverterOptionalTypePlaceCard.INSTANCE.Write(value.Place, stream);
        }
    }



    /// <summary>
    /// Primary and Destructive are independent flags, and nothing here stops both from being true
    /// at once.
    /// </summary>
    record RabbitCardButton(
        string Id, 
        string Label, 
        bool Primary, 
        bool Destructive
    );

    class FfiConverterTypeRabbitCardButton: FfiConverterRustBuffer<RabbitCardButton> {
        public static FfiConverterTypeRabbitCardButton INSTANCE = new FfiConverterTypeRabbitCardButton();

        /// <summary>
        /// Reads Id, Label, Primary and Destructive in that order, mirroring Write below.
        /// </summary>
        public override RabbitCardButton Read(BigEndianStream stream) {
            return new RabbitCardButton(
                Id: FfiConverterString.INSTANCE.Read(stream),
                Label: FfiConverterString.INSTANCE.Read(stream),
                Primary: FfiConverterBoolean.INSTANCE.Read(stream),
                Destructive: FfiConverterBoolean.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The size is two string sizes plus two boolean sizes, one for each field.
        /// </summary>
        public override int AllocationSize(RabbitCardButton value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterString.INSTANCE.AllocationSize(value.Label) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Primary) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Destructive);
        }

        /// <summary>
        /// The field order must match Read, because the stream carries no field names.
        /// </summary>
        public override void Write(RabbitCardButton value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Label, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Primary, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Destructive, stream);
        }
    }



    /// <summary>
    /// Unlike RabbitCard.Avatar, this Avatar is not nullable. It goes through the plain avatar
    /// converter rather than an Optional one.
    /// </summary>
    record RabbitChoice(
        string Id, 
        string Name, 
        Avatar Avatar, 
        ChatNetwork[] Networks
    );

    class FfiConverterTypeRabbitChoice: FfiConverterRustBuffer<RabbitChoice> {
        public static FfiConverterTypeRabbitChoice INSTANCE = new FfiConverterTypeRabbitChoice();

        /// <summary>
        /// Networks is read last, after the avatar, in the same order that Write uses.
        /// </summary>
        public override RabbitChoice Read(BigEndianStream stream) {
            return new RabbitChoice(
                Id: FfiConverterString.INSTANCE.Read(stream),
                Name: FfiConverterString.INSTANCE.Read(stream),
                Avatar: FfiConverterTypeAvatar.INSTANCE.Read(stream),
                Networks: FfiConverterSequenceTypeChatNetwork.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Sums the two string sizes, the avatar size and the sequence size for Networks.
        /// </summary>
        public override int AllocationSize(RabbitChoice value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterString.INSTANCE.AllocationSize(value.Name) +
                FfiConverterTypeAvatar.INSTANCE.AllocationSize(value.Avatar) +
                FfiConverterSequenceTypeChatNetwork.INSTANCE.AllocationSize(value.Networks);
        }

        /// <summary>
        /// Writes Id, Name, Avatar and then Networks, which is the order Read expects.
        /// </summary>
        public override void Write(RabbitChoice value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterTypeAvatar.INSTANCE.Write(value.Avatar, stream);
            FfiConverterSequenceTypeChatNetwork.INSTANCE.Write(value.Networks, stream);
        }
    }
}
