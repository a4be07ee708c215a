namespace FenteLix.Host;

/// <summary>
/// The messenger's own transient files: pictures pasted into the composer, written to the cache
/// so they go up like any photo. A sweep drops the old ones; signing out drops them all.
/// </summary>
static class Folders
{
    /// <summary>A paste this old has long been sent or dropped.</summary>
    static readonly TimeSpan Stale = TimeSpan.FromDays(1);

    public static string Pasted => Path.Combine(CoreSetup.Folder, "cache", "pasted");

    /// <summary>Deletes the pasted pictures older than a day, and the folder once it is empty.
    /// Files in use are left for the next sweep.</summary>
    public static void Sweep()
    {
        var dir = new DirectoryInfo(Pasted);
        if (!dir.Exists) return;
        var before = DateTime.UtcNow - Stale;
        foreach (var file in dir.EnumerateFiles())
        {
            if (file.LastWriteTimeUtc >= before) continue;
            try { file.Delete(); }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException) { }
        }
        try { if (!dir.EnumerateFileSystemInfos().Any()) dir.Delete(); }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { }
    }

    /// <summary>Deletes everything the signed-out session pasted.</summary>
    public static void Forget()
    {
        try { Directory.Delete(Pasted, recursive: true); }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { }
    }
}
