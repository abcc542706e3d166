/*
 * Shared base for the library's components. It lazily imports one script module per component
 * instance and disposes it with the component. It also supplies a random default Id, text lookup
 * with a built-in fallback, class merging, a filter on pass-through attributes and a link check.
 */
using LanbeZa.UI.Core.Abstracts;
using LanbeZa.UI.Core.Localization;
using LanbeZa.UI.Core.Security;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace LanbeZa.UI.Blazor.Components;
public abstract class HiComponentBase : ComponentBase, IAsyncDisposable
{
    private const string MODULE_PATH="_content/LanbeZa.UI.Assets/js/lanbeza.js";
    private IJSObjectReference? _module;
    [Inject] protected IJSRuntime JavaScript{get;set;} = default!;
    [Inject] protected NavigationManager NavigationManager{get;set;} = default!;
    /// <summary>
    /// The module URL is resolved against the app's base URI, so it still points into _content when
    /// the app is hosted under a sub-path. After the first import completes, the result is cached
    /// in _module and reused.
    /// </summary>
    protected async ValueTask<IJSObjectReference> ModuleAsync() => _module ??= await JavaScript.InvokeAsync<IJSObjectReference>("import",new Uri(new(NavigationManager.BaseUri),MODULE_PATH).AbsoluteUri);
    /// <summary>
    /// JSDisconnectedException is swallowed because the browser connection can already be gone when
    /// the component is disposed.
    /// </summary>
    public virtual async ValueTask DisposeAsync(){if(_module!=null)try{await _module.DisposeAsync();}catch(JSDisconnectedException){} GC.SuppressFinalize(this);}
    /// <summary>
    /// Each instance gets its own default Id: "hi-" followed by 32 hex digits of a new GUID.
    /// </summary>
    [Parameter] public string Id{get;set;}=$"hi-{Guid.NewGuid():N}";
    [Parameter] public string? Class{get;set;}
    [Parameter(CaptureUnmatchedValues=true)] public IReadOnlyDictionary<string,object>? AdditionalAttributes{get;set;}
    [Parameter] public IHiLocalizationService? Localization{get;set;}
    private readonly IHiLocalizationService _fallback=new HiLocalizationService();
    protected string Text(string key)=>(Localization??_fallback).GetText(key);
    /// <summary>
    /// For example, a value of "hi-button" with Class "wide" gives "hi-button wide", and a blank
    /// Class leaves the value unchanged.
    /// </summary>
    protected string Css(string value)=>string.IsNullOrWhiteSpace(Class)?value:$"{value} {Class}";
    /// <summary>
    /// Keeps only aria-* and data-* keys, matched case-insensitively, plus exactly title, dir and
    /// lang. Keys such as onclick, style or class are dropped. The result is null when no extra
    /// attributes were captured.
    /// </summary>
    protected IReadOnlyDictionary<string,object>? SafeAttributes=>AdditionalAttributes?.Where(pair=>pair.Key.StartsWith("aria-",StringComparison.OrdinalIgnoreCase)||pair.Key.StartsWith("data-",StringComparison.OrdinalIgnoreCase)||pair.Key is "title" or "dir" or "lang").ToDictionary(pair=>pair.Key,pair=>pair.Value);
    protected static string? SafeHref(string? href)=>HiUrlPolicy.IsSafeLink(href)?href:null;
}
