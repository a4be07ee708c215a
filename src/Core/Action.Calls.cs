/*
 * Declares nested Action records for device locking, notification handling, sending a room message
 * and call control, each holding only the values its case needs.
 */
using System;

namespace FenteLix.Core;

internal partial record Action
{
    public partial record WatchLinkSent : Action;

    public record DeviceLock(bool Secure) : Action;
    public record NotificationReply(string RoomId, string EventId, string ThreadRoot, string Body) : Action;
    public record NotificationCarrot(string RoomId, string EventId) : Action;
    public record NotificationMarkRead(string RoomId, string EventId) : Action;

    public record CarSend(string RoomId, string Body) : Action;

    public record CallStart(string RoomId, bool Video) : Action;
    public record CallAnswer : Action;
    public record CallDecline : Action;
    public record CallHangUp : Action;
    /// <summary>
    /// Microphone, camera and speaker carry an explicit on or off value rather than acting as
    /// toggles.
    /// </summary>
    public record CallMicrophone(bool On) : Action;
    public record CallCamera(bool On) : Action;
    public record CallFlipCamera : Action;
    public record CallSpeaker(bool On) : Action;

}
