/*
 * Renders Content as text in an aside and, only when PrivacyLink is set, appends a HiLink built
 * from that link's Href and Label.
 */
using LanbeZa.UI.Core.Models;

using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

public class HiPrivacyNotice:HiComponentBase{[Parameter]
public string Content{get;set;}=string.Empty;
[Parameter]
public HiLinkItem? PrivacyLink{get;set;}

protected override void BuildRenderTree(RenderTreeBuilder __builder) {
    __builder.OpenElement(0, "aside");
    __builder.AddAttribute(1, "class", "hi-privacy-notice");
    // Added as text content, so any markup in Content shows as literal characters.
    __builder.AddContent(2, Content);
    if(PrivacyLink is not null){
        {
            __builder.OpenComponent<HiLink>(3);
            __builder.AddComponentParameter(6, "Localization", Localization);
            __builder.AddComponentParameter(4, "Href", PrivacyLink.Href);
            __builder.AddComponentParameter(5, "Text", PrivacyLink.Label);
            __builder.CloseComponent();
        }
    }
    __builder.CloseElement();
}
}
