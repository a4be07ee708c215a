namespace FenteLix.Screens;

/// <summary>The glyph catalogue, so callers say what they mean rather than carrying codepoints.</summary>
internal static class Glyphs
{
    /// <summary>
    /// Same codepoint as CallGlyphs.Tick, so checks on screens and in the call UI draw the same
    /// mark.
    /// </summary>
    public const string Check = "\uE73E";
    public const string Lock = "\uE72E";
    public const string Key = "\uE8D7";
    public const string Cancel = "\uE711";
    public const string Backspace = "\uE750";
    public const string Pin = "\uE718";
    public const string Play = "\uE768";
    public const string Document = "\uE8A5";
    public const string Audio = "\uE8D6";
    public const string Down = "\uE74B";
    public const string Search = "\uE721";
    public const string People = "\uE716";
    public const string World = "\uE909";
    public const string Bell = "\uEA8F";
    public const string Settings = "\uE713";
    /// <summary>
    /// BellOff is a separate codepoint from Bell, so each state names its own constant.
    /// </summary>
    public const string BellOff = "\uE7ED";
    public const string Link = "\uE71B";
    public const string Forward = "\uE72A";
    public const string Poll = "\uE9D2";
    public const string Attach = "\uE723";
    public const string Shield = "\uEA18";
    public const string Refresh = "\uE72C";
    public const string Delete = "\uE74D";
    public const string Edit = "\uE70F"; // Segoe MDL2 Assets (E70F) Edit pencil
    public const string AddPerson = "\uE8FA";
    public const string Gallery = "\uE91B";
    public const string Dash = "\uE738";
    public const string Help = "\uE897";
    public const string Reply = "\uE97A";
    public const string Star = "\uE734";
    /// <summary>
    /// StarFilled is the next codepoint after Star, E735 against E734.
    /// </summary>
    public const string StarFilled = "\uE735";
    public const string Unread = "\uE715";
    public const string Read = "\uE8C3";
    public const string Block = "\uE8F8";
    public const string Message = "\uE8BD";
    public const string Grip = "\uE700";
    public const string PinFilled = "\uE841";
    public const string Unpin = "\uE77A";
    public const string Download = "\uE896";
    public const string Add = "\uE710";
    public const string Emoji = "\uE76E";
    /// <summary>
    /// Merge reuses Link's E71B, so the two draw identical glyphs; changing one constant leaves the
    /// other as it is.
    /// </summary>
    public const string Merge = "\uE71B";
    public const string Split = "\uE8C6";
    public const string Archive = "\uE7B8";
    public const string Unarchive = "\uE7A7";
    public const string Licences = "\uEB95";
}
