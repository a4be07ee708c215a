namespace FenteLix.Core;

// What a settings dialog needs to paint its form: the signed-in account,
// this device and its name, plus a few content-level defaults bundled so
// the callers construct it once.
internal record SettingsState(Me? Me, string DeviceId, bool DeviceVerified, RecoveryStatus Recovery,
    Device[] Devices, string Version, NotificationPreview NotificationPreview,
    bool CarMessages, bool LaunchAtStartup, string AccountUrl, string DeleteAccountUrl,
    // Photo is being changed (set or removed) right now.
    bool PhotoBusy,
    LanguageSetting Language, BlockedUser[] Blocked,
    bool CanVerifyDevice, string ResetLabel,
    NotifyMode NotifyDm, NotifyMode NotifyGroup,
    NotifyChoice[] NotifyChoices, AppLockSetting AppLock, uint? InterfaceScale,
    InterfaceScaleWords InterfaceScaleWords,
    LegalLinks Legal, OrbitNetwork[] Orbit, string EditName,
    string NamePlaceholder, AccountsCard Accounts, bool ShakeToReport, ArchivedEntry Archived,
    PhotoSetting Photo, string Licences, OtherAppsNotifications OtherApps);
