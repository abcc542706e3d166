/*
 * Renders the offline or network-failure state, using the inherited state properties for the icon,
 * title, description, loading indicator, correlation reference, child content and retry control.
 * The retry control is a link when RetryAction carries an href that HiUrlPolicy.IsSafeLink
 * accepts. Otherwise it is a loading button wired to RetryAsync. RetryError is shown under the
 * control as an alert.
 */
namespace LanbeZa.UI.Blazor.Components;

using LanbeZa.UI.Core.Security;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

/// <summary>Offline or network-failure state with native recovery.</summary>
public class HiOfflineState : HiStateBase
{
    protected override string TitleKey => "OfflineState";
    /// <summary>
    /// "status" makes assistive technology announce the state politely rather than as an
    /// interruption.
    /// </summary>
    protected override string Role => "status";

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "section");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-state"));
        __builder.AddAttribute(3, "role", Role);
        __builder.AddAttribute(4, "aria-labelledby", Id + "-title");
        // The section reports busy while any of the three flags is set. The retry controls use
        // only Busy and Retrying.
        __builder.AddAttribute(5, "aria-busy", (Busy || Retrying || IsLoading).ToString().ToLowerInvariant());

        // The icon appears only when HiUrlPolicy.IsSafeAsset accepts it. Otherwise it is omitted
        // rather than rendered.
        if (HiUrlPolicy.IsSafeAsset(Icon))
        {
            __builder.OpenElement(6, "img");
            __builder.AddAttribute(7, "class", "hi-state-icon");
            __builder.AddAttribute(8, "src", Icon);
            // An empty alt marks the icon as decorative, since the heading already carries the
            // text.
            __builder.AddAttribute(9, "alt");
            __builder.CloseElement();
        }

        __builder.OpenElement(10, "h2");
        __builder.AddAttribute(11, "id", Id + "-title");
        // An explicit Title replaces the localized text for TitleKey.
        __builder.AddContent(12, Title ?? Text(TitleKey));
        __builder.CloseElement();

        if (Description is not null)
        {
            __builder.OpenElement(13, "p");
            __builder.AddContent(14, Description);
            __builder.CloseElement();
        }

        if (IsLoading)
            __builder.AddMarkupContent(15, "<div class=\"hi-loading-indicator\" aria-hidden=\"true\"></div>");

        if (CorrelationId is not null)
        {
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

        // No retry control is rendered unless a RetryAction or a Retry delegate exists.
        if (RetryAction is not null || Retry.HasDelegate)
        {
            if (HiUrlPolicy.IsSafeLink(RetryAction?.Href))
            {
                __builder.OpenComponent<HiLink>(23);
                __builder.AddComponentParameter(35, "Localization", Localization);
                // The null-forgiving operator relies on IsSafeLink rejecting a null href, which
                // holds when RetryAction is null.
                __builder.AddComponentParameter(24, "Href", RetryAction!.Href);
                __builder.AddComponentParameter(25, "Text", RetryAction.Label);
                __builder.AddComponentParameter(26, "Disabled", Busy || Retrying || RetryAction.Disabled);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<HiLoadingButton>(27);
                __builder.AddComponentParameter(36, "Localization", Localization);
                __builder.AddComponentParameter(28, "Text", RetryAction?.Label ?? Text("Retry"));
                __builder.AddComponentParameter(29, "Busy", Busy || Retrying);
                // A RetryAction whose href is rejected and that has no Retry delegate still
                // renders a button, but a disabled one, since clicking it would have nothing to
                // invoke.
                __builder.AddComponentParameter(30, "Disabled", (RetryAction?.Disabled ?? false) || !Retry.HasDelegate);
                __builder.AddComponentParameter(31, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, RetryAsync));
                __builder.CloseComponent();
            }
        }

        if (RetryError is not null)
        {
            __builder.OpenElement(32, "p");
            __builder.AddAttribute(33, "role", "alert");
            __builder.AddContent(34, RetryError);
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }
}
