using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using FenteLix.Core;
using FenteLix.Host;
using FenteLix.Kit;

namespace FenteLix.Screens;

internal sealed partial class Timeline
    // The one renderer for watch-together and stage invites: art above the kicker,
    // the title and who is on, and the pivot that opens or starts it.
    private PostLine StoryView(ChatLine line, StoryCard story, bool mine,
        bool above, bool below, bool faced, Func<StackPanel> inner) =>
        CardLine(line, mine, above, faced, inner, joinAbove =>
        {
            var watch = story.Watch;
            var duo = story.Duo;
            var stage = story.Stage;
            // The accent comes from the watch room's brand when there is one, otherwise from the
            // first badge style. Only the watch art below uses it.
            var accent = Theme.Color(
                story.Watch is { } w ? Catalog.WatchRoomSpec(w.Brand).AccentArgb : AppCatalog.BadgeStyles[0].AccentArgb);
            // Art precedence is watch, then stage, then duo, then a plain raised surface. The 136
            // height matches the art height given to CardFrame.
            var brush = watch is { } flag
                ? WatchArt.Brush(flag.Brand, accent, 420, 136)
                : stage is not null ? StageArt.Slot(stage.Accent, StageArt.Cover, 420, 136)
                : duo is not null ? StageArt.DuoSlot(duo.Game, duo.Accent, 420, 136)
                : Theme.Brush(Theme.SurfaceRaised);
            var word = CardParts.Marked(null, story.Kicker, 11.5);
            // Open is used whenever any of watch, stage or duo is present, and Start only when
            // none is.
            var open = CardParts.Marked(Pieces.Glyph(StageArt.Glyph("setup.play"), 7, Theme.Text),
                (watch is not null || stage is not null || duo is not null) ? story.Open : story.Start);
            // The first non-null On among watch, stage and duo wins. An empty string stops the
            // chain and yields no line, whereas a null falls through to the next one.
            var who = (watch?.On ?? stage?.On ?? duo?.On) is { Length: > 0 } on ? CardParts.Marked(null, on) : null;

            var meta = new StackPanel { Spacing = 3 };
            meta.Children.Add(word);
            meta.Children.Add(Pieces.Words(story.Title, 14.5, Theme.Text, 600));
            if (who is not null) meta.Children.Add(who);
            var foot = CardParts.Row(meta, new Grid(), open);
            foot.Padding = new(12, 8, 12, 8);

            return new CardFrame(CardWidth(300), mine, joinAbove, below,
                inner(), 136, brush, foot);
        }, story.Text, story.TextPlain);
}
