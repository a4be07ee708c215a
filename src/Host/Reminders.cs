using Microsoft.Windows.AppNotifications;
using Microsoft.Windows.AppNotifications.Builder;
using FenteLix.Core;

namespace FenteLix.Host;

/// <summary>
/// The core's local reminders as notifications at their time, each id once. The app stays
/// running hidden, so one timer aimed at the next reminder does: it is aimed again at every new
/// list, and a reminder that leaves the list before its time is never raised. A click opens the
/// reminder's room through Notices.
/// </summary>
static class Reminders
{
    const string Group = "reminder";
    /// <summary>The timer looks again at least this often, so sleep or a clock change makes no reminder late by more.</summary>
    static readonly TimeSpan Longest = TimeSpan.FromMinutes(1);

    static AppCore? _core;
    static LocalReminder[] _list = [];
    static readonly HashSet<string> Raised = [];
    static DispatcherQueueTimer? _timer;

    public static void Start(AppCore core)
    {
        _core = core;
        _timer = core.Ui.CreateTimer();
        _timer.IsRepeating = false;
        _timer.Tick += (_, _) => Check();
        core.Changed += state =>
        {
            if (state is State.Shell shell)
            {
                _list = shell.V1.Reminders;
                Check();
            }
        };
    }

    static ulong NowMs => (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    static void Check()
    {
        ulong now = NowMs;
        foreach (var reminder in Due(_list, Raised, now))
        {
            Raised.Add(reminder.Id);
            Raise(reminder);
        }
        if (_timer is null)
            return;
        _timer.Stop();
        if (Next(_list, Raised) is not { } at)
            return;
        var wait = TimeSpan.FromMilliseconds(at > now ? at - now : 0);
        _timer.Interval = wait < Longest ? wait : Longest;
        _timer.Start();
    }

    /// <summary>The reminders whose time has come and that were not raised before.</summary>
    internal static LocalReminder[] Due(LocalReminder[] list, IReadOnlySet<string> raised, ulong nowMs) =>
        [.. list.Where(r => r.AtMs <= nowMs && !raised.Contains(r.Id)).DistinctBy(r => r.Id)];

    /// <summary>The time of the next reminder still to raise, or null with none left.</summary>
    internal static ulong? Next(LocalReminder[] list, IReadOnlySet<string> raised) =>
        list.Where(r => !raised.Contains(r.Id)).Select(r => (ulong?)r.AtMs).Min();

    static void Raise(LocalReminder reminder)
    {
        // The arguments are those of a notice's body, so a click opens the room.
        var builder = new AppNotificationBuilder()
            .SetTag(reminder.Id.Length > 64 ? reminder.Id[..64] : reminder.Id)
            .SetGroup(Group)
            .AddArgument("notice", "open")
            .AddArgument("room", reminder.RoomId)
            .AddText(reminder.Title)
            .AddText(reminder.Body);
        try
        {
            AppNotificationManager.Default.Show(builder.BuildNotification());
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            // Notifications are off.
        }
    }
}
