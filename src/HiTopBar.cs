using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Application header containing navigation/title content and trailing actions.</summary>
public class HiTopBar : HiComponentBase
{
    /// <summary>Gets or initializes leading title or navigation content.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }
    /// <summary>Gets or initializes trailing action content.</summary>
    [Parameter]
    public RenderFragment? Actions { get; set; }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "header");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-topbar"));
        // Attributes added later take precedence, so an id or class in SafeAttributes replaces the
        // values set above.
        __builder.AddMultipleAttributes(3, SafeAttributes);
        // Leading content and actions get separate wrappers, so the actions container is always
        // rendered even when Actions is null.
        __builder.OpenElement(4, "div");
        __builder.AddContent(5, ChildContent);
        __builder.CloseElement();
        __builder.OpenElement(6, "div");
        __builder.AddAttribute(7, "class", "hi-topbar-actions");
        __builder.AddContent(8, Actions);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
