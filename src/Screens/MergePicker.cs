/*
 * Shows a modal dialog for choosing a chat to merge into the room with the given id. The dialog's
 * rows are rebuilt from whatever merge-picker state the core publishes for that room. Typing in
 * the search field sends a query to the core instead of filtering locally. Choosing a row sends a
 * merge request for that single chat and closes the dialog. The topic is held and the change
 * handler attached only while the dialog is open.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using FenteLix.Core;
using static FenteLix.Core.Action;
using static FenteLix.Core.Topic;
using FenteLix.Host;
using FenteLix.Kit;

namespace FenteLix.Screens;

/// The room-side merge search: a dialog listing the chats that can be merged
/// into one room, on its own topic so the room list's own search stays
/// untouched. Filtering is the core's; a row is merged by choosing it.
internal static class MergePicker
{
    public static async void Open(AppCore core, XamlRoot? root, string roomId)
    {
        // Without a XamlRoot there is nowhere to host the dialog, so it returns before anything is
        // held or sent.
        if (root is null)
            return;
        var topic = new FenteLix.Core.Topic.MergePicker(roomId);
        var search = Pieces.Field("", "");
        var rows = new StackPanel();
        var empty = Pieces.Words("", 15, Theme.TextSecondary, align: true);
        empty.HorizontalAlignment = HorizontalAlignment.Center;
        empty.Margin = new(0, 24, 0, 0);
        empty.Visibility = Visibility.Collapsed;
        ContentDialog? dialog = null;
        MergePickerState? shown = null;

        void Show(MergePickerState state)
        {
            shown = state;
            search.PlaceholderText = state.Placeholder;
            if (dialog is not null)
                dialog.Title = state.Title;
            rows.Children.Clear();
            foreach (var row in state.Rows) {
                var id = row.RoomId;
                rows.Children.Add(Pieces.PersonRow(
                    row.Avatar, row.Name, row.Preview,
                    () => {
                        // Merges just the one chosen room into the state's room, then hides the
                        // dialog, which lets the awaited show return and run the cleanup.
                        core.Send(new MergeChats(state.RoomId, new[] { id }));
                        dialog?.Hide();
                    },
                    trailing: null,
                    group: !row.IsDm,
                    bridge: row.Bridge,
                    bridges: row.Bridges));
            }
            empty.Text = state.Empty;
            // The rows and the empty message share one grid cell, so the message appears only when
            // the state has zero rows.
            empty.Visibility = state.Rows.Length == 0
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        void OnChanged(State state)
        {
            // Picker states for other rooms are ignored.
            if (state is State.MergePicker { V1: var s } && s.RoomId == roomId)
                Show(s);
        }

        search.TextChanged += (_, _) => {
            // No query is sent when the text already matches the query of the state on screen.
            if (shown?.Query == search.Text)
                return;
            core.Send(new MergePickerQuery(roomId, search.Text));
        };

        var content = new StackPanel { Spacing = 10, MinWidth = 360 };
        content.Children.Add(search);
        var list = new Grid();
        list.Children.Add(rows);
        list.Children.Add(empty);
        content.Children.Add(new ScrollViewer {
            Content = list,
            Height = 360,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        });
        dialog = Pieces.Dialog(
            root,
            core.Word(l => l.MergeWith),
            content,
            primary: null, close: core.Word(l => l.Cancel));

        core.Changed += OnChanged;
        core.Hold(topic);
        // The finally block detaches the handler and releases the topic however the dialog ends.
        try {
            await Pieces.Show(dialog);
        } finally {
            core.Changed -= OnChanged;
            core.Release(topic);
        }
    }
}
