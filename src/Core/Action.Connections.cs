/*
 * Declares the connect and checkout actions as records nested in and derived from Action, each
 * carrying only the data its step needs, such as a network, flow id, login ids or plan tier.
 */
namespace FenteLix.Core;

internal partial record Action
{
    // Connect flow
    public partial record RefreshConnections : Action;
    public record ConnectStart(BridgeNetwork Network) : Action;
    public record ConnectChoose(string FlowId) : Action;
    /// <summary>
    /// Record equality compares the Values array by reference, so two submits holding equal values
    /// in separate arrays are not equal.
    /// </summary>
    public record ConnectSubmit(ConnectValue[] Values) : Action;
    public record ConnectCancel : Action;
    public record ConnectWebPage(string Url) : Action;
    public record ConnectWebCookies(WebCookie[] Cookies) : Action;
    public record ConnectWebMessage(string Message) : Action;
    public record ConnectPickServers(string[] Ids) : Action;
    public record Disconnect(BridgeNetwork Network, string LoginId) : Action;
    public record Reconnect(BridgeNetwork Network, string LoginId) : Action;
    public record KeepAccounts(BridgeNetwork Network, string[] LoginIds) : Action;

    // Checkout flow
    public record RefreshPlan : Action;
    public record BuyPlan(PlanTier Tier) : Action;

    /// <summary>
    /// With no fields, any two PurchaseDone instances compare equal, and likewise for
    /// PurchaseFailed.
    /// </summary>
    public record PurchaseDone : Action;
    public record PurchaseFailed : Action;
}
