using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Provides secure model and validation state shared by Identity forms.</summary>
/// <typeparam name="TModel">Form model type.</typeparam>
public abstract class HiIdentityFormBase<TModel> : HiComponentBase
    where TModel : class, new()
{
    /// <summary>
    /// This starts as null, so the first OnParametersSet always creates Context.
    /// </summary>
    private TModel _previous = default!;
    private bool _submitting;

    /// <summary>Gets or sets field data.</summary>
    [Parameter] public TModel Model { get; set; } = new();
    /// <summary>Gets or sets localized field names.</summary>
    [Parameter] public HiIdentityLabels Labels { get; set; } = new();
    /// <summary>Gets or sets authoritative server errors.</summary>
    [Parameter] public IReadOnlyList<string> Errors { get; set; } = [];
    /// <summary>Gets or sets the static form status.</summary>
    [Parameter] public string? StatusMessage { get; set; }
    /// <summary>Gets or sets whether input is disabled.</summary>
    [Parameter] public bool Disabled { get; set; }
    /// <summary>Gets or sets whether this form is busy.</summary>
    [Parameter] public bool Busy { get; set; }
    /// <summary>Gets or sets the asynchronous submit callback.</summary>
    [Parameter] public EventCallback<TModel> Submit { get; set; }

    /// <summary>Gets the form-owned validation context.</summary>
    protected EditContext Context { get; private set; } = default!;
    /// <summary>Gets a value indicating whether native submission is in progress.</summary>
    protected bool IsBusy => Busy || _submitting;
    /// <summary>Gets a static generic failure.</summary>
    protected string? Failure { get; private set; }

    /// <inheritdoc/>
    protected override void OnParametersSet()
    {
        ArgumentNullException.ThrowIfNull(Model);
        // A new EditContext is created only when a different model instance arrives. Re-rendering
        // with the same instance keeps its validation state, while passing a new instance resets
        // it.
        if (!ReferenceEquals(_previous, Model)) { _previous = Model; Context = new EditContext(Model); }
    }

    /// <summary>Clears stored form passwords after submission.</summary>
    protected abstract void ClearPasswords();

    /// <summary>Runs submission without retaining credentials.</summary>
    protected async Task SubmitAsync()
    {
        // Busy or Disabled forms ignore the call, and a second submit during the await returns
        // here because _submitting is already true.
        if (IsBusy || Disabled) return;
        _submitting = true; Failure = null;
        // Any exception becomes the generic ActionFailed text, and its details are not shown.
        try { await Submit.InvokeAsync(Model); }
        catch (Exception) { Failure = Text("ActionFailed"); }
        finally { ClearPasswords(); _submitting = false; }
    }
}
