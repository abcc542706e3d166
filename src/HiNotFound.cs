/*
 * Renders a not-found status panel as a section labelled by its heading, using the state held by
 * HiStateBase. It shows an optional icon, a description, a loading indicator and a reference id,
 * then the caller's child content, a single retry control and any retry error. The heading falls
 * back to the localized "NotFound" text. The retry control becomes a HiLink or a HiLoadingButton
 * that calls RetryAsync.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using LanbeZa.UI.Core.Security;

namespace LanbeZa.UI.Blazor.Components;

public class HiNotFound : HiStateBase
{
    /// <inheritdoc />
    protected override string TitleKey => "NotFound";

    /// <inheritdoc />
    protected override string Role => "status";

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "section");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-state"));
        __builder.AddAttribute(3, "role", Role);
        // This must match the h2 id built below, or the section loses its accessible name.
        __builder.AddAttribute(4, "aria-labelledby", Id + "-title");
        // Busy, Retrying or IsLoading each mark the section busy, and the lowercased bool gives
        // the "true" or "false" form that ARIA uses.
        __builder.AddAttribute(5, "aria-busy", (Busy || Retrying || IsLoading).ToString().ToLowerInvariant());
        if (HiUrlPolicy.IsSafeAsset(Icon))
        {
            __builder.OpenElement(6, "img");
            __builder.AddAttribute(7, "class", "hi-state-icon");
            __builder.AddAttribute(8, "src", Icon);
            // The alt attribute is added without a value, so screen readers skip the icon.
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

        // Child content sits between the reference line and the retry control.
        __builder.AddContent(22, ChildContent);
        if (RetryAction != null || Retry.HasDelegate)
        {
            // When there is no RetryAction, IsSafeLink receives null. The link branch dereferences
            // RetryAction, so it depends on that null being rejected.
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
                // Without a bound Retry callback the button renders disabled. For example, a
                // RetryAction with a rejected Href and no callback shows an inactive button.
                __builder.AddComponentParameter(30, "Disabled", (RetryAction?.Disabled ?? false) || !Retry.HasDelegate);
                __builder.AddComponentParameter(31, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, RetryAsync));
                __builder.CloseComponent();
            }
        }

        // A failed retry is announced as an alert beneath the control.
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
