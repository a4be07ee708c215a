using System;

using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

using Windows.UI;
using Windows.Foundation;

namespace FenteLix.Kit;

#pragma warning disable CA1861, CA2014

/// <summary>The shape and colour of the one design, as a code face of DESIGN.md.</summary>
internal static class Theme
{
    /// <summary>The bubble's outer corner, physical to Messages.</summary>
    public const double BubbleRadius = 19;

    /// <summary>The four inner corners of a bubble in a run of four or more (documented gap 4).</summary>
    public const double BubbleRadiusJoined = 6;

    /// <summary>Inset around the bubble's text.</summary>
    public const double BubblePadH = 13,
        BubblePadV = 8;

    /// <summary>A reply quote's corner and its inset into the bubble's corner.</summary>
    public const double QuoteRadius = 11,
        QuoteOutset = 5;

    /// <summary>The 17 pt message body and the 22 pt line it occupies.</summary>
    public const double BubbleText = 17,
        BubbleLine = 22;

    /// <summary>A bubble stops well before the measure's edge.</summary>
    public const double BubbleMaxWidthFraction = 0.74;

    /// <summary>The scale imprint at a bubble's foot; zero when the thread's tails are off.</summary>
    public const double BubbleTail = 7,
        BubbleGapInRun = 2;

    /// <summary>Breathing room between runs.</summary>
    public const double RunGap = 12;

    /// <summary>Side inset of the message measure; clears the dock's glass shadow.</summary>
    public const double EdgeInset = 12;

    /// <summary>Faint times above a run's leading edge, and its seen label below.</summary>
    public const double TimeText = 11,
        SeenText = 11;

    /// <summary>The seen avatar (stack overlap only) and the sender face and name's (tails and names only).</summary>
    public const double SeenFace = 14,
        SenderFace = 34;

    /// <summary>The message measure's ceiling on a wide canvas; 17 pt forty to forty-five characters a line.</summary>
    public const double PageMaxWidth = 560;

    /// <summary>FaceGap is face to run, FaceTailGap armored, both on a sender's newest bubble's foot (design.md).</summary>
    public const double FaceGap = 8.5,
        FaceTailGap = 9.5;

    /// <summary>The name above a run's faces, a hairline above its breathing room.</summary>
    public const double SenderName = 12,
        DividerText = 12;

    /// <summary>Above the time a divider stands alone on; below it, above the day it leads.</summary>
    public const double DividerTop = 18,
        DividerBottom = 8;

    /// <summary>A filled tapback at rest; its emoji, its count, its ring in a stack, its rising dot and the smaller further ones, and the tapped one's.</summary>
    public const double Tapback = 30,
        TapbackEmoji = 16,
        TapbackCount = 12,
        TapbackRing = 2,
        TapbackDot = 7,
        TapbackDotSmall = 4,
        TapbackDotGap = 3,
        TapbackRise = 7;

    /// <summary>A tapback's nudge inward along each carried edge (DESIGN.md's slotOffset).</summary>
    public const double TapbackInset = 8;

    /// <summary>Each fanned tapback's rotation from its neighbour, in degrees: a column leaning to one side, never a row.</summary>
    public const double TapbackFan = 18;
    /// <summary>
    /// A count, kept as int, unlike the point sizes around it.
    /// </summary>
    public const int TapbackMax = 3;
    public const double TapbackMore = 22,
        TapbackRoom = 20;

    /// <summary>A message that is only emoji: the line it occupies, not its size; COPY gives no point.</summary>
    public const double EmojiOnly = 44;

    /// <summary>The composer's pill height and the side inset that keeps its edge from the thread's right (design.md).</summary>
    public const double ComposerHeight = 38,
        ComposerSide = 10;

    /// <summary>DockBottom is the composer's inset from the canvas foot (design.md).</summary>
    public const double DockBottom = 12;

    /// <summary>The composer's field text and its send button.</summary>
    public const double ComposerText = 17,
        SendSize = 32;

    /// <summary>The composer pill's corner, radius 19 (CornerRadius.Medium).</summary>
    public const double ComposerRadius = 19,
        AttachSize = 32;

    /// <summary>The typing indicator's dot; the thread list's unread dot.</summary>
    public const double TypingDot = 7,
        UnreadDot = 10;

    /// <summary>DESIGN.md "What comes with the bar": the thread header's name.</summary>
    public const double HeaderName = 12;

    /// <summary>The mask's height over the canvas's top edge (DESIGN.md "The Search Button").</summary>
    public const double EdgeFadeHeight = 56;

    /// <summary>The sidebar list's rows (DESIGN.md thread list).</summary>
    public const double RowAvatar = 54,
        RowName = 17,
        RowPreview = 15,
        RowPadV = 10,
        RowGap = 12;

    /// <summary>The thread header's face; a group face's squircle (DESIGN.md thread header).</summary>
    public const double HeaderAvatar = 40,
        GroupAvatarRadius = 0.3;

    /// <summary>The photo widget's width and height cap (shape 18).</summary>
    public const double PhotoWidth = 240,
        PhotoMaxHeight = 320,
        PhotoRadius = 18;

    /// <summary>The dialog actions' height (radius 14); DESIGN.md's row lines (sidebar.png's margin rows and destructive action).</summary>
    public const double ButtonHeight = 50,
        ButtonRadius = 14;
    public const int RowPreviewLines = 2;
    public const double GroupedCardRadius = 20,
        GroupedRow = 56,
        GroupedRowIcon = 22;

    /// <summary>A selected row's white veil (shape16 STONE #401).</summary>
    public const double SelectedRowTint = 0.10;

    /// <summary>A filter pill's height and inset (DESIGN.md's numbers).</summary>
    public const double FilterPillHeight = 32,
        FilterPillPadH = 12,
        FilterPillBadge = 18,
        FilterPillPadBadge = 7,
        FilterPillEmoji = 15,
        FilterPillLabel = 14,
        FilterPillWrapGap = 6,
        FilterRowTop = 10,
        FilterRowBottom = 8;

    /// <summary>The New Thread button, same size as a pill so the wrap breaks evenly.</summary>
    public const double FilterPlus = 32;

    /// <summary>Sidebar's pinned-row sort grip (DESIGN.md).</summary>
    public const double ReorderGrip = 14,
        PinGlyph = 14,
        PinGlyphAngle = 45,
        PinGlyphGap = 4,
        PinGripRoom = 20;

    /// <summary>The sidebar's button stripe: the same 50 pt height the dialog's actions took, a 16 pt gap (DESIGN.md "The sidebar list's three conditions", Assets/design/shape16.svg).</summary>
    public const double UpdateButtonHeight = 50,
        UpdateButtonBottom = 16;

    /// <summary>DESIGN.md's shade gradient: the list's and the stripe's bottom fade, through 217 at its middle stop to nothing.</summary>
    public const double BottomFadeOverhang = 0,
        BottomFadeMidOffset = 0.6;
    /// <summary>
    /// A byte so it goes straight into an alpha channel. 0xD9 is 217 of 255, about 85% opacity,
    /// held at the 0.6 stop.
    /// </summary>
    public const byte BottomFadeMidAlpha = 0xD9;

    /// <summary>The home screen's mark; the rail's smallest collapsed chip and a collapsed thread's transport icon (SKIN.md's home constants).</summary>
    public const double RabbitHomeMark = 120,
        RabbitTopMark = 64,
        RabbitTypingMark = 36;

    /// <summary>The slim top strip's inset from the composer pill's top (DESIGN.md).</summary>
    public const double RabbitTopInset = 18;

    /// <summary>DESIGN.md's tail below the home mark: prose down to the composer's top, then it governs its own space down to the dock gap.</summary>
    public const double RabbitGreeting = 26,
        RabbitGreetingGap = 18,
        RabbitDockGap = 28;

    /// <summary>The chip row's surviving shoulder: a wide canvas's many chips never span it edge to edge (DESIGN.md's composer shoulder, DESIGN.md).</summary>
    public const double RabbitDockMaxWidth = 640;

    /// <summary>The chip row at rest; the gap falls from 16 to 8 with the mark's collapse (SKIN.md).</summary>
    public const double RabbitChipGap = 8,
        RabbitChipsGap = 16;

    /// <summary>The status phrase above the transport, while a transaction declares one; the gap reuses RabbitChipsGap.</summary>
    public const double RabbitStatus = 13;

    /// <summary>The top corners: the inset from the dock's left edge, the glass button's diameter (DESIGN.md's corner controls).</summary>
    public const double RabbitCornerInset = 26,
        RabbitCornerButton = 40;

    /// <summary>The rail's menu: its width and the title row's height the chips' inset is measured from (DESIGN.md's rail menu).</summary>
    public const double RabbitMenuWidth = 320,
        RabbitMenuTitle = 28;

    /// <summary>A thread's usable band's ceiling on a wide window (SKIN.md §11's numbers).</summary>
    public const double RabbitThreadMaxWidth = 760;

    /// <summary>The thread mode's move: one in/out ease (SKIN.md's thread motions).</summary>
    public const double RabbitMoveMs = 350,
        RabbitMenuMs = 250;

    /// <summary>The assistant transaction's form: face circle, alien UFO and both wordmarks in heavy; labels in the sent-bubble label weight (DESIGN.md's transaction cards).</summary>
    public const double RabbitCardMinWidth = 270,
        RabbitCardFace = 18,
        RabbitCardLogo = 12,
        RabbitCardLabel = 12,
        RabbitChoiceFace = 32;

    /// <summary>The cards settled into its choice column as 32 pt face circles (SKIN.md's DESIGN.md's chauffeur choice).</summary>
    public const double RabbitCardButton = 32;

    /// <summary>A pending transaction's opacity factor, and the card's dim while a call's motion holds events off the run (SKIN.md's DESIGN.md's transaction fall).</summary>
    public const double RabbitCardDimmed = 0.45;

    /// <summary>
    /// A bubble's foot reads as the imprint of a chain link's cross-section: the foot joins
    /// a link buried two pixels below it, neither around to its face. Faces and links never
    /// overlap, so no gap can fall below one.
    /// </summary>
    public const double Cutout = 2;

    /// <summary>Every paper shape carved out of a fill turns corners down to this fixed half-pixel (Compose ai.c).</summary>
    public const double CutoutSmall = 1.5;

    /// <summary>The speaker's injected-ink ring: a little freer to read as part of the shape (Compose ai.j).</summary>
    public const double CutoutCall = 3;

    /// <summary>The centre drawn slashes (mute) keep from the shape's stroke, a layout constant.</summary>
    public const double SlashGap = 1.2;

    /// <summary>The most photos one message carries, and each thumbnail's pitch in the tray (DESIGN.md "The photo tray").</summary>
    public const int PhotoMax = 9;
    /// <summary>
    /// The pitch is thumb plus gap, 56 + 8 = 64. A single row of PhotoMax's nine thumbs runs 9 × 56
    /// + 8 × 8 = 568.
    /// </summary>
    public const double TrayThumb = 56,
        TrayGap = 8,
        TrayRadius = 10;

    /// <summary>Photo messages: a side's stack frame, the spread's inset from its lower corner and the grid's gap (design.md's rows).</summary>
    public const double PhotoStack = 220,
        PhotoStackFan = 4,
        PhotoStackOffset = 6,
        PhotoGridGap = 4;

    /// <summary>A post message and its forms' constants: the resting surface's width (tracked), and the two media heights (DESIGN.md).</summary>
    public const double PostCardWidth = 260,
        PostMediaHeight = 220,
        PostVideoHeight = 340;

    /// <summary>A post message's inset: the resting surface's own padding, and a caption's (DESIGN.md's hidden card).</summary>
    public const double PostPadH = 16,
        PostPadTop = 12,
        PostPadBottom = 14;

    /// <summary>The hidden card's rows from one another, and the Instagram mark's edge (DESIGN.md's hidden card).</summary>
    public const double PostGap = 8,
        PostMark = 20;

    /// <summary>The kind label and the caption's size (UI.kt's LINK_PREVIEW_TITLE, BODY_TEXT: each 15).</summary>
    public const double PostLabel = 15,
        PostCaption = 15;

    /// <summary>A caption's inset from the media's edges, and its line height (DESIGN.md's hidden card).</summary>
    public const double PostOverlayInset = 10;
    /// <summary>
    /// At 20 per line, a caption is 60 tall at PostCaptionLines' three lines and 120 at
    /// PostCaptionLinesAlone's six.
    /// </summary>
    public const double PostCaptionLine = 20;

    /// <summary>DESIGN.md's caption rule: three lines inside the postcard, six when the post stands alone—the design's own 660 measure reads about six at 16.8 pt (capviewer.png), and UI.kt's 420 measure read ten.</summary>
    public const int PostCaptionLines = 3,
        PostCaptionLinesAlone = 6;

    /// <summary>The open-pill's text and its height (design.md: A11 PILL_H, .aicx / .smc).</summary>
    public const double PostOpenText = 13,
        PostOpenHeight = 26;

    /// <summary>The chip's mark size (DESIGN.md's hidden card).</summary>
    public const double PostChipText = 12;

    /// <summary>The carousel's side turns: an outside corner's inset touches both edges, and its diameter stands clear of the postcard's corner curve so the button never reads part of the card.</summary>
    public const double PostArrow = 32;

    /// <summary>The viewer's page dots: inactive and active discs, WhatsApp's metrics (DESIGN.md's media viewer).</summary>
    public const double PostDot = 6;

    /// <summary>A call message's card width (UI.kt's 240dp); placed like a bubble, capped to the run's 74% measure.</summary>
    public const double CallCardWidth = 240;

    /// <summary>A story message's card width: half UI.kt's 400dp stage, so a card on this thread reads as a post card's size.</summary>
    public const double StoryCardWidth = 200;

    /// <summary>Music message, UI.kt's fixed 300dp card.</summary>
    public const double MusicCardWidth = 300;

    /// <summary>A card's padding in every form's own coordinate space (UI.kt's 16/14dp; story 12dp).</summary>
    public const double CardPadH = 16,
        CardPadV = 14,
        CardPadStory = 12;

    /// <summary>A call card's round graphic, and a music card's face circle (40 and 44 pt, UI.kt).</summary>
    public const double CardDisc = 40,
        CardFace = 44;

    /// <summary>Title sizes (16 pt in all three forms); Small is the wordmark's 12 pt.</summary>
    public const double CardTitle = 16,
        CardDetail = 13,
        CardSmall = 12;

    /// <summary>The call hero's 14 pt mark before the network, and a music card's small play icon (UI.kt's 14dp).</summary>
    public const double CardMark = 14;

    /// <summary>The card's one action: 34 pt tall, a CarouselArrow-style capsule rim at 16 (weblink.png's open pill).</summary>
    public const double CardButtonHeight = 34,
        CardButtonRadius = 16,
        CardButtonText = 14;

    /// <summary>WhatsApp's 16:9 image well; a no-image post collapses to its content (UI.kt's weblink mainframe).</summary>
    public const double LinkImageHeight = 136;

    /// <summary>The inline-square thumb and the music card's cover (UI.kt's 64dp).</summary>
    public const double LinkThumb = 64,
        MusicCover = 64;

    /// <summary>A story's picture card proportion 110:196 (UI.kt's 1080x1951 frame, rounded).</summary>
    public const double StoryPictureWidth = 110,
        StoryPictureHeight = 196;

    /// <summary>An expired story keeps its card as the block's arm, a quarter again the thumb's square.</summary>
    public const double StoryExpiredHeight = 64;

    /// <summary>UI.kt's LOCATION_MESSAGE map height; the pin mark's edge and the venue forms' figures.</summary>
    public const double MapHeight = 130;

    /// <summary>A map's pin: a border at two dp meeting the place's dot dark (UI.kt's 18dp black).</summary>
    public const double MapPictureWidth = 260,
        MapPictureHeight = 150,
        MapPin = 22;

    /// <summary>The message-info sheet: its panel's width, radius, inset from the thread's edges, and each section's rule (UI.kt's sheet list).</summary>
    public const double SheetWidth = 402,
        SheetRadius = 24,
        SheetPadH = 16,
        SheetPadTop = 10,
        SheetPadBottom = 24,
        SheetGap = 14,
        SheetGrabberWidth = 36,
        SheetGrabberHeight = 5,
        SheetClose = 32,
        SheetFieldRadius = 14;

    /// <summary>A face with its ring, a remote place's pin, and an expired live viewer's pin; the current reaction size.</summary>
    public const double MapFacePin = 36,
        MapFaceRing = 3,
        MapKindPin = MapPin + 14;

    /// <summary>The Google wordmark under a map's view (md-theme-surface in UI.kt).</summary>
    public const double MapCreditSize = 9,
        MapCreditInset = 6;

    /// <summary>A message-info sheet group's corner.</summary>
    public const double SheetGroupRadius = 16;

    /// <summary>A venue section's row: UI.kt's ListItem padding and text block, each sized to its content (UI.kt's 50dp disc).</summary>
    public const double PlaceRowPadH = 14,
        PlaceRowPadV = 12,
        PlaceDisc = 36,
        PlaceGlyph = 18;

    /// <summary>A live message's dot and its bar's caps (UI.kt's 8dp dot, LIVE_BAR_MAX_WIDTH, and Spacer(14.dp) sides).</summary>
    public const double LiveDot = 8,
        LiveBarMaxWidth = 420,
        LiveBarPadH = 14,
        LiveStopHeight = 30,
        LiveEndedOpacity = 0.4;

    /// <summary>A document message: the page preview's height (weblink.png's ~150 plate); the card's page, sized to its height at A4's shape (UI.kt's Dimens.scaledPaper, a letter page is the guess).</summary>
    public const double DocPreviewHeight = 150,
        DocPageWidth = 150,
        DocPageHeight = 200,
        DocPageTop = 18;

    /// <summary>A live message's pill height: UI.kt's 30dp container and its bar padding (and.png's bar, usage in A11 SocialUiModels.kt).</summary>
    public const double LivePillHeight = 30;

    /// <summary>A live message and each move's time (UI.kt's liveMessageActive crossfade, largestDistance / (maxSpeedKph * metersPerMinute) * 500ms, clamped 500-2000ms).</summary>
    public const int LiveMoveMs = 700;

    /// <summary>The post viewer's panel corner (A11 XCodableWhatsApp.KeyWindow.swift's postPanelCornerRadius).</summary>
    public const double PostPanelWidth = 520,
        PostPanelRadius = 22,
        PostViewerDot = 7,
        PostViewerArrow = 44;

    /// <summary>A message's three Double.kt edge badge widgets: WhatsApp+bridge, its recipient set, and Send On (UI.kt's double/sendon.kt).</summary>
    public const double BridgeBadge = 22,
        BridgeBadgeLogo = 18;
    /// <summary>
    /// With 22 pt faces, a step of 0.55 puts each next face 12.1 pt along. A full stack of three
    /// then spans 22 + 2 × 12.1 = 46.2 pt.
    /// </summary>
    public const int BadgeStackMax = 3;

    /// <summary>A multi-recipient badge's overlap: each face stands this fraction of a diameter behind the one before it (one circle.kt face at 0.55, and.png).</summary>
    public const double BadgeStackStep = 0.55,
        NetworkMark = 10,
        SendOnMark = 18;

    /// <summary>The call thread's resting face: the picture circle (CALL_THREAD_CIRCLE_SIZE).</summary>
    public const double CallCircle = 120;

    /// <summary>The call thread's two user tiles (UI.kt's 96dp square tiles; speaker 1.4x, call_screen.png's ring 4.7x design 19).</summary>
    public const double CallYou = 96,
        CallSpeaker = 168,
        CallSpeakerScale = 1.4;

    /// <summary>The speaker's 3dp grow and thick surface ring at 75% alpha, and the name's 4dp gap (UI.kt's CIRCLE_SIZE_STEP_DP and CIRCLE_SIZE_SPEAKER_OFFSET_DP).</summary>
    public const double CallSpeakerRing = 3,
        CallSpeakerRingOpacity = 0.75,
        CallNameGap = 4;

    /// <summary>A one-to-one call's tile bounds: the other side's and your own.</summary>
    public const double CallOneToOneOtherMin = 240,
        CallOneToOneOtherMax = 300,
        CallOneToOneYouMin = 96,
        CallOneToOneYouMax = 120;

    /// <summary>The muted badge's ring (UI.kt's 3dp border).</summary>
    public const double CallMuteRing = 3;

    /// <summary>A calling peer's icon at UI.kt's HALF_TRANSPARENT, and the rail's collapsed resting circle (ACTIVE_CALL_ICON_SIZE 64dp).</summary>
    public const double CallCallingDim = 0.45,
        CallRailCircle = 64;

    /// <summary>A call frame's avatar corner: on a portrait rail 20, landscape a quarter of the circle's size (UI.kt's CircleShape under one.kt's diameter/4; auto, our solution is 20.6).</summary>
    public const double CallPortraitRadius = 20;

    /// <summary>The call card's glow: a 12dp gradient fade plus Modifier.blur(2.dp) (CALL_CARD_GLOW_WIDTH, CALL_CARD_GLOW_BLUR_RADIUS).</summary>
    public const double CallHaloGlowBlur = 14;

    /// <summary>UI.kt's call card faces sit inside a ring inset ~13.3 of 256 px from its own (CALL_CARD_FACE_RING_RADIUS_DISTORTION_OFFSET reuses the viewer's own_call.png measurements: design/toast.png).</summary>
    public const double CallHaloRingInset = 13;

    /// <summary>The badge's call glyph (CALL_CARD_BADGE_ICON_SIZE).</summary>
    public const double CallHaloGlyph = 9;

    /// <summary>CALL_CARD_ANIMATION_NUMBER_OF_HEADS and its full circle's seconds, slow and fast, for one call.</summary>
    public const int CallHaloHeads = 4;
    /// <summary>
    /// Seconds per full turn. 360 / 12 is 30° a second slow and 360 / 3 is 120° fast, four times
    /// the speed.
    /// </summary>
    public const double CallHaloSpinSlow = 12,
        CallHaloSpinFast = 3;

    /// <summary>CALL_CARD_GLOW_COLOR = BRAND_COLOR_A_DARK.copy(alpha = 0.55f), the card's own accent ('a', An A11 SocialPlatformUiSpec.kt).</summary>
    public const double CallHaloGlowOpacity = 0.55;

    /// <summary>A message that has not left its sender: dimmed to this fraction of its body (DESIGN.md's sending state).</summary>
    public const double SendingOpacity = 0.6;

    /// <summary>A delivered message's accessibility announcement follows its local echo's reconciling tick by this much (SKIN.md "Sending and delivery").</summary>
    public const int SentFadeMs = 200;

    /// <summary>A rapid second tap on an already-mine tapback chip extends its past mark to the more menu (SKIN.md delta 25).</summary>
    public const int DoubleTapMs = 300;
    /// <summary>
    /// Both in milliseconds, kept int like the other timings here.
    /// </summary>
    public const int SendFlightMs = 340,
        TypingDotPeriodMs = 1200;

    /// <summary>A tapback chip placed by its own arrival's pop: its scale climbs from this fraction to its resting rung (DESIGN.md's chip entry, and.png's 250ms 0.6 -> 1).</summary>
    public const int TapbackPopMs = 250;
    /// <summary>
    /// A double because it is a scale factor: the chip starts at 60% of its resting size and
    /// reaches it over TapbackPopMs, 250 ms.
    /// </summary>
    public const double TapbackPopFrom = 0.6;

    /// <summary>A call frame's miss: its shake's drift range (the framework's 4-8dp), and each tile's random move across that interval (UI.kt's 6000-9000ms).</summary>
    public const double CallDriftMin = 4,
        CallDriftMax = 8;
    /// <summary>
    /// The two periods bound one interval and the two drifts another; keep each Min no greater than
    /// its Max.
    /// </summary>
    public const int CallDriftPeriodMinMs = 6000,
        CallDriftPeriodMaxMs = 9000;

    /// <summary>The speaker tile's spring grow, the full-screen takeover, the rail's own reorder slide, the rail's return delay, and its settle into the collapsed circle (UI.kt's CIRCLE_SIZE_STEP_ANIMATION 350ms, SCREEN_TRANSITION 450ms, MotionSchemes.defaultSpatial 350ms, SCREEN_STATIC_STATE_START_DELAY_DP/350ms, ACTIVE_CALL_ANIMATION/ENTRY_DURATION 500ms, auto).</summary>
    public const int CallSpeakerGrowMs = 350,
        CallFullScreenMs = 450,
        CallRailReorderMs = 350,
        CallRailReturnDelayMs = 1200,
        CallRailReturnMs = 500;

    /// <summary>A button's catch: its swing (±2°), each swing's time and half its back-and-forth's wait (80ms each).</summary>
    public const double PillWiggleDeg = 2;
    public const int PillWiggleSwingMs = 250,
        PillWigglePhaseMs = 80;

    /// <summary>A press's scale and its ease (animateFloat 150ms).</summary>
    public const double PillLiftScale = 1.08;
    /// <summary>
    /// Over 150 ms a press grows by 8%, so a 32 pt button reaches 34.56 pt.
    /// </summary>
    public const int PillLiftMs = 150;

    /// <summary>A transport's icons slide across its width before the deck's deal (animateFloatAsState 200ms).</summary>
    public const int PillSlideMs = 200;

    /// <summary>The home screen's mark loops on a 3600ms breath (motion.json's durationFrames 216 at 60fps).</summary>
    public const int PlansHeroLoopMs = 3600;

    /// <summary>The card hero's full turn clockwise (card_orbit.json's op 75 at 60fps).</summary>
    public const int OrbitTurnMs = 21600;

    /// <summary>The chip row's first outside-in deal; the later chips' add/remove pops stay the 350ms springy spatial tween (SKIN.md).</summary>
    public const int PlansCardRiseMs = 550;

    /// <summary>UI.kt's crescendoAnimationSpec cubic (0.3, 1.6, 0.5, 1): a springy pop for card rise and pill chrome.</summary>
    public static readonly double[] PlansPop = [0.3, 1.6, 0.5, 1];

    /// <summary>UI.kt's deceleratingEasing cubic (0.3, 0.9, 0.3, 1): no overshoot, the card hero and its fall.</summary>
    public static readonly double[] PlansRise = [0.3, 0.9, 0.3, 1];

    /// <summary>Flags is a flag span's own face, resolved per falling-back run (MessageTailor.ApplyEmojiCarve, SetFontFamily).</summary>
    public const string Flags = "ms-appx:///Fonts/twemoji_flags.ttf#Twemoji Flags";

    /// <summary>Concentric corners keep one centre: the inner's radius is the outer's less the gap between them.</summary>
    public static double Concentric(double outer, double gap) => Math.Max(0, outer - gap);

    /// <summary>A colour as a brush: the one place Theme's values become what Controls take.</summary>
    public static SolidColorBrush Brush(Color c) => new(c);

    /// <summary>A highlighted list row's veil: white at 10%, over whatever is behind it.</summary>
    public static SolidColorBrush SelectedRow() => new(Color.FromArgb((byte)Math.Round(255 * SelectedRowTint), 255, 255, 255));

    /// <summary>ChromeBrush's white chrome glass, a diagonal gradient.</summary>
    public static LinearGradientBrush PlasticWhite() => Gradient(C(0xFFFBFAF6), C(0xFFECEBE5));

    /// <summary>ChromeDarkBrush's paired glass, the same angle.</summary>
    public static LinearGradientBrush PlasticDark() => Gradient(C(0xFF3A3A3E), C(0xFF26262A));

    /// <summary>
    /// Each call builds a new brush, so PlasticWhite and PlasticDark never hand out a shared
    /// instance. The points are fractions of the filled element's bounds, so the slant depends on
    /// its shape. The end sits 0.18 of the width right of the start over the full height: on a 136
    /// by 32 element that is about 24.5 across for 32 down.
    /// </summary>
    private static LinearGradientBrush Gradient(Color from, Color to) => new()
    {
        // StartPoint/EndPoint are relative: a 69/413 diagonal over a typical 136pt chip.
        StartPoint = new Point(0.41, 0), EndPoint = new Point(0.59, 1),
        GradientStops =
        {
            new GradientStop { Color = from, Offset = 0 },
            new GradientStop { Color = to, Offset = 1 },
        },
    };

    /// <summary>LiquidGlass: an acrylic blur over a dark tint, falling back to SurfaceRaised, with a faint white rim.</summary>
    public static Brush Glass() => new AcrylicBrush { TintColor = C(0xFF1A1A1D), TintOpacity = 0.55, TintLuminosityOpacity = 0.6, FallbackColor = SurfaceRaised };
    /// <summary>
    /// The rim is white at 0x1F, 31 of 255 or about 12%. Like Glass, it returns a new brush on each
    /// call.
    /// </summary>
    public static Brush GlassRim() => Brush(C(0x1FFFFFFF));

    /// <summary>
    /// Replaces the design system's dark theme wholesale. Controls address the base palette
    /// through their accent ramp and ControlSolid* defaults, and not TextFillColorPrimary
    /// alone, which is why each of those is overridden as well as the one the theme sets.
    /// </summary>
    public static void Install(ResourceDictionary resources)
    {
        // Color is a struct, so this is a copy of the value. Text is static readonly, so this
        // local and Text cannot differ.
        var text = Text;
        // Every step of the accent ramp, light and dark, gets the same near-white text colour. A
        // control that lightens or darkens its accent for hover or press therefore shows no change
        // through these keys. These keys take a Color, not a brush.
        foreach (var key in new[]
        {
            "SystemAccentColor", "SystemAccentColorLight1", "SystemAccentColorLight2", "SystemAccentColorLight3",
            "SystemAccentColorDark1", "SystemAccentColorDark2", "SystemAccentColorDark3",
        })
        {
            // The indexer adds a missing key and replaces an existing one without throwing, so any
            // key the framework already defines is overwritten here. A misspelt key is stored just
            // the same and never read, with no error.
            resources[key] = text;
        }

        // The accent's default fill is the opaque text colour. The secondary and tertiary steps
        // below are the same colour at alpha 0xE6 (230 of 255, about 90%) and 0xCC (204, 80%).
        resources["AccentFillColorDefaultBrush"] = Brush(text);
        resources["AccentFillColorSecondaryBrush"] = Brush(C(0xE6FBFAF6));
        resources["AccentFillColorTertiaryBrush"] = Brush(C(0xCCFBFAF6));
        // Text on an accent fill is the dark OnLight, because the accent is now near-white.
        resources["TextOnAccentFillColorPrimaryBrush"] = Brush(OnLight);

        // TextControl is a TextBox/AutoSuggestBox template's own brushes, not the ControlSolid*
        // family the send button uses: SURFACE gets its own Surface behind the field text.
        resources["TextControlBorderBrushFocused"] = Brush(C(0x33FFFFFF));
        // Rest, pointer-over and focused all take the same Surface, so the field's fill never
        // changes with state; only its border steps.
        resources["TextControlBackgroundFocused"] = Brush(Surface);
        resources["TextControlBackground"] = Brush(Surface);
        resources["TextControlBackgroundPointerOver"] = Brush(Surface);
        // The border brightens by state: Hairline at 0x14 (about 8% white) at rest, 0x24 (about
        // 14%) under the pointer, and 0x33 (20%) when focused.
        resources["TextControlBorderBrush"] = Brush(Hairline);
        resources["TextControlBorderBrushPointerOver"] = Brush(C(0x24FFFFFF));
        resources["TextControlForeground"] = Brush(text);
        resources["TextControlForegroundFocused"] = Brush(text);
        // The placeholder keeps TextTertiary when focused, so it does not shift as the field gains
        // focus.
        resources["TextControlPlaceholderForeground"] = Brush(TextTertiary);
        resources["TextControlPlaceholderForegroundFocused"] = Brush(TextTertiary);
        // Selected field text sits on the text colour at 0x66, which is 102 of 255 or 40%.
        resources["TextControlSelectionHighlightColor"] = Brush(C(0x66FBFAF6));
        // The outer focus ring is the text colour at 0x99, which is 153 of 255 or 60%.
        resources["FocusStrokeColorOuterBrush"] = Brush(C(0x99FBFAF6));

        // WARNING is the reference design's own critical state: destructive actions
        // declare it, so every critical surface in the app takes this hue, not the system one.
        resources["SystemFillColorCritical"] = Orange;
        // Keys ending in Brush get a SolidColorBrush and the bare names get a plain Color, set in
        // pairs. This is the same pairing the accent ramp and its brushes follow.
        resources["SystemFillColorCriticalBrush"] = Brush(Orange);
        // The background is the same orange at alpha 0x33, which is 51 of 255 or 20%. It is
        // written as its own literal, so changing Orange does not carry into it or into the brush
        // on the next line.
        resources["SystemFillColorCriticalBackground"] = C(0x33FF9F0A);
        resources["SystemFillColorCriticalBackgroundBrush"] = Brush(C(0x33FF9F0A));
        // Error text takes the same Color value as the critical fill.
        resources["SystemErrorTextColor"] = Orange;

        // ToggleSwitch's class default is the system accent (design.md), so ON must be
        // GREEN itself, not Text: accent resources repaint a control's default states.
        foreach (var state in new[] { "", "PointerOver", "Pressed" })
        {
            // With the empty suffix the key is the bare ToggleSwitchFillOn, so the rest state is
            // covered by the same loop as PointerOver and Pressed. Fill and stroke take the same
            // colour.
            resources["ToggleSwitchFillOn" + state] = Brush(SwitchOn);
            resources["ToggleSwitchStrokeOn" + state] = Brush(SwitchOn);
            resources["ToggleSwitchKnobFillOn" + state] = Brush(SwitchKnob);
        }
        // Disabled is set outside the loop because it takes translucent values. The track is
        // SwitchOn's RGB at 0x66, 40%. It is a separate literal, not derived from SwitchOn, so the
        // two must change together.
        resources["ToggleSwitchFillOnDisabled"] = Brush(C(0x6634C759));
        // The disabled knob is white at 0x99, 153 of 255 or 60%.
        resources["ToggleSwitchKnobFillOnDisabled"] = Brush(C(0x99FFFFFF));

        // Only the checked states are written, for rest, PointerOver and Pressed. No unchecked or
        // disabled checkbox key is set here, so those keep the framework's values.
        foreach (var state in new[] { "", "PointerOver", "Pressed" })
        {
            // Background and stroke share the text colour, so the checked box is one near-white
            // block.
            resources["CheckBoxCheckBackgroundFillChecked" + state] = Brush(Text);
            resources["CheckBoxCheckBackgroundStrokeChecked" + state] = Brush(Text);
            // The check glyph takes the dark OnLight so it reads on the near-white box.
            resources["CheckBoxCheckGlyphForegroundChecked" + state] = Brush(OnLight);
        }
    }

    /// <summary>A brush's #AARRGGBB as the colour it names; design.md's code-step literals are AARRGGBB throughout.</summary>
    public static Color C(uint argb) => Color.FromArgb(
        (byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);

    // The surfaces from back to front: GROUND canvas, SURFACE raised panes (list, sheet),
    // SURFACE_RAISED controls, HAIRLINE borders, INK_10 separators and INK_6 field fills.
    /// <summary>The palette (COPY.md).</summary>
    public static readonly Color Ground = C(0xFF000000),
        Surface = C(0xFF161618),
        SurfaceRaised = C(0xFF1F1F22),
        Hairline = C(0x14FFFFFF),
        Ink6 = C(0x0FFBFAF6),
        Ink10 = C(0x1AFBFAF6),
        Ink14 = C(0x24FBFAF6),
        Ink25 = C(0x40FBFAF6),
        Ink40 = C(0x66FBFAF6),
        Ink55 = C(0x8CFBFAF6),
        // Every scrim over the panel: a dialog's curtain, a receipt's sheet, the viewer,
        // and each media plate's legibility under white glyphs.
        Scrim = C(0x8C000000),
        Shade40 = C(0x66000000),
        Shade60 = C(0x99000000),
        Shade80 = C(0xCC000000),
        // OnLight at 6%: a subtle tint over an on-light control, the location center disc's fill.
        OnLight6 = C(0x0F121212),
        Text = C(0xFFFBFAF6),
        TextSecondary = C(0xFF9A9A9F),
        TextTertiary = C(0xFF5E5E63),
        OnLight = C(0xFF121212),
        OnLightSecondary = C(0xFF6B6A66),
        Carrot = C(0xFFFF7A1A),
        CarrotDeep = C(0xFFE8620A),
        Green = C(0xFF34C759),
        // Orange is the warning hue, the reference design's own state colour;
        // Carrot is the outbound accent; they are two different hues.
        Orange = C(0xFFFF9F0A),
        SwitchOn = C(0xFF34C759),
        SwitchKnob = C(0xFFFFFFFF),
        Destructive = C(0xFFFF9F0A),
        // A button glyph and title's on-tint ink, the same charcoal every light key uses.
        OnOrange = C(0xFF121212),
        WebPunkBlue = C(0xFF2454FF),
        CallMuteBadge = C(0xFF1C1C1E),
        PlasticWhitePressed = C(0xFFE2E1DB),
        PlasticDarkPressed = C(0xFF232326),
        PlasticDarkHover = C(0xFF48484D),
        DarkControlPressed = C(0xFF2A2A2E),
        DestructiveHover = C(0xFFFFAA2A),
        DestructivePressed = C(0xFFE88F06),
        RowHover = C(0xFF0D0D0E),
        HoleFloor = C(0xFF404040),
        HoleRim = C(0xFF545452),
        PostCardRim = C(0x12FBFAF6),
        PostOpenFill = Ink10,
        PostOpenRim = Ink14,
        PostDotOff = Ink40,
        MapCreditInk = C(0x8CFFFFFF),
        MapCreditScrim = C(0x59000000),
        SheetRim = Ink10,
        SheetGrabber = C(0x4DFBFAF6),
        SheetField = C(0x14FBFAF6),
        SheetGroup = C(0x0DFBFAF6),
        PlaceDiscCurrent = C(0x1FFBFAF6),
        PlaceDiscFill = Ink6,
        LiveDotEnded = C(0xFF8E8E93),
        MapGround = C(0xFF151517),
        DocGround = C(0xFF333338),
        DocPage = C(0xFFF7F7F5),
        CardWell = Ink6;

    /// <summary>The text stack, in descending emphasis, each entry's face (COPY.md typography).</summary>
    public static readonly FontFamily Inter = new("ms-appx:///Fonts/inter_regular.ttf#Inter, " + Flags),
        InterMedium = new("ms-appx:///Fonts/inter_medium.ttf#Inter, " + Flags),
        InterSemiBold = new("ms-appx:///Fonts/inter_semibold.ttf#Inter, " + Flags),
        InterBold = new("ms-appx:///Fonts/inter_bold.ttf#Inter, " + Flags),
        Icons = new("Segoe Fluent Icons,Segoe MDL2 Assets"),
        Mono = new("Cascadia Mono,Consolas, " + Flags),
        Emoji = new(Flags + ", Segoe UI Emoji");

    /// <summary>Service marks on their brand plates (design.md "Service mark plates").</summary>
    public static class Plates
    {
        /// <summary>The WhatsApp plate's green; the wordmark's white reads on it.</summary>
        public static readonly Color Whatsapp = C(0xFF25D366),
            /// <summary>The bridged networks' marks, each on the brand's own plate (design.md's bridge badges).</summary>
            Telegram = C(0xFF2AABEE),
            Signal = C(0xFF3A76F0);
        /// <summary>
        /// This is declared apart from the literals around it because it reads WebPunkBlue from the
        /// palette, so this plate follows any change to that colour. Reading it from the nested
        /// class runs Theme's static initializer first, so the value is already set when read.
        /// </summary>
        public static readonly Color Webpunk = WebPunkBlue;
        /// <summary>
        /// Facebook and Messenger carry the same literal, as do X, Threads, Tiktok and MarkLight.
        /// Each is its own copy, so changing one leaves the others as they are.
        /// </summary>
        public static readonly Color Discord = C(0xFF5865F2),
            Slack = C(0xFF4A154B),
            Instagram = C(0xFFE4405F),
            Messenger = C(0xFF0866FF),
            Bluesky = C(0xFF1185FE),
            Line = C(0xFF06C755),
            Zulip = C(0xFF6492FE),
            Groupme = C(0xFF00AFF0),
            Irc = C(0xFF6B6B6B),
            /// <summary>The two-sided plates' colours; the marks' own whites read on either (design.md).</summary>
            X = C(0xFFFFFFFF),
            Facebook = C(0xFF0866FF),
            Threads = C(0xFFFFFFFF),
            Tiktok = C(0xFFFFFFFF),
            Youtube = C(0xFFFF0000),
            Reddit = C(0xFFFF4500),
            /// <summary>Circle.kt's mark-scaling medium's two members (design.md "reaction marks").</summary>
            MarkLight = C(0xFFFFFFFF),
            MarkDark = C(0xFF000000);
    }
}
