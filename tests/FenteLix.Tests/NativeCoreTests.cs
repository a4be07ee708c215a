using FenteLix.Core;
using CoreAction = FenteLix.Core.Action;

namespace FenteLix.Tests;

/// <summary>
/// The bindings in src/Core running against the native core's stand-in (stubs/fentelix_core), which the
/// build puts next to the test assembly: the contract and checksum checks, the callback tables, buffers
/// crossing both ways and the lifting of the answers.
/// </summary>
public class NativeCoreTests
{
    private sealed class Listener : CoreListener
    {
        public List<State> States { get; } = [];
        public void OnState(State state) => States.Add(state);
    }

    private sealed class Secrets : SecretStore
    {
        private readonly Dictionary<string, string> _values = [];
        public void Delete(string key) => _values.Remove(key);
        public string? Get(string key) => _values.GetValueOrDefault(key);
        public void Set(string key, string value) => _values[key] = value;
    }

    private static CoreConfig Config() =>
        new(Path.GetTempPath(), Path.GetTempPath(), "test", Platform.Linux, 60, ["en"], "");

    [Fact]
    public void CoreHandsTheShellStateToItsListenerAndTakesActions()
    {
        var listener = new Listener();
        var core = new FenteLix.Core.Core(Config(), listener, new Secrets());

        core.Subscribe(new Topic.Shell());
        var shell = Assert.IsType<State.Shell>(Assert.Single(listener.States));
        Assert.IsType<ShellPhase.SignedOut>(shell.V1.Phase);
        Assert.Equal(SyncStatus.Idle, shell.V1.Sync);

        core.Action(new CoreAction.SelectFilter("unread"));
        core.Unsubscribe(new Topic.Shell());
        Assert.Single(listener.States);

        core.Dispose();
        Assert.Throws<ObjectDisposedException>(() => core.Subscribe(new Topic.Shell()));
    }

    [Fact]
    public void FunctionsLiftTheCoresAnswers()
    {
        // Non-ASCII text checks that lengths cross as UTF-8 byte counts.
        PhoneInput input = FentelixCoreMethods.PhoneApplyInput("GB", "07700 900ü");
        Assert.Equal(new PhoneInput("GB", "07700 900ü"), input);

        DemoScreen screen = Assert.Single(FentelixCoreMethods.DemoScreens(60, ["en"]));
        Assert.Equal("chats", screen.Name);
        Assert.IsType<ShellPhase.SignedOut>(screen.Shell.Phase);
        Assert.Null(screen.State);
    }
}
