/*
 * Holds one set of display strings for the filter screens, such as the button captions, hints and
 * reorder titles, as an immutable record.
 */
namespace FenteLix.Core {


internal record FilterLabels(
    string NewFilter, 
    string EditFilter, 
    string NameHint, 
    string SearchEmoji, 
    string Chats, 
    string ChangeEmoji, 
    string Rename, 
    string EditChats, 
    string Reorder, 
    string Delete, 
    string Hide, 
    string Done, 
    string Cancel, 
    string HiddenSpaces, 
    string Show, 
    string ReorderTitle, 
    string ReorderHint, 
    string MoveUp, 
    string MoveDown) {
}
}
