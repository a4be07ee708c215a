/*
 * Defines the states of a connection flow as a closed set of records, and converts them and two
 * plain enums to and from a big-endian byte stream. Each ConnectStep subtype prints itself as its
 * own name, then braces around its members, chaining through PrintMembers. Each converter encodes
 * a value as a four-byte integer tag starting at 1. For variants that carry data, the tag is
 * followed by their fields in declaration order, written through other converters. Read,
 * AllocationSize and Write in one converter must agree on tags, field order and byte counts, or a
 * value written on one side decodes as another variant or shifts everything read after it.
 */
namespace FenteLix.Core
{
	using System.Text;

	/// <summary>
	/// Base of the variant records nested below; the converter recognises only those eleven
	/// subtypes.
	/// </summary>
	internal record ConnectStep {
	  /// <summary>
	  /// Returning false reports that nothing was written, so callers add no leading ", " and no
	  /// trailing space.
	  /// </summary>
	  protected virtual bool PrintMembers(StringBuilder builder) {
	    return false;
	  }

	  /// <summary>
	  /// With no members printed the result is "ConnectStep { }".
	  /// </summary>
	  public override string ToString() {
	    StringBuilder stringBuilder = new StringBuilder();
	    stringBuilder.Append("ConnectStep");
	    stringBuilder.Append(" { ");
	    // The extra space is added only after members, so output is "Qr { Payload = x }" but "Idle
	    // { }" rather than "Idle {  }".
	    if (PrintMembers(stringBuilder)) {
	      stringBuilder.Append(' ');
	    }
	    stringBuilder.Append('}');
	    return stringBuilder.ToString();
	  }

	  /// <summary>
	  /// Carries no data; prints as "Idle { }" and encodes as tag 1 alone.
	  /// </summary>
	  public record Idle : ConnectStep {
	    public override string ToString()
	    {
	      StringBuilder stringBuilder = new StringBuilder();
	      stringBuilder.Append("Idle");
	      stringBuilder.Append(" { ");
	      if (PrintMembers(stringBuilder)) {
	        stringBuilder.Append(' ');
	      }
	      stringBuilder.Append('}');
	      return stringBuilder.ToString();
	    }

	    protected override bool PrintMembers(StringBuilder builder) {
	      return base.PrintMembers(builder);
	    }
	  }

	  /// <summary>
	  /// Variant listing the flows to choose among; tag 2.
	  /// </summary>
	  public record Choose(ConnectFlow[] Flows) : ConnectStep {
	    public override string ToString()
	    {
	      StringBuilder stringBuilder = new StringBuilder();
	      stringBuilder.Append("Choose");
	      stringBuilder.Append(" { ");
	      if (PrintMembers(stringBuilder)) {
	        stringBuilder.Append(' ');
	      }
	      stringBuilder.Append('}');
	      return stringBuilder.ToString();
	    }

	    protected override bool PrintMembers(StringBuilder builder) {
	      // The base returns false, so no separator is written and output starts directly with
	      // "Flows = ".
	      if (base.PrintMembers(builder)) {
	        builder.Append(", ");
	      }
	      builder.Append("Flows = ");
	      // StringBuilder.Append(object) uses the array's ToString, which gives the array's type
	      // name, so the individual flows are not listed.
	      builder.Append(Flows);
	      return true;
	    }
	  }

	  /// <summary>
	  /// Variant carrying a string payload; tag 3.
	  /// </summary>
	  public record Qr(string Payload) : ConnectStep {
	    public override string ToString()
	    {
	      StringBuilder stringBuilder = new StringBuilder();
	      stringBuilder.Append("Qr");
	      stringBuilder.Append(" { ");
	      if (PrintMembers(stringBuilder)) {
	        stringBuilder.Append(' ');
	      }
	      stringBuilder.Append('}');
	      return stringBuilder.ToString();
	    }

	    protected override bool PrintMembers(StringBuilder builder) {
	      if (base.PrintMembers(builder)) {
	        builder.Append(", ");
	      }
	      builder.Append("Payload = ");
	      // Appended as-is, so Qr("abc") prints "Qr { Payload = abc }"; a null payload appends
	      // nothing, giving "Qr { Payload =  }".
	      builder.Append(Payload);
	      return true;
	    }
	  }

	  /// <summary>
	  /// Variant carrying a code string; tag 4.
	  /// </summary>
	  public record ShowCode(string Code) : ConnectStep {
	    public override string ToString()
	    {
	      StringBuilder stringBuilder = new StringBuilder();
	      stringBuilder.Append("ShowCode");
	      stringBuilder.Append(" { ");
	      if (PrintMembers(stringBuilder)) {
	        stringBuilder.Append(' ');
	      }
	      stringBuilder.Append('}');
	      return stringBuilder.ToString();
	    }

	    protected override bool PrintMembers(StringBuilder builder) {
	      if (base.PrintMembers(builder)) {
	        builder.Append(", ");
	      }
	      builder.Append("Code = ");
	      builder.Append(Code);
	      return true;
	    }
	  }

	  /// <summary>
	  /// Variant holding field descriptions; the member prints under its property name,
	  /// "FieldsValue".
	  /// </summary>
	  public record Fields(ConnectField[] FieldsValue) : ConnectStep {
	    public override string ToString()
	    {
	      StringBuilder stringBuilder = new StringBuilder();
	      stringBuilder.Append("Fields");
	      stringBuilder.Append(" { ");
	      if (PrintMembers(stringBuilder)) {
	        stringBuilder.Append(' ');
	      }
	      stringBuilder.Append('}');
	      return stringBuilder.ToString();
	    }

	    protected override bool PrintMembers(StringBuilder builder) {
	      if (base.PrintMembers(builder)) {
	        builder.Append(", ");
	      }
	      builder.Append("FieldsValue = ");
	      // As with Flows, the array prints as its type name, not its elements.
	      builder.Append(FieldsValue);
	      return true;
	    }
	  }

	  /// <summary>
	  /// Variant carrying a web login page; tag 6.
	  /// </summary>
	  public record Web(WebLoginPage Page) : ConnectStep {
	    public override string ToString()
	    {
	      StringBuilder stringBuilder = new StringBuilder();
	      stringBuilder.Append("Web");
	      stringBuilder.Append(" { ");
	      if (PrintMembers(stringBuilder)) {
	        stringBuilder.Append(' ');
	      }
	      stringBuilder.Append('}');
	      return stringBuilder.ToString();
	    }

	    protected override bool PrintMembers(StringBuilder builder) {
	      if (base.PrintMembers(builder)) {
	        builder.Append(", ");
	      }
	      builder.Append("Page = ");
	      // Goes through Append(object), so the text is whatever the page's ToString returns; null
	      // appends nothing.
	      builder.Append(Page);
	      return true;
	    }
	  }

	  /// <summary>
	  /// The only variant with two members; tag 7, and its encoding is the server sequence followed
	  /// by the button string.
	  /// </summary>
	  public record Servers(ConnectServer[] ServersValue, string DoneButton) : ConnectStep {
	    public override string ToString()
	    {
	      StringBuilder stringBuilder = new StringBuilder();
	      stringBuilder.Append("Servers");
	      stringBuilder.Append(" { ");
	      if (PrintMembers(stringBuilder)) {
	        stringBuilder.Append(' ');
	      }
	      stringBuilder.Append('}');
	      return stringBuilder.ToString();
	    }

	    protected override bool PrintMembers(StringBuilder builder) {
	      if (base.PrintMembers(builder)) {
	        builder.Append(", ");
	      }
	      builder.Append("ServersValue = ");
	      builder.Append(ServersValue);
	      // The separator is part of this literal, so the output reads "Servers { ServersValue =
	      // <array type name>, DoneButton = OK }" for a button text of "OK".
	      builder.Append(", DoneButton = ");
	      builder.Append(DoneButton);
	      return true;
	    }
	  }

	  /// <summary>
	  /// Data-less variant; tag 8.
	  /// </summary>
	  public record Waiting : ConnectStep {
	    public override string ToString()
	    {
	      StringBuilder stringBuilder = new StringBuilder();
	      stringBuilder.Append("Waiting");
	      stringBuilder.Append(" { ");
	      if (PrintMembers(stringBuilder)) {
	        stringBuilder.Append(' ');
	      }
	      stringBuilder.Append('}');
	      return stringBuilder.ToString();
	    }

	    protected override bool PrintMembers(StringBuilder builder) {
	      return base.PrintMembers(builder);
	    }
	  }

	  /// <summary>
	  /// Data-less variant; tag 9.
	  /// </summary>
	  public record Done : ConnectStep {
	    public override string ToString()
	    {
	      StringBuilder stringBuilder = new StringBuilder();
	      stringBuilder.Append("Done");
	      stringBuilder.Append(" { ");
	      if (PrintMembers(stringBuilder)) {
	        stringBuilder.Append(' ');
	      }
	      stringBuilder.Append('}');
	      return stringBuilder.ToString();
	    }

	    protected override bool PrintMembers(StringBuilder builder) {
	      return base.PrintMembers(builder);
	    }
	  }

	  /// <summary>
	  /// Data-less variant; tag 10, carrying no detail about the failure.
	  /// </summary>
	  public record Failed : ConnectStep {
	    public override string ToString()
	    {
	      StringBuilder stringBuilder = new StringBuilder();
	      stringBuilder.Append("Failed");
	      stringBuilder.Append(" { ");
	      if (PrintMembers(stringBuilder)) {
	        stringBuilder.Append(' ');
	      }
	      stringBuilder.Append('}');
	      return stringBuilder.ToString();
	    }

	    protected override bool PrintMembers(StringBuilder builder) {
	      return base.PrintMembers(builder);
	    }
	  }

	  /// <summary>
	  /// Data-less variant; tag 11.
	  /// </summary>
	  public record NeedsPlan : ConnectStep {
	    public override string ToString()
	    {
	      StringBuilder stringBuilder = new StringBuilder();
	      stringBuilder.Append("NeedsPlan");
	      stringBuilder.Append(" { ");
	      if (PrintMembers(stringBuilder)) {
	        stringBuilder.Append(' ');
	      }
	      stringBuilder.Append('}');
	      return stringBuilder.ToString();
	    }

	    protected override bool PrintMembers(StringBuilder builder) {
	      return base.PrintMembers(builder);
	    }
	  }
	}

	/// <summary>
	/// Maps each ConnectStep subtype to a tag and payload, delegating payload bytes to the matching
	/// field converters.
	/// </summary>
	internal class FfiConverterTypeConnectStep : FfiConverterRustBuffer<ConnectStep> {
	  /// <summary>
	  /// Shared instance used by other converters; it is typed as the base converter.
	  /// </summary>
	  public static FfiConverterRustBuffer<ConnectStep> INSTANCE = new FfiConverterTypeConnectStep();

	  public override ConnectStep Read(BigEndianStream stream) {
	    // The tag comes first; only values 1 through 11 are accepted.
	    var value = stream.ReadInt();
	    switch (value) {
	      case 1: return new ConnectStep.Idle();
	      case 2: return new ConnectStep.Choose(FfiConverterSequenceTypeConnectFlow.INSTANCE.Read(stream));
	      case 3: return new ConnectStep.Qr(FfiConverterString.INSTANCE.Read(stream));
	      case 4: return new ConnectStep.ShowCode(FfiConverterString.INSTANCE.Read(stream));
	      case 5: return new ConnectStep.Fields(FfiConverterSequenceTypeConnectField.INSTANCE.Read(stream));
	      case 6: return new ConnectStep.Web(FfiConverterTypeWebLoginPage.INSTANCE.Read(stream));
	      // C# evaluates arguments left to right, so the server sequence is read before the
	      // string, matching the order Write uses.
	      case 7: return new ConnectStep.Servers(FfiConverterSequenceTypeConnectServer.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
	      case 8: return new ConnectStep.Waiting();
	      case 9: return new ConnectStep.Done();
	      case 10: return new ConnectStep.Failed();
	      case 11: return new ConnectStep.NeedsPlan();
	      // Any other tag, such as 0 or 12, throws after the four tag bytes have been consumed.
	      default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeConnectStep.Read()");
	    }
	  }

	  /// <summary>
	  /// Size is 4 bytes for the tag plus each field's own size; data-less variants are exactly 4.
	  /// </summary>
	  public override int AllocationSize(ConnectStep value) {
	    switch (value) {
	      case ConnectStep.Idle variant_value:
	        return 4;
	      case ConnectStep.Choose variant_value:
	        return 4 + FfiConverterSequenceTypeConnectFlow.INSTANCE.AllocationSize(variant_value.Flows);
	      case ConnectStep.Qr variant_value:
	        return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.Payload);
	      case ConnectStep.ShowCode variant_value:
	        return 4 + FfiConverterString.INSTANCE.AllocationSize(variant_value.Code);
	      case ConnectStep.Fields variant_value:
	        return 4 + FfiConverterSequenceTypeConnectField.INSTANCE.AllocationSize(variant_value.FieldsValue);
	      case ConnectStep.Web variant_value:
	        return 4 + FfiConverterTypeWebLoginPage.INSTANCE.AllocationSize(variant_value.Page);
	      case ConnectStep.Servers variant_value:
	        // Both fields count here, in the same order Write emits them.
	        return 4 + FfiConverterSequenceTypeConnectServer.INSTANCE.AllocationSize(variant_value.ServersValue) + FfiConverterString.INSTANCE.AllocationSize(variant_value.DoneButton);
	      case ConnectStep.Waiting variant_value:
	        return 4;
	      case ConnectStep.Done variant_value:
	        return 4;
	      case ConnectStep.Failed variant_value:
	        return 4;
	      case ConnectStep.NeedsPlan variant_value:
	        return 4;
	    }
	    // Reached for null, because type patterns never match null, or for any subtype not listed
	    // above.
	    throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeConnectStep.AllocationSize()");
	  }

	  /// <summary>
	  /// Tags here must stay identical to those in Read.
	  /// </summary>
	  public override void Write(ConnectStep value, BigEndianStream stream) {
	    switch (value) {
	      case ConnectStep.Idle variant_value:
	        stream.WriteInt(1);
	        break;
	      case ConnectStep.Choose variant_value:
	        stream.WriteInt(2);
	        FfiConverterSequenceTypeConnectFlow.INSTANCE.Write(variant_value.Flows, stream);
	        break;
	      case ConnectStep.Qr variant_value:
	        stream.WriteInt(3);
	        FfiConverterString.INSTANCE.Write(variant_value.Payload, stream);
	        break;
	      case ConnectStep.ShowCode variant_value:
	        stream.WriteInt(4);
	        FfiConverterString.INSTANCE.Write(variant_value.Code, stream);
	        break;
	      case ConnectStep.Fields variant_value:
	        stream.WriteInt(5);
	        FfiConverterSequenceTypeConnectField.INSTANCE.Write(variant_value.FieldsValue, stream);
	        break;
	      case ConnectStep.Web variant_value:
	        stream.WriteInt(6);
	        FfiConverterTypeWebLoginPage.INSTANCE.Write(variant_value.Page, stream);
	        break;
	      case ConnectStep.Servers variant_value:
	        stream.WriteInt(7);
	        FfiConverterSequenceTypeConnectServer.INSTANCE.Write(variant_value.ServersValue, stream);
	        FfiConverterString.INSTANCE.Write(variant_value.DoneButton, stream);
	        break;
	      case ConnectStep.Waiting variant_value:
	        stream.WriteInt(8);
	        break;
	      case ConnectStep.Done variant_value:
	        stream.WriteInt(9);
	        break;
	      case ConnectStep.Failed variant_value:
	        stream.WriteInt(10);
	        break;
	      case ConnectStep.NeedsPlan variant_value:
	        stream.WriteInt(11);
	        break;
	      default:
	        // A null or unlisted value throws before any byte is written.
	        throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeConnectStep.Write()");
	    }
	  }
	}

	/// <summary>
	/// Encodes FilterFocus as a bare four-byte tag: Emoji 1, Name 2, Chats 3.
	/// </summary>
	internal class FfiConverterTypeFilterFocus : FfiConverterRustBuffer<FilterFocus> {
	  public static FfiConverterTypeFilterFocus INSTANCE = new FfiConverterTypeFilterFocus();

	  public override FilterFocus Read(BigEndianStream stream) {
	    var value = stream.ReadInt();
	    switch (value) {
	      case 1: return FilterFocus.Emoji;
	      case 2: return FilterFocus.Name;
	      case 3: return FilterFocus.Chats;
	      // Any tag outside 1 to 3 throws.
	      default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeFilterFocus.Read()");
	    }
	  }

	  public override int AllocationSize(FilterFocus value) {
	    // Always 4 because only the tag is written, even for a value that Write would reject.
	    return 4;
	  }

	  public override void Write(FilterFocus value, BigEndianStream stream) {
	    // Tags are chosen per member, so they do not depend on the enum's underlying numbers.
	    switch (value) {
	      case FilterFocus.Emoji:
	        stream.WriteInt(1);
	        break;
	      case FilterFocus.Name:
	        stream.WriteInt(2);
	        break;
	      case FilterFocus.Chats:
	        stream.WriteInt(3);
	        break;
	      default:
	        // Reached by a value cast from an integer that matches no named member.
	        throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeFilterFocus.Write()");
	    }
	  }
	}

	/// <summary>
	/// Encodes FilterKind the same way: BuiltIn 1, Custom 2, Space 3, Add 4.
	/// </summary>
	internal class FfiConverterTypeFilterKind : FfiConverterRustBuffer<FilterKind> {
	  public static FfiConverterTypeFilterKind INSTANCE = new FfiConverterTypeFilterKind();

	  public override FilterKind Read(BigEndianStream stream) {
	    var value = stream.ReadInt();
	    switch (value) {
	      case 1: return FilterKind.BuiltIn;
	      case 2: return FilterKind.Custom;
	      case 3: return FilterKind.Space;
	      case 4: return FilterKind.Add;
	      // Any tag outside 1 to 4 throws.
	      default: throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeFilterKind.Read()");
	    }
	  }

	  public override int AllocationSize(FilterKind value) {
	    // Fixed at the 4-byte tag for every value.
	    return 4;
	  }

	  public override void Write(FilterKind value, BigEndianStream stream) {
	    // Must mirror the tag table in Read.
	    switch (value) {
	      case FilterKind.BuiltIn:
	        stream.WriteInt(1);
	        break;
	      case FilterKind.Custom:
	        stream.WriteInt(2);
	        break;
	      case FilterKind.Space:
	        stream.WriteInt(3);
	        break;
	      case FilterKind.Add:
	        stream.WriteInt(4);
	        break;
	      default:
	        // Unnamed values throw without writing a tag.
	        throw new InternalException($"invalid enum value '{value}' in FfiConverterTypeFilterKind.Write()");
	    }
	  }
	}
}
