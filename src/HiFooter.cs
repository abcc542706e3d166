using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;
/// <summary>Semantic footer for secondary links and safe custom markup.</summary>
public class HiFooter : HiComponentBase
{
    /// <summary>Gets or sets custom footer links.</summary>
    [Parameter] public IReadOnlyList<HiLinkItem> Links { get; set; } = Array.Empty<HiLinkItem>();
    /// <summary>Gets or sets additional footer markup.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder) { __builder.OpenElement(0, "footer"); __builder.AddAttribute(1, "id", Id); __builder.AddAttribute(2, "class", Css("hi-footer")); __builder.AddMultipleAttributes(3, SafeAttributes); __builder.AddContent(4, ChildContent); foreach (var link in Links) if (SafeHref(link.Href) is not null) { __builder.OpenElement(5, "a"); __builder.AddAttribute(6, "href", SafeHref(link.Href)); __builder.AddContent(7, link.Label); __builder.CloseElement(); } __builder.CloseElement(); }
}
