using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Security;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Describes the HiBadge component.
/// </summary>
public class HiBadge : HiComponentBase
{
    /// <summary>Gets or sets the configured tag or status item text.</summary>
    [Parameter]
    public string Text { get; set; } = string.Empty;
    /// <summary>Gets or sets the configured tag or status item severity.</summary>
    [Parameter]
    public HiSeverity Severity { get; set; }
    /// <summary>Gets or sets the configured tag or status item icon.</summary>
    [Parameter]
    public string? Icon { get; set; }
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        // Enum.IsDefined keeps a value outside the enum from producing an unknown class and falls
        // back to "neutral". Warning gives "hi-severity-warning".
        builder.AddAttribute(1, "class", Css("hi-badge hi-severity-" + (Enum.IsDefined(Severity) ? Severity.ToString().ToLowerInvariant() : "neutral")));
        builder.AddMultipleAttributes(2, SafeAttributes);
        if (HiUrlPolicy.IsSafeAsset(Icon))
        {
            builder.OpenElement(3, "img");
            builder.AddAttribute(4, "class", "hi-button-icon");
            builder.AddAttribute(5, "src", Icon);
            // Renders a valueless alt, so the icon is decorative and Text supplies the meaning.
            builder.AddAttribute(6, "alt");
            builder.CloseElement();
        }
        builder.AddContent(7, Text);
        builder.CloseElement();
    }
}
