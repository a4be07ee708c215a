namespace FenteLix.Kit;

/// <summary>The Segoe MDL2 Assets codepoints the call UI draws from.</summary>
internal static class CallGlyphs
{
    public const string Handset = "\uE717";
    public const string Video = "\uE714";
    public const string HangUp = "\uF405";
    public const string Microphone = "\uE720";
    public const string MicrophoneOff = "\uF781";
    /// <summary>
    /// Same codepoint as Glyphs.Check, but neither constant refers to the other.
    /// </summary>
    public const string Tick = "\uE73E";
}
