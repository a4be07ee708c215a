using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Linq;

using Windows.ApplicationModel;
using FenteLix.Core;
using FenteLix.Screens;
using Action = FenteLix.Core.Action;

namespace FenteLix.Host;

/// Velopack's side of the updater. A Store copy is updated by the Store; a
/// copy the installer laid out checks the release feed on its own; any other
/// copy does not update.
static class Updates
{
    const string Feed = "https://download.example/windows";
    /// How often a copy left open checks again.
    static readonly TimeSpan Every = TimeSpan.FromHours(6);

    /// <summary>
    /// Both stay null until a package passes PackageCheck.
    /// </summary>
    static Velopack.UpdateManager? _manager;
    static Velopack.VelopackAsset? _ready;
    /// SHA-256 of the package on disk, taken when its signature was checked and
    /// again before it is applied; applying what the check saw and nothing else.
    static byte[]? _readyHash;

    /// Called once at startup, after the core is running. Returning does not
    /// mean a check has happened yet: the loop runs in the background.
    public static void Start(AppCore core)
    {
        if (Packaged)
        {
            // The Store is the only place this copy can be updated from.
            core.Send(new Action.SetUpdateSource(UpdateSource.MicrosoftStore));
            return;
        }
        try
        {
            // Default options, default locator.
            _manager = new Velopack.UpdateManager(Feed);
        }
        catch (Exception) { return; } // No updates, app still runs.
        // Not installed means started from a checkout or copied out of a
        // portable zip: there is nothing it can replace.
        if (!_manager.IsInstalled) return;

        // The updater is announced only once a manager exists and the copy is installed.
        core.Send(new Action.SetUpdateSource(UpdateSource.Updater));
        _ = Watch(core, _manager);
    }

    /// Apply the update now. A link target opens its page; the updater target
    /// applies only a package that is still the one that was checked.
    public static void Now(AppCore core, AppUpdate update)
    {
        core.Send(new Action.UpdateNow());
        // A demo run does not update.
        if (core.Demo is not null) return;
        switch (update.Target)
        {
            case UpdateTarget.Link l:
                ShellView.OpenLink(l.Url, true);
                return;
            case UpdateTarget.Updater:
                // The staged file is hashed again at click time and must still match the hash from
                // the check, since it could have been replaced after the offer. If any step gives
                // null, the click does nothing.
                if (_manager is { } m && _ready is { } r && _readyHash is { } h
                    && PackageCheck.Path(r) is { } file
                    && Hash(file) is { } now && CryptographicOperations.FixedTimeEquals(now, h))
                    _ = Apply(core, m, r);
                return;
        }
    }

    static async System.Threading.Tasks.Task Apply(AppCore core, Velopack.UpdateManager manager, Velopack.VelopackAsset ready)
    {
        // Let the drafts reach the disk and end any call, then step aside
        // for the installer's own process before the swap happens under it.
        core.SaveAllDrafts();
        core.Calls?.HangUp();
        await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(1));
        try { manager.ApplyUpdatesAndRestart(ready); }
        catch (Exception) { }
    }

    static async System.Threading.Tasks.Task Watch(AppCore core, Velopack.UpdateManager manager)
    {
        // A copy already sitting staged from an earlier run is offered
        // again rather than re-downloaded, so the offer also survives a
        // restart in which the check below fails (offline, feed down).
        try
        {
            if (manager.UpdatePendingRestart is { } staged) await Offer(core, staged);
        }
        catch (Exception) { }
        for (; ; )
        {
            try
            {
                // A null result means no newer release.
                var info = await manager.CheckForUpdatesAsync();
                if (info is not null)
                {
                    await manager.DownloadUpdatesAsync(info);
                    // The offer comes after the download, because the check reads the staged file.
                    await Offer(core, info.TargetFullRelease);
                }
            }
            catch (Exception) { }
            // The wait follows every attempt, failed ones too, so a failing feed is retried every
            // six hours rather than in a tight loop.
            await System.Threading.Tasks.Task.Delay(Every);
        }
    }

    /// Check the staged package before offering it; one that fails the check
    /// is deleted.
    static async System.Threading.Tasks.Task Offer(AppCore core, Velopack.VelopackAsset asset)
    {
        // Unzipping and signature checks run on the thread pool, off the caller's thread.
        var (hash, why) = await System.Threading.Tasks.Task.Run(() => PackageCheck.Run(asset));
        // A rejected package is deleted so it is not left staged.
        if (hash is null) { PackageCheck.Discard(asset); return; }
        // The asset and its hash are set together in one UI callback, so the two recorded always
        // come from the same check.
        core.Ui.TryEnqueue(() =>
        {
            _ready = asset;
            _readyHash = hash;
            core.Send(new Action.UpdateReady(asset.Version.ToString(), true));
        });
    }

    static bool Packaged
    {
        get { try { return Package.Current.Id != null; } catch (InvalidOperationException) { return false; } }
    }

    /// SHA-256 of a file, or null when it cannot be read.
    internal static byte[]? Hash(string file)
    {
        // A missing file throws FileNotFoundException, an IOException, so it also gives null.
        try { using var s = File.OpenRead(file); return SHA256.HashData(s); }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { return null; }
    }
}

/// Whether the package on disk is this app's own release, by Authenticode,
/// before it is handed to the updater.
///
/// Every extracted .exe and .dll has to pass WinVerifyTrust; one named after
/// this app has to be signed by the same publisher as the running copy and sit
/// under lib/app/; the rest have to be from that publisher or from Microsoft.
static partial class PackageCheck
{
    /// <summary>
    /// Field order and types follow the native WINTRUST_DATA, and cbStruct tells WinVerifyTrust how
    /// large it is.
    /// </summary>
    private struct WinTrustData
    {
        public uint cbStruct;
        public IntPtr pPolicyCallbackData;
        public IntPtr pSIPClientData;
        public uint dwUIChoice;
        public uint fdwRevocationChecks;
        public uint dwUnionChoice;
        public IntPtr pFile;
        public uint dwStateAction;
        public IntPtr hWVTStateData;
        public IntPtr pwszURLReference;
        public uint dwProvFlags;
        public uint dwUIContext;
        public IntPtr pSignatureSettings;
    }

    private struct WinTrustFileInfo
    {
        public uint cbStruct;
        public IntPtr pcwszFilePath;
        public IntPtr hFile;
        public IntPtr pgKnownSubject;
    }

    const uint WtdUiNone = 2;
    const uint WtdRevokeNone = 0;
    const uint WtdChoiceFile = 1;
    const uint WtdStateActionVerify = 1;
    const uint WtdStateActionClose = 2;
    /// <summary>
    /// Any URL the trust check needs is taken from the cache, never fetched.
    /// </summary>
    const uint WtdCacheOnlyUrlRetrieval = 0x1000;

    /// <summary>
    /// The Authenticode policy action passed to WinVerifyTrust.
    /// </summary>
    static Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

    /// The app's own binaries: each must be signed by this copy's publisher
    /// and be present under lib/app/.
    static readonly string[] Ours = { "FenteLix.exe", "FenteLix.dll", "fentelix_core.dll" };

    /// The package's SHA-256 and no reason, or no hash and the reason it did not
    /// pass. Unzips into its own folder and leaves nothing behind.
    public static (byte[]? Hash, string? Why) Run(Velopack.VelopackAsset asset)
    {
        var package = Path(asset);
        if (package is null) return (null, "no package file");
        // An unsigned copy has no signer to compare the package against.
        var own = Signer(Environment.ProcessPath);
        if (own is null) return (null, "this copy is not signed");
        var hash = Updates.Hash(package);
        if (hash is null) return (null, "package unreadable");
        var temp = System.IO.Path.Combine(CoreSetup.Folder, "cache", "update-check");
        try
        {
            // A folder left behind by an interrupted check is cleared first.
            if (Directory.Exists(temp)) Directory.Delete(temp, recursive: true);
            Directory.CreateDirectory(temp);
            using var zip = System.IO.Compression.ZipFile.OpenRead(package);
            var found = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var n = 0;
            foreach (var entry in zip.Entries)
            {
                // Names are checked unescaped, the way they are staged: no
                // drive, and no part ending in a dot or a space.
                var name = Uri.UnescapeDataString(entry.FullName.Replace('\\', '/'));
                if (name.Contains(':')
                    || name.Split('/').Any(part =>
                        part.EndsWith('.') || part.EndsWith(' ')))
                    return (null, $"{name}: not a plain file name");
                // Which executable the platform will run is what makes this
                // app's update rather than some other Velopack app's.
                if (!name.Contains('/')
                    && name.EndsWith(".nuspec", StringComparison.OrdinalIgnoreCase)
                    && MainExe(entry) is { } main
                    && !main.Equals("FenteLix.exe", StringComparison.OrdinalIgnoreCase))
                    return (null, $"main exe {main}");
                var ext = System.IO.Path.GetExtension(name);
                if (!ext.Equals(".exe", StringComparison.OrdinalIgnoreCase)
                    && !ext.Equals(".dll", StringComparison.OrdinalIgnoreCase))
                    continue;
                // Files are extracted as "0.exe", "1.dll" and so on. The entry's name never
                // decides where it lands on disk, and two entries with the same name cannot
                // collide.
                var target = System.IO.Path.GetFileName(name);
                var file = System.IO.Path.Combine(temp,
                    n++.ToString(System.Globalization.CultureInfo.InvariantCulture) + ext);
                entry.ExtractToFile(file, overwrite: true);
                // CreateFromSignedFile does not validate the chain, so WinVerifyTrust has to pass
                // before the signer is read.
                if (!Trusted(file))
                    return (null, $"{name}: no valid signature of its own");
                if (Signer(file) is not { } theirs)
                    return (null, $"{name}: no signer");
                var same = Same(theirs, own);
                if (Ours.Contains(target, StringComparer.OrdinalIgnoreCase))
                {
                    if (!same) return (null, $"{name}: not signed by this app's signer");
                    // Only copies under lib/app/ count toward presence. A copy elsewhere must
                    // still be signed by this app's publisher.
                    if (name.StartsWith("lib/app/", StringComparison.OrdinalIgnoreCase))
                        found.Add(target);
                }
                else if (!same && !ByMicrosoft(theirs))
                {
                    return (null, $"{name}: signed by {theirs.Subject}");
                }
                // Only files that passed are deleted here. A failing one is left for the finally
                // block.
                File.Delete(file);
            }
            // Every name in Ours is required. For example, a package with FenteLix.exe and
            // FenteLix.dll but no fentelix_core.dll fails with "fentelix_core.dll missing".
            if (Ours.FirstOrDefault(o => !found.Contains(o)) is { } miss)
                return (null, $"{miss} missing");
            // The package has to be the same one that was hashed before the check.
            var again = Updates.Hash(package);
            return again is null || !CryptographicOperations.FixedTimeEquals(again, hash)
                ? (null, "package changed while checked") : (hash, null);
        }
        catch (Exception e) when (e is IOException or InvalidDataException
            or UnauthorizedAccessException or CryptographicException or System.Xml.XmlException)
        {
            return (null, e.Message);
        }
        finally
        {
            // This runs on every return, including the early ones inside the loop.
            try { if (Directory.Exists(temp)) Directory.Delete(temp, recursive: true); }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException) { /* stray folder is harmless */ }
        }
    }

    /// nuspec's `<mainExe>`, read in place without DTDs and behind a resolver
    /// that cannot fetch anything.
    static string? MainExe(System.IO.Compression.ZipArchiveEntry nuspec)
    {
        using var stream = nuspec.Open();
        using var reader = XmlReader.Create(stream, new XmlReaderSettings
        {
            DtdProcessing = DtdProcessing.Prohibit,
            XmlResolver = null,
        });
        // The first mainExe anywhere is taken, matched by local name so any namespace matches. If
        // there is none, the result is null and the caller does not reject it.
        return XDocument.Load(reader).Descendants()
            .FirstOrDefault(e => e.Name.LocalName == "mainExe")?.Value.Trim();
    }

    public static string? Path(Velopack.VelopackAsset asset)
    {
        try
        {
            var dir = Velopack.Locators.VelopackLocator.Current.PackagesDir;
            if (string.IsNullOrEmpty(dir) || string.IsNullOrEmpty(asset.FileName)) return null;
            // GetFileName drops any directory part of the asset's name, so the file always sits
            // directly in the packages folder.
            var file = System.IO.Path.Combine(dir, System.IO.Path.GetFileName(asset.FileName));
            return File.Exists(file) ? file : null;
        }
        catch (Exception) { return null; }
    }

    public static void Discard(Velopack.VelopackAsset asset)
    {
        try { if (Path(asset) is { } f) File.Delete(f); }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { /* already gone or locked */ }
    }

    /// The signing certificate of a file, or null when it carries none.
    static X509Certificate2? Signer(string? file)
    {
        if (string.IsNullOrEmpty(file)) return null;
        // An unsigned file makes CreateFromSignedFile throw CryptographicException, which gives
        // null.
        try { return new X509Certificate2(X509Certificate.CreateFromSignedFile(file)); }
        catch (CryptographicException) { return null; }
    }

    /// Same publisher, by subject name.
    static bool Same(X509Certificate2 a, X509Certificate2 b)
        => a.SubjectName.Name.Length > 0 && string.Equals(a.SubjectName.Name, b.SubjectName.Name, StringComparison.Ordinal);

    /// Whether the subject's Organization attribute is "Microsoft Corporation".
    static bool ByMicrosoft(X509Certificate2 cert)
    {
        foreach (var rdn in cert.SubjectName.EnumerateRelativeDistinguishedNames(reversed: true))
            if (rdn.GetSingleElementType().Value == "2.5.4.10"
                && rdn.GetSingleElementValue() == "Microsoft Corporation") return true;
        return false;
    }

    /// The Win32 trust decision for a file, with no revocation checks and
    /// URL retrieval from the cache only.
    [LibraryImport("wintrust.dll")]
    private static partial int WinVerifyTrust(nint hwnd, ref Guid action, ref WinTrustData data);

    static bool Trusted(string file)
    {
        var fileInfo = new WinTrustFileInfo { cbStruct = (uint)Marshal.SizeOf<WinTrustFileInfo>(), pcwszFilePath = Marshal.StringToCoTaskMemUni(file) };
        var fileInfoPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf<WinTrustFileInfo>());
        // WinTrustData holds only a pointer to the file info, so the info is copied to unmanaged
        // memory first.
        Marshal.StructureToPtr(fileInfo, fileInfoPtr, false);
        var data = new WinTrustData
        {
            cbStruct = (uint)Marshal.SizeOf<WinTrustData>(),
            dwUIChoice = WtdUiNone,
            fdwRevocationChecks = WtdRevokeNone,
            dwUnionChoice = WtdChoiceFile,
            pFile = fileInfoPtr,
            dwStateAction = WtdStateActionVerify,
            dwProvFlags = WtdCacheOnlyUrlRetrieval,
        };
        var guid = GenericVerifyV2;
        // Zero means trusted. Any other value is a failure code.
        try { return WinVerifyTrust(IntPtr.Zero, ref guid, ref data) == 0; }
        finally
        {
            // The verify call keeps state in hWVTStateData, and a second call with Close releases
            // it.
            data.dwStateAction = WtdStateActionClose;
            WinVerifyTrust(IntPtr.Zero, ref guid, ref data);
            Marshal.FreeCoTaskMem(fileInfo.pcwszFilePath);
            Marshal.FreeCoTaskMem(fileInfoPtr);
        }
    }
}
