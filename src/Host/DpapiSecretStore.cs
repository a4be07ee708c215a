using System.Security.Cryptography;
using System.Text;
using FenteLix.Core;

namespace FenteLix.Host;

/// <summary>
/// The core's secrets, each in its own file under secrets\, encrypted with DPAPI for the
/// current Windows user: only this user on this machine can read them back. The file is named
/// by the key's SHA-256, so any key makes a valid file name.
/// </summary>
sealed class DpapiSecretStore : SecretStore
{
    readonly string _folder = Path.Combine(CoreSetup.Folder, "secrets");

    string File(string key) => Path.Combine(_folder, Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))));

    /// <summary>Deleting a key with nothing stored is not an error.</summary>
    public void Delete(string key)
    {
        try { System.IO.File.Delete(File(key)); }
        catch (DirectoryNotFoundException) { }
    }

    /// <summary>Null when nothing is stored under the key.</summary>
    public string? Get(string key)
    {
        byte[] sealedBytes;
        try { sealedBytes = System.IO.File.ReadAllBytes(File(key)); }
        catch (Exception e) when (e is FileNotFoundException or DirectoryNotFoundException) { return null; }
        return Encoding.UTF8.GetString(ProtectedData.Unprotect(sealedBytes, null, DataProtectionScope.CurrentUser));
    }

    public void Set(string key, string value)
    {
        Directory.CreateDirectory(_folder);
        System.IO.File.WriteAllBytes(File(key), ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser));
    }
}
