/*
 * Defines the records behind the connection screens and the converters that turn each record into
 * bytes on a BigEndianStream and back, via the FfiConverterRustBuffer base. Each converter has
 * three members that must agree: Read rebuilds the record field by field in a fixed order,
 * AllocationSize adds up the byte size of those same fields, and Write emits them in that same
 * order. Converting each field is handed to a shared converter for strings, optional strings,
 * booleans, string sequences or another record type, each reached through its static INSTANCE.
 * Adding, removing or reordering a field must be done in all three members alike, or every later
 * field is read from the wrong bytes.
 */
using System.Text.Json;
using System.Net.Http;



#pragma warning disable 8625

namespace FenteLix.Core {
internal class FfiConverterTypeConnectOption: FfiConverterRustBuffer<FenteLix.Core.ConnectOption> {
  /// <summary>
  /// The two strings are passed by position, so the first one read goes to the constructor's first
  /// parameter; that parameter must take Id, because Write puts Id first.
  /// </summary>
  public override FenteLix.Core.ConnectOption Read(BigEndianStream stream) {
    return new FenteLix.Core.ConnectOption(
      FfiConverterString.INSTANCE.Read(stream),
      FfiConverterString.INSTANCE.Read(stream)
      );
  }

  /// <summary>
  /// The size is the sum of each field's own size, so it must cover exactly the fields Write emits
  /// and no others.
  /// </summary>
  public override int AllocationSize(FenteLix.Core.ConnectOption value) {
    return 
      FfiConverterString.INSTANCE.AllocationSize(value.Id) +
      FfiConverterString.INSTANCE.AllocationSize(value.Label);
  }

  /// <summary>
  /// Id is written before Label, which is the order Read expects.
  /// </summary>
  public override void Write(FenteLix.Core.ConnectOption value, BigEndianStream stream) {
      FfiConverterString.INSTANCE.Write(value.Id, stream);
      FfiConverterString.INSTANCE.Write(value.Label, stream);
  }

  /// <summary>
  /// Shared instance through which this converter is reached, in the same way the field converters
  /// are reached through theirs.
  /// </summary>
  public static FfiConverterTypeConnectOption INSTANCE = new FfiConverterTypeConnectOption();
}

    /// <summary>
    /// Icon may be null and so goes through the optional-string converter, while Id and Name always
    /// go through the plain string converter.
    /// </summary>
    internal record ConnectServer (
        string Id, 
        string Name, 
        string? Icon, 
        bool Picked
        ) {
    }


internal class FfiConverterTypeConnectServer: FfiConverterRustBuffer<ConnectServer> {
  public override ConnectServer Read(BigEndianStream stream) {
    // C# evaluates constructor arguments left to right, so the four reads consume the stream in
    // the listed order: Id, Name, Icon, Picked.
    return new ConnectServer(
      FfiConverterString.INSTANCE.Read(stream),
      FfiConverterString.INSTANCE.Read(stream),
      FfiConverterOptionalString.INSTANCE.Read(stream),
      FfiConverterBoolean.INSTANCE.Read(stream)
      );
  }

  /// <summary>
  /// Four terms, one per field, in the same order as Read and Write.
  /// </summary>
  public override int AllocationSize(ConnectServer value) {
    return 
      FfiConverterString.INSTANCE.AllocationSize(value.Id) +
      FfiConverterString.INSTANCE.AllocationSize(value.Name) +
      FfiConverterOptionalString.INSTANCE.AllocationSize(value.Icon) +
      FfiConverterBoolean.INSTANCE.AllocationSize(value.Picked);
  }

  public override void Write(ConnectServer value, BigEndianStream stream) {
      FfiConverterString.INSTANCE.Write(value.Id, stream);
      FfiConverterString.INSTANCE.Write(value.Name, stream);
      // A null Icon is passed to the optional converter as it is, so null survives the round trip
      // and is not turned into an empty string.
      FfiConverterOptionalString.INSTANCE.Write(value.Icon, stream);
      FfiConverterBoolean.INSTANCE.Write(value.Picked, stream);
  }

  public static FfiConverterTypeConnectServer INSTANCE = new FfiConverterTypeConnectServer();
}

    /// <summary>
    /// Eleven fields; Error and Secondary are the only nullable ones and are the only fields
    /// handled by the optional-string converter.
    /// </summary>
    internal record ConnectState (
        BridgeNetwork Network, 
        ConnectStep Step, 
        string Title, 
        string Body, 
        string[] Instructions, 
        bool Busy, 
        string? Error, 
        string Primary, 
        string? Secondary, 
        string CountryTitle, 
        string CountrySearch
        ) {
    }


internal class FfiConverterTypeConnectState: FfiConverterRustBuffer<ConnectState> {
  public override ConnectState Read(BigEndianStream stream) {
    // Network and Step come first and are read by their own type converters, so a change in either
    // type's layout shifts every string after them.
    return new ConnectState(
      FfiConverterTypeBridgeNetwork.INSTANCE.Read(stream),
      FfiConverterTypeConnectStep.INSTANCE.Read(stream),
      FfiConverterString.INSTANCE.Read(stream),
      FfiConverterString.INSTANCE.Read(stream),
      FfiConverterSequenceString.INSTANCE.Read(stream),
      FfiConverterBoolean.INSTANCE.Read(stream),
      FfiConverterOptionalString.INSTANCE.Read(stream),
      FfiConverterString.INSTANCE.Read(stream),
      FfiConverterOptionalString.INSTANCE.Read(stream),
      FfiConverterString.INSTANCE.Read(stream),
      FfiConverterString.INSTANCE.Read(stream)
      );
  }

  /// <summary>
  /// Eleven terms, one per field; a field added to the record but left out here would make this
  /// size smaller than what Write produces.
  /// </summary>
  public override int AllocationSize(ConnectState value) {
    return 
      FfiConverterTypeBridgeNetwork.INSTANCE.AllocationSize(value.Network) +
      FfiConverterTypeConnectStep.INSTANCE.AllocationSize(value.Step) +
      FfiConverterString.INSTANCE.AllocationSize(value.Title) +
      FfiConverterString.INSTANCE.AllocationSize(value.Body) +
      FfiConverterSequenceString.INSTANCE.AllocationSize(value.Instructions) +
      FfiConverterBoolean.INSTANCE.AllocationSize(value.Busy) +
      FfiConverterOptionalString.INSTANCE.AllocationSize(value.Error) +
      FfiConverterString.INSTANCE.AllocationSize(value.Primary) +
      FfiConverterOptionalString.INSTANCE.AllocationSize(value.Secondary) +
      FfiConverterString.INSTANCE.AllocationSize(value.CountryTitle) +
      FfiConverterString.INSTANCE.AllocationSize(value.CountrySearch);
  }

  public override void Write(ConnectState value, BigEndianStream stream) {
      FfiConverterTypeBridgeNetwork.INSTANCE.Write(value.Network, stream);
      FfiConverterTypeConnectStep.INSTANCE.Write(value.Step, stream);
      FfiConverterString.INSTANCE.Write(value.Title, stream);
      FfiConverterString.INSTANCE.Write(value.Body, stream);
      // The Instructions array goes through the string-sequence converter, which handles the array
      // as a whole, including how many entries it holds.
      FfiConverterSequenceString.INSTANCE.Write(value.Instructions, stream);
      FfiConverterBoolean.INSTANCE.Write(value.Busy, stream);
      // Error is written between Busy and Primary, and Read takes it from that same slot.
      FfiConverterOptionalString.INSTANCE.Write(value.Error, stream);
      FfiConverterString.INSTANCE.Write(value.Primary, stream);
      FfiConverterOptionalString.INSTANCE.Write(value.Secondary, stream);
      FfiConverterString.INSTANCE.Write(value.CountryTitle, stream);
      FfiConverterString.INSTANCE.Write(value.CountrySearch, stream);
  }

  public static FfiConverterTypeConnectState INSTANCE = new FfiConverterTypeConnectState();
}

    /// <summary>
    /// A pair of an Id and a Value, both always present and both serialized as plain strings.
    /// </summary>
    internal record ConnectValue (
        string Id, 
        string Value
        ) {
    }


internal class FfiConverterTypeConnectValue: FfiConverterRustBuffer<ConnectValue> {
  public override ConnectValue Read(BigEndianStream stream) {
    return new ConnectValue(
      FfiConverterString.INSTANCE.Read(stream),
      FfiConverterString.INSTANCE.Read(stream)
      );
  }

  public override int AllocationSize(ConnectValue value) {
    return 
      FfiConverterString.INSTANCE.AllocationSize(value.Id) +
      FfiConverterString.INSTANCE.AllocationSize(value.Value);
  }

  public override void Write(ConnectValue value, BigEndianStream stream) {
      FfiConverterString.INSTANCE.Write(value.Id, stream);
      FfiConverterString.INSTANCE.Write(value.Value, stream);
  }

  public static FfiConverterTypeConnectValue INSTANCE = new FfiConverterTypeConnectValue();
}

    /// <summary>
    /// Networks is the only field that holds other records; the NetworkCard sequence converter
    /// serializes it as a whole.
    /// </summary>
    internal record ConnectionsState (
        string Title, 
        NetworkCard[] Networks, 
        string Note, 
        bool Loading, 
        string? Error, 
        string PlanLine, 
        string PlanButton
        ) {
    }


internal class FfiConverterTypeConnectionsState: FfiConverterRustBuffer<ConnectionsState> {
  public override ConnectionsState Read(BigEndianStream stream) {
    // Seven reads in field order: Title, Networks, Note, Loading, Error, PlanLine, PlanButton.
    return new ConnectionsState(
      FfiConverterString.INSTANCE.Read(stream),
      FfiConverterSequenceTypeNetworkCard.INSTANCE.Read(stream),
      FfiConverterString.INSTANCE.Read(stream),
      FfiConverterBoolean.INSTANCE.Read(stream),
      FfiConverterOptionalString.INSTANCE.Read(stream),
      FfiConverterString.INSTANCE.Read(stream),
      FfiConverterString.INSTANCE.Read(stream)
      );
  }

  public override int AllocationSize(ConnectionsState value) {
    return 
      FfiConverterString.INSTANCE.AllocationSize(value.Title) +
      FfiConverterSequenceTypeNetworkCard.INSTANCE.AllocationSize(value.Networks) +
      FfiConverterString.INSTANCE.AllocationSize(value.Note) +
      FfiConverterBoolean.INSTANCE.AllocationSize(value.Loading) +
      FfiConverterOptionalString.INSTANCE.AllocationSize(value.Error) +
      FfiConverterString.INSTANCE.AllocationSize(value.PlanLine) +
      FfiConverterString.INSTANCE.AllocationSize(value.PlanButton);
  }

  public override void Write(ConnectionsState value, BigEndianStream stream) {
      FfiConverterString.INSTANCE.Write(value.Title, stream);
      // The entire Networks sequence is written in this one call, so Note always follows the last
      // network card.
      FfiConverterSequenceTypeNetworkCard.INSTANCE.Write(value.Networks, stream);
      FfiConverterString.INSTANCE.Write(value.Note, stream);
      FfiConverterBoolean.INSTANCE.Write(value.Loading, stream);
      FfiConverterOptionalString.INSTANCE.Write(value.Error, stream);
      FfiConverterString.INSTANCE.Write(value.PlanLine, stream);
      FfiConverterString.INSTANCE.Write(value.PlanButton, stream);
  }

  /// <summary>
  /// Shared instance used to reach this converter, in the same way as the others in this namespace.
  /// </summary>
  public static FfiConverterTypeConnectionsState INSTANCE = new FfiConverterTypeConnectionsState();
}
} // FenteLix.Core
#pragma warning restore 8625
