using System.Net;
using System.Net.Sockets;

namespace FenteLix.Services;

public static class TargetAddress
{
    /// Validation message for an address or host name, or null when it is acceptable.
    public static string? Validate(string? text)
    {
        text = text?.Trim() ?? "";
        if (text.Length == 0) return "ENTER AN IP ADDRESS OR A HOST NAME.";

        if (text.All(c => char.IsAsciiDigit(c) || c == '.'))
        {
            var parts = text.Split('.');
            return parts.Length is 4 && parts.All(IsIPv4Part)
                ? null
                : "AN IPV4 ADDRESS HAS 4 NUMBERS FROM 0 TO 255. EXAMPLE: 192.168.1.1";
        }
        if (text.Contains(':'))
        {
            return IPAddress.TryParse(text, out var ip)
                && ip.AddressFamily == AddressFamily.InterNetworkV6
                    ? null
                    : "THIS IPV6 ADDRESS IS NOT CORRECT.";
        }
        // 253 characters is the longest DNS name.
        return text.Length <= 253 && Uri.CheckHostName(text) == UriHostNameType.Dns
            ? null
            : "THIS HOST NAME IS NOT CORRECT.";
    }

    /// True when the text is a literal address (its resolution cannot fail).
    public static bool IsIpLiteral(string text) => IPAddress.TryParse(text.Trim(), out _);

    /// <summary>
    /// Leading zeros such as "01" are rejected. The length limit also keeps int.Parse from
    /// overflowing.
    /// </summary>
    static bool IsIPv4Part(string part) =>
        part.Length is > 0 and <= 3 && !(part.Length > 1 && part[0] == '0')
        && int.Parse(part) <= 255;
}
