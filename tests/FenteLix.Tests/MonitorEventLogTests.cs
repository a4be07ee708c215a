/*
 * Drives EventLog with a fixed clock and an optional free-space probe, sets it up through
 * LogOptions.From, and reads back the files it writes into a temp folder of its own. Each write
 * path runs SetLayout, Configure, Write and Dispose, and reads State afterwards. The tests check
 * level filtering, the TEXT and CSV line shapes, moving on to the next file number, files named
 * for the layout, stopping on low disk or an unwritable folder, unusable settings falling back to
 * defaults, and the checking of name patterns.
 */
using FenteLix.Models;
using FenteLix.Services;

namespace FenteLix.Tests;

public class MonitorEventLogTests
{
    /// <summary>
    /// A fixed moment, so every timestamp and every {date} or {time} in a file name comes out the
    /// same and the expected text can be written out in full.
    /// </summary>
    static readonly DateTime Now = new(2026, 3, 4, 5, 6, 7);

    /// <summary>
    /// The second argument of From is the folder used when Folder is not absolute, as the defaults
    /// test shows. Every folder passed here comes from the temp folder, so it goes unused.
    /// </summary>
    static LogOptions Options(string folder, string level, string format = "TEXT", string pattern = "{app}_{layout}_{date}_{n}") =>
        LogOptions.From(new LogSettings
        {
            Level = level, Format = format, Folder = folder, Pattern = pattern,
            Extension = LogLevels.ExtensionFor(LogLevels.ParseFormat(format))
        }, "/unused");

    /// <summary>Writes one line of each level, as MainViewModel and App do, and closes the log.</summary>
    static LogState WriteEachLevel(LogOptions options, Func<string, long?>? freeBytes = null)
    {
        // A null probe is allowed; the low-disk test passes one that answers 1024 bytes, and State
        // then reads DiskSpaceLow.
        var log = new EventLog(() => Now, freeBytes, 10000);
        // The layout name fills {layout} in the file name and the layout field of each line.
        log.SetLayout("HOME");
        log.Configure(options);
        log.Write(LogLevel.Errors, "CANNOT SAVE LAYOUT", "HOME: DISK FULL");
        // The arguments run level, event, text, device, address, group, and for pings the
        // milliseconds last, as the CSV header order shows.
        log.Write(LogLevel.Status, "DOWN", "AFTER 3 LOST PINGS", "ROUTER", "127.0.0.1", "CORE");
        log.Write(LogLevel.Events, "DEVICE ADDED", "", "ROUTER", "127.0.0.1", "CORE");
        log.Write(LogLevel.Pings, "REPLY", "", "ROUTER", "127.0.0.1", "CORE", 3);
        // Closes the log before its State is read; the tests read the files only after this.
        log.Dispose();
        return log.State;
    }

    [Fact]
    public void LinesAtAndBelowTheLevelGoToTheFileTheNamePatternGives()
    {
        using var temp = new MonitorTempFolder();
        // With the level at STATUS, the ERRORS and STATUS lines are kept and the EVENTS and PINGS
        // lines are dropped.
        Assert.Equal(LogState.Ok, WriteEachLevel(Options(temp.Path, "STATUS")));

        var lines = File.ReadAllLines(temp["FENTELIX_HOME_2026-03-04_1.log"]);
        // TEXT fields are joined by two spaces, with the free text last. Fields not given leave no
        // gap, as the ERRORS line shows.
        Assert.Equal(
            [
                "2026-03-04 05:06:07.000  ERRORS  HOME  CANNOT SAVE LAYOUT  HOME: DISK FULL",
                "2026-03-04 05:06:07.000  STATUS  HOME  DOWN  ROUTER  127.0.0.1  CORE  AFTER 3 LOST PINGS"
            ],
            lines);
        // Only one file appears, so lines filtered out by level create nothing.
        Assert.Single(Directory.GetFiles(temp.Path));
    }

    [Fact]
    public void NothingIsWrittenWhenTheLogIsOff()
    {
        using var temp = new MonitorTempFolder();
        var folder = temp["logs"];
        // Never configured, so the write below goes nowhere.
        var log = new EventLog(() => Now, null, 10000);
        // Off until configured, and off when configured so.
        log.Write(LogLevel.Errors, "ERROR", "BEFORE CONFIGURE");
        log.Dispose();
        WriteEachLevel(Options(folder, "OFF"));
        // The folder is never created, so configuring alone makes no folder.
        Assert.False(Directory.Exists(folder));
    }

    [Fact]
    public void CsvLinesHaveAHeaderAndQuoteFieldsWithCommas()
    {
        using var temp = new MonitorTempFolder();
        // The pattern holds no {n}, yet the file below ends in _1. The number is added after an
        // underscore, and {level} gives the configured level.
        WriteEachLevel(Options(temp.Path, "PINGS", "CSV", "{level}"));

        var lines = File.ReadAllLines(temp["PINGS_1.csv"]);
        // A header and all four lines, since PINGS lets every level through.
        Assert.Equal(5, lines.Length);
        Assert.Equal("TIME,LEVEL,LAYOUT,EVENT,DEVICE,ADDRESS,GROUP,MS,TEXT", lines[0]);
        Assert.Equal("2026-03-04 05:06:07.000,STATUS,HOME,DOWN,ROUTER,127.0.0.1,CORE,,AFTER 3 LOST PINGS", lines[2]);
        // The STATUS line above has no MS value and this PINGS line has no text; each empty field
        // still keeps its comma.
        Assert.Equal("2026-03-04 05:06:07.000,PINGS,HOME,REPLY,ROUTER,127.0.0.1,CORE,3,", lines[4]);

        using var log = new EventLog(() => Now, null, 10);
        log.Configure(Options(temp.Path, "EVENTS", "CSV", "{level}"));
        log.Write(LogLevel.Events, "LAYOUT RENAMED", "A, \"B\" TO C");
        log.Dispose();
        // A field holding a comma is wrapped in quotes, and its inner quotes are doubled. Index 1
        // is the first line after the header of the new file.
        Assert.EndsWith(",\"A, \"\"B\"\" TO C\"", File.ReadAllLines(temp["EVENTS_1.csv"])[1]);
    }

    [Fact]
    public void AFullFileGoesOnInTheNextNumber()
    {
        using var temp = new MonitorTempFolder();
        // Fills the first file to exactly the 1 MB that MaxFileMb allows.
        File.WriteAllBytes(temp["FENTELIX_HOME_2026-03-04_1.log"], new byte[1024 * 1024]);
        // At ERRORS only one line is written, and it cannot fit into the full file.
        WriteEachLevel(LogOptions.From(new LogSettings { Level = "ERRORS", Folder = temp.Path, Pattern = "{app}_{layout}_{date}", MaxFileMb = 1 }, "/unused"));

        // The full file is left as it was; the line goes to number 2.
        Assert.Equal(1024 * 1024, new FileInfo(temp["FENTELIX_HOME_2026-03-04_1.log"]).Length);
        Assert.Single(File.ReadAllLines(temp["FENTELIX_HOME_2026-03-04_2.log"]));
    }

    [Fact]
    public void ALayoutChangeGoesOnInAFileNamedForTheNewLayout()
    {
        using var temp = new MonitorTempFolder();
        var log = new EventLog(() => Now, null, 10000);
        log.Configure(Options(temp.Path, "EVENTS"));
        log.SetLayout("A");
        log.Write(LogLevel.Events, "LAYOUT OPENED");
        // Switching layouts after Configure moves later lines into a file named for the new
        // layout.
        log.SetLayout("B");
        log.Write(LogLevel.Events, "LAYOUT OPENED");
        log.Dispose();

        Assert.Single(File.ReadAllLines(temp["FENTELIX_A_2026-03-04_1.log"]));
        Assert.EndsWith("  B  LAYOUT OPENED", File.ReadAllLines(temp["FENTELIX_B_2026-03-04_1.log"])[0]);
    }

    [Fact]
    public void TheLogStopsWhenTheDiskIsLowOrTheFolderCannotBeWritten()
    {
        using var temp = new MonitorTempFolder();
        // No file is created when the probe reports too little space.
        Assert.Equal(LogState.DiskSpaceLow, WriteEachLevel(Options(temp.Path, "PINGS"), _ => 1024));
        Assert.Empty(Directory.GetFiles(temp.Path));

        // A file where the folder should be.
        File.WriteAllText(temp["taken"], "");
        // A plain file stands where the folder should be, so State reads CannotWrite.
        Assert.Equal(LogState.CannotWrite, WriteEachLevel(Options(temp["taken"], "PINGS")));
        Assert.NotNull(LogFileSink.CheckFolder(temp["taken"]));
        // A folder that does not exist yet is not an error, since CheckFolder gives null for it.
        Assert.Null(LogFileSink.CheckFolder(temp["new"]));
    }

    [Fact]
    public void StoredSettingsThatCannotBeUsedReadAsTheDefaults()
    {
        // The defaults a new settings file holds are names the log knows.
        var defaults = new LogSettings();
        // Each default must read back as itself, so a new settings file never falls back.
        Assert.Equal(defaults.Level, LogLevels.NameOf(LogLevels.Parse(defaults.Level)));
        Assert.Equal(defaults.Format, LogLevels.NameOf(LogLevels.ParseFormat(defaults.Format)));
        Assert.Contains(defaults.Extension, LogLevels.Extensions);
        Assert.Contains(defaults.MaxFileMb, LogLevels.SizesMb);
        Assert.Null(LogFileName.Validate(defaults.Pattern));

        using var temp = new MonitorTempFolder();
        // Every field here is unusable except Format. The null level reads as Off, lower-case
        // "csv" is still accepted, and the relative folder becomes the second argument. The
        // unknown {user} gives DefaultPattern, .exe gives way to the format's .csv, and 7 MB, not
        // in SizesMb, reads as 5.
        var options = LogOptions.From(new LogSettings
        {
            Level = null!, Format = "csv", Folder = "relative", Pattern = "{user}", Extension = ".exe", MaxFileMb = 7
        }, temp.Path);
        Assert.Equal(LogLevel.Off, options.Level);
        Assert.Equal(LogFormat.Csv, options.Format);
        Assert.Equal(temp.Path, options.Folder);
        Assert.Equal(LogSettings.DefaultPattern, options.Pattern);
        Assert.Equal(".csv", options.Extension);
        Assert.Equal(5, options.MaxFileMb);
    }

    /// <summary>
    /// {time} uses dashes, giving 05-06-07. An unclosed or stray brace, an unknown placeholder, a
    /// folder part or a blank pattern are all refused.
    /// </summary>
    [Theory]
    [InlineData("{app}_{date}", "FENTELIX_2026-03-04_1.log")]
    [InlineData("{layout} {time} {level} #{n}", "HOME 05-06-07 STATUS #1.log")]
    [InlineData("{app", null)]
    [InlineData("app}", null)]
    [InlineData("{user}", null)]
    [InlineData("logs/{app}", null)]
    [InlineData(" ", null)]
    public void PatternsGiveFileNamesOrAreRefused(string pattern, string? example)
    {
        // Validate gives null for a usable pattern and a message otherwise.
        Assert.Equal(example is null, LogFileName.Validate(pattern) is not null);
        if (example is not null)
            Assert.Equal(example, LogFileName.Example(pattern, ".log", new LogNameValues("HOME", Now, Now, LogLevel.Status)));
    }
}
