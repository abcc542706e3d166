/*
 * Renders a page header with a required h1 title, an optional muted description, optional child
 * content under the heading, and a separate action area that appears only when Actions is
 * supplied.
 */
namespace LanbeZa.UI.Blazor.Components;

using Microsoft.AspNetCore.Components;

/// <summary>Responsive page heading with action slot.</summary>
public class HiPageHeader : HiComponentBase
{
    [Parameter] public string Title { get; set; } = string.Empty;
    [Parameter] public string? Description { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public RenderFragment? Actions { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "header");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-page-header"));
        // Added after id and class, and since the last attribute with a given name wins in Blazor,
        // an id or class entry in SafeAttributes would replace them.
        __builder.AddMultipleAttributes(3, SafeAttributes);

        __builder.OpenElement(4, "div");
        __builder.OpenElement(5, "h1");
        __builder.AddContent(6, Title);
        __builder.CloseElement();
        // Both null and empty descriptions skip the paragraph.
        if (!string.IsNullOrEmpty(Description))
        {
            __builder.OpenElement(7, "p");
            __builder.AddAttribute(8, "class", "hi-muted");
            __builder.AddContent(9, Description);
            __builder.CloseElement();
        }
        __builder.AddContent(10, ChildContent);
        __builder.CloseElement();

        // The actions wrapper is left out entirely when no Actions fragment is given, so no empty
        // div is rendered.
        if (Actions is not null)
        {
            __builder.OpenElement(11, "div");
            __builder.AddAttribute(12, "class", "hi-page-actions");
            __builder.AddContent(13, Actions);
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }
}
