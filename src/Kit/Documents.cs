using System.Text;
using Microsoft.UI.Dispatching;
using Windows.Data.Pdf;
using Windows.Storage;
using Windows.Storage.Streams;

namespace FenteLix.Kit;

/// <summary>
/// The PDFs Codex reads, for tabs we asked it to open: an in-app file tab
/// whose MIME is application/pdf, or whose path ends in .pdf.
///
/// Each such paper is rendered once: its first page is written as a PNG to a
/// directory under the temp folder, and the paper is known by its page count
/// and that image, both by the line that asked for it and by its path. The
/// directory is cleared once per session before anything is written to it.
/// </summary>
internal static class Documents
{
    /// <summary>Line id → rasterised document; Changed raised after every change.</summary>
    private static readonly Dictionary<string, Read> Known = new();

    /// <summary>
    /// Rasterised documents by path, so turning back to a paper already
    /// rasterised this session lands without waiting on the renderer a
    /// second time.
    /// </summary>
    private static readonly Dictionary<string, Read> ByPath =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Tabs we asked for but that have not opened yet, by the name they were
    /// given, mapped to the line id that asked for them.
    /// </summary>
    private static readonly Dictionary<string, string> Expected =
        new(StringComparer.Ordinal);

    public static event Action? Changed;

    public static Read? For(string lineId)
    {
        SweepOnce();
        return Known.TryGetValue(lineId, out var read) ? read : null;
    }

    /// <summary>A tab we dictated was just opened under this name.</summary>
    public static void Expect(string lineId, string? name = null) =>
        Expected[name ?? ""] = lineId;

    /// <summary>Codex opened a tab on the surface whose transcript is here.</summary>
    public static void Opened(string path, string mime, string? title = null)
    {
        SweepOnce();

        // A tab answers for a document only by being one of ours and by being a
        // PDF. The name keeps one tab's answer out of another's.
        var tab = title ?? "";
        // Removing the entry uses up the expectation, so a second open under the same name is
        // ignored. A null title only matches an Expect made without a name.
        if (!Expected.Remove(tab, out var line))
            return;
        // A tab's answer can arrive twice.
        if (Known.ContainsKey(line))
            return;
        if (!mime.Equals("application/pdf", StringComparison.OrdinalIgnoreCase) &&
            !Path.GetExtension(path).Equals(".pdf", StringComparison.OrdinalIgnoreCase))
            return;

        if (ByPath.TryGetValue(path, out var read))
        {
            Known[line] = read;
            Changed?.Invoke();
            return;
        }

        // Captures the calling thread's dispatcher, which is null on a thread without one.
        ReadPdf(line, path, DispatcherQueue.GetForCurrentThread());
    }

    private static async void ReadPdf(string line, string path, DispatcherQueue? ui)
    {
        try
        {
            var file = await StorageFile.GetFileFromPathAsync(path);
            var doc = await PdfDocument.LoadFromFileAsync(file);
            // Nothing is cached here, so opening this path again tries once more.
            if (doc.IsPasswordProtected || doc.PageCount == 0)
                return;

            string? first = null;
            // Wait for the one-time clear to finish so it cannot delete the directory after it is
            // recreated and written to.
            await SweepOnce();
            using (var page = doc.GetPage(0))
            {
                var dir = Pages;
                Directory.CreateDirectory(dir);
                // The name is the first 24 hex digits, 12 bytes, of the SHA-256 of the path. The
                // same path always maps to the same file, so rendering it again overwrites it.
                var name = Convert.ToHexString(
                    System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(path)))[..24] + ".png";
                var dest = Path.Combine(dir, name);

                using var png = new InMemoryRandomAccessStream();
                // Only the width is set, so the height follows the page's proportions.
                await page.RenderToStreamAsync(png, new PdfPageRenderOptions { DestinationWidth = 300 });
                // Rendering leaves the position at the end, so copying without rewinding writes an
                // empty file.
                png.Seek(0);
                using (var output = File.Create(dest))
                    await png.AsStreamForRead().CopyToAsync(output);

                first = dest;
            }

            var read = new Read(doc.PageCount, first);

            // Anyone may be asking from the UI thread, so the answer changes
            // there. Goes in the cache regardless: the document is rendered
            // either way, and the path is the only handle a reopened tab carries.
            void Store()
            {
                ByPath[path] = read;
                Known[line] = read;
                Changed?.Invoke();
            }
            // With no dispatcher, the store runs on whichever thread the awaits resumed on.
            if (ui is null || ui.HasThreadAccess)
                Store();
            else
                ui.TryEnqueue(Store);
        }
        catch (Exception)
        {
            // A paper that cannot be rendered is no paper to give Codex.
        }
    }

    /// <summary>
    /// Clears the directory rendered pages are written to, once per session —
    /// rasterised papers from an earlier launch are answers to nothing the app
    /// keeps.
    /// </summary>
    private static Task? _swept;
    private static Task SweepOnce() => _swept ??= Task.Run(() =>
    {
        // Files that are in use or locked are left in place, and the clear is never retried.
        try { if (Directory.Exists(Pages)) Directory.Delete(Pages, recursive: true); }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { }
    });

    private static string Pages => Path.Combine(Path.GetTempPath(), "fentelix", "pages");

    public sealed record Read(uint Pages, string? FirstPage);
}
