/*
 * Declares nested records deriving from Action for plan management, purchase channel and period
 * choice, store prices, gifting and watch pairing, each an immutable message whose positional
 * parameters carry its data.
 */
namespace FenteLix.Core;

internal partial record Action
{
    // ── Flow / navigation ──
    public record ManagePlan : Action;
    public record PlanSuccessDone : Action;

    // ── Channel / period selection ──
    public record SetPurchaseChannel(PurchaseChannel Channel) : Action;
    public record SetPlanPeriod(PlanPeriod Period) : Action;

    // ── Store prices ──
    public record StorePrices(StorePrice[] Prices) : Action;

    // ── Gifting ──
    public record GiftOpen(string Recipient) : Action;
    public record GiftSearch(string Query) : Action;
    public record GiftPick(string UserId) : Action;
    public record GiftBack : Action;
    /// <summary>
    /// Months is unsigned, so a negative month count cannot be expressed.
    /// </summary>
    public record GiftChoose(PlanTier Tier, uint Months) : Action;
    public record GiftGive : Action;
    public record GiftPurchaseDone(bool Ok) : Action;
    public record GiftClose : Action;

    // ── Watch pairing ──
    public record WatchAdd : Action;
    public record WatchLinkCancel : Action;
    /// <summary>
    /// Record equality compares this array by reference, so two instances holding identical bytes
    /// are not equal.
    /// </summary>
    public record WatchLinkReceived(byte[] Data) : Action;
    public partial record WatchLinkSent(ulong Id) : Action;
}
