using System;
using System.IO;

namespace FenteLix.Core;

internal partial record Action
{
    public partial record SendFile(string RoomId, string RabbitHoleRoot, string Path, string Mime) : Action;
    public partial record SendPhotos(string RoomId, string RabbitHoleRoot,
        PickedPhoto[] Photos, string Caption) : Action;
    public partial record SendVoice(string RoomId, string RabbitHoleRoot,
        string Path, string Mime, ulong DurationMs, ushort[] Waveform) : Action;

    public partial record VotePoll(string RoomId, string RabbitHoleRoot,
        string LineId, string AnswerId) : Action;

    public partial record ReplyTo(string RoomId, string RabbitHoleRoot, string LineId) : Action;
    public partial record EditLine(string RoomId, string RabbitHoleRoot, string LineId) : Action;
    public partial record CancelComposer(string RoomId, string RabbitHoleRoot) : Action;
    public partial record ToggleReaction(string RoomId, string RabbitHoleRoot,
        string LineId, string Key) : Action;
}
