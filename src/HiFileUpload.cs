/*
 * Lets the user pick files through Blazor's InputFile and checks the count against MaxFiles and
 * each file's size against MaxBytes. It then either passes the accepted list to SelectedFiles or
 * shows a localized alert. Cancelling clears the error and bumps a generation counter that keys
 * the InputFile, so the next render rebuilds it empty. It then reports an empty list followed by
 * Cancelled. OnParametersSet rejects a MaxFiles outside 1 to 100 or a MaxBytes below 1.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;
/// <summary>Accessible bounded file selection using only native browser controls.</summary>
public class HiFileUpload : HiComponentBase
{
    /// <summary>
    /// Used as the InputFile key; changing it makes the renderer replace the input, which drops its
    /// current selection.
    /// </summary>
    private int _generation;
    /// <summary>
    /// Localized message shown in the alert paragraph; null hides it.
    /// </summary>
    private string? _error;

    /// <summary>Gets or sets the visible label.</summary>
    [Parameter] public string Label { get; set; } = "Files";
    /// <summary>Gets or sets the browser file filter.</summary>
    [Parameter] public string? Accept { get; set; }
    /// <summary>Gets or sets the per-file byte limit.</summary>
    [Parameter] public long MaxBytes { get; set; } = 10 * 1024 * 1024;
    /// <summary>Gets or sets the file count limit.</summary>
    [Parameter] public int MaxFiles { get; set; } = 1;
    /// <summary>Gets or sets whether selection is disabled.</summary>
    [Parameter] public bool Disabled { get; set; }
    /// <summary>Notifies the consumer after a valid bounded selection.</summary>
    [Parameter] public EventCallback<IReadOnlyList<IBrowserFile>> SelectedFiles { get; set; }
    /// <summary>Notifies the consumer after native input cancellation.</summary>
    [Parameter] public EventCallback Cancelled { get; set; }

    /// <inheritdoc />
    protected override void OnParametersSet() { if (MaxFiles is < 1 or > 100 || MaxBytes < 1) throw new ArgumentOutOfRangeException(nameof(MaxFiles)); }

    private async Task SelectAsync(InputFileChangeEventArgs args)
    {
        // While disabled, the event is ignored and any earlier error stays visible.
        if (Disabled) return;
        _error = null;
        // The count is checked before GetMultipleFiles, which throws when given more files than
        // its limit. For example, with MaxFiles 1 and two files chosen, the error is shown and
        // SelectedFiles is not raised.
        if (args.FileCount > MaxFiles) { _error = Text("InvalidValue"); return; }
        var files = args.GetMultipleFiles(MaxFiles);
        // One oversized file rejects the whole selection. With the default limit of 10 * 1024 *
        // 1024 = 10,485,760 bytes, a file of 10,485,761 bytes fails.
        if (files.Any(x => x.Size > MaxBytes)) { _error = Text("InvalidValue"); return; }
        await SelectedFiles.InvokeAsync(files);
    }

    private async Task CancelAsync()
    {
        if (Disabled) return;
        // The new key forces a fresh InputFile on the next render, so the browser input no longer
        // holds the cancelled files.
        _generation++; _error = null;
        // Consumers first receive an empty list, clearing any earlier selection, and then the
        // Cancelled notification.
        await SelectedFiles.InvokeAsync(Array.Empty<IBrowserFile>());
        await Cancelled.InvokeAsync();
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-file-upload"));
        __builder.OpenElement(3, "label");
        // Points at the id given to InputFile below, which ties the visible label to the input.
        __builder.AddAttribute(4, "for", Id + "-input");
        __builder.AddContent(5, Label);
        __builder.CloseElement();
        __builder.AddMarkupContent(6, "\r\n");
        __builder.OpenComponent<InputFile>(7);
        __builder.AddComponentParameter(8, "id", Id + "-input");
        __builder.AddComponentParameter(9, "class", "hi-input");
        __builder.AddComponentParameter(10, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, SelectAsync));
        __builder.AddComponentParameter(11, "accept", Accept);
        // The multiple attribute is set only when MaxFiles is above 1, but the count check in
        // SelectAsync still applies either way.
        __builder.AddComponentParameter(12, "multiple", (MaxFiles > 1));
        __builder.AddComponentParameter(13, "disabled", Disabled);
        // Keying on _generation is what lets CancelAsync reset the input.
        __builder.SetKey(_generation);
        __builder.CloseComponent();
        if (_error is not null) { __builder.OpenElement(14, "p"); __builder.AddAttribute(15, "role", "alert"); __builder.AddAttribute(16, "class", "hi-field-errors"); __builder.AddContent(17, _error); __builder.CloseElement(); }
        __builder.OpenComponent<HiButton>(18);
        __builder.AddComponentParameter(22, "Localization", Localization);
        __builder.AddComponentParameter(19, "Text", Text("Cancel"));
        __builder.AddComponentParameter(20, "Disabled", Disabled);
        __builder.AddComponentParameter(21, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, CancelAsync));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
