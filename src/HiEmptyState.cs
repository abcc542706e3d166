/*
 * Renders an empty-state section: icon, title, description, loading indicator, reference code,
 * child content, a retry control and a retry error. The retry control is a link when RetryAction
 * has an href that passes the link check, and otherwise a loading button that calls RetryAsync.
 * Busy, Retrying and IsLoading together drive aria-busy and the disabled state of the controls.
 */
using LanbeZa.UI.Core.Security;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace LanbeZa.UI.Blazor.Components;
/// <summary>Renders an accessible empty condition with an optional retry command.</summary>
/// <example>
/// <code language="cshtml">
///&lt;HiEmptyState Title="@Text("EmptyState")" RetryAction="@HiAction.Create("reload")" /&gt;
/// </code>
/// </example>
public class HiEmptyState : HiStateBase
{
    /// <summary>Gets the framework-owned default title key.</summary>
    protected override string TitleKey => "EmptyState";
    /// <summary>Gets the status live-region role.</summary>
    protected override string Role => "status";

    /// <summary>Builds the empty-state content.</summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "section");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-state"));
        __builder.AddAttribute(3, "role", Role);
        __builder.AddAttribute(4, "aria-labelledby", Id + "-title");
        // Any one of the three flags makes this "true"; Busy false and Retrying true give "true".
        __builder.AddAttribute(5, "aria-busy", (Busy || Retrying || IsLoading).ToString().ToLowerInvariant());
        // The icon is emitted only when the asset check accepts Icon.
        if (HiUrlPolicy.IsSafeAsset(Icon)) { __builder.OpenElement(6, "img");
        __builder.AddAttribute(7, "class", "hi-state-icon");
        __builder.AddAttribute(8, "src", Icon);
        // Adds alt with no value, which leaves the alt text empty and marks the image as
        // decorative.
        __builder.AddAttribute(9, "alt");
        __builder.CloseElement(); }
        __builder.OpenElement(10, "h2");
        __builder.AddAttribute(11, "id", Id + "-title");
        // An explicit Title wins; otherwise the localized text for the EmptyState key is used.
        __builder.AddContent(12, Title ?? Text(TitleKey));
        __builder.CloseElement();
        if (Description != null) { __builder.OpenElement(13, "p");
        __builder.AddContent(14, Description);
        __builder.CloseElement(); }
        // The indicator is hidden from assistive technology, since aria-busy already reports the
        // loading state.
        if (IsLoading) __builder.AddMarkupContent(15, "<div class=\"hi-loading-indicator\" aria-hidden=\"true\"></div>");
        if (CorrelationId != null) { __builder.OpenElement(16, "p");
        __builder.AddAttribute(17, "class", "hi-state-correlation");
        __builder.AddContent(18, Text("Reference"));
        __builder.AddContent(19, ": ");
        __builder.OpenElement(20, "code");
        __builder.AddContent(21, CorrelationId);
        __builder.CloseElement();
        __builder.CloseElement(); }
        __builder.AddContent(22, ChildContent);
        // A retry control appears when either a RetryAction or a Retry handler is given.
        if (RetryAction != null || Retry.HasDelegate)
        {
            if (HiUrlPolicy.IsSafeLink(RetryAction?.Href))
            {
                __builder.OpenComponent<HiLink>(23);
                __builder.AddComponentParameter(35, "Localization", Localization);
        __builder.AddComponentParameter(24, "Href", RetryAction!.Href);
        __builder.AddComponentParameter(25, "Text", RetryAction.Label);
        // The link is disabled while busy or retrying, or when the action itself is disabled.
        __builder.AddComponentParameter(26, "Disabled", Busy || Retrying || RetryAction.Disabled);
        __builder.CloseComponent();
    }
            else
            {
                __builder.OpenComponent<HiLoadingButton>(27);
                __builder.AddComponentParameter(36, "Localization", Localization);
        __builder.AddComponentParameter(28, "Text", RetryAction?.Label ?? Text("Retry"));
        __builder.AddComponentParameter(29, "Busy", Busy || Retrying);
        // With no Retry handler the button is always disabled, so a RetryAction labelled Reload
        // whose Href fails the link check shows a disabled Reload button.
        __builder.AddComponentParameter(30, "Disabled", (RetryAction?.Disabled ?? false) || !Retry.HasDelegate);
        __builder.AddComponentParameter(31, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, RetryAsync));
        __builder.CloseComponent();
    }
        }
        // The alert role makes screen readers announce the retry failure right away.
        if (RetryError != null) { __builder.OpenElement(32, "p");
        __builder.AddAttribute(33, "role", "alert");
        __builder.AddContent(34, RetryError);
        __builder.CloseElement(); }
        __builder.CloseElement();
    }
}
