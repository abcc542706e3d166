/*
 * Renders a loading panel as a status section, with title, description, icon, correlation id and
 * retry state taken from HiStateBase. IsLoading is fixed to true, so aria-busy is always "true"
 * and the loading indicator always appears. A retry control appears when a RetryAction or a Retry
 * delegate exists. It is a HiLink when the action's Href passes the URL policy, and otherwise a
 * HiLoadingButton that calls RetryAsync.
 */
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Security;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

public class HiLoadingState : HiStateBase
{
    protected override string TitleKey => "Loading";
    protected override string Role => "status";
    protected override bool IsLoading => true;

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "section");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-state"));
        __builder.AddAttribute(3, "role", Role);
        __builder.AddAttribute(4, "aria-labelledby", Id + "-title");
        // .NET prints booleans as "True" or "False", so lowercasing produces the "true" or "false"
        // that aria expects.
        __builder.AddAttribute(5, "aria-busy", (Busy || Retrying || IsLoading).ToString().ToLowerInvariant());
        if (HiUrlPolicy.IsSafeAsset(Icon)) {
            __builder.OpenElement(6, "img");
            __builder.AddAttribute(7, "class", "hi-state-icon");
            __builder.AddAttribute(8, "src", Icon);
            // The empty alt marks the icon as decorative. The img is rendered only after
            // IsSafeAsset accepts Icon.
            __builder.AddAttribute(9, "alt");
            __builder.CloseElement();
        }
        __builder.OpenElement(10, "h2");
        __builder.AddAttribute(11, "id", Id + "-title");
        __builder.AddContent(12, Title ?? Text(TitleKey));
        __builder.CloseElement();
        if (Description is not null) {
            __builder.OpenElement(13, "p");
            __builder.AddContent(14, Description);
            __builder.CloseElement();
        }
        if (IsLoading) {
            __builder.AddMarkupContent(15, "<div class=\"hi-loading-indicator\" aria-hidden=\"true\"></div>");
        }
        if (CorrelationId is not null) {
            __builder.OpenElement(16, "p");
            __builder.AddAttribute(17, "class", "hi-state-correlation");
            __builder.AddContent(18, Text("Reference"));
            __builder.AddContent(19, ": ");
            __builder.OpenElement(20, "code");
            __builder.AddContent(21, CorrelationId);
            __builder.CloseElement();
            __builder.CloseElement();
        }
        __builder.AddContent(22, ChildContent);
        if (RetryAction is not null || Retry.HasDelegate) {
            // The link branch dereferences RetryAction with !, so it relies on IsSafeLink
            // rejecting the null Href produced when RetryAction is missing.
            if (HiUrlPolicy.IsSafeLink(RetryAction?.Href)) {
                __builder.OpenComponent<HiLink>(23);
                __builder.AddComponentParameter(35, "Localization", Localization);
                __builder.AddComponentParameter(24, "Href", RetryAction!.Href);
                __builder.AddComponentParameter(25, "Text", RetryAction.Label);
                __builder.AddComponentParameter(26, "Disabled", Busy || Retrying || RetryAction.Disabled);
                __builder.CloseComponent();
            }
            else {
                __builder.OpenComponent<HiLoadingButton>(27);
                __builder.AddComponentParameter(36, "Localization", Localization);
                __builder.AddComponentParameter(28, "Text", RetryAction?.Label ?? Text("Retry"));
                __builder.AddComponentParameter(29, "Busy", Busy || Retrying);
                // Example: if there is no Retry delegate and the RetryAction's Href fails the
                // policy, the button renders disabled, because nothing would handle the click.
                __builder.AddComponentParameter(30, "Disabled", (RetryAction?.Disabled ?? false) || !Retry.HasDelegate);
                // The click goes to the base's RetryAsync rather than straight to Retry.
                __builder.AddComponentParameter(31, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, RetryAsync));
                __builder.CloseComponent();
            }
        }
        // RetryError renders with role alert so assistive technology announces it when it appears.
        if (RetryError is not null) {
            __builder.OpenElement(32, "p");
            __builder.AddAttribute(33, "role", "alert");
            __builder.AddContent(34, RetryError);
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
