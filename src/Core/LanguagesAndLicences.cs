#pragma warning disable CS1591

namespace FenteLix.Core {
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Code is the only nullable field here, and it is the only one encoded with the optional-string
/// converter. Record equality compares all four properties by value.
/// </summary>
internal record LanguageChoice : IEquatable<LanguageChoice>
{
    public LanguageChoice(
            string? Code, 
            string Label, 
            string Detail, 
            bool Selected
        ) {
        
        this.Code = Code;
        
        this.Label = Label;
        
        this.Detail = Detail;
        
        this.Selected = Selected;
        
    }

    public string? Code {
        get;
        init;
    }
    
    public string Label {
        get;
        init;
    }
    
    public string Detail {
        get;
        init;
    }
    
    public bool Selected {
        get;
        init;
    }
    
}

/// <summary>
/// All three methods must agree on field order and encoding, because the stream holds no field
/// names or tags.
/// </summary>
internal class FfiConverterTypeLanguageChoice: FfiConverterRustBuffer<LanguageChoice> {
    /// <summary>
    /// Shared instance used by every caller; the converter itself holds no state.
    /// </summary>
    public static FfiConverterTypeLanguageChoice INSTANCE = new FfiConverterTypeLanguageChoice();

    /// <summary>
    /// C# evaluates arguments left to right, so the stream is read in the order Code, Label,
    /// Detail, Selected. Moving one argument would decode bytes into the wrong property.
    /// </summary>
    public override LanguageChoice Read(BigEndianStream stream) {
        return new LanguageChoice(
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The result is the sum of the four field sizes. It must count exactly what Write emits, so a
    /// new field means changing Read, Write and this method together.
    /// </summary>
    public override int AllocationSize(LanguageChoice value) {
        return 
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Code) +
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterString.INSTANCE.AllocationSize(value.Detail) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Selected);
    }

    /// <summary>
    /// Mirrors Read. A change in order here shifts every later field on the reading side.
    /// </summary>
    public override void Write(LanguageChoice value, BigEndianStream stream) {
            FfiConverterOptionalString.INSTANCE.Write(value.Code, stream);
            FfiConverterString.INSTANCE.Write(value.Label, stream);
            FfiConverterString.INSTANCE.Write(value.Detail, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Selected, stream);
    }
}


/// <summary>
/// Value is a plain string, and Choices holds the list it is chosen from.
/// </summary>
internal record LanguageSetting : IEquatable<LanguageSetting>
{
    public LanguageSetting(
            string Value, 
            LanguageChoice[] Choices
        ) {
        
        this.Value = Value;
        
        this.Choices = Choices;
        
    }

    public string Value {
        get;
        init;
    }
    
    /// <summary>
    /// Records compare array properties by reference, so two settings holding equal choices in
    /// different arrays are not equal.
    /// </summary>
    public LanguageChoice[] Choices {
        get;
        init;
    }
    
}

internal class FfiConverterTypeLanguageSetting: FfiConverterRustBuffer<LanguageSetting> {
    public static FfiConverterTypeLanguageSetting INSTANCE = new FfiConverterTypeLanguageSetting();

    /// <summary>
    /// Value comes first. The whole Choices array is then handed to the sequence converter, which
    /// handles the element list.
    /// </summary>
    public override LanguageSetting Read(BigEndianStream stream) {
        return new LanguageSetting(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeLanguageChoice.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The Choices size comes from the sequence converter as a single figure, so this sum stays
    /// correct for an array of any length, including an empty one.
    /// </summary>
    public override int AllocationSize(LanguageSetting value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Value) +
            FfiConverterSequenceTypeLanguageChoice.INSTANCE.AllocationSize(value.Choices);
    }

    /// <summary>
    /// Same order as Read: the string first, then the sequence.
    /// </summary>
    public override void Write(LanguageSetting value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Value, stream);
            FfiConverterSequenceTypeLanguageChoice.INSTANCE.Write(value.Choices, stream);
    }
}


/// <summary>
/// Four plain strings; no field is nullable in its declared type.
/// </summary>
internal record LegalLinks : IEquatable<LegalLinks>
{
    public LegalLinks(
            string Terms, 
            string TermsUrl, 
            string Privacy, 
            string PrivacyUrl
        ) {
        
        this.Terms = Terms;
        
        this.TermsUrl = TermsUrl;
        
        this.Privacy = Privacy;
        
        this.PrivacyUrl = PrivacyUrl;
        
    }

    public string Terms {
        get;
        init;
    }
    
    public string TermsUrl {
        get;
        init;
    }
    
    public string Privacy {
        get;
        init;
    }
    
    public string PrivacyUrl {
        get;
        init;
    }
    
}

internal class FfiConverterTypeLegalLinks: FfiConverterRustBuffer<LegalLinks> {
    public static FfiConverterTypeLegalLinks INSTANCE = new FfiConverterTypeLegalLinks();

    /// <summary>
    /// All four fields use the same string converter, so only their position tells Terms from
    /// TermsUrl. Swapping two arguments would silently swap their values rather than fail.
    /// </summary>
    public override LegalLinks Read(BigEndianStream stream) {
        return new LegalLinks(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Four string sizes summed in the order Write uses.
    /// </summary>
    public override int AllocationSize(LegalLinks value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Terms) +
            FfiConverterString.INSTANCE.AllocationSize(value.TermsUrl) +
            FfiConverterString.INSTANCE.AllocationSize(value.Privacy) +
            FfiConverterString.INSTANCE.AllocationSize(value.PrivacyUrl);
    }

    /// <summary>
    /// Order must stay Terms, TermsUrl, Privacy, PrivacyUrl to match Read.
    /// </summary>
    public override void Write(LegalLinks value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Terms, stream);
            FfiConverterString.INSTANCE.Write(value.TermsUrl, stream);
            FfiConverterString.INSTANCE.Write(value.Privacy, stream);
            FfiConverterString.INSTANCE.Write(value.PrivacyUrl, stream);
    }
}


/// <summary>
/// Five plain strings read and written in declaration order. None is declared nullable.
/// </summary>
internal record LicenceEntry : IEquatable<LicenceEntry>
{
    public LicenceEntry(
            string Name, 
            string Notice, 
            string Licence, 
            string Url, 
            string UsedFor
        ) {
        
        this.Name = Name;
        
        this.Notice = Notice;
        
        this.Licence = Licence;
        
        this.Url = Url;
        
        this.UsedFor = UsedFor;
        
    }

    public string Name {
        get;
        init;
    }
    
    public string Notice {
        get;
        init;
    }
    
    public string Licence {
        get;
        init;
    }
    
    public string Url {
        get;
        init;
    }
    
    public string UsedFor {
        get;
        init;
    }
    
}

internal class FfiConverterTypeLicenceEntry: FfiConverterRustBuffer<LicenceEntry> {
    public static FfiConverterTypeLicenceEntry INSTANCE = new FfiConverterTypeLicenceEntry();

    /// <summary>
    /// As with LegalLinks, the five strings are told apart only by position: Name, Notice, Licence,
    /// Url, UsedFor.
    /// </summary>
    public override LicenceEntry Read(BigEndianStream stream) {
        return new LicenceEntry(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// One string size per field. Keep this in step with Write when fields change.
    /// </summary>
    public override int AllocationSize(LicenceEntry value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterString.INSTANCE.AllocationSize(value.Notice) +
            FfiConverterString.INSTANCE.AllocationSize(value.Licence) +
            FfiConverterString.INSTANCE.AllocationSize(value.Url) +
            FfiConverterString.INSTANCE.AllocationSize(value.UsedFor);
    }

    public override void Write(LicenceEntry value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterString.INSTANCE.Write(value.Notice, stream);
            FfiConverterString.INSTANCE.Write(value.Licence, stream);
            FfiConverterString.INSTANCE.Write(value.Url, stream);
            FfiConverterString.INSTANCE.Write(value.UsedFor, stream);
    }
}


/// <summary>
/// Title and Intro are strings, and Entries holds the LicenceEntry records that make up the
/// listing.
/// </summary>
internal record LicencesState : IEquatable<LicencesState>
{
    public LicencesState(
            string Title, 
            string Intro, 
            LicenceEntry[] Entries
        ) {
        
        this.Title = Title;
        
        this.Intro = Intro;
        
        this.Entries = Entries;
        
    }

    public string Title {
        get;
        init;
    }
    
    public string Intro {
        get;
        init;
    }
    
    /// <summary>
    /// Like LanguageSetting.Choices, this array takes part in record equality by reference only.
    /// </summary>
    public LicenceEntry[] Entries {
        get;
        init;
    }
    
}

internal class FfiConverterTypeLicencesState: FfiConverterRustBuffer<LicencesState> {
    public static FfiConverterTypeLicencesState INSTANCE = new FfiConverterTypeLicencesState();

    /// <summary>
    /// Two strings are read before the entry sequence. The entries are decoded last because Write
    /// puts them last.
    /// </summary>
    public override LicencesState Read(BigEndianStream stream) {
        return new LicencesState(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeLicenceEntry.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Title and Intro sizes plus the size the sequence converter reports for the whole Entries
    /// array.
    /// </summary>
    public override int AllocationSize(LicencesState value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Intro) +
            FfiConverterSequenceTypeLicenceEntry.INSTANCE.AllocationSize(value.Entries);
    }

    /// <summary>
    /// Write order Title, Intro, Entries matches Read. The sequence converter writes the entries.
    /// </summary>
    public override void Write(LicencesState value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Intro, stream);
            FfiConverterSequenceTypeLicenceEntry.INSTANCE.Write(value.Entries, stream);
    }
}

} // namespace FenteLix.Core
