using LanbeZa.UI.Core.Abstracts;
using LanbeZa.UI.Core.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace LanbeZa.UI.Blazor.Components;
/// <summary>Base field with WCAG text and focus metadata.</summary>
public abstract class HiFieldBase<T> : InputBase<T>
{
    /// <summary>Gets or sets the accessible text label.</summary>
    [Parameter]
    public string Label { get; set; } = string.Empty;
    /// <summary>Gets or sets the hint text.</summary>
    [Parameter]
    public string? Hint { get; set; }
    /// <summary>Gets or sets the field name.</summary>
    [Parameter]
    public string? Name { get; set; }
    /// <summary>Gets or sets the author-supplied field errors.</summary>
    [Parameter]
    public IReadOnlyList<string> Errors { get; set; } = Array.Empty<string>();
    /// <summary>Gets or sets whether the field is required.</summary>
    [Parameter]
    public bool Required { get; set; }
    /// <summary>Gets or sets whether the field is disabled.</summary>
    [Parameter]
    public bool Disabled { get; set; }
    /// <summary>Gets or sets whether the field is read-only.</summary>
    [Parameter]
    public bool ReadOnly { get; set; }
    /// <summary>Gets or sets optional caller CSS classes.</summary>
    [Parameter]
    public string? Class { get; set; }
    /// <summary>Stable field identifier.</summary>
    [Parameter]
    public string Id { get; set; } = $"hi-field-{Guid.NewGuid():N}";
    /// <summary>Gets or sets the optional localization service.</summary>
    [Parameter]
    public IHiLocalizationService? Localization { get; set; }
    /// <summary>Gets or sets the notification of a legitimate value change.</summary>
    [Parameter]
    public EventCallback<T> Changed { get; set; }
    /// <summary>Translates a core text key.</summary>
    /// <param name="key">Resource key.</param>
    /// <returns>The resolved UI text.</returns>
    protected string Text(string key) => (Localization ?? new HiLocalizationService()).GetText(key);
    /// <summary>Gets component and EditContext validation errors.</summary>
    protected IEnumerable<string> Messages => Errors.Concat(EditContext?.GetValidationMessages(FieldIdentifier) ?? Array.Empty<string>()).Distinct();
    /// <summary>Gets the name used for the field.</summary>
    protected string FieldName => Name ?? (string.IsNullOrEmpty(NameAttributeValue) ? Id : NameAttributeValue);
    /// <summary>Gets hint and error association identifiers.</summary>
    protected string DescriptionIds => string.Join(" ", new[] { Hint is null ? null : Id + "-hint", Messages.Any() ? Id + "-errors" : null }.Where(x => x is not null));
    /// <summary>Gets only safe identifier, style, data, and ARIA attributes from the host.</summary>
    protected IReadOnlyDictionary<string, object>? SafeAttributes => AdditionalAttributes?.Where(x => x.Key.StartsWith("aria-", StringComparison.OrdinalIgnoreCase) || x.Key.StartsWith("data-", StringComparison.OrdinalIgnoreCase) || x.Key is "title" or "lang" or "dir").ToDictionary(x => x.Key, x => x.Value);

    /// <summary>Sets the component parameters while preserving EditContext fields.</summary>
    public override Task SetParametersAsync(ParameterView parameters)
    {
        // InputBase needs a ValueExpression to build its FieldIdentifier. When the caller neither
        // bound nor passed one, fall back to this field's own Value so the field still works
        // unbound.
        if (ValueExpression is null && !parameters.TryGetValue("ValueExpression", out System.Linq.Expressions.Expression<Func<T>>? _)) ValueExpression = () => Value;
        return base.SetParametersAsync(parameters);
    }

    /// <summary>Validates required field configuration while preserving EditContext.</summary>
    protected override void OnParametersSet()
    {
        // Repeated here in case the expression is still unset after the base parameter pass.
        ValueExpression ??= () => Value;
        base.OnParametersSet();
        // Checked on every parameter set. A missing or whitespace-only label fails fast, since
        // every field must have an accessible name.
        if (string.IsNullOrWhiteSpace(Label)) throw new ArgumentException("An accessible field label is required.", nameof(Label));
    }

    /// <summary>Ignores disabled/read-only events and notifies only after a value actually changes.</summary>
    /// <param name="args">Browser input event data.</param>
    protected async Task ChangeAsync(ChangeEventArgs args)
    {
        // Events that still arrive while disabled or read-only are dropped before touching the
        // value.
        if (Disabled || ReadOnly) return;
        // Assigning through CurrentValueAsString runs the type's parsing and EditContext
        // notification. A parse failure is reported as a validation message instead.
        var before = CurrentValue;
        CurrentValueAsString = args.Value?.ToString();
        // Changed receives the parsed CurrentValue after the assignment above, only when it differs
        // from the value before: a parse failure or the same value raises nothing.
        if (!EqualityComparer<T>.Default.Equals(before, CurrentValue)) await Changed.InvokeAsync(CurrentValue!);
    }
}
