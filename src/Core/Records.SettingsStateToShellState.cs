using System;
using System.Runtime.CompilerServices;
using System.Net.Http;
using System.Numerics;
using System.Buffers;
using System.Security.Cryptography;

namespace FenteLix.Core {
/// <summary>
/// Converts SettingsState to and from a BigEndianStream by handing each of its 32 fields, one after
/// another, to the converter for that field's type. Read, AllocationSize and Write must list the
/// fields in the same order, and that order must match the positional parameters of the
/// SettingsState constructor. A field added, removed or moved in one place has to change in all
/// four.
/// </summary>
class FfiConverterTypeSettingsState: FfiConverterRustBuffer<SettingsState> {
    /// <summary>
    /// Single shared instance. This class declares no instance fields, so one object can serve
    /// every call, and the nested converters are reached through their own INSTANCE fields in the
    /// same way.
    /// </summary>
    public static FfiConverterTypeSettingsState INSTANCE = new FfiConverterTypeSettingsState();

    /// <summary>
    /// Read builds the record in one constructor call. C# evaluates arguments left to right, so
    /// each nested Read consumes the next bytes from the stream in exactly the listed order,
    /// starting with the optional Me and ending with OtherApps.
    /// </summary>
    public override SettingsState Read(BigEndianStream stream) {
        // Fields of the same type sit next to each other in several places (CarMessages and
        // LaunchAtStartup, NotifyDm and NotifyGroup, EditName and NamePlaceholder). Swapping two
        // of them here but not in Write raises no error and simply puts each value into the
        // other's property.
        return new SettingsState(
            FfiConverterOptionalTypeMe.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterTypeRecoveryStatus.INSTANCE.Read(stream),
            FfiConverterSequenceTypeDevice.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeNotificationPreview.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterTypeLanguageSetting.INSTANCE.Read(stream),
            FfiConverterSequenceTypeBlockedUser.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeNotifyMode.INSTANCE.Read(stream),
            FfiConverterTypeNotifyMode.INSTANCE.Read(stream),
            FfiConverterSequenceTypeNotifyChoice.INSTANCE.Read(stream),
            FfiConverterTypeAppLockSetting.INSTANCE.Read(stream),
            FfiConverterOptionalUInt32.INSTANCE.Read(stream),
            FfiConverterTypeInterfaceScaleWords.INSTANCE.Read(stream),
            FfiConverterTypeLegalLinks.INSTANCE.Read(stream),
            FfiConverterSequenceTypeOrbitNetwork.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAccountsCard.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterTypeArchivedEntry.INSTANCE.Read(stream),
            FfiConverterTypePhotoSetting.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeOtherAppsNotifications.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the size that each field's converter reports for the given value. The total matches the
    /// bytes Write emits as long as the terms cover the same fields as Write and each converter's
    /// size agrees with its own Write.
    /// </summary>
    public override int AllocationSize(SettingsState value) {
        return (
            FfiConverterOptionalTypeMe.INSTANCE.AllocationSize(value.Me) +
            FfiConverterString.INSTANCE.AllocationSize(value.DeviceId) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.DeviceVerified) +
            FfiConverterTypeRecoveryStatus.INSTANCE.AllocationSize(value.Recovery) +
            FfiConverterSequenceTypeDevice.INSTANCE.AllocationSize(value.Devices) +
            FfiConverterString.INSTANCE.AllocationSize(value.Version) +
            FfiConverterTypeNotificationPreview.INSTANCE.AllocationSize(value.NotificationPreview) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CarMessages) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.LaunchAtStartup) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.AccountUrl) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.DeleteAccountUrl) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.PhotoBusy) +
            FfiConverterTypeLanguageSetting.INSTANCE.AllocationSize(value.Language) +
            FfiConverterSequenceTypeBlockedUser.INSTANCE.AllocationSize(value.Blocked) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanVerifyDevice) +
            FfiConverterString.INSTANCE.AllocationSize(value.ResetLabel) +
            FfiConverterTypeNotifyMode.INSTANCE.AllocationSize(value.NotifyDm) +
            FfiConverterTypeNotifyMode.INSTANCE.AllocationSize(value.NotifyGroup) +
            FfiConverterSequenceTypeNotifyChoice.INSTANCE.AllocationSize(value.NotifyChoices) +
            FfiConverterTypeAppLockSetting.INSTANCE.AllocationSize(value.AppLock) +
            FfiConverterOptionalUInt32.INSTANCE.AllocationSize(value.InterfaceScale) +
            FfiConverterTypeInterfaceScaleWords.INSTANCE.AllocationSize(value.InterfaceScaleWords) +
            FfiConverterTypeLegalLinks.INSTANCE.AllocationSize(value.Legal) +
            FfiConverterSequenceTypeOrbitNetwork.INSTANCE.AllocationSize(value.Orbit) +
            FfiConverterString.INSTANCE.AllocationSize(value.EditName) +
            FfiConverterString.INSTANCE.AllocationSize(value.NamePlaceholder) +
            FfiConverterTypeAccountsCard.INSTANCE.AllocationSize(value.Accounts) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.ShakeToReport) +
            FfiConverterTypeArchivedEntry.INSTANCE.AllocationSize(value.Archived) +
            FfiConverterTypePhotoSetting.INSTANCE.AllocationSize(value.Photo) +
            FfiConverterString.INSTANCE.AllocationSize(value.Licences) +
            FfiConverterTypeOtherAppsNotifications.INSTANCE.AllocationSize(value.OtherApps)
        );
    }

    /// <summary>
    /// Writes the fields in the order Read expects them back, each through the same converter Read
    /// uses at that position. A Write followed by a Read on those bytes therefore rebuilds the same
    /// field values, provided each nested converter round-trips.
    /// </summary>
    public override void Write(SettingsState value, BigEndianStream stream) {
            FfiConverterOptionalTypeMe.INSTANCE.Write(value.Me, stream);
            FfiConverterString.INSTANCE.Write(value.DeviceId, stream);
            FfiConverterBoolean.INSTANCE.Write(value.DeviceVerified, stream);
            FfiConverterTypeRecoveryStatus.INSTANCE.Write(value.Recovery, stream);
            FfiConverterSequenceTypeDevice.INSTANCE.Write(value.Devices, stream);
            FfiConverterString.INSTANCE.Write(value.Version, stream);
            FfiConverterTypeNotificationPreview.INSTANCE.Write(value.NotificationPreview, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CarMessages, stream);
            FfiConverterBoolean.INSTANCE.Write(value.LaunchAtStartup, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.AccountUrl, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.DeleteAccountUrl, stream);
            FfiConverterBoolean.INSTANCE.Write(value.PhotoBusy, stream);
            FfiConverterTypeLanguageSetting.INSTANCE.Write(value.Language, stream);
            FfiConverterSequenceTypeBlockedUser.INSTANCE.Write(value.Blocked, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanVerifyDevice, stream);
            FfiConverterString.INSTANCE.Write(value.ResetLabel, stream);
            FfiConverterTypeNotifyMode.INSTANCE.Write(value.NotifyDm, stream);
            FfiConverterTypeNotifyMode.INSTANCE.Write(value.NotifyGroup, stream);
            FfiConverterSequenceTypeNotifyChoice.INSTANCE.Write(value.NotifyChoices, stream);
            FfiConverterTypeAppLockSetting.INSTANCE.Write(value.AppLock, stream);
            // This field goes through the optional UInt32 converter rather than a plain one, so
            // Read must also use the optional converter at this position or every later field
            // would be decoded from the wrong bytes.
            FfiConverterOptionalUInt32.INSTANCE.Write(value.InterfaceScale, stream);
            FfiConverterTypeInterfaceScaleWords.INSTANCE.Write(value.InterfaceScaleWords, stream);
            FfiConverterTypeLegalLinks.INSTANCE.Write(value.Legal, stream);
            FfiConverterSequenceTypeOrbitNetwork.INSTANCE.Write(value.Orbit, stream);
            FfiConverterString.INSTANCE.Write(value.EditName, stream);
            FfiConverterString.INSTANCE.Write(value.NamePlaceholder, stream);
            FfiConverterTypeAccountsCard.INSTANCE.Write(value.Accounts, stream);
            FfiConverterBoolean.INSTANCE.Write(value.ShakeToReport, stream);
            FfiConverterTypeArchivedEntry.INSTANCE.Write(value.Archived, stream);
            FfiConverterTypePhotoSetting.INSTANCE.Write(value.Photo, stream);
            FfiConverterString.INSTANCE.Write(value.Licences, stream);
            FfiConverterTypeOtherAppsNotifications.INSTANCE.Write(value.OtherApps, stream);
    }
}


/// <summary>
/// Identifies a file to share by a numeric Id plus a Path and a Title string. ShellState uses this
/// type for both its ShareFile and AddContact members.
/// </summary>
record ShareFile (
    ulong Id, 
    string Path, 
    string Title
) {}

/// <summary>
/// Follows the same pattern as the SettingsState converter on a smaller scale: three fields read,
/// sized and written in the fixed order UInt64, String, String.
/// </summary>
class FfiConverterTypeShareFile: FfiConverterRustBuffer<ShareFile> {
    public static FfiConverterTypeShareFile INSTANCE = new FfiConverterTypeShareFile();

    /// <summary>
    /// Id comes first, then Path, then Title. Path and Title are both strings, so reversing them in
    /// only one of Read or Write still decodes cleanly but swaps the two values; for example, a
    /// Path of "a.txt" would surface as the Title.
    /// </summary>
    public override ShareFile Read(BigEndianStream stream) {
        return new ShareFile(
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the Id's size plus each string's size. String sizes vary with content, so this
    /// is computed for each value rather than being a fixed figure.
    /// </summary>
    public override int AllocationSize(ShareFile value) {
        return (
            FfiConverterUInt64.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Path) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title)
        );
    }

    /// <summary>
    /// Must stay in step with Read above: Id, Path, Title.
    /// </summary>
    public override void Write(ShareFile value, BigEndianStream stream) {
            FfiConverterUInt64.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Path, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
    }
}


/// <summary>
/// Holds 22 positional members. The ones marked with ? may be absent, while Phase, Sync,
/// BackgroundWork, Labels, Feedback, Locale and Reminders are declared without it. As a record it
/// compares by value member by member, but Reminders is an array. Two states whose reminder lists
/// hold the same items in different array objects are therefore not equal.
/// </summary>
record ShellState (
    ShellPhase Phase, 
    Toast? Toast, 
    BrowserRequest? Browser, 
    Viewer? Viewer, 
    Me? Me, 
    SyncStatus Sync, 
    OpenRoom? OpenRoom, 
    uint BackgroundWork, 
    Labels Labels, 
    Feedback Feedback, 
    AppUpdate? Update, 
    UiLanguage Locale, 
    Ask? Ask, 
    VerificationSheet? Verification, 
    OpenLink? OpenLink, 
    JoinCard? Join, 
    LockScreen? Lock, 
    ShareFile? ShareFile, 
    ShareFile? AddContact, 
    LiveShare? LiveShare, 
    LocalReminder[] Reminders, 
    RabbitPlaceRequest? RabbitPlace
) {}
}
