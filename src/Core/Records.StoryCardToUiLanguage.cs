/*
 * Converts five UI records (a story card, its styled text blocks and spans, a toast notification
 * and the UI language) to and from a byte stream, one field at a time. Each converter class has
 * one shared INSTANCE and three overrides that work together. Read rebuilds a record by pulling
 * its fields from the stream. Write pushes the same fields in the same order. AllocationSize adds
 * up the size of each field. Nested data is handed to other converters: a StoryCard's Text goes
 * through the TextBlock sequence converter, and each TextBlock's Spans go through the TextSpan
 * sequence converter. Nothing written here names a field, so position alone decides which value is
 * which.
 */
using System;

#pragma warning disable 8019

namespace FenteLix.Core {
            /// <summary>
            /// Serializes a StoryCard as thirteen values in a fixed sequence, from Network first to
            /// OpenA11y last. Read, AllocationSize and Write each walk that same sequence, and all
            /// three must change together whenever a field is added, removed or moved.
            /// </summary>
            internal class FfiConverterTypeStoryCard: FfiConverterRustBuffer<StoryCard> {
                /// <summary>
                /// Single shared converter that holds no per-call state, so callers reuse this
                /// object rather than constructing their own.
                /// </summary>
                public static FfiConverterTypeStoryCard INSTANCE = new FfiConverterTypeStoryCard();

                
                /// <summary>
                /// Arguments are passed in the StoryCard constructor's positional order, because
                /// Read has no field names to go by. Swapping two reads of the same type fails
                /// silently: if the two Boolean reads traded places, a card written with IsVideo
                /// true and Loading false would come back with IsVideo false and Loading true, and
                /// no exception would mark it.
                /// </summary>
                public override StoryCard Read(BigEndianStream stream) {
                    return new StoryCard(
                        FfiConverterTypePostNetwork.INSTANCE.Read(stream),
                        FfiConverterString.INSTANCE.Read(stream),
                        FfiConverterTypeStoryKind.INSTANCE.Read(stream),
                        FfiConverterString.INSTANCE.Read(stream),
                        FfiConverterOptionalTypeMedia.INSTANCE.Read(stream),
                        FfiConverterBoolean.INSTANCE.Read(stream),
                        FfiConverterBoolean.INSTANCE.Read(stream),
                        FfiConverterOptionalString.INSTANCE.Read(stream),
                        FfiConverterSequenceTypeTextBlock.INSTANCE.Read(stream),
                        FfiConverterString.INSTANCE.Read(stream),
                        FfiConverterOptionalString.INSTANCE.Read(stream),
                        FfiConverterString.INSTANCE.Read(stream),
                        FfiConverterString.INSTANCE.Read(stream)
                    );
                }

                
                /// <summary>
                /// Each term uses the same converter that Write uses for the same field. The sum
                /// therefore matches what Write emits only while both methods cover the same fields
                /// with the same converters; a field added to Write but not here leaves the total
                /// short by that field's size.
                /// </summary>
                public override int AllocationSize(StoryCard value) {
                    return 
                        FfiConverterTypePostNetwork.INSTANCE.AllocationSize(value.Network) +
                        FfiConverterString.INSTANCE.AllocationSize(value.NetworkName) +
                        FfiConverterTypeStoryKind.INSTANCE.AllocationSize(value.Kind) +
                        FfiConverterString.INSTANCE.AllocationSize(value.Label) +
                        FfiConverterOptionalTypeMedia.INSTANCE.AllocationSize(value.Media) +
                        FfiConverterBoolean.INSTANCE.AllocationSize(value.IsVideo) +
                        FfiConverterBoolean.INSTANCE.AllocationSize(value.Loading) +
                        FfiConverterOptionalString.INSTANCE.AllocationSize(value.Expired) +
                        FfiConverterSequenceTypeTextBlock.INSTANCE.AllocationSize(value.Text) +
                        FfiConverterString.INSTANCE.AllocationSize(value.TextPlain) +
                        FfiConverterOptionalString.INSTANCE.AllocationSize(value.Url) +
                        FfiConverterString.INSTANCE.AllocationSize(value.OpenLabel) +
                        FfiConverterString.INSTANCE.AllocationSize(value.OpenA11y);
                }

                
                public override void Write(StoryCard value, BigEndianStream stream) {
                    FfiConverterTypePostNetwork.INSTANCE.Write(value.Network, stream);
                    FfiConverterString.INSTANCE.Write(value.NetworkName, stream);
                    FfiConverterTypeStoryKind.INSTANCE.Write(value.Kind, stream);
                    FfiConverterString.INSTANCE.Write(value.Label, stream);
                    // Media goes through the optional converter, matching the optional reader at
                    // the fifth position in Read; Expired and Url further down follow the same
                    // pairing.
                    FfiConverterOptionalTypeMedia.INSTANCE.Write(value.Media, stream);
                    FfiConverterBoolean.INSTANCE.Write(value.IsVideo, stream);
                    FfiConverterBoolean.INSTANCE.Write(value.Loading, stream);
                    FfiConverterOptionalString.INSTANCE.Write(value.Expired, stream);
                    // Text is written as one sequence of TextBlock values at the ninth position,
                    // and TextPlain follows as a separate plain string, exactly where Read expects
                    // them.
                    FfiConverterSequenceTypeTextBlock.INSTANCE.Write(value.Text, stream);
                    FfiConverterString.INSTANCE.Write(value.TextPlain, stream);
                    FfiConverterOptionalString.INSTANCE.Write(value.Url, stream);
                    FfiConverterString.INSTANCE.Write(value.OpenLabel, stream);
                    // OpenA11y is the last value written, matching the last constructor argument
                    // in Read; anything appended after it must be appended in Read and
                    // AllocationSize too.
                    FfiConverterString.INSTANCE.Write(value.OpenA11y, stream);
                }
            }



                /**
                 * <summary>
                 * One styled chunk of a display text, made of its spans.
                 * </summary>
                 */
            internal record TextBlock(
                TextBlockKind Kind, TextSpan[] Spans
            ) : IEquatable<TextBlock>
             {
            }

}



namespace FenteLix.Core {



            /// <summary>
            /// Serializes a TextBlock as its Kind followed by its Spans sequence.
            /// </summary>
            internal class FfiConverterTypeTextBlock: FfiConverterRustBuffer<TextBlock> {
                public static FfiConverterTypeTextBlock INSTANCE = new FfiConverterTypeTextBlock();

                
                /// <summary>
                /// Kind must be read before Spans to match Write. Record equality compares the
                /// Spans array by reference, so two TextBlocks holding equal spans in separate
                /// arrays are not equal.
                /// </summary>
                public override TextBlock Read(BigEndianStream stream) {
                    return new TextBlock(
                        FfiConverterTypeTextBlockKind.INSTANCE.Read(stream),
                        FfiConverterSequenceTypeTextSpan.INSTANCE.Read(stream)
                    );
                }

                
                /// <summary>
                /// Size of the kind plus size of the whole span sequence, using the same two
                /// converters as Write.
                /// </summary>
                public override int AllocationSize(TextBlock value) {
                    return 
                        FfiConverterTypeTextBlockKind.INSTANCE.AllocationSize(value.Kind) +
                        FfiConverterSequenceTypeTextSpan.INSTANCE.AllocationSize(value.Spans);
                }

                
                public override void Write(TextBlock value, BigEndianStream stream) {
                    FfiConverterTypeTextBlockKind.INSTANCE.Write(value.Kind, stream);
                    FfiConverterSequenceTypeTextSpan.INSTANCE.Write(value.Spans, stream);
                }
            }



                /**
                 * <summary>
                 * A run of text with its formatting flags and an optional link
                 * or mention.
                 * </summary>
                 */
            internal record TextSpan(
                string Text, bool Bold, bool Italic, bool Strike, bool Underline, bool Code, bool Spoiler, string? Link, string? Mention
            ) : IEquatable<TextSpan>
             {
            }

}



namespace FenteLix.Core {



            /// <summary>
            /// Serializes a TextSpan as its text, then six formatting flags, then link and mention.
            /// </summary>
            internal class FfiConverterTypeTextSpan: FfiConverterRustBuffer<TextSpan> {
                public static FfiConverterTypeTextSpan INSTANCE = new FfiConverterTypeTextSpan();

                
                /// <summary>
                /// The six Boolean reads map by position to Bold, Italic, Strike, Underline, Code
                /// and Spoiler. Link is the first optional string and Mention the second, so both
                /// groups of same-typed fields depend only on order.
                /// </summary>
                public override TextSpan Read(BigEndianStream stream) {
                    return new TextSpan(
                        FfiConverterString.INSTANCE.Read(stream),
                        FfiConverterBoolean.INSTANCE.Read(stream),
                        FfiConverterBoolean.INSTANCE.Read(stream),
                        FfiConverterBoolean.INSTANCE.Read(stream),
                        FfiConverterBoolean.INSTANCE.Read(stream),
                        FfiConverterBoolean.INSTANCE.Read(stream),
                        FfiConverterBoolean.INSTANCE.Read(stream),
                        FfiConverterOptionalString.INSTANCE.Read(stream),
                        FfiConverterOptionalString.INSTANCE.Read(stream)
                    );
                }

                
                /// <summary>
                /// Nine terms, one per field, in the same order and with the same converters as
                /// Write.
                /// </summary>
                public override int AllocationSize(TextSpan value) {
                    return 
                        FfiConverterString.INSTANCE.AllocationSize(value.Text) +
                        FfiConverterBoolean.INSTANCE.AllocationSize(value.Bold) +
                        FfiConverterBoolean.INSTANCE.AllocationSize(value.Italic) +
                        FfiConverterBoolean.INSTANCE.AllocationSize(value.Strike) +
                        FfiConverterBoolean.INSTANCE.AllocationSize(value.Underline) +
                        FfiConverterBoolean.INSTANCE.AllocationSize(value.Code) +
                        FfiConverterBoolean.INSTANCE.AllocationSize(value.Spoiler) +
                        FfiConverterOptionalString.INSTANCE.AllocationSize(value.Link) +
                        FfiConverterOptionalString.INSTANCE.AllocationSize(value.Mention);
                }

                
                public override void Write(TextSpan value, BigEndianStream stream) {
                    FfiConverterString.INSTANCE.Write(value.Text, stream);
                    // Flags go out in the record's declared order. For a span that is only bold
                    // and code, the six values are written as true, false, false, false, true,
                    // false.
                    FfiConverterBoolean.INSTANCE.Write(value.Bold, stream);
                    FfiConverterBoolean.INSTANCE.Write(value.Italic, stream);
                    FfiConverterBoolean.INSTANCE.Write(value.Strike, stream);
                    FfiConverterBoolean.INSTANCE.Write(value.Underline, stream);
                    FfiConverterBoolean.INSTANCE.Write(value.Code, stream);
                    FfiConverterBoolean.INSTANCE.Write(value.Spoiler, stream);
                    // Link before Mention, matching Read. Writing them the other way round would
                    // turn a link into a mention on the reading side without any error.
                    FfiConverterOptionalString.INSTANCE.Write(value.Link, stream);
                    FfiConverterOptionalString.INSTANCE.Write(value.Mention, stream);
                }
            }



                /**
                 * <summary>
                 * One queued notification message, optionally an error and
                 * optionally with an action label.
                 * </summary>
                 */
            internal record Toast(
                ulong Id, string Text, bool IsError, string? ActionLabel
            ) : IEquatable<Toast>
             {
            }

}



namespace FenteLix.Core {



            /// <summary>
            /// Serializes a Toast as Id, Text, IsError and ActionLabel, in that order.
            /// </summary>
            internal class FfiConverterTypeToast: FfiConverterRustBuffer<Toast> {
                public static FfiConverterTypeToast INSTANCE = new FfiConverterTypeToast();

                
                /// <summary>
                /// Id is read with the unsigned 64-bit converter, matching the ulong field and the
                /// converter Write uses for it.
                /// </summary>
                public override Toast Read(BigEndianStream stream) {
                    return new Toast(
                        FfiConverterUInt64.INSTANCE.Read(stream),
                        FfiConverterString.INSTANCE.Read(stream),
                        FfiConverterBoolean.INSTANCE.Read(stream),
                        FfiConverterOptionalString.INSTANCE.Read(stream)
                    );
                }

                
                /// <summary>
                /// One term per field, using the same converters as Read and Write.
                /// </summary>
                public override int AllocationSize(Toast value) {
                    return 
                        FfiConverterUInt64.INSTANCE.AllocationSize(value.Id) +
                        FfiConverterString.INSTANCE.AllocationSize(value.Text) +
                        FfiConverterBoolean.INSTANCE.AllocationSize(value.IsError) +
                        FfiConverterOptionalString.INSTANCE.AllocationSize(value.ActionLabel);
                }

                
                public override void Write(Toast value, BigEndianStream stream) {
                    FfiConverterUInt64.INSTANCE.Write(value.Id, stream);
                    FfiConverterString.INSTANCE.Write(value.Text, stream);
                    FfiConverterBoolean.INSTANCE.Write(value.IsError, stream);
                    // ActionLabel goes last and through the optional converter, the same as the
                    // final read in Read.
                    FfiConverterOptionalString.INSTANCE.Write(value.ActionLabel, stream);
                }
            }



                /**
                 * <summary>
                 * The UI language code and whether it is written right to left.
                 * </summary>
                 */
            internal record UiLanguage(
                string Code, bool Rtl
            ) : IEquatable<UiLanguage>
             {
            }

}



namespace FenteLix.Core {



            /// <summary>
            /// Serializes a UiLanguage as Code followed by Rtl.
            /// </summary>
            internal class FfiConverterTypeUiLanguage: FfiConverterRustBuffer<UiLanguage> {
                public static FfiConverterTypeUiLanguage INSTANCE = new FfiConverterTypeUiLanguage();

                
                /// <summary>
                /// Code is read first and Rtl second; Write and AllocationSize follow the same
                /// order.
                /// </summary>
                public override UiLanguage Read(BigEndianStream stream) {
                    return new UiLanguage(
                        FfiConverterString.INSTANCE.Read(stream),
                        FfiConverterBoolean.INSTANCE.Read(stream)
                    );
                }

                
                /// <summary>
                /// String size of Code plus Boolean size of Rtl.
                /// </summary>
                public override int AllocationSize(UiLanguage value) {
                    return 
                        FfiConverterString.INSTANCE.AllocationSize(value.Code) +
                        FfiConverterBoolean.INSTANCE.AllocationSize(value.Rtl);
                }

                
                /// <summary>
                /// Same two fields in the same order as Read, so a written language reads back with
                /// its Rtl flag intact.
                /// </summary>
                public override void Write(UiLanguage value, BigEndianStream stream) {
                    FfiConverterString.INSTANCE.Write(value.Code, stream);
                    FfiConverterBoolean.INSTANCE.Write(value.Rtl, stream);
                }
            }
}
