/*
 * Renders a text input with a combobox list whose options come either from the static Options,
 * filtered by label, or from an asynchronous Provider, and keeps the bound Value as the chosen
 * option's Id. Typing runs SearchAsync, which debounces, cancels any earlier lookup through the
 * shared _pending token source and opens the list with at most 50 results. KeyAsync moves the
 * highlight with the arrow keys and selects on Enter, and both Enter and clicks go through
 * SelectAsync. After the first render a script module is imported and a combobox controller is
 * created for the input, which can close the list through DismissAsync.
 */
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Diagnostics.CodeAnalysis;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Describes the HiAutocomplete component.
/// </summary>
public class HiAutocomplete : HiFieldBase<string>, IAsyncDisposable
{
    /// <summary>
    /// Text shown in the visible input, which is either the chosen option's label or whatever was
    /// typed, never the option Id.
    /// </summary>
    private string _search = string.Empty;
    /// <summary>
    /// Last Value that _search was synchronised with; OnParametersSet compares against it to detect
    /// a Value changed from outside.
    /// </summary>
    private string? _selected;
    private IReadOnlyList<HiSelectOption> _options = [];
    /// <summary>
    /// Index into _options of the highlighted option, or -1 when none is highlighted.
    /// </summary>
    private int _active = -1;
    private bool _open;
    private bool _failure;
    private bool _disposed;
    /// <summary>
    /// Source for the debounce and lookup in progress, null when none is running; KeyAsync reads
    /// its null state to tell whether a provider lookup is still in flight.
    /// </summary>
    private CancellationTokenSource? _pending;
    private IJSObjectReference? _module;
    private IJSObjectReference? _controller;
    private DotNetObjectReference<HiAutocomplete>? _reference;
    /// <summary>Gets or sets the configured autocomplete provider.</summary>
    [Parameter]
    public Func<string, CancellationToken, Task<IReadOnlyList<HiSelectOption>>>? Provider { get; set; }
    /// <summary>Gets or sets the configured autocomplete options.</summary>
    [Parameter]
    public IReadOnlyList<HiSelectOption> Options { get; set; } = [];
    /// <summary>Gets or sets the configured autocomplete debounce.</summary>
    [Parameter]
    public int DebounceMilliseconds { get; set; } = 250;
    /// <summary>
    /// Null leaves aria-activedescendant off the input. Example: Id "city" with the third option
    /// active gives "city-option-2", the same id that option's li receives during rendering.
    /// </summary>
    private string? ActiveOptionId => _open && _active >= 0 ? $"{Id}-option-{_active}" : null;
    /// <summary>Gets or sets the configured autocomplete java script.</summary>
    [Inject]
    private IJSRuntime JavaScript { get; set; } = null!;
    /// <summary>Gets or sets the configured autocomplete navigation.</summary>
    [Inject]
    private NavigationManager Navigation { get; set; } = null!;

    /// <inheritdoc />
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The path is resolved against BaseUri so the module loads under an app path base. The
            // controller receives _reference so script can call DismissAsync. Disposal may come
            // while the module loads, when the input is gone: no controller is created then, and
            // disposal runs again for what the awaits made.
            _module = await JavaScript.InvokeAsync<IJSObjectReference>("import", new Uri(new(Navigation.BaseUri), "_content/LanbeZa.UI.Assets/js/lanbeza.js").AbsoluteUri);
            _reference = DotNetObjectReference.Create(this);
            if (!_disposed) _controller = await _module.InvokeAsync<IJSObjectReference>("createCombobox", Id, _reference);
            if (_disposed) await DisposeAsync();
        }
    }
    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // A negative debounce is rejected on every parameter set; zero means no waiting.
        if (DebounceMilliseconds < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(DebounceMilliseconds));
        }
        // Reacts only to a Value changed from outside. SelectAsync already sets _selected, so when
        // the parent echoes back a chosen Id, the label is kept, even one that came from the
        // Provider.
        if (_selected != Value)
        {
            _selected = Value;
            // The label is looked up only in the static Options, so a Value whose Id is not there,
            // such as one found only through the Provider, shows an empty input.
            _search = Options.FirstOrDefault(x => x.Id == Value)?.Label ?? string.Empty;
        }
    }
    private async Task SearchAsync(ChangeEventArgs args)
    {
        // No lookup runs while the field is disabled or read-only, and _search keeps its old text.
        if (Disabled || ReadOnly)
        {
            return;
        }
        _search = args.Value?.ToString() ?? string.Empty;
        // Each keystroke closes and empties the list first, so results for older text are never
        // shown while the new lookup waits.
        _open = false;
        _active = -1;
        _options = [];
        // Cancelling the previous source ends its delay or lookup, and that older call then
        // returns quietly through the filtered catch below.
        _pending?.Cancel();
        var pending = new CancellationTokenSource();
        _pending = pending;
        _failure = false;
        try
        {
            // Debounce: a keystroke within DebounceMilliseconds cancels this wait, so only the
            // last text in a burst reaches the filter or the Provider.
            await Task.Delay(DebounceMilliseconds, pending.Token);
            // Without a Provider, Options are filtered by a case-insensitive substring match on
            // Label in the current culture; an empty search matches every option.
            var source = Provider is null
                ? Options.Where(x => x.Label.Contains(_search, StringComparison.CurrentCultureIgnoreCase)).ToArray()
                : await Provider(_search, pending.Token);
            // Checked again after the await because a Provider may finish without observing the
            // token. Results must not reopen the list after a newer keystroke, a selection, Escape
            // or disposal.
            if (!pending.IsCancellationRequested && !_disposed)
            {
                // At most 50 options are kept, whichever source they came from.
                _options = source.Take(50).ToArray();
                _active = -1;
                _open = true;
            }
        }
        catch (OperationCanceledException) when (pending.IsCancellationRequested)
        {
            // Only cancellation of this call's own source is swallowed; any other exception,
            // including a cancellation raised inside the Provider for another reason, falls
            // through to the general catch.
            return;
        }
        catch (Exception)
        {
            // A failure is shown only for the current lookup, and _failure is cleared again on the
            // next keystroke.
            if (!pending.IsCancellationRequested && !_disposed)
            {
                _failure = true;
            }
        }
        finally
        {
            // A newer keystroke may already have stored its own source. Only the call that still
            // owns _pending clears it, so KeyAsync sees null exactly when no lookup is in flight.
            if (ReferenceEquals(_pending, pending))
            {
                _pending = null;
            }
            pending.Dispose();
        }
    }
    private async Task SelectAsync(HiSelectOption item)
    {
        if (Disabled || ReadOnly || item.Disabled)
        {
            return;
        }
        // Cancels a lookup still in flight so that its results cannot reopen the list after the
        // choice.
        _pending?.Cancel();
        // The Id becomes the bound value and the label becomes the visible text; _selected is set
        // to match, so the following OnParametersSet leaves _search alone.
        CurrentValue = item.Id;
        _selected = item.Id;
        _search = item.Label;
        _open = false;
        await Changed.InvokeAsync(item.Id);
    }
    private async Task KeyAsync(KeyboardEventArgs args)
    {
        if (Disabled || ReadOnly)
        {
            return;
        }
        // Escape closes the list and stops any lookup but keeps the typed text and the highlight
        // index.
        if (args.Key == "Escape")
        {
            _pending?.Cancel();
            _open = false;
            return;
        }
        // Enter acts only on a highlighted option in an open list; SelectAsync still ignores the
        // option if it is disabled.
        if (args.Key == "Enter" && _open && _active >= 0)
        {
            await SelectAsync(_options[_active]);
            return;
        }
        if (args.Key is not ("ArrowDown" or "ArrowUp"))
        {
            return;
        }
        // Arrow keys on a closed list open it before moving the highlight.
        if (!_open)
        {
            // With a provider, the pending lookup opens the list, and a closed list reopens with
            // the provider's last results. Filtering static Options here would show the wrong items.
            if (Provider is not null && _pending is not null)
            {
                return; // an asynchronous lookup is still responsible for opening
            }
            // Static options are filtered again from the current text, with the same 50-option cap
            // as SearchAsync.
            if (Provider is null) _options = Options.Where(x => x.Label.Contains(_search, StringComparison.CurrentCultureIgnoreCase)).Take(50).ToArray();
            _open = true;
        }
        // Indexes of the options that can be highlighted, so the arrow keys skip disabled ones.
        var enabled = Enumerable.Range(0, _options.Count).Where(i => !_options[i].Disabled).ToArray();
        // With no enabled option the list stays open and the highlight does not move.
        if (enabled.Length == 0)
        {
            return;
        }
        // Position of the highlighted option among the enabled ones, or -1 when nothing is
        // highlighted.
        var index = Array.IndexOf(enabled, _active);
        // Moves to the next or previous enabled option, wrapping at both ends. Example: with 3
        // enabled and position 0 active, ArrowUp gives (0 + 2 + 3) % 3 = 2, the last one. With
        // nothing active (-1), ArrowDown gives the first and ArrowUp (-1 + 3 + 3) % 3 = 2, the last.
        _active = enabled[(index + (args.Key == "ArrowDown" ? 1 : index < 0 ? enabled.Length : enabled.Length - 1) + enabled.Length) % enabled.Length];
    }
    /// <summary>Performs the dismiss asynchronous operation for the autocomplete.</summary>
    [JSInvokable]
    public Task DismissAsync() => InvokeAsync(() =>
    {
        // Called from script through _reference. InvokeAsync runs it on the renderer's context,
        // and StateHasChanged is needed because a call from JavaScript does not trigger a render
        // by itself.
        _pending?.Cancel();
        _open = false;
        StateHasChanged();
    });
    /// <inheritdoc />
    protected override bool TryParseValueFromString(string? value, out string? result, [NotNullWhen(false)] out string? validationErrorMessage)
    {
        // The value is already a string, so it is taken as is and parsing never fails.
        result = value;
        validationErrorMessage = null;
        return true;
    }
    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        // Setting _disposed lets a lookup that finishes later, and a first-render setup still
        // awaiting script, see that the component is gone.
        _disposed = true;
        _pending?.Cancel();
        base.Dispose(disposing);
    }
    /// <inheritdoc />
    public async ValueTask DisposeAsync()
    {
        ((IDisposable)this).Dispose();
        // Disposes the component synchronously first, then destroys the script controller before
        // releasing the module that created it.
        try
        {
            if (_controller is not null)
            {
                await _controller.InvokeVoidAsync("destroy");
                await _controller.DisposeAsync();
            }
            if (_module is not null)
            {
                await _module.DisposeAsync();
            }
        }
        catch (JSDisconnectedException)
        {
            // The browser may already have left the Blazor circuit before component disposal.
        }
        // The .NET reference is released after the controller holding it has been destroyed.
        _reference?.Dispose();
        GC.SuppressFinalize(this);
    }
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The root div wraps a HiFormField, which receives the label, hint, required flag and a
        // snapshot of the current messages; its child content holds the input, the hidden field,
        // the list and the failure message.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", Id + "-root");
        builder.OpenComponent<HiFormField>(2);
        builder.AddComponentParameter(49, "Localization", Localization);
        builder.AddComponentParameter(3, "InputId", Id);
        builder.AddComponentParameter(4, "Label", Label);
        builder.AddComponentParameter(5, "Hint", Hint);
        builder.AddComponentParameter(6, "Required", Required);
        builder.AddComponentParameter(7, "Errors", Messages.ToArray());
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(9, "input");
            content.AddAttribute(10, "id", Id);
            content.AddAttribute(11, "class", "hi-input");
            content.AddAttribute(12, "role", "combobox");
            content.AddAttribute(13, "autocomplete", "off");
            content.AddAttribute(14, "aria-autocomplete", "list");
            content.AddAttribute(15, "aria-expanded", _open.ToString().ToLowerInvariant());
            content.AddAttribute(16, "aria-controls", Id + "-list");
            // Focus stays on this input, and the highlighted option is announced through
            // aria-activedescendant instead; the option buttons get tabindex -1 for the same
            // reason.
            content.AddAttribute(17, "aria-activedescendant", ActiveOptionId);
            content.AddAttribute(18, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            content.AddAttribute(19, "value", _search);
            // Disabled and read-only both render as disabled, and a false value leaves the
            // attribute out.
            content.AddAttribute(20, "disabled", Disabled || ReadOnly);
            content.AddAttribute(21, "aria-describedby", DescriptionIds);
            content.AddAttribute(22, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, SearchAsync));
            // As Blazor's own binding does, so that a slower render never overwrites newer typing.
            content.SetUpdatesAttributeName("value");
            content.AddAttribute(23, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyAsync));
            content.CloseElement();
            content.AddMarkupContent(24, "\r\n");
            // The hidden input posts the option Id under FieldName, while the visible input holds
            // only the label.
            content.OpenElement(25, "input");
            content.AddAttribute(26, "type", "hidden");
            content.AddAttribute(27, "name", FieldName);
            content.AddAttribute(28, "value", Value);
            content.CloseElement();
            // The listbox is in the markup only while the list is open.
            if (_open)
            {
                content.OpenElement(29, "ul");
                content.AddAttribute(30, "id", Id + "-list");
                content.AddAttribute(31, "class", "hi-autocomplete-list");
                content.AddAttribute(32, "role", "listbox");
                content.AddAttribute(33, "aria-label", Label);
                for (var index = 0; index < _options.Count; index++)
                {
                    // item is declared inside the loop, so each click handler captures its own
                    // option rather than the last one.
                    var item = _options[index];
                    content.OpenElement(34, "li");
                    // The same id format as ActiveOptionId, which is how aria-activedescendant
                    // finds the highlighted option.
                    content.AddAttribute(35, "id", $"{Id}-option-{index}");
                    content.AddAttribute(36, "role", "option");
                    content.AddAttribute(37, "aria-selected", (_active == index).ToString().ToLowerInvariant());
                    content.AddAttribute(38, "aria-disabled", item.Disabled.ToString().ToLowerInvariant());
                    content.OpenElement(39, "button");
                    content.AddAttribute(40, "type", "button");
                    content.AddAttribute(41, "tabindex", "-1");
                    content.AddAttribute(42, "class", "hi-button hi-button-secondary");
                    content.AddAttribute(43, "disabled", item.Disabled);
                    content.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectAsync(item)));
                    content.AddContent(45, item.Label);
                    content.CloseElement();
                    content.CloseElement();
                }
                content.CloseElement();
            }
            // Shown after a failed Provider call or filter, as a status message with the localized
            // ActionFailed text.
            if (_failure)
            {
                content.OpenElement(46, "p");
                content.AddAttribute(47, "role", "status");
                content.AddContent(48, Text("ActionFailed"));
                content.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
