using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Security;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Renders an accessible metric card with text, severity and trend semantics.</summary>
public class HiKpiCard : HiComponentBase
{
    /// <summary>Gets or sets the localized metric label.</summary>
    [Parameter] public string Label { get; set; } = string.Empty;
    /// <summary>Gets or sets the unlocalized metric value.</summary>
    [Parameter] public string? ValueText { get; set; }
    /// <summary>Gets or sets unit text combined with the value.</summary>
    [Parameter] public string? Unit { get; set; }
    /// <summary>Gets or sets an allowlisted asset icon.</summary>
    [Parameter] public string? Icon { get; set; }
    /// <summary>Gets or sets textual/color severity.</summary>
    [Parameter] public HiSeverity Severity { get; set; }
    /// <summary>Gets or sets the presentation-server observation time.</summary>
    [Parameter] public DateTimeOffset? Timestamp { get; set; }
    /// <summary>Gets or sets whether data may be stale.</summary>
    [Parameter] public bool IsStale { get; set; }
    /// <summary>Gets or sets pre-cultured trend text.</summary>
    [Parameter] public string? TrendText { get; set; }
    /// <summary>Gets or sets the trend direction.</summary>
    [Parameter] public HiTrendDirection TrendDirection { get; set; }
    /// <summary>Gets or sets whether a positive trend is favorable.</summary>
    [Parameter] public HiTrendEvaluation Evaluation { get; set; }

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "article");
        builder.AddAttribute(1, "id", Id);
        // The class comes from the lower-cased enum name, so HiSeverity.Info gives
        // "hi-severity-info". Renaming enum members changes these class names.
        builder.AddAttribute(2, "class", Css("hi-card hi-kpi-card hi-severity-" + Severity.ToString().ToLowerInvariant()));
        // These attributes are added after id and class. A SafeAttributes entry with either name
        // overrides them, because the last attribute wins.
        builder.AddMultipleAttributes(3, SafeAttributes);

        // The icon renders only when HiUrlPolicy.IsSafeAsset accepts it. The valueless alt marks
        // the image as decorative.
        if (HiUrlPolicy.IsSafeAsset(Icon))
        {
            builder.OpenElement(4, "img");
            builder.AddAttribute(5, "class", "hi-card-icon");
            builder.AddAttribute(6, "src", Icon);
            builder.AddAttribute(7, "alt");
            builder.CloseElement();
        }

        builder.OpenElement(8, "h3");
        builder.AddAttribute(9, "class", "hi-kpi-label");
        builder.AddContent(10, Label);
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n  ");

        builder.OpenElement(12, "p");
        builder.AddAttribute(13, "class", "hi-kpi-value hi-number");
        // A null value shows a dash. The hidden "Empty" text below gives screen readers words for
        // that dash.
        builder.AddContent(14, ValueText ?? "—");
        builder.AddContent(15, " ");
        builder.OpenElement(16, "span");
        builder.AddAttribute(17, "class", "hi-kpi-unit");
        builder.AddContent(18, Unit);
        builder.CloseElement();
        builder.CloseElement();

        if (ValueText == null)
        {
            builder.OpenElement(19, "span");
            builder.AddAttribute(20, "class", "hi-visually-hidden");
            builder.AddContent(21, Text("Empty"));
            builder.CloseElement();
        }

        // Only null hides the trend. An empty TrendText still renders the indicator.
        if (TrendText != null)
        {
            builder.OpenComponent<HiTrendIndicator>(22);
            builder.AddComponentParameter(30, "Localization", Localization);
            builder.AddComponentParameter(23, "TrendText", TrendText);
            builder.AddComponentParameter(24, "TrendDirection", TrendDirection);
            builder.AddComponentParameter(25, "Evaluation", Evaluation);
            builder.CloseComponent();
        }

        if (Timestamp.HasValue)
        {
            builder.OpenElement(26, "time");
            // "O" gives a machine-readable datetime attribute, and "g" gives the culture-dependent
            // short display.
            builder.AddAttribute(27, "datetime", Timestamp.Value.ToString("O"));
            builder.AddContent(28, Timestamp.Value.ToString("g"));
            builder.CloseElement();
        }

        if (IsStale)
        {
            builder.AddMarkupContent(29, "<span class=\"hi-status\">Stale / Nieaktualne</span>");
        }

        builder.CloseElement();
    }
}
