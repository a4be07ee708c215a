using Microsoft.Windows.AppLifecycle;
using Microsoft.Windows.AppNotifications;
using Windows.ApplicationModel.Activation;

namespace FenteLix.Host;

/// <summary>How the app was started - the one question that routes it.
/// Windows says why in the activation arguments: a toast click names the
/// `notice`, a background start is a startup task or carries `--background`,
/// everything else is the plain desktop launch.</summary>
internal static class Activation
{
    // Activations that arrive before a handler has been registered are
    // parked and replayed on Listen.
    private static readonly object Gate = new();
    private static Action<AppActivationArguments>? _handler;
    private static readonly Queue<AppActivationArguments> Waiting = new();

    public static void Arrived(AppActivationArguments args)
    {
        Action<AppActivationArguments>? handler;
        // The handler is copied under the lock but called outside it, so a slow handler never
        // holds Gate while other activations arrive.
        lock (Gate)
        {
            handler = _handler;
            if (handler is null) { Waiting.Enqueue(args); return; }
        }
        handler(args);
    }

    public static void Listen(Action<AppActivationArguments> handler)
    {
        List<AppActivationArguments> parked;
        // Setting the handler and draining the queue under one lock means each activation is
        // either parked and replayed here or handed straight to the handler, never lost.
        lock (Gate)
        {
            _handler = handler;
            parked = Waiting.ToList();
            Waiting.Clear();
        }
        // Parked activations replay in the order they arrived.
        foreach (var p in parked) handler(p);
    }

    private static AppActivationArguments? _launch;
    private static bool _launchRead;

    /// <summary>The activation that started the process. Read once: it
    /// says how WE started, and no re-activation ever changes it.</summary>
    public static AppActivationArguments? Launch
    {
        get
        {
            if (_launchRead) return _launch;
            // The flag is set before the call, so a failed read is not retried and later reads
            // return null.
            _launchRead = true;
            try { _launch = AppInstance.GetCurrent().GetActivatedEventArgs(); }
            // No args the shape we expect (a debugger, an odd host):
            // treated as a plain desktop launch.
            catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException or InvalidOperationException)
            { _launch = null; }
            return _launch;
        }
    }

    /// <summary>The toast payload, or null if this wasn't a toast.</summary>
    public static AppNotificationActivatedEventArgs? Toast(AppActivationArguments? args)
    {
        // A null args gives a null Kind, so this returns null too.
        if (args?.Kind != ExtendedActivationKind.AppNotification) return null;
        return args.Data as AppNotificationActivatedEventArgs;
    }

    /// <summary>The address a protocol activation carries, or null if this wasn't one.</summary>
    public static Uri? Protocol(AppActivationArguments? args) =>
        args?.Kind == ExtendedActivationKind.Protocol ? (args.Data as IProtocolActivatedEventArgs)?.Uri : null;

    /// <summary>A browser sign-in's answer: an address on the callback scheme of a request that
    /// has no loopback listener of its own. Any other address answers nothing.</summary>
    internal static FenteLix.Core.Action? Callback(Uri address, FenteLix.Core.BrowserRequest? request) =>
        request is { Loopback: false } && address.Scheme.Equals(request.CallbackScheme, StringComparison.OrdinalIgnoreCase)
            ? new FenteLix.Core.Action.BrowserCallback(address.OriginalString) : null;

    /// <summary>Has Windows start this program, or hand to the running one, the addresses on a
    /// browser sign-in's callback scheme.</summary>
    public static void Register(string scheme)
    {
        if (Environment.ProcessPath is not { } exe) return;
        try { ActivationRegistrationManager.RegisterForProtocolActivation(scheme, exe + ",0", "FenteLix", exe); }
        catch (Exception) { /* not registered: the sign-in can still be cancelled */ }
    }

    /// <summary>Started for a toast's Dismiss button or the call toast's
    /// Decline - close again, never show a window.</summary>
    public static bool Quiet
    {
        get
        {
            var toast = Toast(Launch);
            // Quiet only when notice is reply, carrot or read, or call is decline; any other toast
            // is not quiet.
            return toast is not null &&
                   ((toast.Arguments.TryGetValue("notice", out var k) && (k is "reply" or "carrot" or "read")) ||
                    (toast.Arguments.TryGetValue("call", out var c) && c == "decline"));
        }
    }

    public static bool Background(AppActivationArguments args)
    {
        // A startup-task launch counts as background, as does a plain
        // launch with `--background` on the command line.
        if (args.Kind == ExtendedActivationKind.StartupTask) return true;
        // The match is an ordinal, case-sensitive substring check, and null Arguments count as
        // empty.
        return args.Kind == ExtendedActivationKind.Launch &&
               args.Data is ILaunchActivatedEventArgs l &&
               (l.Arguments ?? "").Contains("--background", StringComparison.Ordinal);
    }
}
