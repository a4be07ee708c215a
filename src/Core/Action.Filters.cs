namespace FenteLix.Core;

internal abstract partial record Action {

	public partial record NewFilter() : Action;

	public partial record EditFilter(string Id, FilterFocus? Focus) : Action;

	public partial record FilterEmoji(string Emoji) : Action;

	public partial record FilterName(string Name) : Action;

	public partial record FilterToggleChat(string RoomId) : Action;

	public partial record SaveFilter() : Action;

	public partial record CancelFilter() : Action;

	public partial record DeleteFilter(string Id) : Action;

	public partial record ShowFilter(string Id) : Action;

	public partial record ReorderStart() : Action;

	public partial record MoveFilter(string Id, uint ToIndex) : Action;

	public partial record ReorderDone() : Action;

	public partial record PinChat(string RoomId) : Action;

	public partial record UnpinChat(string RoomId) : Action;

	public partial record MovePin(string RoomId, uint ToIndex) : Action;
}
