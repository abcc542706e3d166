/*
 * Renders a rich-text editor as a labelled form field whose textarea carries the value, validation
 * state and change handling from the base editor. It also renders a hidden surface and an empty
 * status paragraph for a script module to take over. Localized toolbar and error strings, the
 * editor kind and the CSP nonce reach that script as data- attributes on the root div. Ids derived
 * from Id with "-root" and "-surface" let the script find the parts.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Native-input accessible rich-text editor with browser-extension operations.</summary>
public class HiRichTextEditor : HiEditorBase
{
    /// <summary>
    /// Identifies this variant to the base as "rich", the same token written to data-hi-editor-kind
    /// below.
    /// </summary>
    protected override string EditorKind => "rich";

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "id", Id + "-root");
        __builder.AddAttribute(2, "class", "hi-editor hi-editor-rich");
        __builder.AddAttribute(3, "data-hi-csp-nonce", CspNonce);
        // Each data-hi-* label is resolved through Text, so the script shows localized captions
        // without doing its own localization.
        __builder.AddAttribute(4, "data-hi-bold", Text("EditorBold"));
        __builder.AddAttribute(5, "data-hi-italic", Text("EditorItalic"));
        __builder.AddAttribute(6, "data-hi-underline", Text("EditorUnderline"));
        __builder.AddAttribute(7, "data-hi-list", Text("EditorList"));
        __builder.AddAttribute(8, "data-hi-editor-unavailable", Text("EditorUnavailable"));
        __builder.AddAttribute(9, "data-hi-editor-invalid", Text("EditorInvalid"));
        __builder.AddAttribute(10, "data-hi-editor-kind", "rich");
        __builder.OpenComponent<HiFormField>(11);
        __builder.AddComponentParameter(37, "Localization", Localization);
        __builder.AddComponentParameter(12, "InputId", Id);
        __builder.AddComponentParameter(13, "Label", Label);
        __builder.AddComponentParameter(14, "Hint", Hint);
        __builder.AddComponentParameter(15, "Required", Required);
        // The message list is copied to an array for the field wrapper; the same Messages also
        // drive aria-invalid on the textarea.
        __builder.AddComponentParameter(16, "Errors", Messages.ToArray());
        __builder.AddAttribute(17, "ChildContent", (RenderFragment)(__builder2 =>
        {
            // The plain textarea is the named form input and the editor until the script module
            // hides it and reveals its own editor in the surface below.
            __builder2.OpenElement(18, "textarea");
            __builder2.AddAttribute(19, "id", Id);
            __builder2.AddAttribute(20, "name", FieldName);
            __builder2.AddAttribute(21, "class", "hi-input hi-editor-fallback");
            __builder2.AddAttribute(22, "rows", "8");
            // The browser enforces the base's document length limit on the fallback textarea.
            __builder2.AddAttribute(23, "maxlength", MAX_DOCUMENT_LENGTH);
            __builder2.AddAttribute(24, "disabled", Disabled);
            __builder2.AddAttribute(25, "readonly", ReadOnly);
            __builder2.AddAttribute(26, "required", Required);
            __builder2.AddAttribute(27, "aria-describedby", DescriptionIds);
            __builder2.AddAttribute(28, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            // Blazor applies value to the textarea's DOM property, while the content below
            // supplies the initial text that HTML reads from a textarea's body.
            __builder2.AddAttribute(29, "value", CurrentValueAsString);
            // Edits are pushed on change rather than on each keystroke, and they flow through the
            // base's ChangeAsync.
            __builder2.AddAttribute(30, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeAsync));
            __builder2.AddContent(31, CurrentValueAsString);
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.OpenElement(32, "div");
        __builder.AddAttribute(33, "id", Id + "-surface");
        __builder.AddAttribute(34, "class", "hi-editor-surface");
        // The surface starts hidden so that nothing empty shows before the script reveals it.
        __builder.AddAttribute(35, "hidden");
        __builder.CloseElement();
        // The feedback paragraph is an empty live region that the script can fill with status
        // text.
        __builder.AddMarkupContent(36, "<p class=\"hi-editor-feedback\" role=\"status\"></p>");
        __builder.CloseElement();
    }
}
