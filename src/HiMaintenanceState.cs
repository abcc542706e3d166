/*
 * Renders a maintenance status panel as a labelled section from the state held by HiStateBase: an
 * optional icon, a heading, an optional description, a loading indicator and a reference id, the
 * caller's child content, one retry control and any retry error. The heading defaults to the
 * localized "MaintenanceState" text. The retry control is either a HiLink for navigation or a
 * HiLoadingButton wired to RetryAsync.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using LanbeZa.UI.Core.Security;

namespace LanbeZa.UI.Blazor.Components;

public class HiMaintenanceState : HiStateBase
{
    /// <inheritdoc />
    protected override string TitleKey => "MaintenanceState";

    /// <inheritdoc />
    protected override string Role => "status";

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "section");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-state"));
        __builder.AddAttribute(3, "role", Role);
        // The section is named by its heading, so this id must stay equal to the h2 id built
        // below.
        __builder.AddAttribute(4, "aria-labelledby", Id + "-title");
        // Any one of the three flags marks the section busy; bool.ToString gives "True" or
        // "False", which is lowercased to the "true" or "false" that ARIA expects.
        __builder.AddAttribute(5, "aria-busy", (Busy || Retrying || IsLoading).ToString().ToLowerInvariant());
        if (HiUrlPolicy.IsSafeAsset(Icon))
        {
            __builder.OpenElement(6, "img");
            __builder.AddAttribute(7, "class", "hi-state-icon");
            __builder.AddAttribute(8, "src", Icon);
            // A valueless alt marks the icon as decorative, and the heading carries the accessible
            // name.
            __builder.AddAttribute(9, "alt");
            __builder.CloseElement();
        }

        __builder.OpenElement(10, "h2");
        __builder.AddAttribute(11, "id", Id + "-title");
        __builder.AddContent(12, Title ?? Text(TitleKey));
        __builder.CloseElement();
        if (Description != null)
        {
            __builder.OpenElement(13, "p");
            __builder.AddContent(14, Description);
            __builder.CloseElement();
        }

        if (IsLoading)
        {
            __builder.AddMarkupContent(15, "<div class=\"hi-loading-indicator\" aria-hidden=\"true\"></div>");
        }

        if (CorrelationId != null)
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
        // A retry control appears when either a RetryAction or a bound Retry callback exists.
        if (RetryAction != null || Retry.HasDelegate)
        {
            // A RetryAction whose Href HiUrlPolicy.IsSafeLink accepts becomes a link. This branch
            // dereferences RetryAction, so it relies on IsSafeLink returning false for the null it
            // receives when there is no RetryAction.
            if (HiUrlPolicy.IsSafeLink(RetryAction?.Href))
            {
                __builder.OpenComponent<HiLink>(23);
                __builder.AddComponentParameter(35, "Localization", Localization);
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
                // For example, a RetryAction with a rejected Href and no Retry callback still
                // yields a visible button, but a disabled one.
                __builder.AddComponentParameter(30, "Disabled", (RetryAction?.Disabled ?? false) || !Retry.HasDelegate);
                __builder.AddComponentParameter(31, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, RetryAsync));
                __builder.CloseComponent();
            }
        }

        if (RetryError != null)
        {
            __builder.OpenElement(32, "p");
            __builder.AddAttribute(33, "role", "alert");
            __builder.AddContent(34, RetryError);
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }
}
