/*
 * Builds the photo and name UI for chats: a tappable avatar with a camera badge, and dialogs for
 * choosing a chat's picture, renaming a chat and setting the user's own photo. The dialogs never
 * change state themselves; each choice is sent to the core as an action. OpenFace and OpenMine
 * subscribe to core.Changed only while their dialog is shown, and a local Redraw rebuilds the
 * whole dialog body from each matching state. Upload rows hide the dialog before calling
 * PickPicture, and nothing is sent if no file is picked.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using FenteLix.Host;
using FenteLix.Core;
using FenteLix.Kit;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.Storage.Pickers;
using Action = FenteLix.Core.Action;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;

namespace FenteLix.Screens
{
    internal static class ChatPhoto
    {
        /// <summary>
        /// OptionFace is the diameter of each option avatar; Ring and RingGap widen its grid on
        /// both sides, so a selected option's ring spans 84 + (2.5 + 3) * 2 = 95.
        /// </summary>
        private const double OptionFace = 84;
        private const double OptionBadge = 26;
        private const double Ring = 2.5;
        private const double RingGap = 3;
        private const double CameraBadge = 30;

        // MARK: - The tappable face

        public static FrameworkElement CameraFace(Avatar avatar, double size, FaceSetting face, System.Action onClick)
        {
            // A transparent brush, unlike no background, makes the whole square hit-testable, so
            // taps and hover on the corners still count.
            var box = new Grid { Width = size, Height = size, Background = Theme.Brush(Colors.Transparent) };
            double half = size / 2;
            // half * 0.7071 is the offset of the rim's 45-degree point; for size 120, inset = 60 +
            // 42.43 - 15 = 87.43 and visible = 85.43, which puts the badge centre at 100.43, two
            // units inside the rim.
            double inset = half + half * 0.7071 - 15;
            double visible = inset - 2;

            // While busy the face is dimmed by a translucent black disc with a spinner, and it
            // returns before any tooltip or tap handler is attached, so it cannot be tapped.
            if (face.Busy)
            {
                box.Children.Add(Pieces.Face(avatar, size, false));
                box.Children.Add(new Microsoft.UI.Xaml.Shapes.Ellipse
                {
                    Width = size, Height = size, Fill = Theme.Brush(Theme.C(0x99000000))
                });
                box.Children.Add(new ProgressRing
                {
                    Width = 32, Height = 32, IsActive = true, Foreground = Theme.Brush(Theme.Text),
                    HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center
                });
                return box;
            }

            // The cutout is centred on the badge centre (visible + 15) with radius 17, two more
            // than the badge's 15, leaving a clear ring around the badge.
            var picture = Pieces.Face(avatar, size, false, [Cutout.Circle(visible + 15, visible + 15, 17)]);
            box.Children.Add(picture);
            // The left and top margins place the badge's corner at (visible, visible); the
            // negative right and bottom margins cancel its own size, so it can stick past the box
            // edge without being squeezed.
            Border badge = new Border
            {
                Width = CameraBadge,
                Height = CameraBadge,
                CornerRadius = new CornerRadius(15),
                Background = Theme.PlasticDark(),
                BorderBrush = Theme.Brush(Theme.Ink6),
                BorderThickness = new Thickness(1),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(visible, visible, -CameraBadge, -CameraBadge),
                Child = new FontIcon
                {
                    Glyph = "\uE722",
                    FontFamily = Theme.Icons,
                    FontSize = 14,
                    Foreground = Theme.Brush(Theme.Text)
                }
            };
            box.Children.Add(badge);

            ToolTipService.SetToolTip(box, face.ChangeLabel);
            AutomationProperties.SetName(box, face.ChangeLabel);
            // Only the picture fades on hover; the badge keeps full opacity.
            box.PointerEntered += (_, _) => picture.Opacity = 0.9;
            box.PointerExited += (_, _) => picture.Opacity = 1;
            // Marking the tap handled keeps it from also reaching handlers on ancestor elements.
            box.Tapped += (_, e) => { e.Handled = true; Sounds.Tap(); onClick(); };
            return box;
        }

        // MARK: - Dialogs

        public static async void OpenFace(AppCore core, Window window, XamlRoot root, string roomId)
        {
            // Returns silently when there is no root, the room is unknown or the room has no face
            // setting.
            if (root == null
                || !core.RoomInfos.TryGetValue(roomId, out RoomInfoState? info)
                || info.Face is not { } face)
            {
                return;
            }
            var stack = new StackPanel { Spacing = 14, MinWidth = 360 };
            // Declared before Redraw and the row handlers so their closures can reach the dialog
            // once it is assigned.
            ContentDialog? dialog = null;
            // Clears and rebuilds the whole body, so calling it again with a newer setting
            // replaces every option and row.
            void Redraw(FaceSetting setting)
            {
                if (dialog != null) dialog.Title = setting.Title;
                stack.Children.Clear();
                if (setting.Options.Length > 0)
                {
                    // Picking an option keeps the dialog open; the selection ring moves only when
                    // the core reports the new RoomInfo.
                    stack.Children.Add(Options(setting.Options, option =>
                        core.Send(new Action.SetChatFace(roomId, option.RoomId))));
                }
                var rows = new StackPanel();
                // The tick follows setting.Automatic, and a null room id asks the core for the
                // automatic face.
                rows.Children.Add(CheckRow(setting.AutomaticLabel, Glyphs.Refresh, Theme.Text,
                    setting.Automatic, () =>
                    core.Send(new Action.SetChatFace(roomId, null))));
                rows.Children.Add(Pieces.Hairline());
                // This row is never ticked. The dialog is hidden before the picker opens, and
                // cancelling the picker sends nothing.
                rows.Children.Add(CheckRow(setting.UploadLabel, Glyphs.Gallery, Theme.Text, false, async () =>
                {
                    dialog?.Hide();
                    if (await PickPicture(window) is { } picked)
                    {
                        core.Send(new Action.UploadChatFace(roomId, picked.Path, picked.Mime));
                    }
                }));
                stack.Children.Add(Pieces.Section(rows));
                stack.Children.Add(Note(setting.Note));
            }
            // There is no primary button, only Close, because every choice is sent the moment it
            // is tapped.
            dialog = Pieces.Dialog(root, face.Title, stack, null, core.Word(l => l.Close));
            Redraw(face);
            // Only RoomInfo states for this room that still carry a face trigger a redraw; if the
            // face turns null, the dialog keeps its last content.
            void OnChange(State state)
            {
                if (state is State.RoomInfo info
                    && info.V1.RoomId == roomId
                    && info.V1.Face is { } face)
                {
                    Redraw(face);
                }
            }
            core.Changed += OnChange;
            // The finally block unsubscribes even if showing the dialog throws, so the handler
            // never outlives the dialog.
            try { await Pieces.Show(dialog); }
            finally { core.Changed -= OnChange; }
        }

        public static async void OpenName(
            AppCore core, XamlRoot? root, string roomId, NameSetting name)
        {
            if (root == null) return;
            var stack = new StackPanel { Spacing = 12, MinWidth = 360 };
            stack.Children.Add(Pieces.Words(name.Label, 14, Theme.Text, 400, null, true));
            var box = Pieces.Field(name.Placeholder, name.Value ?? "");
            // The field's length limit comes from the setting's MaxLen, cast to int.
            box.MaxLength = (int)name.MaxLen;
            AutomationProperties.SetName(box, name.Label);
            stack.Children.Add(box);
            ContentDialog? dialog = null;
            // The tick shows name.OwnName. Tapping hides the dialog and sends a null name at once,
            // without waiting for Save.
            var row = CheckRow(name.ResetLabel, Glyphs.Refresh, Theme.Text, name.OwnName, () =>
            {
                dialog?.Hide();
                core.Send(new Action.SetChatName(roomId, null));
            });
            stack.Children.Add(Pieces.Section(row));
            stack.Children.Add(Note(name.Note));
            dialog = Pieces.Dialog(
                root,
                name.Title,
                stack,
                name.SaveLabel,
                core.Word(l => l.Cancel));
            // Anything but the primary (save) button leaves the name unchanged.
            if (await Pieces.Show(dialog) != ContentDialogResult.Primary) return;
            string trimmed = box.Text.Trim();
            // The trimmed text is compared with the current value: if the value is "Team" and the
            // user types "  Team ", nothing is sent.
            if (trimmed == (name.Value ?? "")) return;
            // An entry that trims to empty sends null, unless the current value was already null
            // or empty, in which case the check above has already returned.
            core.Send(new Action.SetChatName(roomId, trimmed.Length > 0 ? trimmed : null));
        }

        public static async void OpenMine(AppCore core, Window window, XamlRoot? root)
        {
            // Returns when there is no root or the settings have no photo setting.
            if (root == null || core.Settings?.Photo is not PhotoSetting photo) return;
            var stack = new StackPanel { Spacing = 14, MinWidth = 360 };
            ContentDialog? dialog = null;
            void Redraw(PhotoSetting setting)
            {
                if (dialog != null) dialog.Title = setting.Title;
                stack.Children.Clear();
                if (setting.Options.Length > 0)
                {
                    stack.Children.Add(Options(setting.Options, option =>
                    {
                        // Options without a Network value do nothing when picked.
                        if (option.Network is { } network)
                        {
                            core.Send(new Action.SetPhotoFrom(network));
                        }
                    }));
                }
                var rows = new StackPanel();
                rows.Children.Add(CheckRow(setting.UploadLabel, Glyphs.Gallery, Theme.Text, false, async () =>
                {
                    dialog?.Hide();
                    if (await PickPicture(window) is { } picked)
                    {
                        core.Send(new Action.SetPhoto(picked.Path, picked.Mime));
                    }
                }));
                // The remove row, drawn in the destructive colour, appears only when the setting
                // provides a RemoveLabel.
                if (setting.RemoveLabel is { } removeLabel)
                {
                    rows.Children.Add(Pieces.Hairline());
                    rows.Children.Add(CheckRow(
                        removeLabel,
                        Glyphs.Delete,
                        Theme.Destructive,
                        false,
                        () =>
                        {
                            dialog?.Hide();
                            core.Send(new Action.RemovePhoto());
                        }));
                }
                stack.Children.Add(Pieces.Section(rows));
                stack.Children.Add(Note(setting.Note));
            }
            dialog = Pieces.Dialog(root, photo.Title, stack, null, core.Word(l => l.Close));
            Redraw(photo);
            void OnChange(State state)
            {
                // Any Settings state triggers a redraw, which rereads core.Settings instead of
                // taking the setting from the state itself.
                if (state is State.Settings
                    && core.Settings?.Photo is PhotoSetting photo)
                {
                    Redraw(photo);
                }
            }
            core.Changed += OnChange;
            try { await Pieces.Show(dialog); }
            finally { core.Changed -= OnChange; }
        }

        // MARK: - Parts

        private static ScrollViewer Options(FaceOption[] options, Action<FaceOption> picked)
        {
            // The options sit in a centred horizontal row inside a scroller that scrolls only
            // sideways, so a long list does not widen the dialog.
            var row = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 8,
                HorizontalAlignment = HorizontalAlignment.Center,
            };
            // Each callback captures its own option, because foreach gives every pass a fresh
            // variable.
            foreach (var option in options) row.Children.Add(Option(option, () => picked(option)));
            return new ScrollViewer
            {
                Content = row,
                HorizontalScrollMode = ScrollMode.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                VerticalScrollMode = ScrollMode.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Disabled
            };
        }

        private static Button Option(FaceOption option, System.Action onPick)
        {
            double ring = OptionFace + (Ring + RingGap) * 2;
            var stack = new Grid
            {
                Width = ring,
                Height = ring,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            // The selection ring fills the whole 95-unit grid; the 84-unit face is centred inside
            // it, leaving a 3-unit gap.
            if (option.Selected)
            {
                stack.Children.Add(new Microsoft.UI.Xaml.Shapes.Ellipse
                {
                    Width = ring, Height = ring, Stroke = Theme.Brush(Theme.Text), StrokeThickness = Ring
                });
            }
            double half = OptionFace / 2;
            // For 84: 42 + 29.70 - 13 = 58.70. The cutout centre at 71.70 with radius 15 leaves a
            // two-unit gap around the 26-unit badge.
            double inset = half + half * 0.7071 - 13;
            var face = new Grid
            {
                Width = OptionFace,
                Height = OptionFace,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            face.Children.Add(Pieces.Face(
                option.Avatar,
                OptionFace,
                false,
                [Cutout.Circle(inset + 13, inset + 13, 15)]));
            // Options with a bridge show that bridge's badge; the others show the rabbit plate.
            FrameworkElement badge = option.Bridge is { } bridge
                ? ChatListPane.BridgeBadge(bridge, OptionBadge, true)
                : Pieces.RabbitPlate(OptionBadge);
            badge.HorizontalAlignment = HorizontalAlignment.Left;
            badge.VerticalAlignment = VerticalAlignment.Top;
            badge.Margin = new Thickness(inset, inset, -OptionBadge, -OptionBadge);
            face.Children.Add(badge);
            stack.Children.Add(face);

            var body = new StackPanel { Spacing = 2, Width = 112 };
            body.Children.Add(stack);
            // The selected option's title is drawn at weight 600, the others at 400.
            var title = Pieces.Words(option.Title, 15, Theme.Text, option.Selected ? 600 : 400, null, false);
            title.HorizontalAlignment = HorizontalAlignment.Center;
            title.TextTrimming = TextTrimming.CharacterEllipsis;
            title.Margin = new Thickness(0, 4, 0, 0);
            body.Children.Add(title);
            // The subtitle line is added only when the subtitle is non-empty.
            if (option.Subtitle.Length > 0)
            {
                var sub = Pieces.Words(option.Subtitle, 12, Theme.TextSecondary, 400, null, false);
                sub.HorizontalAlignment = HorizontalAlignment.Center;
                sub.TextTrimming = TextTrimming.CharacterEllipsis;
                body.Children.Add(sub);
            }
            var button = new Button
            {
                Padding = new Thickness(0, 4, 0, 4),
                Background = Theme.Brush(Colors.Transparent),
                BorderThickness = new Thickness(0),
                CornerRadius = new CornerRadius(12),
                Content = body
            };
            Pieces.GlassStates(button);
            // This resource override keeps the button's resting background transparent after
            // GlassStates.
            button.Resources["ButtonBackground"] = Theme.Brush(Colors.Transparent);
            AutomationProperties.SetName(button, option.Spoken);
            AutomationProperties.SetItemStatus(button, option.SpokenState);
            AutomationProperties.SetHelpText(button, option.Subtitle);
            // Tapping the selected option plays the sound but sends nothing again.
            button.Click += (_, _) =>
            {
                Sounds.Tap();
                if (!option.Selected) onPick();
            };
            return button;
        }

        /// A plain row with a trailing tick when on.
        private static Grid CheckRow(string text, string glyph, Windows.UI.Color ink, bool on, System.Action onTap)
        {
            var row = Pieces.TapRow(text, glyph, ink, onTap);
            if (on)
            {
                var tick = new FontIcon
                {
                    Glyph = Glyphs.Check,
                    FontFamily = Theme.Icons,
                    FontSize = 14,
                    Foreground = Theme.Brush(Theme.Text),
                    VerticalAlignment = VerticalAlignment.Center
                };
                // The tick goes into column 2 of the grid that TapRow returns.
                Grid.SetColumn(tick, 2);
                row.Children.Add(tick);
            }
            AutomationProperties.SetName(row, text);
            return row;
        }

        private static TextBlock Note(string text)
        {
            var note = Pieces.Words(text, 13, Theme.TextSecondary, 400, null, true);
            note.TextAlignment = TextAlignment.Center;
            note.HorizontalAlignment = HorizontalAlignment.Center;
            return note;
        }

        /// The picked picture's path and MIME type, or null when nothing was picked.
        public static async Task<(string Path, string Mime)?> PickPicture(Window window)
        {
            var picker = new FileOpenPicker
            {
                ViewMode = PickerViewMode.Thumbnail,
                SuggestedStartLocation = PickerLocationId.PicturesLibrary
            };
            // The picker accepts only JPEG, PNG, GIF and WebP extensions.
            foreach (string filter in new[] { ".jpg", ".jpeg", ".png", ".gif", ".webp" })
            {
                picker.FileTypeFilter.Add(filter);
            }
            // A desktop WinUI picker has to be tied to the owning window's handle before it is
            // shown.
            WinRT.Interop.InitializeWithWindow.Initialize(picker, WinRT.Interop.WindowNative.GetWindowHandle(window));
            var file = await picker.PickSingleFileAsync();
            // Cancelling returns null. An empty content type falls back to "image/jpeg", so the
            // MIME string sent on is never empty.
            return file == null
                ? (ValueTuple<string, string>?)null
                : (file.Path, string.IsNullOrEmpty(file.ContentType) ? "image/jpeg" : file.ContentType);
        }
    }
}
