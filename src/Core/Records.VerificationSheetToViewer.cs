/*
 * Defines three immutable records, VerificationSheet, VerifyState and Viewer, each paired with a
 * converter that moves it across the foreign-function boundary. Each converter reads from and
 * writes to a BigEndianStream, one field at a time, by delegating each field to the converter for
 * that field's type. Read, AllocationSize and Write in one converter must handle the same fields
 * in the same order. Read rebuilds the record from the bytes that Write produced, and
 * AllocationSize gives the byte count that Write will emit. Each converter is used through its
 * static INSTANCE field.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;

namespace FenteLix.Core;

 using System.Buffers;
 

/// <summary>
/// Immutable six-field value. `with` expressions go through the init accessors below. Record
/// equality compares each field, but for Emojis it compares only the array reference, so two sheets
/// whose arrays hold equal contents in different array instances are not equal.
/// </summary>
internal record VerificationSheet : System.IEquatable<VerificationSheet>
    {
        
        private readonly VerificationStep step;
        
        private readonly string title;
        
        private readonly string body;
        
        private readonly SasEmoji[] emojis;
        
        private readonly string primary;
        
        private readonly string secondary;
        
        /// <summary>
        /// The parameter names match the property names, so the converter's Read binds its named
        /// arguments to these parameters. The constructor assigns the backing fields directly and
        /// does no validation.
        /// </summary>
        public VerificationSheet(VerificationStep Step, string Title, string Body, SasEmoji[] Emojis, string Primary, string Secondary) {
            this.step = Step;
            this.title = Title;
            this.body = Body;
            this.emojis = Emojis;
            this.primary = Primary;
            this.secondary = Secondary;
        }
        
        public VerificationStep Step
        {
            get => step;
            init => step = value;
        }
        
        public string Title
        {
            get => title;
            init => title = value;
        }
        
        public string Body
        {
            get => body;
            init => body = value;
        }
        
        public SasEmoji[] Emojis
        {
            get => emojis;
            init => emojis = value;
        }
        
        public string Primary
        {
            get => primary;
            init => primary = value;
        }
        
        public string Secondary
        {
            get => secondary;
            init => secondary = value;
        }
        
        /// <summary>
        /// The out parameters follow constructor order, so a positional pattern such as `var (step,
        /// title, body, emojis, primary, secondary) = sheet` yields the fields in the same order
        /// Read passes them.
        /// </summary>
        public void Deconstruct(out VerificationStep Step, out string Title, out string Body, out SasEmoji[] Emojis, out string Primary, out string Secondary) {
            Step = this.Step;
            Title = this.Title;
            Body = this.Body;
            Emojis = this.Emojis;
            Primary = this.Primary;
            Secondary = this.Secondary;
        }
    }

internal class FfiConverterTypeVerificationSheet: FfiConverterRustBuffer<VerificationSheet> {
    public static FfiConverterTypeVerificationSheet INSTANCE = new FfiConverterTypeVerificationSheet();

    /// <summary>
    /// C# evaluates arguments in the order they are written, even when they are named. That textual
    /// order is therefore the order the fields are read from the stream: step, title, body, emoji
    /// sequence, then two optional strings. Moving one of these lines would shift every later
    /// field.
    /// </summary>
    public override VerificationSheet Read(BigEndianStream stream) {
        return new VerificationSheet(
            Step: FfiConverterTypeVerificationStep.INSTANCE.Read(stream),
            Title: FfiConverterString.INSTANCE.Read(stream),
            Body: FfiConverterString.INSTANCE.Read(stream),
            Emojis: FfiConverterSequenceTypeSasEmoji.INSTANCE.Read(stream),
            Primary: FfiConverterOptionalString.INSTANCE.Read(stream),
            Secondary: FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the encoded size of each field so the caller can size the buffer before Write runs. A
    /// field added to Write but not counted here would leave the buffer short by that field's size.
    /// </summary>
    public override int AllocationSize(VerificationSheet value) {
        return
            FfiConverterTypeVerificationStep.INSTANCE.AllocationSize(value.Step) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Body) +
            FfiConverterSequenceTypeSasEmoji.INSTANCE.AllocationSize(value.Emojis) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Primary) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Secondary);
    }

    /// <summary>
    /// The emit order must mirror Read exactly, because the format holds no field names, only
    /// consecutive encoded values.
    /// </summary>
    public override void Write(VerificationSheet value, BigEndianStream stream) {
        FfiConverterTypeVerificationStep.INSTANCE.Write(value.Step, stream);
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.Body, stream);
        FfiConverterSequenceTypeSasEmoji.INSTANCE.Write(value.Emojis, stream);
        // Primary and Secondary are encoded by the optional-string converter, the same converter
        // Read uses to decode them, so both directions agree on the bytes for these two fields.
        FfiConverterOptionalString.INSTANCE.Write(value.Primary, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Secondary, stream);
    }
}

/// <summary>
/// Seven-field immutable value. Error, OtherDevice and Reset may be null. Title and Body are
/// declared non-nullable.
/// </summary>
internal record VerifyState : System.IEquatable<VerifyState>
    {
        
        private readonly VerifyStep step;
        
        private readonly bool busy;
        
        private readonly string? error;
        
        private readonly string title;
        
        private readonly string body;
        
        private readonly string? otherDevice;
        
        private readonly string? reset;
        
        /// <summary>
        /// Like VerificationSheet, the constructor copies each argument into its backing field
        /// without checks, and the converter binds by these parameter names.
        /// </summary>
        public VerifyState(VerifyStep Step, bool Busy, string? Error, string Title, string Body, string? OtherDevice, string? Reset) {
            this.step = Step;
            this.busy = Busy;
            this.error = Error;
            this.title = Title;
            this.body = Body;
            this.otherDevice = OtherDevice;
            this.reset = Reset;
        }
        
        public VerifyStep Step
        {
            get => step;
            init => step = value;
        }
        
        public bool Busy
        {
            get => busy;
            init => busy = value;
        }
        
        public string? Error
        {
            get => error;
            init => error = value;
        }
        
        public string Title
        {
            get => title;
            init => title = value;
        }
        
        public string Body
        {
            get => body;
            init => body = value;
        }
        
        public string? OtherDevice
        {
            get => otherDevice;
            init => otherDevice = value;
        }
        
        public string? Reset
        {
            get => reset;
            init => reset = value;
        }
        
        public void Deconstruct(out VerifyStep Step, out bool Busy, out string? Error, out string Title, out string Body, out string? OtherDevice, out string? Reset) {
            Step = this.Step;
            Busy = this.Busy;
            Error = this.Error;
            Title = this.Title;
            Body = this.Body;
            OtherDevice = this.OtherDevice;
            Reset = this.Reset;
        }
    }

internal class FfiConverterTypeVerifyState: FfiConverterRustBuffer<VerifyState> {
    public static FfiConverterTypeVerifyState INSTANCE = new FfiConverterTypeVerifyState();

    /// <summary>
    /// Read order: step, busy flag, optional error, title, body, optional other-device text,
    /// optional reset text. Nullability matches the declarations, since each nullable property is
    /// decoded by an optional converter.
    /// </summary>
    public override VerifyState Read(BigEndianStream stream) {
        return new VerifyState(
            Step: FfiConverterTypeVerifyStep.INSTANCE.Read(stream),
            Busy: FfiConverterBoolean.INSTANCE.Read(stream),
            Error: FfiConverterOptionalString.INSTANCE.Read(stream),
            Title: FfiConverterString.INSTANCE.Read(stream),
            Body: FfiConverterString.INSTANCE.Read(stream),
            OtherDevice: FfiConverterOptionalString.INSTANCE.Read(stream),
            Reset: FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total must include the boolean and all three optional strings. Each optional field's
    /// size depends on whether its value is null, so the sum varies from one instance to another.
    /// </summary>
    public override int AllocationSize(VerifyState value) {
        return
            FfiConverterTypeVerifyStep.INSTANCE.AllocationSize(value.Step) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Busy) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Error) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Body) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.OtherDevice) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Reset);
    }

    /// <summary>
    /// Writes in the same seven-step order that Read consumes. Changing the order in only one of
    /// the two methods would misalign every field after the change.
    /// </summary>
    public override void Write(VerifyState value, BigEndianStream stream) {
        FfiConverterTypeVerifyStep.INSTANCE.Write(value.Step, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Busy, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Error, stream);
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.Body, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.OtherDevice, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Reset, stream);
    }
}

/// <summary>
/// Five-field immutable value. Post is the only nullable field.
/// </summary>
internal record Viewer : System.IEquatable<Viewer>
    {
        
        private readonly string path;
        
        private readonly string mime;
        
        private readonly string title;
        
        private readonly bool save;
        
        private readonly ViewerPost? post;
        
        /// <summary>
        /// Assigns the arguments straight to the backing fields. Path, Mime and Title are stored as
        /// given, without checks.
        /// </summary>
        public Viewer(string Path, string Mime, string Title, bool Save, ViewerPost? Post) {
            this.path = Path;
            this.mime = Mime;
            this.title = Title;
            this.save = Save;
            this.post = Post;
        }
        
        public string Path
        {
            get => path;
            init => path = value;
        }
        
        public string Mime
        {
            get => mime;
            init => mime = value;
        }
        
        public string Title
        {
            get => title;
            init => title = value;
        }
        
        public bool Save
        {
            get => save;
            init => save = value;
        }
        
        public ViewerPost? Post
        {
            get => post;
            init => post = value;
        }
        
        /// <summary>
        /// Yields the fields in constructor order, so a positional pattern lines up with the
        /// constructor's parameters.
        /// </summary>
        public void Deconstruct(out string Path, out string Mime, out string Title, out bool Save, out ViewerPost? Post) {
            Path = this.Path;
            Mime = this.Mime;
            Title = this.Title;
            Save = this.Save;
            Post = this.Post;
        }
    }

internal class FfiConverterTypeViewer: FfiConverterRustBuffer<Viewer> {
    public static FfiConverterTypeViewer INSTANCE = new FfiConverterTypeViewer();

    /// <summary>
    /// Reads three strings, the Save flag, and then Post through the optional ViewerPost converter.
    /// Post comes last on the wire, so its encoding is the final part of a Viewer.
    /// </summary>
    public override Viewer Read(BigEndianStream stream) {
        return new Viewer(
            Path: FfiConverterString.INSTANCE.Read(stream),
            Mime: FfiConverterString.INSTANCE.Read(stream),
            Title: FfiConverterString.INSTANCE.Read(stream),
            Save: FfiConverterBoolean.INSTANCE.Read(stream),
            Post: FfiConverterOptionalTypeViewerPost.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size is the three string sizes, plus the boolean, plus the optional Post's size. That
    /// last term depends on whether Post is null, so two Viewers with identical strings can still
    /// differ in total size.
    /// </summary>
    public override int AllocationSize(Viewer value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Path) +
            FfiConverterString.INSTANCE.AllocationSize(value.Mime) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Save) +
            FfiConverterOptionalTypeViewerPost.INSTANCE.AllocationSize(value.Post);
    }

    /// <summary>
    /// Mirrors Read field for field. Any field added to Viewer needs a matching line in Read,
    /// AllocationSize and here, at the same position.
    /// </summary>
    public override void Write(Viewer value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Path, stream);
        FfiConverterString.INSTANCE.Write(value.Mime, stream);
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Save, stream);
        // Post is passed to the optional converter even when it is null, so a null Post is encoded
        // and later read back through that converter.
        FfiConverterOptionalTypeViewerPost.INSTANCE.Write(value.Post, stream);
    }
}
