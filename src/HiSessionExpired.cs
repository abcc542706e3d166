/*
 * Renders a session-expired notice as a section with role alert, labelled by its heading and
 * marked busy while busy, retrying or loading. Each optional part appears only when its input is
 * set: an icon that passes the asset URL check, a description, a loading indicator, a correlation
 * reference and a retry error. The retry control is a link when the retry action's Href passes the
 * link check, and otherwise a loading button wired to RetryAsync.
 */
using LanbeZa.UI.Core.Security;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Focusable session-expiry recovery state.</summary>
public class HiSessionExpired : HiStateBase
{
    /// <summary>
    /// The title key is looked up through Text only when no explicit Title is given.
    /// </summary>
    protected override string TitleKey => "SessionExpired";
    protected override string Role => "alert";

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "section");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-state"));
        __builder.AddAttribute(3, "role", Role);
        // The heading below carries this id, so the alert region is named by its title.
        __builder.AddAttribute(4, "aria-labelledby", Id + "-title");
        __builder.AddAttribute(5, "aria-busy", (Busy || Retrying || IsLoading).ToString().ToLowerInvariant());
        // The icon is rendered only when its URL passes the asset policy, and its empty alt marks
        // it as decorative.
        if (HiUrlPolicy.IsSafeAsset(Icon))
        {
            __builder.OpenElement(6, "img");
            __builder.AddAttribute(7, "class", "hi-state-icon");
            __builder.AddAttribute(8, "src", Icon);
            __builder.AddAttribute(9, "alt");
            __builder.CloseElement();
        }
        __builder.OpenElement(10, "h2");
        __builder.AddAttribute(11, "id", Id + "-title");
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
        // A correlation id renders as the localized "Reference" text, then ": ", then the id
        // inside a code element.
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
        // The retry area appears when there is either a retry action or a Retry callback; the
        // action's Href decides which control is used.
        if (RetryAction is not null || Retry.HasDelegate)
        {
            if (HiUrlPolicy.IsSafeLink(RetryAction?.Href))
            {
                __builder.OpenComponent<HiLink>(23);
                __builder.AddComponentParameter(35, "Localization", Localization);
                __builder.AddComponentParameter(24, "Href", RetryAction!.Href);
                __builder.AddComponentParameter(25, "Text", RetryAction.Label);
                // The link is also disabled while busy or retrying, in line with the button's busy
                // state.
                __builder.AddComponentParameter(26, "Disabled", Busy || Retrying || RetryAction.Disabled);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<HiLoadingButton>(27);
                __builder.AddComponentParameter(36, "Localization", Localization);
                __builder.AddComponentParameter(28, "Text", RetryAction?.Label ?? Text("Retry"));
                __builder.AddComponentParameter(29, "Busy", Busy || Retrying);
                // The button is disabled when the action says so or when no Retry callback exists.
                // For example, an action with an unsafe Href and no callback yields a disabled
                // button labelled with the action's Label.
                __builder.AddComponentParameter(30, "Disabled", RetryAction?.Disabled == true || !Retry.HasDelegate);
                __builder.AddComponentParameter(31, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, RetryAsync));
                __builder.CloseComponent();
            }
        }
        // A retry failure is shown as its own alert after the controls.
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
