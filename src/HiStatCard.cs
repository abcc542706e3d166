/*
 * Renders a KPI card as an article with an optional icon, a heading label, the preformatted value
 * and its unit, and optional trend, timestamp and stale markers. Each optional part appears only
 * when its parameter is set, and Severity selects a CSS class. Value formatting is left to the
 * caller; only the timestamp is formatted here.
 */
namespace LanbeZa.UI.Blazor.Components;

using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Security;

/// <summary>Card KPI.</summary>
public class HiStatCard : HiComponentBase
{
    /// <summary>KPI label.</summary>
    [Parameter] public string Label { get; set; } = string.Empty;
    /// <summary>Value already formatted for the locale.</summary>
    [Parameter] public string? ValueText { get; set; }
    /// <summary>Unit.</summary>
    [Parameter] public string? Unit { get; set; }
    /// <summary>Icon.</summary>
    [Parameter] public string? Icon { get; set; }
    /// <summary>Severity.</summary>
    [Parameter] public HiSeverity Severity { get; set; }
    /// <summary>Timestamp.</summary>
    [Parameter] public DateTimeOffset? Timestamp { get; set; }
    /// <summary>Whether the value is stale.</summary>
    [Parameter] public bool IsStale { get; set; }
    /// <summary>Text indicating trend.</summary>
    [Parameter] public string? TrendText { get; set; }
    /// <summary>Direction of trend.</summary>
    [Parameter] public HiTrendDirection TrendDirection { get; set; }
    /// <summary>Evaluation of trend.</summary>
    [Parameter] public HiTrendEvaluation Evaluation { get; set; }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "article");
        builder.AddAttribute(1, "id", this.Id);
        // The class suffix is the Severity member name in lower case.
        builder.AddAttribute(2, "class", this.Css($"hi-card hi-kpi-card hi-severity-{this.Severity.ToString().ToLowerInvariant()}"));
        builder.AddMultipleAttributes(3, this.SafeAttributes);
        // The icon is emitted only when HiUrlPolicy.IsSafeAsset accepts the path, and its empty
        // alt text marks it as decorative.
        if (HiUrlPolicy.IsSafeAsset(this.Icon))
        {
            builder.OpenElement(4, "img");
            builder.AddAttribute(5, "class", "hi-card-icon");
            builder.AddAttribute(6, "src", this.Icon);
            builder.AddAttribute(7, "alt", "");
            builder.CloseElement();
        }
        builder.OpenElement(8, "h3");
        builder.AddAttribute(9, "class", "hi-kpi-label");
        builder.AddContent(10, this.Label);
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n  ");
        builder.OpenElement(12, "p");
        builder.AddAttribute(13, "class", "hi-kpi-value hi-number");
        // A null ValueText shows an em dash. The unit span is still emitted, and it is empty when
        // Unit is null.
        builder.AddContent(14, this.ValueText ?? "—");
        builder.AddContent(15, " ");
        builder.OpenElement(16, "span");
        builder.AddAttribute(17, "class", "hi-kpi-unit");
        builder.AddContent(18, this.Unit);
        builder.CloseElement();
        builder.CloseElement();
        // The dash alone carries no meaning for screen readers, so a visually hidden localized
        // Empty text follows it.
        if (this.ValueText is null)
        {
            builder.OpenElement(19, "span");
            builder.AddAttribute(20, "class", "hi-visually-hidden");
            builder.AddContent(21, this.Text("Empty"));
            builder.CloseElement();
        }
        // The trend indicator is rendered only when TrendText is non-null; TrendDirection and
        // Evaluation are passed through without checks here.
        if (this.TrendText is not null)
        {
            builder.OpenComponent<HiTrendIndicator>(22);
            builder.AddComponentParameter(30, "Localization", Localization);
            builder.AddComponentParameter(23, "TrendText", this.TrendText);
            builder.AddComponentParameter(24, "TrendDirection", this.TrendDirection);
            builder.AddComponentParameter(25, "Evaluation", this.Evaluation);
            builder.CloseComponent();
        }
        if (this.Timestamp is not null)
        {
            builder.OpenElement(26, "time");
            // The datetime attribute uses the round-trip O format with the offset included, while
            // the visible text uses the current culture's short g pattern.
            builder.AddAttribute(27, "datetime", this.Timestamp.Value.ToString("O"));
            builder.AddContent(28, this.Timestamp.Value.ToString("g"));
            builder.CloseElement();
        }
        if (this.IsStale)
        {
            // The stale marker is fixed markup and does not go through Text.
            builder.AddMarkupContent(29, "<span class=\"hi-status\">Stale / Nieaktualne</span>");
        }
        builder.CloseElement();
    }
}
