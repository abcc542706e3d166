/*
 * Renders a card as an article with an optional icon, heading, description, status, free content
 * and actions area, each emitted only when its parameter is set. The icon appears only when
 * HiUrlPolicy.IsSafeAsset accepts it. Href matters only together with Title, where it turns the
 * heading into a link.
 */
using LanbeZa.UI.Core.Security;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

public class HiCard : HiComponentBase
{
    [Parameter] public string? Title { get; set; }
    [Parameter] public string? Description { get; set; }
    [Parameter] public string? Icon { get; set; }
    [Parameter] public string? Href { get; set; }
    [Parameter] public string? Status { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public RenderFragment? Actions { get; set; }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "article"); __builder.AddAttribute(1, "id", Id); __builder.AddAttribute(2, "class", Css("hi-card")); __builder.AddMultipleAttributes(3, SafeAttributes);
        if (HiUrlPolicy.IsSafeAsset(Icon)) { __builder.OpenElement(4, "img"); __builder.AddAttribute(5, "class", "hi-card-icon"); __builder.AddAttribute(6, "src", Icon); __builder.AddAttribute(7, "alt"); __builder.CloseElement(); }
        // When SafeHref rejects Href, the title is written as plain text inside the h3, so the
        // rejected URL never reaches an href attribute.
        if (Title is not null) { __builder.OpenElement(8, "h3"); if (SafeHref(Href) is not null) { __builder.OpenElement(9, "a"); __builder.AddAttribute(10, "href", SafeHref(Href)); __builder.AddContent(11, Title); __builder.CloseElement(); } else __builder.AddContent(12, Title); __builder.CloseElement(); }
        if (Description is not null) { __builder.OpenElement(13, "p"); __builder.AddAttribute(14, "class", "hi-muted"); __builder.AddContent(15, Description); __builder.CloseElement(); }
        // Only null suppresses these paragraphs; an empty Description or Status still renders an
        // empty p.
        if (Status is not null) { __builder.OpenElement(16, "p"); __builder.AddAttribute(17, "class", "hi-status"); __builder.AddContent(18, Status); __builder.CloseElement(); }
        // ChildContent goes straight into the article, while Actions gets its own wrapper div only
        // when supplied.
        __builder.AddContent(19, ChildContent); if (Actions is not null) { __builder.OpenElement(20, "div"); __builder.AddAttribute(21, "class", "hi-card-actions"); __builder.AddContent(22, Actions); __builder.CloseElement(); }
        __builder.CloseElement();
    }
}
