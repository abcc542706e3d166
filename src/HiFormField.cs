using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;
/// <summary>Small labeled field wrapper for child form controls.</summary>
public class HiFormField : HiComponentBase
{
    /// <summary>Gets or sets the field label.</summary>
    [Parameter] public string? Label { get; set; }
    /// <summary>Gets or sets field help text.</summary>
    [Parameter] public string? Hint { get; set; }
    /// <summary>Gets or sets the identifier used by the child input.</summary>
    [Parameter] public string InputId { get; set; } = string.Empty;
    /// <summary>Gets or sets validation messages.</summary>
    [Parameter] public IReadOnlyList<string> Errors { get; set; } = Array.Empty<string>();
    /// <summary>Gets or sets whether the child control is required.</summary>
    [Parameter] public bool Required { get; set; }
    /// <summary>Gets or sets projected input content.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder) { __builder.OpenElement(0, "div"); __builder.AddAttribute(1, "class", "hi-form-field " + Class); if (!string.IsNullOrEmpty(Label)) { __builder.OpenElement(2, "label"); __builder.AddAttribute(3, "for", InputId); __builder.AddContent(4, Label); if (Required) __builder.AddMarkupContent(5, "<span aria-hidden=\"true\"> *</span>"); __builder.CloseElement(); } __builder.AddContent(6, ChildContent); if (Hint is not null) { __builder.OpenElement(7, "div"); __builder.AddAttribute(8, "class", "hi-field-hint"); __builder.AddAttribute(9, "id", InputId + "-hint"); __builder.AddContent(10, Hint); __builder.CloseElement(); } if (Errors.Count > 0) { __builder.OpenElement(11, "ul"); __builder.AddAttribute(12, "class", "hi-field-errors"); __builder.AddAttribute(13, "id", InputId + "-errors"); foreach (var error in Errors) { __builder.OpenElement(14, "li"); __builder.AddContent(15, error); __builder.CloseElement(); } __builder.CloseElement(); } __builder.CloseElement(); }
}
