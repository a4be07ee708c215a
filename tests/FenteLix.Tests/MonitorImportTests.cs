/*
 * Reads device lists from files. ReadFile turns a file into text, Parse turns the text into rows
 * with counts of the lines it shortened, dropped as duplicates or rejected, and Arrange places the
 * rows on a tile grid, one group after another. The tests cover the mixed file, finding columns
 * with or without a header, and the error cases.
 */
using FenteLix.Models;
using FenteLix.Services;

namespace FenteLix.Tests;

public class MonitorImportTests
{
    [Fact]
    public void ACsvWithGoodBadAndDuplicateLinesIsImportedAndArranged()
    {
        using var temp = new MonitorTempFolder();
        var file = temp["devices.csv"];
        File.WriteAllText(file, string.Join("\r\n",
            "Group,Name,Address",
            "CORE,ROUTER,127.0.0.1",
            "CORE,\"SWITCH, FLOOR 1\",localhost",
            "",
            "CORE,BROKEN,300.1.1.1",
            "PRINTERS,PRINTER,LOCALHOST",
            "PRINTERS,A NAME THAT IS FAR TOO LONG FOR A TILE,::1",
            "OFFICE,DESK,127.0.0.2",
            "\"OPEN,QUOTE,127.0.0.3"));

        // The way MainViewModel.ImportFile reads a file.
        var result = CsvImport.Parse(CsvImport.ReadFile(file));

        Assert.Null(result.Error);
        // ROUTER, SWITCH, the long name and DESK survive; BROKEN and the unclosed quote are
        // rejected, and PRINTER is dropped as a duplicate.
        Assert.Equal(["127.0.0.1", "localhost", "::1", "127.0.0.2"], result.Rows.Select(r => r.Address));
        Assert.Equal("SWITCH, FLOOR 1", result.Rows[1].Name);
        // The long name is cut to MaxFieldLength and counted once in Shortened.
        Assert.Equal(CsvImport.MaxFieldLength, result.Rows[2].Name.Length);
        Assert.Equal("PRINTERS", result.Rows[2].Group);
        Assert.Equal(1, result.Shortened);
        // LOCALHOST repeats localhost whatever the case.
        Assert.Equal(1, result.DuplicatesInFile);
        // Rejected lines keep their line number in the file, their reason and their raw text.
        Assert.Equal([5, 9], result.Rejected.Select(r => r.Line));
        Assert.Equal(TargetAddress.Validate("300.1.1.1"), result.Rejected[0].Reason);
        Assert.Equal("CORE,BROKEN,300.1.1.1", result.Rejected[0].Text);

        // Three columns of small tiles from y 200: each group starts a row of its own, a group gap
        // below the one before.
        var placed = CsvImport.Arrange([.. result.Rows], 200, 3, TileSize.Small);
        // CORE's two tiles share the row at y 200, 200 apart from x 40. PRINTERS and OFFICE each
        // start again at x 40, 120 lower each time.
        Assert.Equal(
            [(40.0, 200.0), (240.0, 200.0), (40.0, 320.0), (40.0, 440.0)],
            placed.Select(p => (p.X, p.Y)));
        // The placed entries hold the parsed row objects themselves.
        Assert.Same(result.Rows[3], placed[3].Row);
    }

    [Fact]
    public void ArrangeWrapsAGroupAtTheColumnCount()
    {
        // Five rows with the same empty group fill three columns of large tiles, 340 apart, and
        // wrap to a second row 280 lower.
        var rows = Enumerable.Range(1, 5).Select(i => new CsvRow("", $"127.0.0.{i}", "")).ToList();
        var placed = CsvImport.Arrange(rows, 40, 3, TileSize.Large);
        Assert.Equal(
            [(40.0, 40.0), (380.0, 40.0), (720.0, 40.0), (40.0, 320.0), (380.0, 320.0)],
            placed.Select(p => (p.X, p.Y)));
    }

    /// <summary>
    /// With no header, one column is the address, two are name and address, and three are name,
    /// address and group. A semicolon or a tab works as the separator, and a header naming IP finds
    /// the address wherever it stands.
    /// </summary>
    [Theory]
    [InlineData("127.0.0.1\nlocalhost", "", "127.0.0.1", "")]
    [InlineData("ROUTER;127.0.0.1", "ROUTER", "127.0.0.1", "")]
    [InlineData("ROUTER\t127.0.0.1\tCORE", "ROUTER", "127.0.0.1", "CORE")]
    [InlineData("IP,NAME\n127.0.0.1,ROUTER", "ROUTER", "127.0.0.1", "")]
    public void ColumnsAreFoundByTheHeaderOrElseByTheirNumber(string text, string name, string address, string group)
    {
        var row = CsvImport.Parse(text).Rows[0];
        Assert.Equal((name, address, group), (row.Name, row.Address, row.Group));
    }

    /// <summary>
    /// An empty file, blank lines only, or a header with no address column each give an Error.
    /// </summary>
    [Theory]
    [InlineData("")]
    [InlineData(" \n \n")]
    [InlineData("NAME,GROUP\nROUTER,CORE")]
    public void AFileWithNoDevicesToReadIsAnError(string text) =>
        Assert.NotNull(CsvImport.Parse(text).Error);

    [Fact]
    public void AFileThatIsNotTextIsRefused()
    {
        using var temp = new MonitorTempFolder();
        var file = temp["image.csv"];
        // Bytes including zeros make ReadFile throw InvalidDataException before any parsing.
        File.WriteAllBytes(file, [0x89, 0x50, 0x4E, 0x47, 0x00, 0x00]);
        Assert.Throws<InvalidDataException>(() => CsvImport.ReadFile(file));
    }
}
