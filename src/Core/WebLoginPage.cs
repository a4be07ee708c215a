/*
 * Defines two immutable value records, a cookie (name, domain, value) and a login page (URL,
 * optional user agent, cookie domains, script, title, cancel text), each with a converter that
 * reads and writes it on a big-endian stream. Each converter hands every field to the string,
 * optional-string or string-sequence converter in one fixed order. Read must consume fields in
 * exactly the order Write emits them. AllocationSize adds up the per-field sizes so a buffer can
 * be sized before Write runs.
 */
namespace FenteLix.Core {
    using System;
    using System.Collections.Generic;

internal record WebCookie: System.IEquatable<WebCookie> {
    private readonly string name;
    private readonly string domain;
    private readonly string value;
public WebCookie(string Name, string Domain, string Value) {
        this.name = Name;
        this.domain = Domain;
        this.value = Value;
    }

    /// <summary>
    /// Returns true at once for the same reference. Otherwise it needs a non-null other with the
    /// same EqualityContract, so a derived record never equals a base one. It then compares the
    /// three strings ordinally through the default comparer, which treats two nulls as equal.
    /// </summary>
    public virtual bool Equals(WebCookie? other) {
        return ((object)this == (object)other || (((object)other != null && EqualityContract == other.EqualityContract) && global::System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.name, other.name)) && global::System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.domain, other.domain)) && global::System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.value, other.value);
    }
    public override int GetHashCode() {
            // Starts from the hash of the contract type, then for each field multiplies the
            // running value by a fixed constant and adds that field's hash. Field order therefore
            // affects the result, and a null string adds 0.
            return ((((global::System.Collections.Generic.EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295) + global::System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.name)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.domain)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.value));
        }

    public string Name {
get => this.name;
init => this.name = value;
}

    public string Domain {
get => this.domain;
init => this.domain = value;
}

    public string Value {
get => this.value;
init => this.value = value;
}

    /// <summary>
    /// Lets callers write var (name, domain, value) = cookie, returning fields in constructor
    /// order.
    /// </summary>
    public void Deconstruct(out string Name, out string Domain, out string Value) {
        Name = this.name;
        Domain = this.domain;
        Value = this.value;
    }}

class FfiConverterTypeWebCookie: FfiConverterRustBuffer<WebCookie> {
    public static FfiConverterTypeWebCookie INSTANCE = new FfiConverterTypeWebCookie();

    /// <summary>
    /// The three reads are constructor arguments evaluated left to right, so the first string
    /// becomes Name, the second Domain and the third Value, matching Write. Reordering either side
    /// would silently swap fields.
    /// </summary>
    public override WebCookie Read(BigEndianStream stream) {
        return new WebCookie(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Must cover exactly the fields Write emits, or a buffer sized from this total would be too
    /// small or too large.
    /// </summary>
    public override int AllocationSize(WebCookie value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterString.INSTANCE.AllocationSize(value.Domain) +
            FfiConverterString.INSTANCE.AllocationSize(value.Value)
        );
    }

    public override void Write(WebCookie value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Name, stream);
        FfiConverterString.INSTANCE.Write(value.Domain, stream);
        FfiConverterString.INSTANCE.Write(value.Value, stream);
    }
}
internal record WebLoginPage: System.IEquatable<WebLoginPage> {
    private readonly string url;
    private readonly string? userAgent;
    /// <summary>
    /// The caller's array is stored by reference, not copied, so later changes to its elements show
    /// through CookieDomains and can alter how the record behaves as a dictionary key.
    /// </summary>
    private readonly string[] cookieDomains;
    private readonly string script;
    private readonly string title;
    private readonly string cancel;
public WebLoginPage(string Url, string? UserAgent, string[] CookieDomains, string Script, string Title, string Cancel) {
        this.url = Url;
        this.userAgent = UserAgent;
        this.cookieDomains = CookieDomains;
        this.script = Script;
        this.title = Title;
        this.cancel = Cancel;
    }

    public virtual bool Equals(WebLoginPage? other) {
        // CookieDomains is compared with the default comparer for string[], which uses reference
        // equality. Two pages whose domain lists hold the same strings in different arrays are
        // therefore unequal. The other fields compare by string value, and a null UserAgent equals
        // only another null.
        return ((((((object)this == (object)other || (((object)other != null && EqualityContract == other.EqualityContract) && global::System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.url, other.url)) && global::System.Collections.Generic.EqualityComparer<string?>.Default.Equals(this.userAgent, other.userAgent)) && global::System.Collections.Generic.EqualityComparer<string[]>.Default.Equals(this.cookieDomains, other.cookieDomains)) && global::System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.script, other.script)) && global::System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.title, other.title)) && global::System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.cancel, other.cancel));
    }
    public override int GetHashCode() {
            // Uses the same fold as the cookie hash over six fields. The array contributes its
            // reference-based hash, which stays consistent with Equals treating different arrays
            // as different.
            return (((((((global::System.Collections.Generic.EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295) + global::System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(url)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<string?>.Default.GetHashCode(userAgent)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<string[]>.Default.GetHashCode(cookieDomains)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(script)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(title)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(cancel));
        }

    public string Url {
get => this.url;
init => this.url = value;
}

    public string? UserAgent {
get => this.userAgent;
init => this.userAgent = value;
}

    public string[] CookieDomains {
get => this.cookieDomains;
init => this.cookieDomains = value;
}

    public string Script {
get => this.script;
init => this.script = value;
}

    public string Title {
get => this.title;
init => this.title = value;
}

    public string Cancel {
get => this.cancel;
init => this.cancel = value;
}

    public void Deconstruct(out string Url, out string? UserAgent, out string[] CookieDomains, out string Script, out string Title, out string Cancel) {
        Url = this.url;
        UserAgent = this.userAgent;
        CookieDomains = this.cookieDomains;
        Script = this.script;
        Title = this.title;
        Cancel = this.cancel;
    }}

class FfiConverterTypeWebLoginPage: FfiConverterRustBuffer<WebLoginPage> {
    public static FfiConverterTypeWebLoginPage INSTANCE = new FfiConverterTypeWebLoginPage();

    /// <summary>
    /// Reads in order: Url as a plain string, then UserAgent through the optional converter (which
    /// may yield null), then CookieDomains as a string sequence, then Script, Title and Cancel.
    /// This must mirror Write exactly.
    /// </summary>
    public override WebLoginPage Read(BigEndianStream stream) {
        return new WebLoginPage(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the size each field's own converter reports, using the optional and sequence converters
    /// for UserAgent and CookieDomains so their markers or counts are included.
    /// </summary>
    public override int AllocationSize(WebLoginPage value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Url) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.UserAgent) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.CookieDomains) +
            FfiConverterString.INSTANCE.AllocationSize(value.Script) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Cancel)
        );
    }

    public override void Write(WebLoginPage value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Url, stream);
        // UserAgent goes through the optional converter because it is the only nullable field; the
        // plain string converter is used for every other string.
        FfiConverterOptionalString.INSTANCE.Write(value.UserAgent, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.CookieDomains, stream);
        FfiConverterString.INSTANCE.Write(value.Script, stream);
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterString.INSTANCE.Write(value.Cancel, stream);
    }
}
}
