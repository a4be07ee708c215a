/*
 * LayoutStore keeps each layout as a JSON file in a layouts folder under its root and the app
 * settings in settings.json at the root. The tests save, list, load, rename and delete layouts;
 * load hand-edited and broken files; refuse names that are not plain file names; fall back to
 * default settings; and move data from an old root to a new one.
 */
using FenteLix.Models;
using FenteLix.Services;

namespace FenteLix.Tests;

public class MonitorLayoutTests
{
    [Fact]
    public void ALayoutIsSavedListedLoadedRenamedAndDeleted()
    {
        using var temp = new MonitorTempFolder();
        var store = new LayoutStore(temp.Path);
        // The Ids are not set here; the link refers to them and the load checks that they come
        // back in order.
        var router = new DeviceData { Name = "ROUTER", Address = "127.0.0.1", Group = "CORE", X = 40, Y = 40 };
        var printer = new DeviceData { Address = "localhost", X = 380, Y = 40 };
        store.Save(new LayoutData
        {
            Name = "alpha",
            IntervalSeconds = 5,
            TileSize = "SMALL",
            Devices = [router, printer],
            Links = [new LinkData { FromId = router.Id, ToId = printer.Id }]
        });
        store.Save(new LayoutData { Name = "Zeta" });

        // Ordinal order, the order MainViewModel.AddLayoutName keeps: upper case first.
        Assert.Equal(["Zeta", "alpha"], store.ListNames());
        Assert.True(store.Exists("alpha"));

        // Load gives null for a missing layout, hence the ! here.
        var loaded = store.Load("alpha")!;
        Assert.Equal(5, loaded.IntervalSeconds);
        Assert.Equal("SMALL", loaded.TileSize);
        Assert.Equal([router.Id, printer.Id], loaded.Devices.Select(d => d.Id));
        Assert.Equal("ROUTER", loaded.Devices[0].Name);
        Assert.Equal(printer.Id, loaded.Links.Single().ToId);

        store.Rename("alpha", "beta");
        Assert.Equal(["Zeta", "beta"], store.ListNames());
        // The file still says alpha inside; the layout comes back under the name it was opened by.
        Assert.Equal("beta", store.Load("beta")!.Name);
        Assert.Null(store.Load("alpha"));
        // A rename onto a layout that exists is refused, and neither file changes.
        Assert.Throws<IOException>(() => store.Rename("beta", "Zeta"));
        Assert.Equal(2, store.Load("beta")!.Devices.Count);

        store.Delete("beta");
        Assert.Equal(["Zeta"], store.ListNames());
        Assert.False(store.Exists("beta"));
    }

    [Fact]
    public void AHandEditedLayoutLoadsWithEmptyPartsAndABrokenOneGivesNull()
    {
        using var temp = new MonitorTempFolder();
        var store = new LayoutStore(temp.Path);
        Directory.CreateDirectory(temp["layouts"]);
        // The Name inside the file differs from the file name, and it holds null strings, a null
        // device and null links.
        File.WriteAllText(Path.Combine(temp["layouts"], "HAND.json"),
            """{ "Name": "OTHER", "Devices": [ { "Address": "127.0.0.1", "Name": null, "Group": null }, null ], "Links": null }""");
        File.WriteAllText(Path.Combine(temp["layouts"], "BROKEN.json"), "{ not json");

        // The name comes from the file name, null strings become empty, and null links become an
        // empty list.
        var hand = store.Load("HAND")!;
        Assert.Equal("HAND", hand.Name);
        Assert.Equal("", hand.Devices[0].Name);
        Assert.Equal("", hand.Devices[0].Group);
        Assert.Empty(hand.Links);
        // Broken JSON and a missing file both give null instead of throwing.
        Assert.Null(store.Load("BROKEN"));
        Assert.Null(store.Load("MISSING"));
    }

    /// <summary>
    /// A parent path, a backslash, a question mark, the reserved device name CON, a trailing dot
    /// and a blank name are all refused.
    /// </summary>
    [Theory]
    [InlineData("../settings")]
    [InlineData("a\\b")]
    [InlineData("what?")]
    [InlineData("CON")]
    [InlineData("name.")]
    [InlineData("   ")]
    public void NamesThatAreNotPlainFileNamesAreRefused(string name)
    {
        using var temp = new MonitorTempFolder();
        var store = new LayoutStore(temp.Path);
        Assert.NotNull(LayoutStore.ValidateName(name));
        // Save throws for a bad name, while Load and Exists answer as they do for a missing
        // layout.
        Assert.Throws<ArgumentException>(() => store.Save(new LayoutData { Name = name }));
        Assert.Null(store.Load(name));
        Assert.False(store.Exists(name));
    }

    [Fact]
    public void NamesAreTrimmedAndBlankNamesAreNone()
    {
        Assert.Equal("HOME OFFICE", LayoutStore.NormalizeName("  HOME OFFICE "));
        Assert.Null(LayoutStore.NormalizeName("  "));
    }

    [Fact]
    public void SettingsAreDefaultsUntilSavedAndWhenTheFileIsBroken()
    {
        using var temp = new MonitorTempFolder();
        var store = new LayoutStore(temp.Path);
        // With no settings file yet, the defaults are used, and RainOn starts true.
        Assert.True(store.LoadSettings().RainOn);

        // The Log initializer sets Level on the Log object the settings already hold.
        store.SaveSettings(new AppSettings { LastLayout = "HOME", RainOn = false, Log = { Level = "PINGS" } });
        var saved = store.LoadSettings();
        Assert.Equal("HOME", saved.LastLayout);
        Assert.False(saved.RainOn);
        Assert.Equal("PINGS", saved.Log.Level);

        // Unreadable JSON gives the defaults again, so LastLayout is null.
        File.WriteAllText(temp["settings.json"], "[1, 2");
        Assert.Null(store.LoadSettings().LastLayout);
    }

    [Fact]
    public void OldDataMovesOnlyWhenThereIsNoNewFolder()
    {
        using var temp = new MonitorTempFolder();
        var oldRoot = temp["old"];
        var newRoot = Path.Combine(temp["new"], "FenteLix");
        new LayoutStore(oldRoot).Save(new LayoutData { Name = "KEPT" });

        // The new root does not exist yet, not even its parent folder, so the old root is moved
        // across whole.
        LayoutStore.MigrateOldData(oldRoot, newRoot);
        Assert.False(Directory.Exists(oldRoot));
        Assert.Equal(["KEPT"], new LayoutStore(newRoot).ListNames());

        new LayoutStore(oldRoot).Save(new LayoutData { Name = "OLDER" });
        // Now that the new root exists, nothing moves and both roots keep their own layouts.
        LayoutStore.MigrateOldData(oldRoot, newRoot);
        Assert.Equal(["OLDER"], new LayoutStore(oldRoot).ListNames());
        Assert.Equal(["KEPT"], new LayoutStore(newRoot).ListNames());
    }
}
