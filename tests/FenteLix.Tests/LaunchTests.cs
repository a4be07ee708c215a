/*
 * Covers command-line parsing into LaunchOptions, where malformed or missing values are left null
 * without stopping later flags. It also checks that the icon file sits beside the build output and
 * that Activation.Callback only answers a sign-in whose address uses the request's scheme and is
 * not a loopback request. A separate class checks that Folders.Sweep removes old pasted files.
 */
using FenteLix;

namespace FenteLix.Tests;

public class LaunchTests
{
    [Fact]
    public void EveryFlagIsReadFromTheCommandLine()
    {
        // "--background" is accepted but has no field in the result. The scale arrives as an
        // unsigned 125.
        var options = LaunchOptions.Parse(["--background", "--shot", "out.png", "--size", "1280x800", "--scale", "125",
            "--demo", "rabbit-menu", "--burn-at", "0.75", "--burn", "$line"]);

        Assert.Equal(new LaunchOptions("out.png", (1280, 800), 125u, "rabbit-menu", 0.75, "$line"), options);
    }

    [Theory]
    [InlineData("--size", "1280")]
    [InlineData("--size", "0x800")]
    [InlineData("--size", "wide x tall")]
    [InlineData("--scale", "-125")]
    [InlineData("--scale", "0")]
    public void AMalformedSizeOrScaleIsLeftUnset(string flag, string value)
    {
        // A size must be two positive numbers joined by x, and a scale must be positive. A bad
        // value is dropped, yet "--demo" after it is still read.
        var options = LaunchOptions.Parse([flag, value, "--demo", "chats"]);

        Assert.Null(options.Size);
        Assert.Null(options.Scale);
        Assert.Equal("chats", options.Demo);
    }

    [Fact]
    public void AFlagWithoutItsValueIsIgnored()
    {
        var options = LaunchOptions.Parse(["--demo"]);

        Assert.Equal(new LaunchOptions(null, null, null, null, null, null), options);
    }

    [Fact]
    public void TheWindowIconShipsWhereTheWindowsLoadIt()
    {
        var icon = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Assets", "FenteLix.ico"));

        // The four bytes are the ICO header: a zero reserved word and type 1.
        Assert.Equal(new byte[] { 0, 0, 1, 0 }, icon[..4]);
    }

    [Fact]
    public void AnAddressOnTheCallbackSchemeAnswersTheBrowserSignIn()
    {
        var request = new Core.BrowserRequest(1, "https://example.org/auth", "fentelix", false);

        // The answer carries the full address string unchanged, percent escapes included.
        var answer = Host.Activation.Callback(new Uri("fentelix:/callback?code=a%20b&state=x"), request);

        Assert.Equal(new Core.Action.BrowserCallback("fentelix:/callback?code=a%20b&state=x"), answer);
    }

    [Theory]
    [InlineData("https://example.org/callback?code=a", false)]
    [InlineData("fentelix:/callback?code=a", true)]
    public void AnotherSchemeOrALoopbackRequestAnswersNothing(string address, bool loopback)
    {
        var request = new Core.BrowserRequest(1, "https://example.org/auth", "fentelix", loopback);

        Assert.Null(Host.Activation.Callback(new Uri(address), request));
    }
}

public class FoldersTests
{
    [Fact]
    public void ASweepDropsOldPastesAndKeepsOnesStillGoingUp()
    {
        // Random file names keep runs apart. The old file's write time is set two days back, while
        // the fresh one keeps the current time. The finally block removes the kept file so the
        // folder is left as it was.
        Directory.CreateDirectory(FenteLix.Host.Folders.Pasted);
        string old = Path.Combine(FenteLix.Host.Folders.Pasted, $"pasted-{Guid.NewGuid():N}.png");
        string fresh = Path.Combine(FenteLix.Host.Folders.Pasted, $"pasted-{Guid.NewGuid():N}.png");
        File.WriteAllBytes(old, [1]);
        File.WriteAllBytes(fresh, [2]);
        File.SetLastWriteTimeUtc(old, DateTime.UtcNow.AddDays(-2));
        try
        {
            FenteLix.Host.Folders.Sweep();

            Assert.False(File.Exists(old));
            Assert.True(File.Exists(fresh));
        }
        finally { File.Delete(fresh); }
    }
}
