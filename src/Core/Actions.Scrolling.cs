/*
 * Declares action records nested in Action, each deriving from it, for jumping through and loading
 * a room's timeline, pinning, forwarding, polls and location sending; each carries a RoomId and
 * most also a RabbitHoleRoot.
 */
namespace FenteLix.Core {
    internal partial record Action {
        public partial record MentionQuery : Action;
        public record JumpTo(string RoomId, string RabbitHoleRoot, string EventId) : Action;
        public record JumpToLatest(string RoomId, string RabbitHoleRoot) : Action;
        public record LoadNewer(string RoomId, string RabbitHoleRoot) : Action;
        /// <summary>
        /// Scrolled reports its position as a ulong Id, not as the string event id that JumpTo
        /// carries.
        /// </summary>
        public record Scrolled(string RoomId, string RabbitHoleRoot, ulong Id) : Action;
        public record SetPinned(string RoomId, string LineId, bool Pinned) : Action;
        public record NextPin(string RoomId) : Action;
        /// <summary>
        /// A single action forwards one line to every room listed in ToRoomIds.
        /// </summary>
        public record Forward(string RoomId, string RabbitHoleRoot, string LineId, string[] ToRoomIds) : Action;
        public record CreatePoll(string RoomId, string RabbitHoleRoot, string Question, string[] Answers, bool Multiple) : Action;
        public partial record SendLocation(string RoomId, string RabbitHoleRoot, SendPlace Place) : Action;
    }
}
