using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Diagnostics.CodeAnalysis;
namespace LanbeZa.UI.Blazor.Components;
/// <summary>Coordinates Monaco and CodeMirror text editing.</summary>
public abstract class HiEditorBase : HiFieldBase<string>, IAsyncDisposable
{
    /// <summary>
    /// The limit counts UTF-16 chars (string.Length). It is checked on bound values, on browser
    /// edits and on parsed strings.
    /// </summary>
    public const int MAX_DOCUMENT_LENGTH = 200_000;
    protected abstract string EditorKind { get; }

    /// <summary>
    /// Gets or sets an optional per-request Content Security Policy nonce for editor assets.
    /// </summary>
    [Parameter] public string? CspNonce { get; set; }
    /// <summary>Gets or sets the editor language.</summary>
    [Parameter] public string Language { get; set; } = "text";
    /// <summary>Gets or sets the progressive syntax enhancement flag.</summary>
    [Parameter] public bool Enhance { get; set; } = true;

    [Inject] private IJSRuntime JavaScript { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;
    private IJSObjectReference? _module;
    private IJSObjectReference? _controller;
    private DotNetObjectReference<HiEditorBase>? _reference;
    private bool _disposed;

    /// <summary>Validates a direct value before editor assets mount it.</summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // A bound value over the limit throws instead of being truncated. Null passes.
        if (Value?.Length > MAX_DOCUMENT_LENGTH)
            throw new ArgumentOutOfRangeException(nameof(Value));
    }

    /// <summary>Creates or updates the browser editor.</summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The path is resolved against the app base URI so the module loads when the app is
            // hosted under a sub-path.
            _module = await JavaScript.InvokeAsync<IJSObjectReference>(
                "import",
                new Uri(new Uri(Navigation.BaseUri), "_content/LanbeZa.UI.Assets/js/lanbeza.js").AbsoluteUri);
            // This reference lets the browser editor call EditedAsync. Disposal may come while the
            // module loads, when the textarea is gone: no editor is created then, and disposal runs
            // again for what the awaits made.
            _reference = DotNetObjectReference.Create(this);
            if (!_disposed) _controller = await _module.InvokeAsync<IJSObjectReference>(
                "createEditor",
                Id,
                EditorKind,
                _reference);
            if (_disposed) await DisposeAsync();
        }
        // The current state is pushed on every render, the first included. This is skipped once
        // disposed or when no controller was created.
        if (!_disposed && _controller != null)
            await _controller.InvokeVoidAsync(
                "update",
                Value ?? string.Empty,
                ReadOnly,
                Disabled,
                Language,
                Enhance);
    }

    /// <summary>Receives editor content.</summary>
    [JSInvokable]
    public async Task EditedAsync(string value)
    {
        // Edits are ignored while disposed, disabled, read-only or over the limit. The bound value
        // stays unchanged.
        if (_disposed || Disabled || ReadOnly || value.Length > MAX_DOCUMENT_LENGTH) return;
        CurrentValue = value;
        await Changed.InvokeAsync(value);
    }

    /// <summary>Accepts normalized string values.</summary>
    protected override bool TryParseValueFromString(
        string? value,
        out string? result,
        [NotNullWhen(false)] out string? validationErrorMessage)
    {
        result = value;
        validationErrorMessage = null;
        if (value?.Length > MAX_DOCUMENT_LENGTH)
        {
            // Here an oversized value becomes a validation message instead of the exception thrown
            // from OnParametersSet.
            validationErrorMessage = Text("InvalidValue");
            return false;
        }
        return true;
    }

    /// <summary>Destroys the browser editor.</summary>
    public async ValueTask DisposeAsync()
    {
        // Set first so an edit or render arriving during the asynchronous teardown is ignored.
        _disposed = true;
        ((IDisposable)this).Dispose();
        if (_controller != null)
        {
            // A lost circuit makes these calls throw. That exception is swallowed so the remaining
            // cleanup still runs.
            try { await _controller.InvokeVoidAsync("destroy"); await _controller.DisposeAsync(); }
            catch (JSDisconnectedException) { }
        }
        _reference?.Dispose();
        if (_module != null) try { await _module.DisposeAsync(); } catch (JSDisconnectedException) { }
        GC.SuppressFinalize(this);
    }
}
