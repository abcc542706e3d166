using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// One-time-code sign-in step: the code must pass its own length and digit check before SubmitAsync
/// runs.
/// </summary>
public class HiMfaForm : HiIdentityFormBase<HiMfaModel>
{
    /// <summary>Gets the fixed code length.</summary>
    [Parameter]
    public int Length { get; set; } = 6;

    /// <summary>Gets the localized code label.</summary>
    [Parameter]
    public string? CodeLabel { get; set; }

    private bool _invalid;

    private async Task ValidateAndSubmitAsync()
    {
        // Runs only after annotation validation passed; it needs exactly Length ASCII digits, so
        // with Length 6 "123456" submits but "12345", "12 456" and full-width digits do not.
        _invalid = Model.Code.Length != Length || !Model.Code.All(char.IsAsciiDigit);
        if (!_invalid)
        {
            await SubmitAsync();
        }
    }

    /// <inheritdoc />
    protected override void ClearPasswords() => Model.Code = string.Empty;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<EditForm>(0);
        __builder.AddComponentParameter(1, "EditContext", Context!);
        // OnValidSubmit fires only when the EditContext validates; _invalid is set only here, so
        // its alert reflects the last submit attempt, not live typing.
        __builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, ValidateAndSubmitAsync));
        __builder.AddComponentParameter(3, "class", "hi-identity-form");
        // Lowercased so ARIA gets "true"/"false" rather than "True"/"False".
        __builder.AddComponentParameter(4, "aria-busy", IsBusy.ToString().ToLowerInvariant());
        __builder.AddAttribute(5, "ChildContent", new RenderFragment<EditContext>(context => __b =>
        {
            __b.OpenComponent<DataAnnotationsValidator>(6);
            __b.CloseComponent();
            __b.OpenComponent<HiValidationSummary>(7);
            __b.AddComponentParameter(32, "Localization", Localization);
            __b.AddComponentParameter(8, "Errors", Errors);
            __b.CloseComponent();
            __b.AddMarkupContent(9, "\r\n");
            __b.OpenComponent<HiOtpInput>(10);
            __b.AddComponentParameter(33, "Localization", Localization);
            __b.AddComponentParameter(11, "Label", CodeLabel ?? Text("VerificationCode"));
            // The same Length drives the input and the submit check, so both agree on code size.
            __b.AddComponentParameter(12, "Length", Length);
            __b.AddComponentParameter(13, "Disabled", IsBusy || Disabled);
            __b.AddComponentParameter(14, "Required", true);
            __b.AddComponentParameter(15, "Value", Model.Code);
            __b.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, __value => Model.Code = __value));
            __b.AddComponentParameter(17, "ValueExpression", (Expression<Func<string>>)(() => Model.Code));
            __b.CloseComponent();
            if (Failure is not null)
            {
                __b.OpenElement(18, "p");
                __b.AddAttribute(19, "role", "alert");
                __b.AddContent(20, Failure);
                __b.CloseElement();
            }

            // The status paragraph is always rendered, even when empty, so the live region already
            // exists when a message arrives.
            __b.OpenElement(21, "p");
            __b.AddAttribute(22, "role", "status");
            __b.AddContent(23, StatusMessage);
            __b.CloseElement();
            if (_invalid)
            {
                __b.OpenElement(24, "p");
                __b.AddAttribute(25, "role", "alert");
                __b.AddContent(26, Text("InvalidValue"));
                __b.CloseElement();
            }

            __b.OpenComponent<HiButton>(27);
            __b.AddComponentParameter(34, "Localization", Localization);
            __b.AddComponentParameter(28, "Type", "submit");
            __b.AddComponentParameter(29, "Text", Labels.Submit ?? Text("Confirm"));
            __b.AddComponentParameter(30, "Busy", IsBusy);
            __b.AddComponentParameter(31, "Disabled", Disabled);
            __b.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
