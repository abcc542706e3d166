/*
 * Collects a one-time verification code through a HiOtpInput inside an EditForm. The code is
 * submitted through the base SubmitAsync only when it passes data-annotation validation and a
 * local check of length and digits. The base class supplies the model, edit context, busy flag,
 * errors, failure and status messages, and ClearPasswords here blanks the code.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

public class HiMfaForm : HiIdentityFormBase<HiMfaModel>
{
    /// <summary>Gets the fixed code length.</summary>
    [Parameter]
    public int Length { get; set; } = 6;

    /// <summary>Gets the localized code label.</summary>
    [Parameter]
    public string? CodeLabel { get; set; }

    /// <summary>
    /// This flag is set on each submit attempt and kept until the next one, so the InvalidValue
    /// alert stays visible while the user edits.
    /// </summary>
    private bool _invalid;

    /// <summary>
    /// Runs as OnValidSubmit, so it is reached only after DataAnnotationsValidator passes. With
    /// Length 6, "123456" submits, while "12345" or "12a456" set the flag and stop. Model.Code must
    /// be non-null here.
    /// </summary>
    private async Task ValidateAndSubmitAsync()
    {
        // char.IsAsciiDigit accepts only '0' to '9', so full-width or other Unicode digits fail.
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
        __builder.AddComponentParameter(1, "EditContext", Context);
        __builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, ValidateAndSubmitAsync));
        __builder.AddComponentParameter(3, "class", "hi-identity-form");
        __builder.AddComponentParameter(4, "aria-busy", IsBusy.ToString().ToLowerInvariant());
        __builder.AddAttribute(5, "ChildContent", new RenderFragment<EditContext>(context => __builder2 =>
        {
            __builder2.OpenComponent<DataAnnotationsValidator>(6);
            __builder2.CloseComponent();
            __builder2.OpenComponent<HiValidationSummary>(7);
            __builder2.AddComponentParameter(32, "Localization", Localization);
            __builder2.AddComponentParameter(8, "Errors", Errors);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(9, "\r\n");
            __builder2.OpenComponent<HiOtpInput>(10);
            __builder2.AddComponentParameter(33, "Localization", Localization);
            __builder2.AddComponentParameter(11, "Label", CodeLabel ?? Text("VerificationCode"));
            __builder2.AddComponentParameter(12, "Length", Length);
            // The input locks while a submission runs, and also whenever the form is disabled.
            __builder2.AddComponentParameter(13, "Disabled", IsBusy || Disabled);
            __builder2.AddComponentParameter(14, "Required", true);
            __builder2.AddComponentParameter(15, "Value", Model.Code);
            // Typing writes straight into Model.Code, and ValueExpression below ties validation
            // messages to that same property.
            __builder2.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, __value => Model.Code = __value));
            __builder2.AddComponentParameter(17, "ValueExpression", (Expression<Func<string>>)(() => Model.Code));
            __builder2.CloseComponent();
            if (Failure is not null)
            {
                __builder2.OpenElement(18, "p");
                __builder2.AddAttribute(19, "role", "alert");
                __builder2.AddContent(20, Failure);
                __builder2.CloseElement();
            }

            // This paragraph is rendered even when StatusMessage is null, so the status region
            // exists before any message arrives.
            __builder2.OpenElement(21, "p");
            __builder2.AddAttribute(22, "role", "status");
            __builder2.AddContent(23, StatusMessage);
            __builder2.CloseElement();
            if (_invalid)
            {
                __builder2.OpenElement(24, "p");
                __builder2.AddAttribute(25, "role", "alert");
                __builder2.AddContent(26, Text("InvalidValue"));
                __builder2.CloseElement();
            }

            __builder2.OpenComponent<HiButton>(27);
            __builder2.AddComponentParameter(34, "Localization", Localization);
            __builder2.AddComponentParameter(28, "Type", "submit");
            __builder2.AddComponentParameter(29, "Text", Labels.Submit ?? Text("Confirm"));
            __builder2.AddComponentParameter(30, "Busy", IsBusy);
            // Only Disabled disables the button; IsBusy shows on it through the Busy parameter
            // instead.
            __builder2.AddComponentParameter(31, "Disabled", Disabled);
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
