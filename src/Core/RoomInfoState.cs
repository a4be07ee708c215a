/*
 * Holds, in one immutable positional record, a room's identity, display fields, members, burn and
 * notification settings with their choices, permission flags, join rules, knocks and bans.
 */
namespace FenteLix.Core
{
    /// <summary>
    /// Record equality compares by value, but the array members compare by reference, so copies
    /// with new arrays are unequal; JoinRule alone may be null.
    /// </summary>
    internal record RoomInfoState(
        string RoomId,
        bool Archived,
        string Name,
        string Topic,
        Avatar Avatar,
        string Alias,
        bool Encrypted,
        bool IsDm,
        Bridge Bridge,
        Member[] Members,
        uint MemberCount,
        string MembersLabel,
        BurnSetting Burn,
        BurnChoice[] BurnChoices,
        string BurnExplainer,
        bool NotificationsMuted,
        NotifyMode NotifyMode,
        NotifyChoice[] NotifyChoices,
        string RabbitHolesLabel,
        string GalleryLabel,
        bool CanEditName,
        bool CanEditTopic,
        bool CanEditPhoto,
        bool CanInvite,
        JoinRule? JoinRule,
        JoinRuleChoice[] JoinRules,
        bool CanChangeJoinRule,
        bool CanEnableEncryption,
        Member[] Knocks,
        Member[] Banned,
        PersonChats Person,
        FaceSetting Face,
        NameSetting Nickname);
}
