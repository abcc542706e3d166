/*
 * Renders an action control in one of three forms: an anchor when Href passes SafeHref and nothing
 * blocks it, an aria-disabled span with no click handler when Href is set but rejected or blocked,
 * and otherwise a native button. Clicks on the anchor and button go through ClickedAsync, which
 * ignores input while Disabled, Busy or an earlier click is still running. OnParametersSet checks
 * the parameters before each render. The shared Content fragment supplies an optional icon, the
 * text and a hidden loading notice.
 */
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Security;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Components;

public class HiButton : HiComponentBase
{
    private bool _executing;
    [Parameter] public string? Text { get; set; }
    [Parameter] public string? Icon { get; set; }
    [Parameter] public string? Label { get; set; }
    [Parameter] public string? Href { get; set; }
    [Parameter] public string Type { get; set; } = "button";
    [Parameter] public string? ActionId { get; set; }
    [Parameter] public HiVariant Variant { get; set; }
    [Parameter] public HiSize Size { get; set; } = HiSize.Medium;
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool Busy { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> Click { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    /// <summary>
    /// _executing is true only while ClickedAsync awaits the Click callback, so a second click in
    /// that window returns early instead of invoking the callback again.
    /// </summary>
    private bool Blocked => Disabled || Busy || _executing;
    /// <summary>
    /// With Variant Secondary and Size Medium, the string passed to Css is "hi-button
    /// hi-button-secondary hi-size-medium".
    /// </summary>
    private string ButtonCss => Css($"hi-button hi-button-{Variant.ToString().ToLowerInvariant()} hi-size-{Size.ToString().ToLowerInvariant()}");
    private RenderFragment Content => builder =>
    {
        if (HiUrlPolicy.IsSafeAsset(Icon)) { builder.OpenElement(0, "img"); builder.AddAttribute(1, "class", "hi-button-icon"); builder.AddAttribute(2, "src", Icon); builder.AddAttribute(3, "alt", ""); builder.CloseElement(); }
        builder.AddContent(4, Text); builder.AddContent(5, ChildContent);
        // base.Text is the inherited localization method; a plain Text here would name this
        // class's string parameter instead.
        if (Busy || _executing) { builder.OpenElement(6, "span"); builder.AddAttribute(7, "class", "hi-visually-hidden"); builder.AddContent(8, base.Text("Loading")); builder.CloseElement(); }
    };
    protected override void OnParametersSet()
    {
        // Type is checked even when Href is set and the button element is never rendered.
        if (Type is not ("button" or "submit" or "reset")) throw new ArgumentException("A native button type is required.", nameof(Type));
        // An icon-only button must therefore pass Label, which becomes its aria-label.
        if (string.IsNullOrWhiteSpace(Text) && ChildContent is null && string.IsNullOrWhiteSpace(Label)) throw new ArgumentException("A text or accessible label is required.", nameof(Label));
    }
    /// <summary>
    /// The finally block clears the flag even when the callback throws, so a failed handler does
    /// not leave the button blocked.
    /// </summary>
    private async Task ClickedAsync(MouseEventArgs args) { if (Blocked) return; _executing = true; try { await Click.InvokeAsync(args); } finally { _executing = false; } }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (SafeHref(Href) is { } href && !Blocked)
        {
            __builder.OpenElement(0, "a"); __builder.AddAttribute(1, "id", Id); __builder.AddAttribute(2, "href", href); __builder.AddAttribute(3, "class", ButtonCss); __builder.AddAttribute(4, "aria-label", Label); __builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickedAsync)); __builder.AddMultipleAttributes(6, SafeAttributes); __builder.AddContent(7, Content); __builder.CloseElement();
        }
        else if (Href is not null)
        {
            __builder.OpenElement(8, "span"); __builder.AddAttribute(9, "id", Id); __builder.AddAttribute(10, "class", ButtonCss); __builder.AddAttribute(11, "aria-disabled", "true"); __builder.AddAttribute(12, "aria-label", Label); __builder.AddMultipleAttributes(13, SafeAttributes); __builder.AddContent(14, Content); __builder.CloseElement();
        }
        else
        {
            // bool.ToString gives True or False, which is lowercased to the ARIA tokens true and
            // false.
            __builder.OpenElement(15, "button"); __builder.AddAttribute(16, "id", Id); __builder.AddAttribute(17, "type", Type); __builder.AddAttribute(18, "class", ButtonCss); __builder.AddAttribute(19, "disabled", Blocked); __builder.AddAttribute(20, "aria-busy", (Busy || _executing).ToString().ToLowerInvariant()); __builder.AddAttribute(21, "aria-label", Label); __builder.AddAttribute(22, "data-hi-action", ActionId); __builder.AddAttribute(23, "data-hi-blazor", "true"); __builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickedAsync)); __builder.AddMultipleAttributes(25, SafeAttributes); __builder.AddContent(26, Content); __builder.CloseElement();
        }
    }
}
