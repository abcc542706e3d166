/*
 * Lays out a master section and a detail section around a separator, keeping the split size
 * between 20 and 80 and mirroring it to a JavaScript controller. OnParametersSet validates Size
 * and Position and adopts a new Size. OnAfterRenderAsync creates the controller once and pushes
 * the size and Open flag after every render. The controller reports drags back through
 * ResizedAsync, which raises SizeChanged and Changed. Open only adds a CSS class, and the back
 * button asks the parent to close the detail through OpenChanged.
 */
namespace LanbeZa.UI.Blazor.Components;

using System.Globalization;
using Microsoft.JSInterop;
using LanbeZa.UI.Core;

/// <summary>Master-detail split panel.</summary>
public class HiSplitPanel : HiComponentBase
{
    /// <summary>
    /// This is the size that is rendered and sent to JavaScript; after a drag it can differ from
    /// the Size parameter.
    /// </summary>
    private double _size = 40;
    /// <summary>
    /// Holds the last Size parameter adopted, so an unchanged parameter on re-render does not
    /// overwrite a dragged size.
    /// </summary>
    private double? _previous;
    private IJSObjectReference? _controller;
    private DotNetObjectReference<HiSplitPanel>? _reference;

    /// <summary>Master.</summary>
    [Parameter] public RenderFragment? Master { get; set; }
    /// <summary>Detail.</summary>
    [Parameter] public RenderFragment? Detail { get; set; }
    /// <summary>Master label.</summary>
    [Parameter] public string MasterLabel { get; set; } = "Master";
    /// <summary>Detail label.</summary>
    [Parameter] public string DetailLabel { get; set; } = "Detail";
    /// <summary>Resize label.</summary>
    [Parameter] public string ResizeLabel { get; set; } = "Resize panels";
    /// <summary>Open.</summary>
    [Parameter] public bool Open { get; set; }
    /// <summary>Open changed.</summary>
    [Parameter] public EventCallback<bool> OpenChanged { get; set; }
    /// <summary>Selected id.</summary>
    [Parameter] public string? SelectedId { get; set; }
    /// <summary>Size.</summary>
    [Parameter] public double Size { get; set; } = 40;
    /// <summary>Position.</summary>
    [Parameter] public string Position { get; set; } = "end";
    /// <summary>Size changed.</summary>
    [Parameter] public EventCallback<double> SizeChanged { get; set; }
    /// <summary>Changed.</summary>
    [Parameter] public EventCallback<double> Changed { get; set; }

    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        // Throws when Size is NaN, infinite or outside 20 to 80, or when Position is neither start
        // nor end.
        if (!double.IsFinite(this.Size) || this.Size is < 20 or > 80
            || this.Position is not ("start" or "end"))
        {
            throw new ArgumentOutOfRangeException(nameof(this.Size));
        }
        // Example: with Size 40, a drag to 55 sets _size to 55. A re-render still passing 40
        // matches _previous and keeps 55, while a parent passing 60 resets both fields to 60.
        if (this._previous != this.Size)
        {
            this._previous = this.Size;
            this._size = this.Size;
        }
    }

    /// <inheritdoc />
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The .NET reference and the controller are created only on the first render;
        // createSplitPanel receives the element id and the reference so script can call
        // ResizedAsync.
        if (firstRender)
        {
            this._reference = DotNetObjectReference.Create(this);
            this._controller = await (await this.ModuleAsync())
                .InvokeAsync<IJSObjectReference>("createSplitPanel", this.Id, this._reference);
        }

        // Runs after every render, including the first, so the script always receives the latest
        // size and Open state.
        if (this._controller is not null)
        {
            await this._controller.InvokeVoidAsync("update", this._size, this.Open);
        }
    }

    /// <summary>Updates the current size from JavaScript.</summary>
    [JSInvokable]
    public async Task ResizedAsync(double size)
    {
        if (!double.IsFinite(size))
        {
            return;
        }
        // Non-finite sizes are dropped and the rest are clamped, so 95 becomes 80 and 5 becomes
        // 20. SizeChanged and then Changed both receive the clamped value.
        this._size = Math.Clamp(size, 20, 80);
        await this.SizeChanged.InvokeAsync(this._size);
        await this.Changed.InvokeAsync(this._size);
        // This method is called from JavaScript, so the re-render is routed through InvokeAsync
        // onto the renderer's dispatcher.
        await this.InvokeAsync(this.StateHasChanged);
    }

    /// <inheritdoc />
    public override async ValueTask DisposeAsync()
    {
        if (this._controller is not null)
        {
            // The controller is destroyed and disposed before the .NET reference is released. A
            // lost connection is ignored, and the reference is disposed afterwards either way.
            try
            {
                await this._controller.InvokeVoidAsync("destroy");
                await this._controller.DisposeAsync();
            }
            catch (JSDisconnectedException)
            {
                // Disconnect cleanup is best-effort.
            }
        }

        this._reference?.Dispose();
        await base.DisposeAsync();
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", this.Id);
        builder.AddAttribute(2, "class", this.Css($"hi-split-panel hi-split-{this.Position}{(this.Open ? " is-detail-open" : "")}"));
        builder.AddAttribute(3, "data-hi-size", this._size.ToString(CultureInfo.InvariantCulture));
        builder.OpenElement(4, "section");
        builder.AddAttribute(5, "id", this.Id + "-master");
        builder.AddAttribute(6, "class", "hi-split-master");
        builder.AddAttribute(7, "aria-label", this.MasterLabel);
        builder.AddContent(8, this.Master);
        builder.CloseElement();
        builder.AddMarkupContent(9, "\r\n");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "hi-split-separator");
        builder.AddAttribute(12, "role", "separator");
        builder.AddAttribute(13, "tabindex", "0");
        builder.AddAttribute(14, "aria-label", this.ResizeLabel);
        builder.AddAttribute(15, "aria-orientation", "vertical");
        builder.AddAttribute(16, "aria-controls", $"{this.Id}-master {this.Id}-detail");
        builder.AddAttribute(17, "aria-valuemin", "20");
        builder.AddAttribute(18, "aria-valuemax", "80");
        builder.AddAttribute(19, "aria-valuenow", this._size);
        builder.CloseElement();
        builder.AddMarkupContent(20, "\r\n");
        builder.OpenElement(21, "section");
        builder.AddAttribute(22, "id", this.Id + "-detail");
        builder.AddAttribute(23, "class", "hi-split-detail");
        builder.AddAttribute(24, "aria-label", this.DetailLabel);
        builder.OpenElement(25, "button");
        builder.AddAttribute(26, "class", "hi-button hi-button-secondary hi-split-back");
        builder.AddAttribute(27, "type", "button");
        builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(
            this, () => this.OpenChanged.InvokeAsync(false)));
        builder.AddContent(29, this.Text("Previous"));
        builder.CloseElement();
        builder.AddContent(30, this.Detail);
        builder.CloseElement();
        builder.CloseElement();
    }
}
