/*
 * Turns each Action variant into bytes on a big-endian stream and back, keyed by an integer tag
 * from 1 to 224. Write puts the tag first and then the variant's fields, each through the
 * converter for that field's type. Read takes the tag, picks the variant, and reads the same
 * fields back in the same order. AllocationSize adds 4 for the tag to the size each field
 * converter reports. The three switches share one numbering and one field order per variant, so a
 * change made in one switch and not the others makes Read misplace every byte that follows.
 * Unknown tags and unmatched values throw InternalException.
 */
using System;

namespace FenteLix.Core {
    /// <summary>
    /// The class adds no instance fields, so each call depends only on its arguments and the stream
    /// it is given. Each variant owns one fixed tag number, and that number appears at the
    /// variant's case in Read, AllocationSize and Write alike. Adding a variant means choosing an
    /// unused number and adding a matching case to all three switches. Reusing a number would make
    /// Read build the older variant from the newer one's bytes.
    /// </summary>
    internal class FfiConverterTypeAction : FfiConverterRustBuffer<Action> {
        /// <summary>
        /// Shared converter, exposed through the base type, so callers reach the overrides below
        /// through it. This class holds no per-call state, so one object can serve every encode and
        /// decode. The field is set by its initializer when the type is initialized.
        /// </summary>
        public static FfiConverterRustBuffer<Action> INSTANCE = new FfiConverterTypeAction();
        /// <summary>
        /// Decodes one Action starting at the stream's current position: the int tag, then exactly
        /// the fields that tag's variant carries, each consumed by its own converter. Tags 1 to 224
        /// are the only valid ones. Zero, negative numbers and anything above 224 reach the default
        /// branch. Variants without fields read nothing beyond the tag. If any field read throws,
        /// the exception leaves the method before the constructor runs, so no partly filled Action
        /// is ever returned.
        /// </summary>
        public override Action Read(BigEndianStream stream) {
            // The tag is read first, so the stream must sit at the start of an encoded Action. If
            // the stream is positioned one field too late, the next field's bytes are taken as the
            // tag, and they either pick the wrong variant or hit the default branch.
            var value = stream.ReadInt();
            // Each case returns at once, so the switch decides both which variant is built and how
            // many more bytes are consumed. For example, tag 14 yields RemovePhoto after reading
            // nothing else, while tag 25 goes on to read two strings for PasswordSignIn.
            switch (value) {
                case 1:
                    // Tag 1 reads a signed Int32, the value that Write emits from
                    // UtcOffsetMinutes, so a negative offset comes back negative. It is the only
                    // Int32 field in the union. The other integer fields use UInt32, UInt64 or a
                    // UInt16 sequence, none of which can carry a negative value.
                    return new Action.Clock(FfiConverterInt32.INSTANCE.Read(stream));
                case 2:
                    // The sequence converter reads the whole string list as a single field. This
                    // is the counterpart of the single Write of LanguagesValue under tag 2, so
                    // this case makes no separate count read of its own.
                    return new Action.Languages(FfiConverterSequenceString.INSTANCE.Read(stream));
                case 3:
                    // Tag 3 uses the optional string converter, paired with Code in Write, so
                    // SetLanguage may carry no code. Every optional text field in this union goes
                    // through this same converter.
                    return new Action.SetLanguage(FfiConverterOptionalString.INSTANCE.Read(stream));
                case 4:
                    // Tag 4 is one of many variants that read a single boolean and nothing else;
                    // 7, 8, 10, 11 and 31 are among them. Their layouts match byte for byte, so
                    // only the tag tells them apart. A value written under the wrong one of these
                    // tags still decodes cleanly, as a different setting.
                    return new Action.Lifecycle(FfiConverterBoolean.INSTANCE.Read(stream));
                case 5:
                    // Two fields are read left to right, because C# evaluates arguments in order:
                    // the Token string first, then the boolean that Write takes from Sandbox.
                    // Swapping the two calls here without swapping them in Write would make the
                    // boolean's bytes read as the start of a string.
                    return new Action.PushToken(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 6:
                    // NotificationPreview is decoded by its own converter, which owns that type's
                    // encoding. This case only fixes where that value sits: directly after the
                    // tag, with nothing after it.
                    return new Action.SetNotificationPreview(FfiConverterTypeNotificationPreview.INSTANCE.Read(stream));
                case 7:
                    return new Action.SetCarMessages(FfiConverterBoolean.INSTANCE.Read(stream));
                case 8:
                    return new Action.SetLaunchAtStartup(FfiConverterBoolean.INSTANCE.Read(stream));
                case 9:
                    // Tag 9 reads an optional unsigned 32-bit value, Percent in Write, so the
                    // scale may be absent instead of set to a number. No negative percentage can
                    // be encoded.
                    return new Action.SetInterfaceScale(FfiConverterOptionalUInt32.INSTANCE.Read(stream));
                case 10:
                    return new Action.SetSounds(FfiConverterBoolean.INSTANCE.Read(stream));
                case 11:
                    return new Action.SetVibration(FfiConverterBoolean.INSTANCE.Read(stream));
                case 12:
                    // Path and then Mime are read as two strings back to back. Both use the same
                    // converter, so a swap made only here or only in Write would not fail. It
                    // would silently hand each value to the other parameter.
                    return new Action.SetPhoto(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 13:
                    // BridgeNetwork has its own converter. The same call appears for tags 164,
                    // 172, 173 and 174, and in each of them the network is read before any other
                    // field of the variant.
                    return new Action.SetPhotoFrom(FfiConverterTypeBridgeNetwork.INSTANCE.Read(stream));
                case 14:
                    // Field-less variants are built fresh on every read and no instance is cached,
                    // so two reads of tag 14 yield two separate RemovePhoto objects.
                    return new Action.RemovePhoto();
                case 15:
                    return new Action.SetDisplayName(FfiConverterString.INSTANCE.Read(stream));
                case 16:
                    // Tags 16 and 17 share one layout: a single UInt64 that Write takes from Id.
                    // Tags 39, 42, 61, 195 and 224 read the same shape, so here too only the tag
                    // decides which variant the number lands in.
                    return new Action.ToastShown(FfiConverterUInt64.INSTANCE.Read(stream));
                case 17:
                    return new Action.RoomOpened(FfiConverterUInt64.INSTANCE.Read(stream));
                case 18:
                    return new Action.SetUpdateSource(FfiConverterTypeUpdateSource.INSTANCE.Read(stream));
                case 19:
                    // The Version string is read first, then the Restart boolean, matching the
                    // order of the two Write calls under tag 19.
                    return new Action.UpdateReady(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 20:
                    // Tags 20, 21 and 22 carry no fields. Reading any of them consumes only the
                    // tag, and the matching AllocationSize cases return just 4.
                    return new Action.UpdateOpen();
                case 21:
                    return new Action.UpdateLater();
                case 22:
                    return new Action.UpdateNow();
                case 23:
                    // SetServer reads one string, written from Server. Its layout is the same as
                    // other single-string variants such as tags 26 and 33.
                    return new Action.SetServer(FfiConverterString.INSTANCE.Read(stream));
                case 24:
                    return new Action.Continue();
                case 25:
                    // Username is read before Password, both as plain strings. The constructor
                    // receives them in that order because C# evaluates arguments left to right.
                    // Reversing one side only would exchange the two values without any error.
                    return new Action.PasswordSignIn(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 26:
                    return new Action.BrowserCallback(FfiConverterString.INSTANCE.Read(stream));
                case 27:
                    return new Action.BrowserCancelled();
                case 28:
                    return new Action.SignOut();
                case 29:
                    // Tag 29 mixes three converters: a UInt64 id, a boolean and an optional
                    // string. The reads run in that order and each begins where the previous one
                    // ended. A misaligned earlier field therefore corrupts the later ones instead
                    // of failing on its own.
                    return new Action.Answer(FfiConverterUInt64.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
                case 30:
                    // SetAppLock reads an optional Pin, while Unlock at tag 33 reads a required
                    // one through the plain string converter. The two layouts differ, so moving a
                    // value between the variants means changing the converter in all three
                    // switches.
                    return new Action.SetAppLock(FfiConverterOptionalString.INSTANCE.Read(stream));
                case 31:
                    return new Action.SetAppLockBiometrics(FfiConverterBoolean.INSTANCE.Read(stream));
                case 32:
                    // BiometricsAvailable carries an optional Label. It is read here with the
                    // optional string converter and written from Label in Write.
                    return new Action.BiometricsAvailable(FfiConverterOptionalString.INSTANCE.Read(stream));
                case 33:
                    return new Action.Unlock(FfiConverterString.INSTANCE.Read(stream));
                case 34:
                    return new Action.UnlockedWithBiometrics();
                case 35:
                    return new Action.ForgotPin();
                case 36:
                    return new Action.SendLogs();
                case 37:
                    // Tag 37 reads five fields: Text, then two adjacent booleans (IncludeLogs,
                    // then IncludeId), then an optional byte array for Screenshot, then Device.
                    // The two booleans share an encoding, so swapping them in one switch only
                    // would decode without error but exchange their meanings.
                    return new Action.ReportProblem(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterOptionalByteArray.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 38:
                    return new Action.SetShakeToReport(FfiConverterBoolean.INSTANCE.Read(stream));
                case 39:
                    return new Action.ShareDone(FfiConverterUInt64.INSTANCE.Read(stream));
                case 40:
                    return new Action.ClearCache();
                case 41:
                    return new Action.RunPushCheck(FfiConverterBoolean.INSTANCE.Read(stream));
                case 42:
                    return new Action.NoticeShown(FfiConverterUInt64.INSTANCE.Read(stream));
                case 43:
                    // RoomId is read before EventId, both as strings. Tags 198 and 199 use the
                    // same two-string order for their own fields.
                    return new Action.NoticeCleared(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 44:
                    return new Action.JoinAnswer(FfiConverterBoolean.INSTANCE.Read(stream));
                case 45:
                    return new Action.DeclineAndBlock(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 46:
                    return new Action.SearchPeople(FfiConverterString.INSTANCE.Read(stream));
                case 47:
                    return new Action.SearchDirectory(FfiConverterString.INSTANCE.Read(stream));
                case 48:
                    // Tags 48 and 49 each read a room id string followed by one more string, which
                    // is Name or Topic in Write.
                    return new Action.SetRoomName(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 49:
                    return new Action.SetRoomTopic(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 50:
                    // Three strings are read in a row: RoomId, Path and Mime. The same
                    // three-string order appears at tag 219, UploadChatFace.
                    return new Action.SetRoomPhoto(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 51:
                    // Tag 51 pairs a room id string with a JoinRule. The rule is decoded by its
                    // own converter after the id.
                    return new Action.SetJoinRule(FfiConverterString.INSTANCE.Read(stream), FfiConverterTypeJoinRule.INSTANCE.Read(stream));
                case 52:
                    return new Action.EnableEncryption(FfiConverterString.INSTANCE.Read(stream));
                case 53:
                    // Tags 53 through 58 all read RoomId and then UserId as two strings, so their
                    // encodings are identical. A value written under the wrong tag among these
                    // decodes without complaint, as a different variant holding the same two ids.
                    return new Action.InviteUser(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 54:
                    return new Action.Kick(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 55:
                    return new Action.Ban(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 56:
                    return new Action.Unban(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 57:
                    return new Action.AcceptKnock(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 58:
                    return new Action.DeclineKnock(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 59:
                    return new Action.BannerTap();
                case 60:
                    return new Action.BannerDismiss();
                case 61:
                    return new Action.LinkOpened(FfiConverterUInt64.INSTANCE.Read(stream));
                case 62:
                    return new Action.VerifyThisDevice();
                case 63:
                    return new Action.VerifyUser(FfiConverterString.INSTANCE.Read(stream));
                case 64:
                    return new Action.VerificationAnswer(FfiConverterBoolean.INSTANCE.Read(stream));
                case 65:
                    return new Action.ResetIdentity();
                case 66:
                    // ResolveIdentity reuses the RoomId-then-UserId layout of tags 53 to 58, so
                    // only its tag of 66 sets it apart from them.
                    return new Action.ResolveIdentity(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 67:
                    return new Action.Unblock(FfiConverterString.INSTANCE.Read(stream));
                case 68:
                    // EnterRecoveryKey reads a single string, written from Key in Write.
                    return new Action.EnterRecoveryKey(FfiConverterString.INSTANCE.Read(stream));
                case 69:
                    return new Action.SetUpRecovery();
                case 70:
                    return new Action.RecoveryKeySaved();
                case 71:
                    return new Action.SkipVerification();
                case 72:
                    return new Action.SelectFilter(FfiConverterString.INSTANCE.Read(stream));
                case 73:
                    return new Action.NewFilter();
                case 74:
                    // EditFilter reads an Id string and then an optional FilterFocus, so the focus
                    // may be absent. The optional converter for that nested type handles absence,
                    // not this case.
                    return new Action.EditFilter(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalTypeFilterFocus.INSTANCE.Read(stream));
                case 75:
                    return new Action.FilterEmoji(FfiConverterString.INSTANCE.Read(stream));
                case 76:
                    return new Action.FilterName(FfiConverterString.INSTANCE.Read(stream));
                case 77:
                    return new Action.FilterToggleChat(FfiConverterString.INSTANCE.Read(stream));
                case 78:
                    return new Action.SaveFilter();
                case 79:
                    return new Action.CancelFilter();
                case 80:
                    return new Action.DeleteFilter(FfiConverterString.INSTANCE.Read(stream));
                case 81:
                    return new Action.ShowFilter(FfiConverterString.INSTANCE.Read(stream));
                case 82:
                    return new Action.ReorderStart();
                case 83:
                    // Tag 83 reads an Id string and then an unsigned 32-bit ToIndex. Tag 87 has
                    // the same shape with RoomId in place of Id, so neither variant can encode a
                    // negative index.
                    return new Action.MoveFilter(FfiConverterString.INSTANCE.Read(stream), FfiConverterUInt32.INSTANCE.Read(stream));
                case 84:
                    return new Action.ReorderDone();
                case 85:
                    return new Action.PinChat(FfiConverterString.INSTANCE.Read(stream));
                case 86:
                    return new Action.UnpinChat(FfiConverterString.INSTANCE.Read(stream));
                case 87:
                    return new Action.MovePin(FfiConverterString.INSTANCE.Read(stream), FfiConverterUInt32.INSTANCE.Read(stream));
                case 88:
                    return new Action.ReorderPinsStart();
                case 89:
                    return new Action.ReorderPinsDone();
                case 90:
                    return new Action.LoadMoreRooms();
                case 91:
                    return new Action.StartDm(FfiConverterString.INSTANCE.Read(stream));
                case 92:
                    return new Action.JoinRoom(FfiConverterString.INSTANCE.Read(stream));
                case 93:
                    return new Action.CreateRoom(FfiConverterString.INSTANCE.Read(stream));
                case 94:
                    return new Action.AcceptInvite(FfiConverterString.INSTANCE.Read(stream));
                case 95:
                    return new Action.DeclineInvite(FfiConverterString.INSTANCE.Read(stream));
                case 96:
                    return new Action.ArchiveChat(FfiConverterString.INSTANCE.Read(stream));
                case 97:
                    return new Action.UnarchiveChat(FfiConverterString.INSTANCE.Read(stream));
                case 98:
                    return new Action.LeaveRoom(FfiConverterString.INSTANCE.Read(stream));
                case 99:
                    // Tag 99 reads an optional RoomId, so RabbitOpen may carry no room. Compare
                    // tag 101, whose Text field is required.
                    return new Action.RabbitOpen(FfiConverterOptionalString.INSTANCE.Read(stream));
                case 100:
                    return new Action.RabbitClose();
                case 101:
                    return new Action.RabbitSend(FfiConverterString.INSTANCE.Read(stream));
                case 102:
                    return new Action.RabbitRetry();
                case 103:
                    return new Action.RabbitSetSuggestions(FfiConverterBoolean.INSTANCE.Read(stream));
                case 104:
                    // RabbitLeaveOut reads RoomId and then the LeftOut boolean, the same
                    // string-then-flag shape as tags 45, 130 and 157.
                    return new Action.RabbitLeaveOut(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 105:
                    return new Action.RabbitClearHistory();
                case 106:
                    return new Action.RabbitCardButton(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 107:
                    return new Action.RabbitChoose(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 108:
                    return new Action.RabbitStopEditing();
                case 109:
                    return new Action.RabbitRemoveDownload();
                case 110:
                    // RabbitPlaces reads a UInt64 Id, then a whole list of SendPlace values
                    // through the sequence converter. Tag 124 reads the same element type, but as
                    // a single value.
                    return new Action.RabbitPlaces(FfiConverterUInt64.INSTANCE.Read(stream), FfiConverterSequenceTypeSendPlace.INSTANCE.Read(stream));
                case 111:
                    // Tag 111 begins a run of variants that start with RoomId and then an optional
                    // RabbitHoleRoot before their own fields. Here Body and the MentionPick list
                    // follow. The Write cases put those two leading fields in the same positions,
                    // so the two sides stay aligned.
                    return new Action.SendText(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterSequenceTypeMentionPick.INSTANCE.Read(stream));
                case 112:
                    return new Action.SelectTab(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 113:
                    return new Action.FilterChannels(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 114:
                    return new Action.SaveDraft(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 115:
                    // MentionQuery ends in a second optional string, Query. Both of its trailing
                    // fields may therefore be absent, while RoomId is always present.
                    return new Action.MentionQuery(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
                case 116:
                    return new Action.JumpTo(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 117:
                    return new Action.JumpToLatest(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
                case 118:
                    return new Action.LoadNewer(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
                case 119:
                    return new Action.Scrolled(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterUInt64.INSTANCE.Read(stream));
                case 120:
                    return new Action.SetPinned(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 121:
                    return new Action.NextPin(FfiConverterString.INSTANCE.Read(stream));
                case 122:
                    // Forward ends with a sequence of strings, ToRoomIds in Write, which is read
                    // as one field after LineId.
                    return new Action.Forward(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterSequenceString.INSTANCE.Read(stream));
                case 123:
                    // CreatePoll reads five fields in order: RoomId, the optional RabbitHoleRoot,
                    // Question, the Answers list and the Multiple boolean.
                    return new Action.CreatePoll(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterSequenceString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 124:
                    return new Action.SendLocation(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterTypeSendPlace.INSTANCE.Read(stream));
                case 125:
                    return new Action.StartLiveLocation(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterUInt64.INSTANCE.Read(stream));
                case 126:
                    // Tag 126 reads Latitude and Longitude as two doubles, then an optional double
                    // for AccuracyM. The two doubles share a converter, so an order change made in
                    // one switch alone would swap the coordinates without any error.
                    return new Action.LivePosition(FfiConverterDouble.INSTANCE.Read(stream), FfiConverterDouble.INSTANCE.Read(stream), FfiConverterOptionalDouble.INSTANCE.Read(stream));
                case 127:
                    // StopLiveLocation takes an optional RoomId, so it may name no room at all.
                    return new Action.StopLiveLocation(FfiConverterOptionalString.INSTANCE.Read(stream));
                case 128:
                    return new Action.LiveLocationAccess(FfiConverterBoolean.INSTANCE.Read(stream));
                case 129:
                    return new Action.EndPoll(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 130:
                    return new Action.MarkUnread(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 131:
                    // SetNotifyMode pairs a room id with a NotifyMode. Tag 132 reads the same mode
                    // type, but after a boolean, OneToOne, instead of a room id.
                    return new Action.SetNotifyMode(FfiConverterString.INSTANCE.Read(stream), FfiConverterTypeNotifyMode.INSTANCE.Read(stream));
                case 132:
                    return new Action.SetDefaultNotifyMode(FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterTypeNotifyMode.INSTANCE.Read(stream));
                case 133:
                    return new Action.GalleryLoadMore(FfiConverterString.INSTANCE.Read(stream));
                case 134:
                    return new Action.OpenGalleryMedia(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 135:
                    return new Action.SendFile(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 136:
                    // SendPhotos has an optional string on each side of its photo list:
                    // RabbitHoleRoot before it and Caption after it.
                    return new Action.SendPhotos(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterSequenceTypePickedPhoto.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
                case 137:
                    // Tag 137 reads six fields, more than any other variant: RoomId, the optional
                    // RabbitHoleRoot, Path, Mime, a UInt64 DurationMs, and a list of UInt16 values
                    // for Waveform.
                    return new Action.SendVoice(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterUInt64.INSTANCE.Read(stream), FfiConverterSequenceUInt16.INSTANCE.Read(stream));
                case 138:
                    // VotePoll ends with two strings, LineId and then AnswerId. Like other
                    // same-type neighbours, their order is held only by matching the Write case.
                    return new Action.VotePoll(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 139:
                    return new Action.ReplyTo(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 140:
                    return new Action.EditLine(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 141:
                    return new Action.CancelComposer(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
                case 142:
                    // ToggleReaction has the three-field layout of tags 139 to 146 plus a trailing
                    // Key string.
                    return new Action.ToggleReaction(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 143:
                    return new Action.Carrot(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 144:
                    return new Action.DeleteLine(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 145:
                    return new Action.RetrySend(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 146:
                    return new Action.SendAnyway(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 147:
                    return new Action.LoadOlder(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
                case 148:
                    // Typing reads RoomId and then a boolean, which is TypingValue in Write. No
                    // RabbitHoleRoot sits between them.
                    return new Action.Typing(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 149:
                    return new Action.MarkRead(FfiConverterString.INSTANCE.Read(stream));
                case 150:
                    return new Action.OpenMedia(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 151:
                    // OpenMediaItem has the OpenMedia layout of tag 150 plus a trailing unsigned
                    // 32-bit Index.
                    return new Action.OpenMediaItem(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterUInt32.INSTANCE.Read(stream));
                case 152:
                    return new Action.JoinInvite(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 153:
                    return new Action.AddContact(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 154:
                    return new Action.MessagePerson(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 155:
                    return new Action.CloseViewer();
                case 156:
                    // SetBurn reads a room id and then a UInt64 Seconds, so the count cannot be
                    // negative.
                    return new Action.SetBurn(FfiConverterString.INSTANCE.Read(stream), FfiConverterUInt64.INSTANCE.Read(stream));
                case 157:
                    return new Action.SetMuted(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 158:
                    return new Action.IgnoreUser(FfiConverterString.INSTANCE.Read(stream));
                case 159:
                    // ReportLine reads three strings in a row, RoomId, LineId and Reason, and then
                    // the Block boolean. The strings share a converter, so their order is held
                    // only by matching the Write case.
                    return new Action.ReportLine(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 160:
                    return new Action.Search(FfiConverterString.INSTANCE.Read(stream));
                case 161:
                    // Tag 161 reads a byte array for Data. Tag 194 uses the same converter for its
                    // own Data field.
                    return new Action.LinkDeviceScanned(FfiConverterByteArray.INSTANCE.Read(stream));
                case 162:
                    return new Action.LinkDeviceCancel();
                case 163:
                    return new Action.RefreshConnections();
                case 164:
                    return new Action.ConnectStart(FfiConverterTypeBridgeNetwork.INSTANCE.Read(stream));
                case 165:
                    return new Action.ConnectChoose(FfiConverterString.INSTANCE.Read(stream));
                case 166:
                    // ConnectSubmit carries a list of ConnectValue items, decoded as one field by
                    // the sequence converter for that type.
                    return new Action.ConnectSubmit(FfiConverterSequenceTypeConnectValue.INSTANCE.Read(stream));
                case 167:
                    return new Action.ConnectCancel();
                case 168:
                    return new Action.ConnectWebPage(FfiConverterString.INSTANCE.Read(stream));
                case 169:
                    // ConnectWebCookies carries a list of WebCookie items, also read as a single
                    // field.
                    return new Action.ConnectWebCookies(FfiConverterSequenceTypeWebCookie.INSTANCE.Read(stream));
                case 170:
                    return new Action.ConnectWebMessage(FfiConverterString.INSTANCE.Read(stream));
                case 171:
                    // ConnectPickServers reads a string list, which is Ids in Write.
                    return new Action.ConnectPickServers(FfiConverterSequenceString.INSTANCE.Read(stream));
                case 172:
                    // Tags 172 and 173 share the BridgeNetwork-then-LoginId layout. Tag 174
                    // replaces the single login id with a list.
                    return new Action.Disconnect(FfiConverterTypeBridgeNetwork.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 173:
                    return new Action.Reconnect(FfiConverterTypeBridgeNetwork.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 174:
                    return new Action.KeepAccounts(FfiConverterTypeBridgeNetwork.INSTANCE.Read(stream), FfiConverterSequenceString.INSTANCE.Read(stream));
                case 175:
                    return new Action.RefreshPlan();
                case 176:
                    // BuyPlan decodes a PlanTier. Tag 188 reads the same tier type followed by an
                    // unsigned Months count.
                    return new Action.BuyPlan(FfiConverterTypePlanTier.INSTANCE.Read(stream));
                case 177:
                    return new Action.PurchaseDone();
                case 178:
                    return new Action.PurchaseFailed();
                case 179:
                    return new Action.ManagePlan();
                case 180:
                    return new Action.PlanSuccessDone();
                case 181:
                    // Tags 181 and 182 each read one value of their own type, PurchaseChannel or
                    // PlanPeriod, through that type's converter.
                    return new Action.SetPurchaseChannel(FfiConverterTypePurchaseChannel.INSTANCE.Read(stream));
                case 182:
                    return new Action.SetPlanPeriod(FfiConverterTypePlanPeriod.INSTANCE.Read(stream));
                case 183:
                    // StorePrices reads a list of StorePrice entries as one field.
                    return new Action.StorePrices(FfiConverterSequenceTypeStorePrice.INSTANCE.Read(stream));
                case 184:
                    // GiftOpen reads an optional Recipient, so it may name nobody. GiftSearch and
                    // GiftPick, just after it, each require their string.
                    return new Action.GiftOpen(FfiConverterOptionalString.INSTANCE.Read(stream));
                case 185:
                    return new Action.GiftSearch(FfiConverterString.INSTANCE.Read(stream));
                case 186:
                    return new Action.GiftPick(FfiConverterString.INSTANCE.Read(stream));
                case 187:
                    return new Action.GiftBack();
                case 188:
                    return new Action.GiftChoose(FfiConverterTypePlanTier.INSTANCE.Read(stream), FfiConverterUInt32.INSTANCE.Read(stream));
                case 189:
                    return new Action.GiftGive();
                case 190:
                    return new Action.GiftPurchaseDone(FfiConverterBoolean.INSTANCE.Read(stream));
                case 191:
                    return new Action.GiftClose();
                case 192:
                    return new Action.WatchAdd();
                case 193:
                    return new Action.WatchLinkCancel();
                case 194:
                    return new Action.WatchLinkReceived(FfiConverterByteArray.INSTANCE.Read(stream));
                case 195:
                    return new Action.WatchLinkSent(FfiConverterUInt64.INSTANCE.Read(stream));
                case 196:
                    return new Action.DeviceLock(FfiConverterBoolean.INSTANCE.Read(stream));
                case 197:
                    // NotificationReply reads RoomId, EventId, an optional ThreadRoot and Body, in
                    // that order. The optional field sits between required strings, so its
                    // encoding must match Write exactly for Body to be found.
                    return new Action.NotificationReply(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 198:
                    return new Action.NotificationCarrot(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 199:
                    return new Action.NotificationMarkRead(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 200:
                    return new Action.CarSend(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 201:
                    // CallStart reads a room id and then the Video boolean.
                    return new Action.CallStart(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 202:
                    return new Action.CallAnswer();
                case 203:
                    return new Action.CallDecline();
                case 204:
                    return new Action.CallHangUp();
                case 205:
                    return new Action.CallMicrophone(FfiConverterBoolean.INSTANCE.Read(stream));
                case 206:
                    return new Action.CallCamera(FfiConverterBoolean.INSTANCE.Read(stream));
                case 207:
                    return new Action.CallFlipCamera();
                case 208:
                    return new Action.CallSpeaker(FfiConverterBoolean.INSTANCE.Read(stream));
                case 209:
                    // CallMediaState reads CallId, two booleans (Connected, then Reconnecting) and
                    // a list of CallMediaPerson values. The adjacent booleans would swap silently
                    // if reordered in one switch only.
                    return new Action.CallMediaState(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterSequenceTypeCallMediaPerson.INSTANCE.Read(stream));
                case 210:
                    return new Action.CallTrackShape(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 211:
                    return new Action.CallMediaFailed(FfiConverterString.INSTANCE.Read(stream));
                case 212:
                    return new Action.CallPermissionDenied(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 213:
                    return new Action.CallCapable(FfiConverterBoolean.INSTANCE.Read(stream));
                case 214:
                    return new Action.SetSendOn(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 215:
                    // SetDefaultSendOn reads an optional TargetRoomId, whereas SetSendOn at tag
                    // 214 requires one.
                    return new Action.SetDefaultSendOn(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
                case 216:
                    // MergeChats reads the Into string and then the RoomIds list.
                    return new Action.MergeChats(FfiConverterString.INSTANCE.Read(stream), FfiConverterSequenceString.INSTANCE.Read(stream));
                case 217:
                    return new Action.SplitChat(FfiConverterString.INSTANCE.Read(stream));
                case 218:
                    return new Action.SetChatFace(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
                case 219:
                    return new Action.UploadChatFace(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 220:
                    return new Action.SetChatName(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
                case 221:
                    return new Action.SplitAll(FfiConverterString.INSTANCE.Read(stream));
                case 222:
                    // AnswerMergeSuggestion reads two room ids followed by the Merge boolean.
                    return new Action.AnswerMergeSuggestion(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream));
                case 223:
                    return new Action.MergePickerQuery(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
                case 224:
                    // 224 is the highest tag used. A new variant needs a number not used above,
                    // and this switch, AllocationSize and Write must all be extended together.
                    return new Action.ToastAction(FfiConverterUInt64.INSTANCE.Read(stream));
                default:
                    // Any tag outside 1 to 224 lands here. The message embeds the number that was
                    // read, which helps show where a stream went out of step. No Action is
                    // returned for bad input, so callers never receive a placeholder.
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeAction.Read()", value));
            }
        }

        /// <summary>
        /// Predicts how many bytes Write emits for the given value: 4 for the int tag, plus
        /// whatever each field's converter reports for that field's current value. It walks the
        /// same variants and the same field lists as Write, so the two must change together. A
        /// field-less variant costs exactly 4. Strings, sequences and optional fields are measured
        /// from the actual value, so the total is computed per value rather than fixed per variant.
        /// </summary>
        public override int AllocationSize(Action value) {
            // Type patterns are tried from top to bottom and every case returns, so a value
            // matches exactly one branch. A null value matches no type pattern and drops to the
            // default branch.
            switch (value) {
                case Action.Clock variant_value:
                    // For tag 1 the total is 4 for the tag plus what FfiConverterInt32 reports for
                    // UtcOffsetMinutes. If that converter reports 4, as a 32-bit value would need,
                    // Clock totals 8 bytes.
                    return 4
                        + FfiConverterInt32.INSTANCE.AllocationSize(variant_value.UtcOffsetMinutes);
                case Action.Languages variant_value:
                    // The list's size is delegated whole to the sequence converter, matching the
                    // single Write call for LanguagesValue.
                    return 4
                        + FfiConverterSequenceString.INSTANCE.AllocationSize(variant_value.LanguagesValue);
                case Action.SetLanguage variant_value:
                    // Code is measured with the same optional converter that Write uses, so
                    // whatever that converter emits for an absent code is counted as well.
                    return 4
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.Code);
                case Action.Lifecycle variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Foreground);
                case Action.PushToken variant_value:
                    // Two terms for two fields, in Write's order: the Token string, then the
                    // Sandbox boolean. Order does not change a sum, but keeping it aligned with
                    // Write makes a missing or extra term easy to spot.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Token)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Sandbox);
                case Action.SetNotificationPreview variant_value:
                    return 4
                        + FfiConverterTypeNotificationPreview.INSTANCE.AllocationSize(variant_value.Preview);
                case Action.SetCarMessages variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.On);
                case Action.SetLaunchAtStartup variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.On);
                case Action.SetInterfaceScale variant_value:
                    // Percent is measured with the optional unsigned converter, matching tag 9's
                    // Write call.
                    return 4
                        + FfiConverterOptionalUInt32.INSTANCE.AllocationSize(variant_value.Percent);
                case Action.SetSounds variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.On);
                case Action.SetVibration variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.On);
                case Action.SetPhoto variant_value:
                    // SetPhoto sums two string sizes, so its total depends on the lengths of both
                    // Path and Mime.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Path)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Mime);
                case Action.SetPhotoFrom variant_value:
                    return 4
                        + FfiConverterTypeBridgeNetwork.INSTANCE.AllocationSize(variant_value.Network);
                case Action.RemovePhoto variant_value:
                    // RemovePhoto has no fields, so its size is the tag alone: 4, matching Write's
                    // lone WriteInt(14).
                    return 4;
                case Action.SetDisplayName variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Name);
                case Action.ToastShown variant_value:
                    return 4
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.Id);
                case Action.RoomOpened variant_value:
                    return 4
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.Id);
                case Action.SetUpdateSource variant_value:
                    return 4
                        + FfiConverterTypeUpdateSource.INSTANCE.AllocationSize(variant_value.Source);
                case Action.UpdateReady variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Version)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Restart);
                case Action.UpdateOpen variant_value:
                    // UpdateOpen, UpdateLater and UpdateNow each cost only the 4 tag bytes, since
                    // their Write cases emit nothing after the tag.
                    return 4;
                case Action.UpdateLater variant_value:
                    return 4;
                case Action.UpdateNow variant_value:
                    return 4;
                case Action.SetServer variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Server);
                case Action.Continue variant_value:
                    return 4;
                case Action.PasswordSignIn variant_value:
                    // PasswordSignIn sums two string sizes, so its total grows with the lengths of
                    // Username and Password.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Username)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Password);
                case Action.BrowserCallback variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Url);
                case Action.BrowserCancelled variant_value:
                    return 4;
                case Action.SignOut variant_value:
                    return 4;
                case Action.Answer variant_value:
                    // Answer is 4 plus the UInt64 Id, the Yes boolean and the optional Text: three
                    // terms for the three values Write emits.
                    return 4
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.Id)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Yes)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.Text);
                case Action.SetAppLock variant_value:
                    return 4
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.Pin);
                case Action.SetAppLockBiometrics variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.On);
                case Action.BiometricsAvailable variant_value:
                    return 4
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.Label);
                case Action.Unlock variant_value:
                    // Unlock measures Pin with the plain string converter, unlike SetAppLock
                    // above, which measures an optional Pin. Each case must use the same converter
                    // as its Write case.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Pin);
                case Action.UnlockedWithBiometrics variant_value:
                    return 4;
                case Action.ForgotPin variant_value:
                    return 4;
                case Action.SendLogs variant_value:
                    return 4;
                case Action.ReportProblem variant_value:
                    // ReportProblem's five terms follow Write's five calls. The Screenshot term
                    // comes from the optional byte array converter and is measured from the actual
                    // Screenshot value.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Text)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.IncludeLogs)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.IncludeId)
                        + FfiConverterOptionalByteArray.INSTANCE.AllocationSize(variant_value.Screenshot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Device);
                case Action.SetShakeToReport variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.On);
                case Action.ShareDone variant_value:
                    return 4
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.Id);
                case Action.ClearCache variant_value:
                    return 4;
                case Action.RunPushCheck variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.NotificationsAllowed);
                case Action.NoticeShown variant_value:
                    return 4
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.Id);
                case Action.NoticeCleared variant_value:
                    // NoticeCleared adds the sizes of its two strings, RoomId and EventId.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.EventId);
                case Action.JoinAnswer variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Primary);
                case Action.DeclineAndBlock variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Report);
                case Action.SearchPeople variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Query);
                case Action.SearchDirectory variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Query);
                case Action.SetRoomName variant_value:
                    // SetRoomName and SetRoomTopic below each add a room id and one more string.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Name);
                case Action.SetRoomTopic variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Topic);
                case Action.SetRoomPhoto variant_value:
                    // SetRoomPhoto adds three string sizes: RoomId, Path and Mime.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Path)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Mime);
                case Action.SetJoinRule variant_value:
                    // SetJoinRule measures Rule with the JoinRule converter after the room id
                    // string.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterTypeJoinRule.INSTANCE.AllocationSize(variant_value.Rule);
                case Action.EnableEncryption variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.InviteUser variant_value:
                    // Tags 53 to 58 share this two-term formula, RoomId plus UserId, because their
                    // Write cases emit the same two strings.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.UserId);
                case Action.Kick variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.UserId);
                case Action.Ban variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.UserId);
                case Action.Unban variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.UserId);
                case Action.AcceptKnock variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.UserId);
                case Action.DeclineKnock variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.UserId);
                case Action.BannerTap variant_value:
                    return 4;
                case Action.BannerDismiss variant_value:
                    return 4;
                case Action.LinkOpened variant_value:
                    return 4
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.Id);
                case Action.VerifyThisDevice variant_value:
                    return 4;
                case Action.VerifyUser variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.UserId);
                case Action.VerificationAnswer variant_value:
                    // VerificationAnswer uses the one-boolean formula shared by the other
                    // single-flag variants.
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Primary);
                case Action.ResetIdentity variant_value:
                    return 4;
                case Action.ResolveIdentity variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.UserId);
                case Action.Unblock variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.UserId);
                case Action.EnterRecoveryKey variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Key);
                case Action.SetUpRecovery variant_value:
                    return 4;
                case Action.RecoveryKeySaved variant_value:
                    return 4;
                case Action.SkipVerification variant_value:
                    return 4;
                case Action.SelectFilter variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Id);
                case Action.NewFilter variant_value:
                    return 4;
                case Action.EditFilter variant_value:
                    // EditFilter measures Focus with the optional FilterFocus converter, so an
                    // unset focus is sized as well.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Id)
                        + FfiConverterOptionalTypeFilterFocus.INSTANCE.AllocationSize(variant_value.Focus);
                case Action.FilterEmoji variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Emoji);
                case Action.FilterName variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Name);
                case Action.FilterToggleChat variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.SaveFilter variant_value:
                    return 4;
                case Action.CancelFilter variant_value:
                    return 4;
                case Action.DeleteFilter variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Id);
                case Action.ShowFilter variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Id);
                case Action.ReorderStart variant_value:
                    return 4;
                case Action.MoveFilter variant_value:
                    // MoveFilter adds an Id string and an unsigned 32-bit ToIndex. MovePin below
                    // uses the same formula with RoomId.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Id)
                        + FfiConverterUInt32.INSTANCE.AllocationSize(variant_value.ToIndex);
                case Action.ReorderDone variant_value:
                    return 4;
                case Action.PinChat variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.UnpinChat variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.MovePin variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterUInt32.INSTANCE.AllocationSize(variant_value.ToIndex);
                case Action.ReorderPinsStart variant_value:
                    return 4;
                case Action.ReorderPinsDone variant_value:
                    return 4;
                case Action.LoadMoreRooms variant_value:
                    return 4;
                case Action.StartDm variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.UserId);
                case Action.JoinRoom variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.IdOrAlias);
                case Action.CreateRoom variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Name);
                case Action.AcceptInvite variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.DeclineInvite variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.ArchiveChat variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.UnarchiveChat variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.LeaveRoom variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.RabbitOpen variant_value:
                    // RabbitOpen measures an optional RoomId, so a call with no room is still
                    // sized correctly.
                    return 4
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.RabbitClose variant_value:
                    return 4;
                case Action.RabbitSend variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Text);
                case Action.RabbitRetry variant_value:
                    return 4;
                case Action.RabbitSetSuggestions variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.On);
                case Action.RabbitLeaveOut variant_value:
                    // RabbitLeaveOut adds a RoomId string and the LeftOut boolean.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.LeftOut);
                case Action.RabbitClearHistory variant_value:
                    return 4;
                case Action.RabbitCardButton variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.CardId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Button);
                case Action.RabbitChoose variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.CardId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.ChoiceId);
                case Action.RabbitStopEditing variant_value:
                    return 4;
                case Action.RabbitRemoveDownload variant_value:
                    return 4;
                case Action.RabbitPlaces variant_value:
                    // RabbitPlaces adds a UInt64 Id and the size of the whole Places list, taken
                    // from the SendPlace sequence converter.
                    return 4
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.Id)
                        + FfiConverterSequenceTypeSendPlace.INSTANCE.AllocationSize(variant_value.Places);
                case Action.SendText variant_value:
                    // SendText has four terms: RoomId, the optional RabbitHoleRoot, Body and the
                    // Mentions list. The leading RoomId and RabbitHoleRoot terms recur in most
                    // variants from here through tag 154.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Body)
                        + FfiConverterSequenceTypeMentionPick.INSTANCE.AllocationSize(variant_value.Mentions);
                case Action.SelectTab variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Tab);
                case Action.FilterChannels variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Query);
                case Action.SaveDraft variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Text);
                case Action.MentionQuery variant_value:
                    // MentionQuery measures two optional strings, RabbitHoleRoot and Query, after
                    // the required RoomId.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.Query);
                case Action.JumpTo variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.EventId);
                case Action.JumpToLatest variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot);
                case Action.LoadNewer variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot);
                case Action.Scrolled variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.Id);
                case Action.SetPinned variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Pinned);
                case Action.NextPin variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.Forward variant_value:
                    // Forward ends with the ToRoomIds list, whose size comes from the string
                    // sequence converter.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId)
                        + FfiConverterSequenceString.INSTANCE.AllocationSize(variant_value.ToRoomIds);
                case Action.CreatePoll variant_value:
                    // CreatePoll has five terms, one per Write call: RoomId, RabbitHoleRoot,
                    // Question, Answers and Multiple.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Question)
                        + FfiConverterSequenceString.INSTANCE.AllocationSize(variant_value.Answers)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Multiple);
                case Action.SendLocation variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterTypeSendPlace.INSTANCE.AllocationSize(variant_value.Place);
                case Action.StartLiveLocation variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.DurationMs);
                case Action.LivePosition variant_value:
                    // LivePosition adds two doubles and an optional double, in the same order
                    // Write emits them.
                    return 4
                        + FfiConverterDouble.INSTANCE.AllocationSize(variant_value.Latitude)
                        + FfiConverterDouble.INSTANCE.AllocationSize(variant_value.Longitude)
                        + FfiConverterOptionalDouble.INSTANCE.AllocationSize(variant_value.AccuracyM);
                case Action.StopLiveLocation variant_value:
                    return 4
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.LiveLocationAccess variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Background);
                case Action.EndPoll variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId);
                case Action.MarkUnread variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Unread);
                case Action.SetNotifyMode variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterTypeNotifyMode.INSTANCE.AllocationSize(variant_value.Mode);
                case Action.SetDefaultNotifyMode variant_value:
                    // SetDefaultNotifyMode sizes a boolean and a NotifyMode. It has no room id
                    // term, unlike SetNotifyMode above.
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.OneToOne)
                        + FfiConverterTypeNotifyMode.INSTANCE.AllocationSize(variant_value.Mode);
                case Action.GalleryLoadMore variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.OpenGalleryMedia variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.ItemId);
                case Action.SendFile variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Path)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Mime);
                case Action.SendPhotos variant_value:
                    // SendPhotos measures two optional strings and the Photos list, which is sized
                    // by the PickedPhoto sequence converter.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterSequenceTypePickedPhoto.INSTANCE.AllocationSize(variant_value.Photos)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.Caption);
                case Action.SendVoice variant_value:
                    // SendVoice has six terms, the most of any variant, ending with the Waveform
                    // list of UInt16 values.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Path)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Mime)
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.DurationMs)
                        + FfiConverterSequenceUInt16.INSTANCE.AllocationSize(variant_value.Waveform);
                case Action.VotePoll variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.AnswerId);
                case Action.ReplyTo variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId);
                case Action.EditLine variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId);
                case Action.CancelComposer variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot);
                case Action.ToggleReaction variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Key);
                case Action.Carrot variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId);
                case Action.DeleteLine variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId);
                case Action.RetrySend variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId);
                case Action.SendAnyway variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId);
                case Action.LoadOlder variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot);
                case Action.Typing variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.TypingValue);
                case Action.MarkRead variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.OpenMedia variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId);
                case Action.OpenMediaItem variant_value:
                    // OpenMediaItem adds an unsigned 32-bit Index term to the three terms used by
                    // OpenMedia.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId)
                        + FfiConverterUInt32.INSTANCE.AllocationSize(variant_value.Index);
                case Action.JoinInvite variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId);
                case Action.AddContact variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId);
                case Action.MessagePerson variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.RabbitHoleRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId);
                case Action.CloseViewer variant_value:
                    return 4;
                case Action.SetBurn variant_value:
                    // SetBurn adds a room id string and the UInt64 Seconds.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.Seconds);
                case Action.SetMuted variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Muted);
                case Action.IgnoreUser variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.UserId);
                case Action.ReportLine variant_value:
                    // ReportLine adds three string sizes and a boolean, one term per Write call.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LineId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Reason)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Block);
                case Action.Search variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Query);
                case Action.LinkDeviceScanned variant_value:
                    // LinkDeviceScanned measures Data with the byte array converter, so its size
                    // depends on the scanned bytes. WatchLinkReceived uses the same formula.
                    return 4
                        + FfiConverterByteArray.INSTANCE.AllocationSize(variant_value.Data);
                case Action.LinkDeviceCancel variant_value:
                    return 4;
                case Action.RefreshConnections variant_value:
                    return 4;
                case Action.ConnectStart variant_value:
                    return 4
                        + FfiConverterTypeBridgeNetwork.INSTANCE.AllocationSize(variant_value.Network);
                case Action.ConnectChoose variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.FlowId);
                case Action.ConnectSubmit variant_value:
                    // ConnectSubmit's size is that of the whole Values list, from the ConnectValue
                    // sequence converter.
                    return 4
                        + FfiConverterSequenceTypeConnectValue.INSTANCE.AllocationSize(variant_value.Values);
                case Action.ConnectCancel variant_value:
                    return 4;
                case Action.ConnectWebPage variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Url);
                case Action.ConnectWebCookies variant_value:
                    return 4
                        + FfiConverterSequenceTypeWebCookie.INSTANCE.AllocationSize(variant_value.Cookies);
                case Action.ConnectWebMessage variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Message);
                case Action.ConnectPickServers variant_value:
                    return 4
                        + FfiConverterSequenceString.INSTANCE.AllocationSize(variant_value.Ids);
                case Action.Disconnect variant_value:
                    // Disconnect and Reconnect share this formula: a BridgeNetwork plus one
                    // LoginId string.
                    return 4
                        + FfiConverterTypeBridgeNetwork.INSTANCE.AllocationSize(variant_value.Network)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LoginId);
                case Action.Reconnect variant_value:
                    return 4
                        + FfiConverterTypeBridgeNetwork.INSTANCE.AllocationSize(variant_value.Network)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.LoginId);
                case Action.KeepAccounts variant_value:
                    // KeepAccounts sizes a BridgeNetwork plus the LoginIds list, not a single id.
                    return 4
                        + FfiConverterTypeBridgeNetwork.INSTANCE.AllocationSize(variant_value.Network)
                        + FfiConverterSequenceString.INSTANCE.AllocationSize(variant_value.LoginIds);
                case Action.RefreshPlan variant_value:
                    return 4;
                case Action.BuyPlan variant_value:
                    // BuyPlan measures one PlanTier through that type's converter.
                    return 4
                        + FfiConverterTypePlanTier.INSTANCE.AllocationSize(variant_value.Tier);
                case Action.PurchaseDone variant_value:
                    return 4;
                case Action.PurchaseFailed variant_value:
                    return 4;
                case Action.ManagePlan variant_value:
                    return 4;
                case Action.PlanSuccessDone variant_value:
                    return 4;
                case Action.SetPurchaseChannel variant_value:
                    return 4
                        + FfiConverterTypePurchaseChannel.INSTANCE.AllocationSize(variant_value.Channel);
                case Action.SetPlanPeriod variant_value:
                    return 4
                        + FfiConverterTypePlanPeriod.INSTANCE.AllocationSize(variant_value.Period);
                case Action.StorePrices variant_value:
                    return 4
                        + FfiConverterSequenceTypeStorePrice.INSTANCE.AllocationSize(variant_value.Prices);
                case Action.GiftOpen variant_value:
                    return 4
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.Recipient);
                case Action.GiftSearch variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Query);
                case Action.GiftPick variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.UserId);
                case Action.GiftBack variant_value:
                    return 4;
                case Action.GiftChoose variant_value:
                    // GiftChoose adds a PlanTier and an unsigned 32-bit Months count.
                    return 4
                        + FfiConverterTypePlanTier.INSTANCE.AllocationSize(variant_value.Tier)
                        + FfiConverterUInt32.INSTANCE.AllocationSize(variant_value.Months);
                case Action.GiftGive variant_value:
                    return 4;
                case Action.GiftPurchaseDone variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Ok);
                case Action.GiftClose variant_value:
                    return 4;
                case Action.WatchAdd variant_value:
                    return 4;
                case Action.WatchLinkCancel variant_value:
                    return 4;
                case Action.WatchLinkReceived variant_value:
                    return 4
                        + FfiConverterByteArray.INSTANCE.AllocationSize(variant_value.Data);
                case Action.WatchLinkSent variant_value:
                    return 4
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.Id);
                case Action.DeviceLock variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Secure);
                case Action.NotificationReply variant_value:
                    // NotificationReply adds RoomId, EventId, the optional ThreadRoot and Body,
                    // the same four fields its Write case emits.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.EventId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.ThreadRoot)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Body);
                case Action.NotificationCarrot variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.EventId);
                case Action.NotificationMarkRead variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.EventId);
                case Action.CarSend variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Body);
                case Action.CallStart variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Video);
                case Action.CallAnswer variant_value:
                    return 4;
                case Action.CallDecline variant_value:
                    return 4;
                case Action.CallHangUp variant_value:
                    return 4;
                case Action.CallMicrophone variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.On);
                case Action.CallCamera variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.On);
                case Action.CallFlipCamera variant_value:
                    return 4;
                case Action.CallSpeaker variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.On);
                case Action.CallMediaState variant_value:
                    // CallMediaState adds CallId, two booleans and the People list of
                    // CallMediaPerson values.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.CallId)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Connected)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Reconnecting)
                        + FfiConverterSequenceTypeCallMediaPerson.INSTANCE.AllocationSize(variant_value.People);
                case Action.CallTrackShape variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.CallId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Identity)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Landscape);
                case Action.CallMediaFailed variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.CallId);
                case Action.CallPermissionDenied variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.CallId)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Camera);
                case Action.CallCapable variant_value:
                    return 4
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Capable);
                case Action.SetSendOn variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.TargetRoomId);
                case Action.SetDefaultSendOn variant_value:
                    // SetDefaultSendOn measures an optional TargetRoomId, while SetSendOn above
                    // measures a required one.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.TargetRoomId);
                case Action.MergeChats variant_value:
                    // MergeChats adds the Into string and the RoomIds list.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Into)
                        + FfiConverterSequenceString.INSTANCE.AllocationSize(variant_value.RoomIds);
                case Action.SplitChat variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.SetChatFace variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.FromRoom);
                case Action.UploadChatFace variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Path)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Mime);
                case Action.SetChatName variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.Name);
                case Action.SplitAll variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId);
                case Action.AnswerMergeSuggestion variant_value:
                    // AnswerMergeSuggestion adds two room id strings and the Merge boolean.
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.OtherRoomId)
                        + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Merge);
                case Action.MergePickerQuery variant_value:
                    return 4
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.RoomId)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Query);
                case Action.ToastAction variant_value:
                    // ToastAction, at tag 224, is the last variant: 4 plus one UInt64 Id.
                    return 4
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.Id);
                default:
                    // A null value, or any Action object that no case above names, ends here. No
                    // size is guessed for it; an InternalException is thrown instead.
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeAction.AllocationSize()", value));
            }
        }

        /// <summary>
        /// Encodes the value at the stream's current position: first its tag, then each field, in
        /// the order shown, through the matching converter, and nothing else. The tag written here
        /// is the one Read uses to pick the variant, and the field order here is the order in which
        /// Read consumes the fields. Each case returns right after its last field, so each call
        /// writes the bytes of one variant only.
        /// </summary>
        public override void Write(Action value, BigEndianStream stream) {
            // A null value, or any Action object no case names, reaches the default branch and
            // throws before anything is written.
            switch (value) {
                case Action.Clock variant_value: {
                        // The tag is written before the field so that Read can choose Clock, and
                        // with it an Int32 read, before it touches the field bytes.
                        stream.WriteInt(1);
                        FfiConverterInt32.INSTANCE.Write(variant_value.UtcOffsetMinutes, stream);
                        return;
                    }
                case Action.Languages variant_value: {
                        // Tag 2 writes LanguagesValue as one sequence. Read passes the list it
                        // gets back straight to the Languages constructor.
                        stream.WriteInt(2);
                        FfiConverterSequenceString.INSTANCE.Write(variant_value.LanguagesValue, stream);
                        return;
                    }
                case Action.SetLanguage variant_value: {
                        stream.WriteInt(3);
                        // Code goes through the optional string converter, so a variant holding no
                        // code is still written.
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.Code, stream);
                        return;
                    }
                case Action.Lifecycle variant_value: {
                        stream.WriteInt(4);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Foreground, stream);
                        return;
                    }
                case Action.PushToken variant_value: {
                        // Tag 5 must match the case 5 in Read, which expects a string and then a
                        // boolean.
                        stream.WriteInt(5);
                        FfiConverterString.INSTANCE.Write(variant_value.Token, stream);
                        // Sandbox is written after Token because Read reads the boolean second.
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Sandbox, stream);
                        return;
                    }
                case Action.SetNotificationPreview variant_value: {
                        stream.WriteInt(6);
                        FfiConverterTypeNotificationPreview.INSTANCE.Write(variant_value.Preview, stream);
                        return;
                    }
                case Action.SetCarMessages variant_value: {
                        stream.WriteInt(7);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.On, stream);
                        return;
                    }
                case Action.SetLaunchAtStartup variant_value: {
                        stream.WriteInt(8);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.On, stream);
                        return;
                    }
                case Action.SetInterfaceScale variant_value: {
                        stream.WriteInt(9);
                        // Percent goes through the optional unsigned 32-bit converter, matching
                        // what Read expects after tag 9.
                        FfiConverterOptionalUInt32.INSTANCE.Write(variant_value.Percent, stream);
                        return;
                    }
                case Action.SetSounds variant_value: {
                        stream.WriteInt(10);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.On, stream);
                        return;
                    }
                case Action.SetVibration variant_value: {
                        stream.WriteInt(11);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.On, stream);
                        return;
                    }
                case Action.SetPhoto variant_value: {
                        stream.WriteInt(12);
                        FfiConverterString.INSTANCE.Write(variant_value.Path, stream);
                        // Mime follows Path. Both are strings, so this order must match Read
                        // exactly, or the two values arrive exchanged.
                        FfiConverterString.INSTANCE.Write(variant_value.Mime, stream);
                        return;
                    }
                case Action.SetPhotoFrom variant_value: {
                        stream.WriteInt(13);
                        // The BridgeNetwork converter writes Network, the only field of tag 13.
                        FfiConverterTypeBridgeNetwork.INSTANCE.Write(variant_value.Network, stream);
                        return;
                    }
                case Action.RemovePhoto variant_value: {
                        // RemovePhoto writes only its tag. That is the 4 bytes AllocationSize
                        // reports for it.
                        stream.WriteInt(14);
                        return;
                    }
                case Action.SetDisplayName variant_value: {
                        stream.WriteInt(15);
                        FfiConverterString.INSTANCE.Write(variant_value.Name, stream);
                        return;
                    }
                case Action.ToastShown variant_value: {
                        stream.WriteInt(16);
                        FfiConverterUInt64.INSTANCE.Write(variant_value.Id, stream);
                        return;
                    }
                case Action.RoomOpened variant_value: {
                        stream.WriteInt(17);
                        FfiConverterUInt64.INSTANCE.Write(variant_value.Id, stream);
                        return;
                    }
                case Action.SetUpdateSource variant_value: {
                        stream.WriteInt(18);
                        FfiConverterTypeUpdateSource.INSTANCE.Write(variant_value.Source, stream);
                        return;
                    }
                case Action.UpdateReady variant_value: {
                        stream.WriteInt(19);
                        FfiConverterString.INSTANCE.Write(variant_value.Version, stream);
                        // Restart follows the Version string, as Read expects under tag 19.
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Restart, stream);
                        return;
                    }
                case Action.UpdateOpen variant_value: {
                        // Tags 20, 21 and 22 write nothing after the tag.
                        stream.WriteInt(20);
                        return;
                    }
                case Action.UpdateLater variant_value: {
                        stream.WriteInt(21);
                        return;
                    }
                case Action.UpdateNow variant_value: {
                        stream.WriteInt(22);
                        return;
                    }
                case Action.SetServer variant_value: {
                        stream.WriteInt(23);
                        FfiConverterString.INSTANCE.Write(variant_value.Server, stream);
                        return;
                    }
                case Action.Continue variant_value: {
                        stream.WriteInt(24);
                        return;
                    }
                case Action.PasswordSignIn variant_value: {
                        stream.WriteInt(25);
                        FfiConverterString.INSTANCE.Write(variant_value.Username, stream);
                        // Password is written after Username. Both are strings, so only this order
                        // keeps them in their own parameters when Read rebuilds the variant.
                        FfiConverterString.INSTANCE.Write(variant_value.Password, stream);
                        return;
                    }
                case Action.BrowserCallback variant_value: {
                        stream.WriteInt(26);
                        FfiConverterString.INSTANCE.Write(variant_value.Url, stream);
                        return;
                    }
                case Action.BrowserCancelled variant_value: {
                        stream.WriteInt(27);
                        return;
                    }
                case Action.SignOut variant_value: {
                        stream.WriteInt(28);
                        return;
                    }
                case Action.Answer variant_value: {
                        stream.WriteInt(29);
                        // Answer writes Id, Yes and Text in that order, using three different
                        // converters.
                        FfiConverterUInt64.INSTANCE.Write(variant_value.Id, stream);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Yes, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.Text, stream);
                        return;
                    }
                case Action.SetAppLock variant_value: {
                        stream.WriteInt(30);
                        // SetAppLock writes Pin as an optional string. Unlock below writes its Pin
                        // as a required one.
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.Pin, stream);
                        return;
                    }
                case Action.SetAppLockBiometrics variant_value: {
                        stream.WriteInt(31);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.On, stream);
                        return;
                    }
                case Action.BiometricsAvailable variant_value: {
                        stream.WriteInt(32);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.Label, stream);
                        return;
                    }
                case Action.Unlock variant_value: {
                        stream.WriteInt(33);
                        FfiConverterString.INSTANCE.Write(variant_value.Pin, stream);
                        return;
                    }
                case Action.UnlockedWithBiometrics variant_value: {
                        stream.WriteInt(34);
                        return;
                    }
                case Action.ForgotPin variant_value: {
                        stream.WriteInt(35);
                        return;
                    }
                case Action.SendLogs variant_value: {
                        stream.WriteInt(36);
                        return;
                    }
                case Action.ReportProblem variant_value: {
                        stream.WriteInt(37);
                        FfiConverterString.INSTANCE.Write(variant_value.Text, stream);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.IncludeLogs, stream);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.IncludeId, stream);
                        // Screenshot goes through the optional byte array converter, placed
                        // between the two booleans and Device.
                        FfiConverterOptionalByteArray.INSTANCE.Write(variant_value.Screenshot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Device, stream);
                        return;
                    }
                case Action.SetShakeToReport variant_value: {
                        stream.WriteInt(38);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.On, stream);
                        return;
                    }
                case Action.ShareDone variant_value: {
                        stream.WriteInt(39);
                        FfiConverterUInt64.INSTANCE.Write(variant_value.Id, stream);
                        return;
                    }
                case Action.ClearCache variant_value: {
                        stream.WriteInt(40);
                        return;
                    }
                case Action.RunPushCheck variant_value: {
                        stream.WriteInt(41);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.NotificationsAllowed, stream);
                        return;
                    }
                case Action.NoticeShown variant_value: {
                        stream.WriteInt(42);
                        FfiConverterUInt64.INSTANCE.Write(variant_value.Id, stream);
                        return;
                    }
                case Action.NoticeCleared variant_value: {
                        stream.WriteInt(43);
                        // NoticeCleared writes RoomId before EventId.
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.EventId, stream);
                        return;
                    }
                case Action.JoinAnswer variant_value: {
                        stream.WriteInt(44);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Primary, stream);
                        return;
                    }
                case Action.DeclineAndBlock variant_value: {
                        stream.WriteInt(45);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Report, stream);
                        return;
                    }
                case Action.SearchPeople variant_value: {
                        stream.WriteInt(46);
                        FfiConverterString.INSTANCE.Write(variant_value.Query, stream);
                        return;
                    }
                case Action.SearchDirectory variant_value: {
                        stream.WriteInt(47);
                        FfiConverterString.INSTANCE.Write(variant_value.Query, stream);
                        return;
                    }
                case Action.SetRoomName variant_value: {
                        stream.WriteInt(48);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Name, stream);
                        return;
                    }
                case Action.SetRoomTopic variant_value: {
                        stream.WriteInt(49);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Topic, stream);
                        return;
                    }
                case Action.SetRoomPhoto variant_value: {
                        stream.WriteInt(50);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Path, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Mime, stream);
                        return;
                    }
                case Action.SetJoinRule variant_value: {
                        stream.WriteInt(51);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        // The JoinRule converter writes Rule after the room id.
                        FfiConverterTypeJoinRule.INSTANCE.Write(variant_value.Rule, stream);
                        return;
                    }
                case Action.EnableEncryption variant_value: {
                        stream.WriteInt(52);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.InviteUser variant_value: {
                        stream.WriteInt(53);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        // InviteUser writes RoomId then UserId, the same bytes as tags 54 to 58.
                        // Only the tag written just above distinguishes them.
                        FfiConverterString.INSTANCE.Write(variant_value.UserId, stream);
                        return;
                    }
                case Action.Kick variant_value: {
                        stream.WriteInt(54);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.UserId, stream);
                        return;
                    }
                case Action.Ban variant_value: {
                        stream.WriteInt(55);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.UserId, stream);
                        return;
                    }
                case Action.Unban variant_value: {
                        stream.WriteInt(56);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.UserId, stream);
                        return;
                    }
                case Action.AcceptKnock variant_value: {
                        stream.WriteInt(57);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.UserId, stream);
                        return;
                    }
                case Action.DeclineKnock variant_value: {
                        stream.WriteInt(58);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.UserId, stream);
                        return;
                    }
                case Action.BannerTap variant_value: {
                        stream.WriteInt(59);
                        return;
                    }
                case Action.BannerDismiss variant_value: {
                        stream.WriteInt(60);
                        return;
                    }
                case Action.LinkOpened variant_value: {
                        stream.WriteInt(61);
                        FfiConverterUInt64.INSTANCE.Write(variant_value.Id, stream);
                        return;
                    }
                case Action.VerifyThisDevice variant_value: {
                        stream.WriteInt(62);
                        return;
                    }
                case Action.VerifyUser variant_value: {
                        stream.WriteInt(63);
                        FfiConverterString.INSTANCE.Write(variant_value.UserId, stream);
                        return;
                    }
                case Action.VerificationAnswer variant_value: {
                        stream.WriteInt(64);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Primary, stream);
                        return;
                    }
                case Action.ResetIdentity variant_value: {
                        stream.WriteInt(65);
                        return;
                    }
                case Action.ResolveIdentity variant_value: {
                        stream.WriteInt(66);
                        // ResolveIdentity writes the same RoomId-then-UserId pair under tag 66.
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.UserId, stream);
                        return;
                    }
                case Action.Unblock variant_value: {
                        stream.WriteInt(67);
                        FfiConverterString.INSTANCE.Write(variant_value.UserId, stream);
                        return;
                    }
                case Action.EnterRecoveryKey variant_value: {
                        stream.WriteInt(68);
                        FfiConverterString.INSTANCE.Write(variant_value.Key, stream);
                        return;
                    }
                case Action.SetUpRecovery variant_value: {
                        stream.WriteInt(69);
                        return;
                    }
                case Action.RecoveryKeySaved variant_value: {
                        stream.WriteInt(70);
                        return;
                    }
                case Action.SkipVerification variant_value: {
                        stream.WriteInt(71);
                        return;
                    }
                case Action.SelectFilter variant_value: {
                        stream.WriteInt(72);
                        FfiConverterString.INSTANCE.Write(variant_value.Id, stream);
                        return;
                    }
                case Action.NewFilter variant_value: {
                        stream.WriteInt(73);
                        return;
                    }
                case Action.EditFilter variant_value: {
                        stream.WriteInt(74);
                        FfiConverterString.INSTANCE.Write(variant_value.Id, stream);
                        // Focus is written through the optional FilterFocus converter, so an
                        // EditFilter with no focus is still encoded.
                        FfiConverterOptionalTypeFilterFocus.INSTANCE.Write(variant_value.Focus, stream);
                        return;
                    }
                case Action.FilterEmoji variant_value: {
                        stream.WriteInt(75);
                        FfiConverterString.INSTANCE.Write(variant_value.Emoji, stream);
                        return;
                    }
                case Action.FilterName variant_value: {
                        stream.WriteInt(76);
                        FfiConverterString.INSTANCE.Write(variant_value.Name, stream);
                        return;
                    }
                case Action.FilterToggleChat variant_value: {
                        stream.WriteInt(77);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.SaveFilter variant_value: {
                        stream.WriteInt(78);
                        return;
                    }
                case Action.CancelFilter variant_value: {
                        stream.WriteInt(79);
                        return;
                    }
                case Action.DeleteFilter variant_value: {
                        stream.WriteInt(80);
                        FfiConverterString.INSTANCE.Write(variant_value.Id, stream);
                        return;
                    }
                case Action.ShowFilter variant_value: {
                        stream.WriteInt(81);
                        FfiConverterString.INSTANCE.Write(variant_value.Id, stream);
                        return;
                    }
                case Action.ReorderStart variant_value: {
                        stream.WriteInt(82);
                        return;
                    }
                case Action.MoveFilter variant_value: {
                        stream.WriteInt(83);
                        FfiConverterString.INSTANCE.Write(variant_value.Id, stream);
                        // ToIndex goes through the unsigned 32-bit converter after the Id string.
                        FfiConverterUInt32.INSTANCE.Write(variant_value.ToIndex, stream);
                        return;
                    }
                case Action.ReorderDone variant_value: {
                        stream.WriteInt(84);
                        return;
                    }
                case Action.PinChat variant_value: {
                        stream.WriteInt(85);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.UnpinChat variant_value: {
                        stream.WriteInt(86);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.MovePin variant_value: {
                        stream.WriteInt(87);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        // MovePin writes its ToIndex the same way, after RoomId.
                        FfiConverterUInt32.INSTANCE.Write(variant_value.ToIndex, stream);
                        return;
                    }
                case Action.ReorderPinsStart variant_value: {
                        stream.WriteInt(88);
                        return;
                    }
                case Action.ReorderPinsDone variant_value: {
                        stream.WriteInt(89);
                        return;
                    }
                case Action.LoadMoreRooms variant_value: {
                        stream.WriteInt(90);
                        return;
                    }
                case Action.StartDm variant_value: {
                        stream.WriteInt(91);
                        FfiConverterString.INSTANCE.Write(variant_value.UserId, stream);
                        return;
                    }
                case Action.JoinRoom variant_value: {
                        stream.WriteInt(92);
                        FfiConverterString.INSTANCE.Write(variant_value.IdOrAlias, stream);
                        return;
                    }
                case Action.CreateRoom variant_value: {
                        stream.WriteInt(93);
                        FfiConverterString.INSTANCE.Write(variant_value.Name, stream);
                        return;
                    }
                case Action.AcceptInvite variant_value: {
                        stream.WriteInt(94);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.DeclineInvite variant_value: {
                        stream.WriteInt(95);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.ArchiveChat variant_value: {
                        stream.WriteInt(96);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.UnarchiveChat variant_value: {
                        stream.WriteInt(97);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.LeaveRoom variant_value: {
                        stream.WriteInt(98);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.RabbitOpen variant_value: {
                        stream.WriteInt(99);
                        // RabbitOpen writes RoomId as an optional string.
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.RabbitClose variant_value: {
                        stream.WriteInt(100);
                        return;
                    }
                case Action.RabbitSend variant_value: {
                        stream.WriteInt(101);
                        FfiConverterString.INSTANCE.Write(variant_value.Text, stream);
                        return;
                    }
                case Action.RabbitRetry variant_value: {
                        stream.WriteInt(102);
                        return;
                    }
                case Action.RabbitSetSuggestions variant_value: {
                        stream.WriteInt(103);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.On, stream);
                        return;
                    }
                case Action.RabbitLeaveOut variant_value: {
                        stream.WriteInt(104);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        // LeftOut follows the RoomId string.
                        FfiConverterBoolean.INSTANCE.Write(variant_value.LeftOut, stream);
                        return;
                    }
                case Action.RabbitClearHistory variant_value: {
                        stream.WriteInt(105);
                        return;
                    }
                case Action.RabbitCardButton variant_value: {
                        stream.WriteInt(106);
                        FfiConverterString.INSTANCE.Write(variant_value.CardId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Button, stream);
                        return;
                    }
                case Action.RabbitChoose variant_value: {
                        stream.WriteInt(107);
                        FfiConverterString.INSTANCE.Write(variant_value.CardId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.ChoiceId, stream);
                        return;
                    }
                case Action.RabbitStopEditing variant_value: {
                        stream.WriteInt(108);
                        return;
                    }
                case Action.RabbitRemoveDownload variant_value: {
                        stream.WriteInt(109);
                        return;
                    }
                case Action.RabbitPlaces variant_value: {
                        stream.WriteInt(110);
                        FfiConverterUInt64.INSTANCE.Write(variant_value.Id, stream);
                        // Places is written whole by the SendPlace sequence converter after the
                        // UInt64 Id.
                        FfiConverterSequenceTypeSendPlace.INSTANCE.Write(variant_value.Places, stream);
                        return;
                    }
                case Action.SendText variant_value: {
                        stream.WriteInt(111);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        // RabbitHoleRoot is written second in every variant that carries it, right
                        // after RoomId. Read expects it in that slot.
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Body, stream);
                        // Mentions closes SendText, written as a MentionPick sequence.
                        FfiConverterSequenceTypeMentionPick.INSTANCE.Write(variant_value.Mentions, stream);
                        return;
                    }
                case Action.SelectTab variant_value: {
                        stream.WriteInt(112);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Tab, stream);
                        return;
                    }
                case Action.FilterChannels variant_value: {
                        stream.WriteInt(113);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Query, stream);
                        return;
                    }
                case Action.SaveDraft variant_value: {
                        stream.WriteInt(114);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Text, stream);
                        return;
                    }
                case Action.MentionQuery variant_value: {
                        stream.WriteInt(115);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        // Query is the second optional string of MentionQuery, written after
                        // RabbitHoleRoot.
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.Query, stream);
                        return;
                    }
                case Action.JumpTo variant_value: {
                        stream.WriteInt(116);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.EventId, stream);
                        return;
                    }
                case Action.JumpToLatest variant_value: {
                        stream.WriteInt(117);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        return;
                    }
                case Action.LoadNewer variant_value: {
                        stream.WriteInt(118);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        return;
                    }
                case Action.Scrolled variant_value: {
                        stream.WriteInt(119);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterUInt64.INSTANCE.Write(variant_value.Id, stream);
                        return;
                    }
                case Action.SetPinned variant_value: {
                        stream.WriteInt(120);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Pinned, stream);
                        return;
                    }
                case Action.NextPin variant_value: {
                        stream.WriteInt(121);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.Forward variant_value: {
                        stream.WriteInt(122);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        // ToRoomIds is written last, as a string sequence.
                        FfiConverterSequenceString.INSTANCE.Write(variant_value.ToRoomIds, stream);
                        return;
                    }
                case Action.CreatePoll variant_value: {
                        stream.WriteInt(123);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Question, stream);
                        FfiConverterSequenceString.INSTANCE.Write(variant_value.Answers, stream);
                        // Multiple closes CreatePoll, after the Answers list.
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Multiple, stream);
                        return;
                    }
                case Action.SendLocation variant_value: {
                        stream.WriteInt(124);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterTypeSendPlace.INSTANCE.Write(variant_value.Place, stream);
                        return;
                    }
                case Action.StartLiveLocation variant_value: {
                        stream.WriteInt(125);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterUInt64.INSTANCE.Write(variant_value.DurationMs, stream);
                        return;
                    }
                case Action.LivePosition variant_value: {
                        stream.WriteInt(126);
                        FfiConverterDouble.INSTANCE.Write(variant_value.Latitude, stream);
                        FfiConverterDouble.INSTANCE.Write(variant_value.Longitude, stream);
                        // AccuracyM goes through the optional double converter, after Latitude and
                        // Longitude.
                        FfiConverterOptionalDouble.INSTANCE.Write(variant_value.AccuracyM, stream);
                        return;
                    }
                case Action.StopLiveLocation variant_value: {
                        stream.WriteInt(127);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.LiveLocationAccess variant_value: {
                        stream.WriteInt(128);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Background, stream);
                        return;
                    }
                case Action.EndPoll variant_value: {
                        stream.WriteInt(129);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        return;
                    }
                case Action.MarkUnread variant_value: {
                        stream.WriteInt(130);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Unread, stream);
                        return;
                    }
                case Action.SetNotifyMode variant_value: {
                        stream.WriteInt(131);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterTypeNotifyMode.INSTANCE.Write(variant_value.Mode, stream);
                        return;
                    }
                case Action.SetDefaultNotifyMode variant_value: {
                        stream.WriteInt(132);
                        // SetDefaultNotifyMode writes OneToOne before Mode, unlike SetNotifyMode,
                        // which starts with a room id.
                        FfiConverterBoolean.INSTANCE.Write(variant_value.OneToOne, stream);
                        FfiConverterTypeNotifyMode.INSTANCE.Write(variant_value.Mode, stream);
                        return;
                    }
                case Action.GalleryLoadMore variant_value: {
                        stream.WriteInt(133);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.OpenGalleryMedia variant_value: {
                        stream.WriteInt(134);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.ItemId, stream);
                        return;
                    }
                case Action.SendFile variant_value: {
                        stream.WriteInt(135);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Path, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Mime, stream);
                        return;
                    }
                case Action.SendPhotos variant_value: {
                        stream.WriteInt(136);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterSequenceTypePickedPhoto.INSTANCE.Write(variant_value.Photos, stream);
                        // Caption is written after the Photos list, as a second optional string.
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.Caption, stream);
                        return;
                    }
                case Action.SendVoice variant_value: {
                        stream.WriteInt(137);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Path, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Mime, stream);
                        // DurationMs is written as a UInt64, followed by the Waveform list of
                        // UInt16 values.
                        FfiConverterUInt64.INSTANCE.Write(variant_value.DurationMs, stream);
                        FfiConverterSequenceUInt16.INSTANCE.Write(variant_value.Waveform, stream);
                        return;
                    }
                case Action.VotePoll variant_value: {
                        stream.WriteInt(138);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.AnswerId, stream);
                        return;
                    }
                case Action.ReplyTo variant_value: {
                        stream.WriteInt(139);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        return;
                    }
                case Action.EditLine variant_value: {
                        stream.WriteInt(140);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        return;
                    }
                case Action.CancelComposer variant_value: {
                        stream.WriteInt(141);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        return;
                    }
                case Action.ToggleReaction variant_value: {
                        stream.WriteInt(142);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        // Key follows LineId and closes ToggleReaction.
                        FfiConverterString.INSTANCE.Write(variant_value.Key, stream);
                        return;
                    }
                case Action.Carrot variant_value: {
                        stream.WriteInt(143);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        return;
                    }
                case Action.DeleteLine variant_value: {
                        stream.WriteInt(144);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        return;
                    }
                case Action.RetrySend variant_value: {
                        stream.WriteInt(145);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        return;
                    }
                case Action.SendAnyway variant_value: {
                        stream.WriteInt(146);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        return;
                    }
                case Action.LoadOlder variant_value: {
                        stream.WriteInt(147);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        return;
                    }
                case Action.Typing variant_value: {
                        stream.WriteInt(148);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        // TypingValue is written directly after RoomId, with no RabbitHoleRoot in
                        // between.
                        FfiConverterBoolean.INSTANCE.Write(variant_value.TypingValue, stream);
                        return;
                    }
                case Action.MarkRead variant_value: {
                        stream.WriteInt(149);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.OpenMedia variant_value: {
                        stream.WriteInt(150);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        return;
                    }
                case Action.OpenMediaItem variant_value: {
                        stream.WriteInt(151);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        // Index closes OpenMediaItem, written as an unsigned 32-bit value.
                        FfiConverterUInt32.INSTANCE.Write(variant_value.Index, stream);
                        return;
                    }
                case Action.JoinInvite variant_value: {
                        stream.WriteInt(152);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        return;
                    }
                case Action.AddContact variant_value: {
                        stream.WriteInt(153);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        return;
                    }
                case Action.MessagePerson variant_value: {
                        stream.WriteInt(154);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.RabbitHoleRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        return;
                    }
                case Action.CloseViewer variant_value: {
                        stream.WriteInt(155);
                        return;
                    }
                case Action.SetBurn variant_value: {
                        stream.WriteInt(156);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        // Seconds goes through the UInt64 converter.
                        FfiConverterUInt64.INSTANCE.Write(variant_value.Seconds, stream);
                        return;
                    }
                case Action.SetMuted variant_value: {
                        stream.WriteInt(157);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Muted, stream);
                        return;
                    }
                case Action.IgnoreUser variant_value: {
                        stream.WriteInt(158);
                        FfiConverterString.INSTANCE.Write(variant_value.UserId, stream);
                        return;
                    }
                case Action.ReportLine variant_value: {
                        stream.WriteInt(159);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LineId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Reason, stream);
                        // Block closes ReportLine, after its three strings.
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Block, stream);
                        return;
                    }
                case Action.Search variant_value: {
                        stream.WriteInt(160);
                        FfiConverterString.INSTANCE.Write(variant_value.Query, stream);
                        return;
                    }
                case Action.LinkDeviceScanned variant_value: {
                        stream.WriteInt(161);
                        // Data is written by the byte array converter. WatchLinkReceived does the
                        // same under tag 194.
                        FfiConverterByteArray.INSTANCE.Write(variant_value.Data, stream);
                        return;
                    }
                case Action.LinkDeviceCancel variant_value: {
                        stream.WriteInt(162);
                        return;
                    }
                case Action.RefreshConnections variant_value: {
                        stream.WriteInt(163);
                        return;
                    }
                case Action.ConnectStart variant_value: {
                        stream.WriteInt(164);
                        FfiConverterTypeBridgeNetwork.INSTANCE.Write(variant_value.Network, stream);
                        return;
                    }
                case Action.ConnectChoose variant_value: {
                        stream.WriteInt(165);
                        FfiConverterString.INSTANCE.Write(variant_value.FlowId, stream);
                        return;
                    }
                case Action.ConnectSubmit variant_value: {
                        stream.WriteInt(166);
                        // Values is written whole by the ConnectValue sequence converter.
                        FfiConverterSequenceTypeConnectValue.INSTANCE.Write(variant_value.Values, stream);
                        return;
                    }
                case Action.ConnectCancel variant_value: {
                        stream.WriteInt(167);
                        return;
                    }
                case Action.ConnectWebPage variant_value: {
                        stream.WriteInt(168);
                        FfiConverterString.INSTANCE.Write(variant_value.Url, stream);
                        return;
                    }
                case Action.ConnectWebCookies variant_value: {
                        stream.WriteInt(169);
                        // Cookies is written whole by the WebCookie sequence converter.
                        FfiConverterSequenceTypeWebCookie.INSTANCE.Write(variant_value.Cookies, stream);
                        return;
                    }
                case Action.ConnectWebMessage variant_value: {
                        stream.WriteInt(170);
                        FfiConverterString.INSTANCE.Write(variant_value.Message, stream);
                        return;
                    }
                case Action.ConnectPickServers variant_value: {
                        stream.WriteInt(171);
                        // Ids is written as a string sequence.
                        FfiConverterSequenceString.INSTANCE.Write(variant_value.Ids, stream);
                        return;
                    }
                case Action.Disconnect variant_value: {
                        stream.WriteInt(172);
                        FfiConverterTypeBridgeNetwork.INSTANCE.Write(variant_value.Network, stream);
                        // LoginId follows Network, as it does under tag 173.
                        FfiConverterString.INSTANCE.Write(variant_value.LoginId, stream);
                        return;
                    }
                case Action.Reconnect variant_value: {
                        stream.WriteInt(173);
                        FfiConverterTypeBridgeNetwork.INSTANCE.Write(variant_value.Network, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.LoginId, stream);
                        return;
                    }
                case Action.KeepAccounts variant_value: {
                        stream.WriteInt(174);
                        FfiConverterTypeBridgeNetwork.INSTANCE.Write(variant_value.Network, stream);
                        // KeepAccounts writes a list of login ids where Disconnect and Reconnect
                        // write one.
                        FfiConverterSequenceString.INSTANCE.Write(variant_value.LoginIds, stream);
                        return;
                    }
                case Action.RefreshPlan variant_value: {
                        stream.WriteInt(175);
                        return;
                    }
                case Action.BuyPlan variant_value: {
                        stream.WriteInt(176);
                        // Tier is written by the PlanTier converter.
                        FfiConverterTypePlanTier.INSTANCE.Write(variant_value.Tier, stream);
                        return;
                    }
                case Action.PurchaseDone variant_value: {
                        stream.WriteInt(177);
                        return;
                    }
                case Action.PurchaseFailed variant_value: {
                        stream.WriteInt(178);
                        return;
                    }
                case Action.ManagePlan variant_value: {
                        stream.WriteInt(179);
                        return;
                    }
                case Action.PlanSuccessDone variant_value: {
                        stream.WriteInt(180);
                        return;
                    }
                case Action.SetPurchaseChannel variant_value: {
                        stream.WriteInt(181);
                        // Channel is written by the PurchaseChannel converter.
                        FfiConverterTypePurchaseChannel.INSTANCE.Write(variant_value.Channel, stream);
                        return;
                    }
                case Action.SetPlanPeriod variant_value: {
                        stream.WriteInt(182);
                        // Period is written by the PlanPeriod converter.
                        FfiConverterTypePlanPeriod.INSTANCE.Write(variant_value.Period, stream);
                        return;
                    }
                case Action.StorePrices variant_value: {
                        stream.WriteInt(183);
                        // Prices is written as a StorePrice sequence.
                        FfiConverterSequenceTypeStorePrice.INSTANCE.Write(variant_value.Prices, stream);
                        return;
                    }
                case Action.GiftOpen variant_value: {
                        stream.WriteInt(184);
                        // Recipient goes through the optional string converter, so a gift with no
                        // recipient is still encoded.
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.Recipient, stream);
                        return;
                    }
                case Action.GiftSearch variant_value: {
                        stream.WriteInt(185);
                        FfiConverterString.INSTANCE.Write(variant_value.Query, stream);
                        return;
                    }
                case Action.GiftPick variant_value: {
                        stream.WriteInt(186);
                        FfiConverterString.INSTANCE.Write(variant_value.UserId, stream);
                        return;
                    }
                case Action.GiftBack variant_value: {
                        stream.WriteInt(187);
                        return;
                    }
                case Action.GiftChoose variant_value: {
                        stream.WriteInt(188);
                        FfiConverterTypePlanTier.INSTANCE.Write(variant_value.Tier, stream);
                        // Months follows Tier and is written as an unsigned 32-bit value.
                        FfiConverterUInt32.INSTANCE.Write(variant_value.Months, stream);
                        return;
                    }
                case Action.GiftGive variant_value: {
                        stream.WriteInt(189);
                        return;
                    }
                case Action.GiftPurchaseDone variant_value: {
                        stream.WriteInt(190);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Ok, stream);
                        return;
                    }
                case Action.GiftClose variant_value: {
                        stream.WriteInt(191);
                        return;
                    }
                case Action.WatchAdd variant_value: {
                        stream.WriteInt(192);
                        return;
                    }
                case Action.WatchLinkCancel variant_value: {
                        stream.WriteInt(193);
                        return;
                    }
                case Action.WatchLinkReceived variant_value: {
                        stream.WriteInt(194);
                        FfiConverterByteArray.INSTANCE.Write(variant_value.Data, stream);
                        return;
                    }
                case Action.WatchLinkSent variant_value: {
                        stream.WriteInt(195);
                        FfiConverterUInt64.INSTANCE.Write(variant_value.Id, stream);
                        return;
                    }
                case Action.DeviceLock variant_value: {
                        stream.WriteInt(196);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Secure, stream);
                        return;
                    }
                case Action.NotificationReply variant_value: {
                        stream.WriteInt(197);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.EventId, stream);
                        // ThreadRoot is optional and sits between EventId and Body.
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.ThreadRoot, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Body, stream);
                        return;
                    }
                case Action.NotificationCarrot variant_value: {
                        stream.WriteInt(198);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.EventId, stream);
                        return;
                    }
                case Action.NotificationMarkRead variant_value: {
                        stream.WriteInt(199);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.EventId, stream);
                        return;
                    }
                case Action.CarSend variant_value: {
                        stream.WriteInt(200);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Body, stream);
                        return;
                    }
                case Action.CallStart variant_value: {
                        stream.WriteInt(201);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        // Video follows the RoomId string.
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Video, stream);
                        return;
                    }
                case Action.CallAnswer variant_value: {
                        stream.WriteInt(202);
                        return;
                    }
                case Action.CallDecline variant_value: {
                        stream.WriteInt(203);
                        return;
                    }
                case Action.CallHangUp variant_value: {
                        stream.WriteInt(204);
                        return;
                    }
                case Action.CallMicrophone variant_value: {
                        stream.WriteInt(205);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.On, stream);
                        return;
                    }
                case Action.CallCamera variant_value: {
                        stream.WriteInt(206);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.On, stream);
                        return;
                    }
                case Action.CallFlipCamera variant_value: {
                        stream.WriteInt(207);
                        return;
                    }
                case Action.CallSpeaker variant_value: {
                        stream.WriteInt(208);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.On, stream);
                        return;
                    }
                case Action.CallMediaState variant_value: {
                        stream.WriteInt(209);
                        FfiConverterString.INSTANCE.Write(variant_value.CallId, stream);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Connected, stream);
                        // Reconnecting is written after Connected, and the People list follows it.
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Reconnecting, stream);
                        FfiConverterSequenceTypeCallMediaPerson.INSTANCE.Write(variant_value.People, stream);
                        return;
                    }
                case Action.CallTrackShape variant_value: {
                        stream.WriteInt(210);
                        FfiConverterString.INSTANCE.Write(variant_value.CallId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Identity, stream);
                        // Landscape closes CallTrackShape, after the CallId and Identity strings.
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Landscape, stream);
                        return;
                    }
                case Action.CallMediaFailed variant_value: {
                        stream.WriteInt(211);
                        FfiConverterString.INSTANCE.Write(variant_value.CallId, stream);
                        return;
                    }
                case Action.CallPermissionDenied variant_value: {
                        stream.WriteInt(212);
                        FfiConverterString.INSTANCE.Write(variant_value.CallId, stream);
                        // Camera follows CallId.
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Camera, stream);
                        return;
                    }
                case Action.CallCapable variant_value: {
                        stream.WriteInt(213);
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Capable, stream);
                        return;
                    }
                case Action.SetSendOn variant_value: {
                        stream.WriteInt(214);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        // SetSendOn writes a required TargetRoomId.
                        FfiConverterString.INSTANCE.Write(variant_value.TargetRoomId, stream);
                        return;
                    }
                case Action.SetDefaultSendOn variant_value: {
                        stream.WriteInt(215);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        // SetDefaultSendOn writes TargetRoomId through the optional converter, so
                        // it may be absent.
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.TargetRoomId, stream);
                        return;
                    }
                case Action.MergeChats variant_value: {
                        stream.WriteInt(216);
                        FfiConverterString.INSTANCE.Write(variant_value.Into, stream);
                        // RoomIds follows Into as a string sequence.
                        FfiConverterSequenceString.INSTANCE.Write(variant_value.RoomIds, stream);
                        return;
                    }
                case Action.SplitChat variant_value: {
                        stream.WriteInt(217);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.SetChatFace variant_value: {
                        stream.WriteInt(218);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        // FromRoom is written as an optional string after RoomId.
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.FromRoom, stream);
                        return;
                    }
                case Action.UploadChatFace variant_value: {
                        stream.WriteInt(219);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Path, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Mime, stream);
                        return;
                    }
                case Action.SetChatName variant_value: {
                        stream.WriteInt(220);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        // SetChatName writes Name as an optional string.
                        FfiConverterOptionalString.INSTANCE.Write(variant_value.Name, stream);
                        return;
                    }
                case Action.SplitAll variant_value: {
                        stream.WriteInt(221);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        return;
                    }
                case Action.AnswerMergeSuggestion variant_value: {
                        stream.WriteInt(222);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.OtherRoomId, stream);
                        // Merge closes AnswerMergeSuggestion, after its two room ids.
                        FfiConverterBoolean.INSTANCE.Write(variant_value.Merge, stream);
                        return;
                    }
                case Action.MergePickerQuery variant_value: {
                        stream.WriteInt(223);
                        FfiConverterString.INSTANCE.Write(variant_value.RoomId, stream);
                        FfiConverterString.INSTANCE.Write(variant_value.Query, stream);
                        return;
                    }
                case Action.ToastAction variant_value: {
                        stream.WriteInt(224);
                        // Id closes ToastAction, the highest tag, written as a UInt64.
                        FfiConverterUInt64.INSTANCE.Write(variant_value.Id, stream);
                        return;
                    }
                default:
                    // No case matched. This is the same condition that AllocationSize rejects, and
                    // the stream is left untouched by this call.
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeAction.Write()", value));
            }
        }
    }
}
