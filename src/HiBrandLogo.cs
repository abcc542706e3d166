/*
 * Renders a brand mark as an outer span holding an optional logo image and the product name from
 * Branding. The image is emitted only when HiUrlPolicy.IsSafeAsset accepts LogoUrl, so a rejected
 * or missing URL leaves just the name.
 */
using LanbeZa.UI.Core.Options;
using LanbeZa.UI.Core.Security;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

public class HiBrandLogo : HiComponentBase
{
    [Parameter] public BrandingOptions Branding { get; set; } = new();
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // SafeAttributes is added after id and class, so a same-named entry in it replaces them in
        // the rendered element.
        __builder.OpenElement(0, "span"); __builder.AddAttribute(1, "id", Id); __builder.AddAttribute(2, "class", Css("hi-brand-logo")); __builder.AddMultipleAttributes(3, SafeAttributes);
        if (HiUrlPolicy.IsSafeAsset(Branding.LogoUrl))  { __builder.OpenElement(4, "img"); __builder.AddAttribute(5, "src", Branding.LogoUrl); __builder.AddAttribute(6, "alt", Branding.LogoAlt); __builder.CloseElement(); }
        __builder.OpenElement(7, "span"); __builder.AddContent(8, Branding.ProductName); __builder.CloseElement();
        __builder.CloseElement();
    }
}
