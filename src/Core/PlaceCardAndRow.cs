/*
 * Defines two immutable place records and the converters that turn each one to and from a
 * big-endian byte stream, field by field in one fixed order. PlaceCard holds coordinates, labels,
 * optional map media, an optional bridge and pin offsets. PlaceRow is a smaller entry with an id,
 * a kind, coordinates and optional distance text. In each converter, Read, AllocationSize and
 * Write walk the same field sequence and hand each field to a shared per-type converter INSTANCE.
 * A written value therefore reads back correctly only while those three methods and the record's
 * parameter list stay in the same order.
 */
namespace FenteLix.Core;

/// <summary>
/// The card has seventeen positional fields. The record's value equality compares all of them,
/// including the Map and Bridge references, through their own Equals.
/// </summary>
internal record PlaceCard(
    double Latitude, 
    double Longitude, 
    string GeoUri, 
    string Title, 
    string? Address, 
    LiveKind Live, 
    string? LiveLabel, 
    Media? Map, 
    string MapCredit, 
    string OpenLabel, 
    Bridge? Bridge, 
    string? OpenAppLabel, 
    PlaceKind? Kind, 
    string? SentNote, 
    double PinX, 
    double PinY, 
    bool LiveEnded
) {
    /// <summary>
    /// The properties are declared explicitly as init-only and seeded from the primary constructor
    /// parameters, so with-expressions can still replace any single field on a copy.
    /// </summary>
    public double Latitude { get; init; } = Latitude;
    public double Longitude { get; init; } = Longitude;
    public string GeoUri { get; init; } = GeoUri;
    public string Title { get; init; } = Title;
    public string? Address { get; init; } = Address;
    public LiveKind Live { get; init; } = Live;
    public string? LiveLabel { get; init; } = LiveLabel;
    public Media? Map { get; init; } = Map;
    public string MapCredit { get; init; } = MapCredit;
    public string OpenLabel { get; init; } = OpenLabel;
    public Bridge? Bridge { get; init; } = Bridge;
    public string? OpenAppLabel { get; init; } = OpenAppLabel;
    public PlaceKind? Kind { get; init; } = Kind;
    public string? SentNote { get; init; } = SentNote;
    public double PinX { get; init; } = PinX;
    public double PinY { get; init; } = PinY;
    public bool LiveEnded { get; init; } = LiveEnded;

    /// <summary>
    /// The out parameters follow the constructor order, so positional patterns and deconstructing
    /// assignments bind by position. Many neighbours share a type, such as Latitude/Longitude,
    /// PinX/PinY and several strings, so reordering here would still compile but would silently
    /// swap values for callers.
    /// </summary>
    public void Deconstruct(out double Latitude, out double Longitude, out string GeoUri, out string Title, out string? Address, out LiveKind Live, out string? LiveLabel, out Media? Map, out string MapCredit, out string OpenLabel, out Bridge? Bridge, out string? OpenAppLabel, out PlaceKind? Kind, out string? SentNote, out double PinX, out double PinY, out bool LiveEnded) {
        Latitude = this.Latitude;
        Longitude = this.Longitude;
        GeoUri = this.GeoUri;
        Title = this.Title;
        Address = this.Address;
        Live = this.Live;
        LiveLabel = this.LiveLabel;
        Map = this.Map;
        MapCredit = this.MapCredit;
        OpenLabel = this.OpenLabel;
        Bridge = this.Bridge;
        OpenAppLabel = this.OpenAppLabel;
        Kind = this.Kind;
        SentNote = this.SentNote;
        PinX = this.PinX;
        PinY = this.PinY;
        LiveEnded = this.LiveEnded;
    }
}


/// <summary>
/// Serializes PlaceCard in exactly its constructor parameter order; that order is the stream
/// layout.
/// </summary>
internal class FfiConverterTypePlaceCard: FfiConverterRustBuffer<PlaceCard> {
    /// <summary>
    /// One shared converter instance is reused by any code that needs to read or write a PlaceCard.
    /// </summary>
    public static FfiConverterTypePlaceCard INSTANCE = new FfiConverterTypePlaceCard();

    /// <summary>
    /// C# evaluates constructor arguments left to right, so each argument's position is its
    /// position in the stream. Swapping the first two double reads would still compile but would
    /// exchange latitude and longitude.
    /// </summary>
    public override PlaceCard Read(BigEndianStream stream) {
        return new PlaceCard(
            FfiConverterDouble.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterTypeLiveKind.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeMedia.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeBridge.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalTypePlaceKind.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream));
    }

    /// <summary>
    /// Returns the byte count that Write will produce as the sum of each field converter's size.
    /// For example, if each double reports 8 bytes, the four doubles contribute 32, and the
    /// strings, optionals and enum add their own data-dependent sizes.
    /// </summary>
    public override int AllocationSize(PlaceCard value) {
        return 
            FfiConverterDouble.INSTANCE.AllocationSize(value.Latitude) +
            FfiConverterDouble.INSTANCE.AllocationSize(value.Longitude) +
            FfiConverterString.INSTANCE.AllocationSize(value.GeoUri) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Address) +
            FfiConverterTypeLiveKind.INSTANCE.AllocationSize(value.Live) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.LiveLabel) +
            FfiConverterOptionalTypeMedia.INSTANCE.AllocationSize(value.Map) +
            FfiConverterString.INSTANCE.AllocationSize(value.MapCredit) +
            FfiConverterString.INSTANCE.AllocationSize(value.OpenLabel) +
            FfiConverterOptionalTypeBridge.INSTANCE.AllocationSize(value.Bridge) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.OpenAppLabel) +
            FfiConverterOptionalTypePlaceKind.INSTANCE.AllocationSize(value.Kind) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.SentNote) +
            FfiConverterDouble.INSTANCE.AllocationSize(value.PinX) +
            FfiConverterDouble.INSTANCE.AllocationSize(value.PinY) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.LiveEnded);
    }

    /// <summary>
    /// Fields are written in the same sequence that Read consumes them. The optional converters
    /// receive the nullable fields (Address, LiveLabel, Map, Bridge, OpenAppLabel, Kind, SentNote)
    /// directly, so null is passed through instead of being rejected here.
    /// </summary>
    public override void Write(PlaceCard value, BigEndianStream stream) {
            FfiConverterDouble.INSTANCE.Write(value.Latitude, stream);
            FfiConverterDouble.INSTANCE.Write(value.Longitude, stream);
            FfiConverterString.INSTANCE.Write(value.GeoUri, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Address, stream);
            FfiConverterTypeLiveKind.INSTANCE.Write(value.Live, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.LiveLabel, stream);
            FfiConverterOptionalTypeMedia.INSTANCE.Write(value.Map, stream);
            FfiConverterString.INSTANCE.Write(value.MapCredit, stream);
            FfiConverterString.INSTANCE.Write(value.OpenLabel, stream);
            FfiConverterOptionalTypeBridge.INSTANCE.Write(value.Bridge, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.OpenAppLabel, stream);
            FfiConverterOptionalTypePlaceKind.INSTANCE.Write(value.Kind, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.SentNote, stream);
            FfiConverterDouble.INSTANCE.Write(value.PinX, stream);
            FfiConverterDouble.INSTANCE.Write(value.PinY, stream);
            FfiConverterBoolean.INSTANCE.Write(value.LiveEnded, stream);
    }
}




/// <summary>
/// A compact place entry. Unlike PlaceCard, its Kind is required and Distance is carried only as
/// optional text.
/// </summary>
internal record PlaceRow(
    string Id, 
    string Title, 
    string? Address, 
    PlaceKind Kind, 
    double Latitude, 
    double Longitude, 
    string? Distance
) {
    public string Id { get; init; } = Id;
    public string Title { get; init; } = Title;
    public string? Address { get; init; } = Address;
    public PlaceKind Kind { get; init; } = Kind;
    public double Latitude { get; init; } = Latitude;
    public double Longitude { get; init; } = Longitude;
    public string? Distance { get; init; } = Distance;

    /// <summary>
    /// The out order matches the constructor, so positional deconstruction yields Id, Title,
    /// Address, Kind, Latitude, Longitude, Distance.
    /// </summary>
    public void Deconstruct(out string Id, out string Title, out string? Address, out PlaceKind Kind, out double Latitude, out double Longitude, out string? Distance) {
        Id = this.Id;
        Title = this.Title;
        Address = this.Address;
        Kind = this.Kind;
        Latitude = this.Latitude;
        Longitude = this.Longitude;
        Distance = this.Distance;
    }
}


/// <summary>
/// Serializes PlaceRow field by field in its constructor parameter order.
/// </summary>
internal class FfiConverterTypePlaceRow: FfiConverterRustBuffer<PlaceRow> {
    public static FfiConverterTypePlaceRow INSTANCE = new FfiConverterTypePlaceRow();

    /// <summary>
    /// Reads occur in argument order: two required strings, an optional address, the kind, two
    /// doubles, then an optional distance. A stream that ends early fails inside whichever field
    /// converter runs out of data.
    /// </summary>
    public override PlaceRow Read(BigEndianStream stream) {
        return new PlaceRow(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterTypePlaceKind.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream));
    }

    /// <summary>
    /// Sums the per-field sizes in the same order as Write, so the total covers every field,
    /// including the optional ones.
    /// </summary>
    public override int AllocationSize(PlaceRow value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Address) +
            FfiConverterTypePlaceKind.INSTANCE.AllocationSize(value.Kind) +
            FfiConverterDouble.INSTANCE.AllocationSize(value.Latitude) +
            FfiConverterDouble.INSTANCE.AllocationSize(value.Longitude) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Distance);
    }

    /// <summary>
    /// Must stay in step with Read. Kind uses the required PlaceKind converter here, whereas
    /// PlaceCard writes it through the optional one.
    /// </summary>
    public override void Write(PlaceRow value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Address, stream);
            FfiConverterTypePlaceKind.INSTANCE.Write(value.Kind, stream);
            FfiConverterDouble.INSTANCE.Write(value.Latitude, stream);
            FfiConverterDouble.INSTANCE.Write(value.Longitude, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Distance, stream);
    }
}
