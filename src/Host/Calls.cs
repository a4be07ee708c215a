using System.IO;
using Microsoft.UI.Xaml;
using Microsoft.Windows.AppNotifications;
using Microsoft.Windows.AppNotifications.Builder;
using Windows.Media.Core;
using Windows.Media.Playback;
using FenteLix.Core;
using FenteLix.Screens;
using Action = FenteLix.Core.Action;

namespace FenteLix.Host;

/// <summary>
/// Owns the call window and the incoming call toasts. A window closed by the person
/// stays closed until the call ends, so the next call appears again.
/// </summary>
internal sealed partial class Calls
{
    public Calls(AppCore core, Window main)
    {
        _core = core;
        _main = main;
        // Render runs before Pending, so a toast or window already reflects the state a pending
        // answer or decline acts on.
        core.Changed += state =>
        {
            if (state is State.Call call)
            {
                Render(call.V1);
                Pending(call.V1);
            }
            if (state is State.CallHost host)
            {
                Permissions(host.V1);
                // The demo's call tones stay silent.
                if (_core.Demo is null)
                    _sounds.Apply(host.V1);
            }
        };
    }

    /// <summary>Plays the call's tones from the host state.</summary>
    private readonly CallSounds _sounds = new CallSounds();

    private const string ToastGroup = "call";

    private readonly AppCore _core;
    private readonly Window _main;
    private CallWindow? _window;
    /// <summary>
    /// True once the person closed the call window. Render then leaves it closed until the call
    /// ends or Show is called.
    /// </summary>
    private bool _dismissed;
    private string? _ringing;          // the call whose toast is showing
    private bool _toasts;
    private string? _askedMicrophone;  // the call each capture has been requested for
    private string? _askedCamera;

    /// <summary>
    /// Toasts are used only once the registration has succeeded.
    /// </summary>
    public void StartToasts()
    {
        if (_toasts)
            return;
        try
        {
            AppNotificationManager.Default.Register();
            // This is set only after Register returns, so a failed registration leaves every toast
            // path inert.
            _toasts = true;
        }
        catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException
            or InvalidOperationException or UnauthorizedAccessException)
        {
            // Toasts stay off.
        }
    }

    /// <summary>The open call window, if any.</summary>
    public CallWindow? Window => _window;

    /// <summary>Shows the call window for the call the demo holds.</summary>
    public void ShowDemo()
    {
        if (_core.Call is { } call)
            Render(call);
    }

    public void Shutdown()
    {
        // The hang up is sent and the toast removed while _toasts is still true, before
        // unregistering.
        HangUp();
        CloseWindow();
        RemoveToast();
        _sounds.StopAll();
        if (!_toasts)
            return;
        try
        {
            AppNotificationManager.Default.Unregister();
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            // Nothing to undo.
        }
    }

    /// <summary>
    /// The call the person is on is hung up; a ringing one is declined; with no call,
    /// nothing happens. One decision for closing the window and quitting the app.
    /// </summary>
    public void HangUp()
    {
        switch (_core.Call?.Phase)
        {
            // With no call, or one already ended, nothing is sent.
            case null or CallPhase.None or CallPhase.Ended:
                break;
            case CallPhase.Incoming:
                _core.Send(new Action.CallDecline());
                break;
            default:
                _core.Send(new Action.CallHangUp());
                break;
        }
    }

    /// <summary>A call the person placed or answered is reopened when the window was closed away.</summary>
    public void Show()
    {
        _dismissed = false;
        if (_core.Call is { } call)
            Render(call);
        _window?.Activate();
    }

    private void Render(CallState call)
    {
        // Every state refreshes the toast: only an incoming phase keeps one, and every other phase
        // removes it.
        if (call.Phase == CallPhase.Incoming)
            Toast(call);
        else
            RemoveToast();
        if (call.Phase is CallPhase.None or CallPhase.Ended)
        {
            // The end of a call clears the dismissal, so the next call opens its window again.
            _dismissed = false;
            CloseWindow();
            return;
        }
        if (_dismissed)
            return;
        if (_window is null)
        {
            _window = new CallWindow(_core);
            // Forgetting the window here means the next Render builds a new one, but only after
            // the dismissal is lifted.
            _window.ClosedByPerson += () => { _window = null; _dismissed = true; };
            _window.Update(call);
            _window.Activate();
        }
        else
        {
            _window.Update(call);
        }
    }

    private void CloseWindow()
    {
        CallWindow? window = _window;
        // The field is cleared before closing, so _window never refers to a window being closed.
        _window = null;
        window?.CloseForCore();
    }

    private void Toast(CallState call)
    {
        // A toast's tag holds at most 64 characters.
        string id = call.RoomId.Length > 64 ? call.RoomId[..64] : call.RoomId;
        // Render calls this on every incoming state, and the tag check keeps one call to a single
        // toast.
        if (!_toasts || _core.Demo is not null || _ringing == id)
            return;
        _ringing = id;
        CallLabels labels = call.Labels;
        // The toast is muted because CallSounds plays the ringtone.
        AppNotificationBuilder builder = new AppNotificationBuilder()
            .SetScenario(AppNotificationScenario.IncomingCall)
            .MuteAudio()
            .SetTag(id)
            .SetGroup(ToastGroup)
            .AddArgument(ToastGroup, "open")
            .AddText(call.Title)
            .AddText(call.Video ? labels.IncomingVideo : labels.IncomingVoice)
            .AddButton(new AppNotificationButton(labels.Answer).AddArgument(ToastGroup, "answer"))
            .AddButton(new AppNotificationButton(labels.Decline).AddArgument(ToastGroup, "decline"));
        // The avatar is used only when its file exists. Otherwise the default logo stays.
        if (call.Avatar.Path is { Length: > 0 } path && File.Exists(path))
            _ = builder.SetAppLogoOverride(new Uri(path), AppNotificationImageCrop.Circle);
        try
        {
            AppNotificationManager.Default.Show(builder.BuildNotification());
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            // The call still shows in its window.
        }
    }

    private async void RemoveToast()
    {
        // The tag is forgotten even with toasts off, so a later toast for the same call is not
        // skipped.
        string? ringing = _ringing;
        _ringing = null;
        if (ringing is null || !_toasts)
            return;
        try
        {
            await AppNotificationManager.Default.RemoveByTagAndGroupAsync(ringing, ToastGroup);
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            // It may already have been taken away or expired.
        }
    }

    /// <summary>
    /// A toast answered when a cold start had nothing listening: it waits for the core
    /// within a minute and does what the person asked, once.
    /// </summary>
    public void Invoked(IDictionary<string, string> arguments, bool cold)
    {
        if (!arguments.TryGetValue(ToastGroup, out string? action))
            return;
        // A clicked toast is gone, so a later incoming state may show a new one.
        _ringing = null;
        bool ringing = _core.Call is { Phase: CallPhase.Incoming };
        // On a cold start the core may not yet report the ringing call, so answer or decline
        // waits. Warm clicks and "open" fall through.
        if (!ringing && (action == "answer" || action == "decline") && cold)
        {
            // A click at time t is honoured only by call states arriving before t + 60 seconds.
            _pending = (action, DateTime.UtcNow.AddMinutes(1));
            if (action == "answer")
                Notices.Show();
            return;
        }
        switch (action)
        {
            case "answer" when ringing:
                _core.Send(new Action.CallAnswer());
                break;
            case "decline" when ringing:
                _core.Send(new Action.CallDecline());
                break;
            // Answer or decline with nothing ringing only brings a window forward.
            default:
                if (_window is not null)
                    _window.Activate();
                else
                    _main.Activate();
                break;
        }
    }

    private (string Action, DateTime Until)? _pending;

    private void Pending(CallState call)
    {
        if (_pending is not (var action, var until))
            return;
        // An expired request is dropped whatever the phase.
        if (DateTime.UtcNow > until)
        {
            _pending = null;
            return;
        }
        // Non-incoming states leave the request waiting. Only an incoming phase consumes it.
        if (call.Phase != CallPhase.Incoming)
            return;
        _pending = null;
        _core.Send(action == "answer" ? new Action.CallAnswer() : new Action.CallDecline());
    }

    /// <summary>
    /// Tells the core capture was denied, once per call and media, and only while
    /// there is actually a call.
    /// </summary>
    private void Permissions(CallHostState host)
    {
        // An empty CallId means there is no call.
        if (host.CallId.Length == 0)
            return;
        if (host.AskMicrophone && _askedMicrophone != host.CallId)
        {
            // The call is recorded before asking, so each medium is checked once per call,
            // whatever the answer.
            _askedMicrophone = host.CallId;
            if (Denied("microphone"))
                _core.Send(new Action.CallPermissionDenied(host.CallId, false));
        }
        if (host.AskCamera && _askedCamera != host.CallId)
        {
            _askedCamera = host.CallId;
            if (Denied("webcam"))
                _core.Send(new Action.CallPermissionDenied(host.CallId, true));
        }
    }

    /// <summary>
    /// True when Windows keeps this app from the capability ("microphone", "webcam"): a packaged
    /// copy asks for its own access; any other copy reads the privacy switches for all apps and
    /// for desktop apps.
    /// </summary>
    private static bool Denied(string capability)
    {
        if (Packaged && OperatingSystem.IsWindowsVersionAtLeast(10, 0, 19041))
        {
            try
            {
                var access = Windows.Security.Authorization.AppCapabilityAccess.AppCapability.Create(capability).CheckAccess();
                return access is Windows.Security.Authorization.AppCapabilityAccess.AppCapabilityAccessStatus.DeniedByUser
                    or Windows.Security.Authorization.AppCapabilityAccess.AppCapabilityAccessStatus.DeniedBySystem;
            }
            catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException or UnauthorizedAccessException)
            {
                return false;
            }
        }
        string store = @"Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\" + capability;
        return Says(Microsoft.Win32.Registry.LocalMachine, store) || Says(Microsoft.Win32.Registry.CurrentUser, store)
            || Says(Microsoft.Win32.Registry.CurrentUser, store + @"\NonPackaged");

        static bool Says(Microsoft.Win32.RegistryKey hive, string path)
        {
            using var key = hive.OpenSubKey(path);
            return key?.GetValue("Value") is string value && value == "Deny";
        }
    }

    private static bool Packaged
    {
        get
        {
            try
            {
                return Windows.ApplicationModel.Package.Current.Id is not null;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }
    }
}

/// <summary>
/// The ringtone and the tones marking hang ups and connections.
/// </summary>
internal sealed class CallSounds
{
    private MediaPlayer? _loop;
    private MediaPlayer? _chime;
    private CallRing _ring;
    private ulong? _hangups;
    private ulong? _connects;

    /// <summary>
    /// Every observed change of the ring or of a counter sounds. A host's first state
    /// sets the baseline of the counters, so earlier hang ups and connections do not sound.
    /// </summary>
    public void Apply(CallHostState host)
    {
        // _ring starts at the enum's default, so a first state with that value plays nothing.
        if (host.Ring != _ring)
        {
            _ring = host.Ring;
            // Any change of ring stops the previous loop before the new one starts.
            Stop(ref _loop);
            _loop = host.Ring switch
            {
                CallRing.Outgoing => Play("call_calling", loop: true, MediaPlayerAudioCategory.Communications),
                CallRing.Incoming => Play("call_ring", loop: true, MediaPlayerAudioCategory.Alerts),
                _ => null,
            };
        }
        // A null baseline means this is the first state: no chime. A rise of 3 to 5 chimes once; a
        // fall only resets the baseline.
        if (_hangups is { } hanged && host.HangupSounds > hanged)
            Chime("call_hangup");
        _hangups = host.HangupSounds;
        if (_connects is { } joined && host.ConnectSounds > joined)
            Chime("call_connected");
        _connects = host.ConnectSounds;
    }

    public void StopAll()
    {
        Stop(ref _loop);
        Stop(ref _chime);
    }

    private void Chime(string name)
    {
        // A new chime cuts off the one still playing.
        Stop(ref _chime);
        _chime = Play(name, loop: false, MediaPlayerAudioCategory.SoundEffects);
    }

    private static void Stop(ref MediaPlayer? player)
    {
        player?.Pause();
        player?.Dispose();
        player = null;
    }

    private static MediaPlayer? Play(string name, bool loop, MediaPlayerAudioCategory category)
    {
        // Sounds ship beside the executable.
        string path = Path.Combine(AppContext.BaseDirectory, "Assets", "Sounds", name + ".wav");
        // A missing sound file means silence, not an error.
        if (!File.Exists(path))
            return null;
        try
        {
            MediaPlayer player = new()
            {
                AudioCategory = category,
                IsLoopingEnabled = loop,
                Source = MediaSource.CreateFromUri(new Uri(path)),
            };
            player.Play();
            return player;
        }
        catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException
            or UnauthorizedAccessException)
        {
            return null;
        }
    }
}
