/*
 * Renders a badge span whose CSS class follows Severity, with an optional icon before the text.
 */
namespace LanbeZa.UI.Blazor.Components;

using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Security;

/// <summary>Text status badge.</summary>
public class HiStatusBadge : HiComponentBase
{
    /// <summary>Text.</summary>
    [Parameter] public string Text { get; set; } = string.Empty;
    /// <summary>Severity.</summary>
    [Parameter] public HiSeverity Severity { get; set; }
    /// <summary>Icon.</summary>
    [Parameter] public string? Icon { get; set; }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        // Enum.IsDefined sends values outside the enum, such as a cast integer with no member, to
        // the neutral class, so the class suffix is never a raw number.
        builder.AddAttribute(1, "class", this.Css($"hi-badge hi-severity-{(Enum.IsDefined(this.Severity) ? this.Severity.ToString().ToLowerInvariant() : "neutral")}"));
        builder.AddMultipleAttributes(2, this.SafeAttributes);
        // The icon appears only when HiUrlPolicy.IsSafeAsset accepts it, and it uses empty alt
        // text so that only Text is announced.
        if (HiUrlPolicy.IsSafeAsset(this.Icon))
        {
            builder.OpenElement(3, "img");
            builder.AddAttribute(4, "class", "hi-button-icon");
            builder.AddAttribute(5, "src", this.Icon);
            builder.AddAttribute(6, "alt", "");
            builder.CloseElement();
        }
        builder.AddContent(7, this.Text);
        builder.CloseElement();
    }
}
