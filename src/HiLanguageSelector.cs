/*
 * Wraps HiSelect as a language picker. It passes Id and Localization through, falls back to the
 * localized "Language" label, and forwards SelectedId with both change callbacks, so a parent can
 * bind SelectedId two-way.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

public class HiLanguageSelector : HiComponentBase
{
    [Parameter] public string? Label { get; set; }
    [Parameter] public IReadOnlyList<HiSelectOption> Options { get; set; } = [];
    [Parameter] public string? SelectedId { get; set; }
    [Parameter] public EventCallback<string?> SelectedIdChanged { get; set; }
    /// <summary>
    /// Allowed is a second switch besides Disabled; either one alone can lock the picker.
    /// </summary>
    [Parameter] public bool Allowed { get; set; } = true;
    [Parameter] public EventCallback<string?> Changed { get; set; }
    [Parameter] public bool Disabled { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.OpenComponent<HiSelect>(0);
        __builder.AddComponentParameter(8, "Localization", Localization);
        __builder.AddComponentParameter(1, "Id", Id);
        __builder.AddComponentParameter(2, "Label", Label ?? Text("Language"));
        __builder.AddComponentParameter(3, "Options", Options);
        __builder.AddComponentParameter(4, "Value", SelectedId);
        // HiSelect's value changes are routed to SelectedIdChanged, which completes a parent's
        // binding of SelectedId.
        __builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string?>(this, SelectedIdChanged));
        __builder.AddComponentParameter(6, "Changed", EventCallback.Factory.Create<string?>(this, Changed));
        // The select is disabled when Allowed is false or Disabled is true. For example,
        // Allowed=true with Disabled=false renders it enabled, and Allowed=false with
        // Disabled=false renders it disabled.
        __builder.AddComponentParameter(7, "Disabled", !Allowed || Disabled);
        __builder.CloseComponent();
    }
}
