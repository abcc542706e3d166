using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Security;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Globalization;
using System.Linq;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Describes the HiAvatar component.
/// </summary>
public class HiAvatar : HiComponentBase
{
    /// <summary>
    /// _failed hides a broken image. It resets only when ImageUrl changes, so a failing URL is not
    /// retried on every render but a new URL is tried.
    /// </summary>
    private bool _failed;
    private string? _previous;
    /// <summary>Gets or sets the configured user or group presentation name.</summary>
    [Parameter]
    public string Name { get; set; } = string.Empty;
    /// <summary>Gets or sets the configured user or group presentation initials.</summary>
    [Parameter]
    public string? Initials { get; set; }
    /// <summary>Gets or sets the configured user or group presentation image URL.</summary>
    [Parameter]
    public string? ImageUrl { get; set; }
    /// <summary>Gets or sets the configured user or group presentation size.</summary>
    [Parameter]
    public HiSize Size { get; set; } = HiSize.Medium;
    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        if (_previous != ImageUrl)
        {
            _previous = ImageUrl;
            _failed = false;
        }
    }
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", Css("hi-avatar"));
        builder.AddAttribute(2, "role", "img");
        builder.AddAttribute(3, "aria-label", Name);
        builder.OpenElement(4, "span");
        // Takes the first text element of up to two words, so "Ada Lovelace" gives "AL". A
        // surrogate pair or combining sequence stays whole. An empty Name gives an empty string.
        builder.AddContent(5, Initials ?? string.Concat(Name.Split(' ', StringSplitOptions.RemoveEmptyEntries).Take(2).Select(x => StringInfo.GetNextTextElement(x))));
        builder.CloseElement();
        if (!_failed && HiUrlPolicy.IsSafeAsset(ImageUrl))
        {
            builder.OpenElement(6, "img");
            builder.AddAttribute(7, "src", ImageUrl);
            // Empty alt because the outer span already carries Name as its accessible label.
            builder.AddAttribute(8, "alt", "");
            builder.AddAttribute(9, "onerror", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.ErrorEventArgs>(this, () => { _failed = true; }));
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
