/*
 * Renders a reset-password form that binds a new password and its confirmation to the inherited
 * Model through an EditForm driven by the inherited Context. Data-annotation validation runs on
 * that context, so only a valid submit reaches SubmitAsync. Errors, Failure and StatusMessage from
 * the base are rendered alongside the fields. While IsBusy is true the inputs are disabled and the
 * submit button shows its busy state. ClearPasswords gives the base a way to blank both secrets.
 */
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Standard reset-password form with confirmation validation.</summary>
public class HiResetPasswordForm : HiIdentityFormBase<HiResetPasswordModel>
{
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Overrides the base hook by setting both secrets to empty strings rather than null, so the
    /// bound fields render blank.
    /// </summary>
    protected override void ClearPasswords()
    {
        Model.Password = string.Empty;
        Model.ConfirmPassword = string.Empty;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<EditForm>(0);
        // Passing EditContext rather than Model makes the form use the base's context, so the
        // validator and both fields below share its validation state.
        __builder.AddComponentParameter(1, "EditContext", Context);
        __builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitAsync));
        __builder.AddComponentParameter(3, "class", "hi-identity-form");
        // bool.ToString gives "True" or "False", so it is lower-cased to the "true" and "false"
        // tokens that ARIA expects.
        __builder.AddComponentParameter(4, "aria-busy", IsBusy.ToString().ToLowerInvariant());
        __builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(_ => __builder2 =>
        {
            __builder2.OpenComponent<DataAnnotationsValidator>(6);
            __builder2.CloseComponent();
            __builder2.OpenComponent<HiValidationSummary>(7);
            __builder2.AddComponentParameter(42, "Localization", Localization);
            __builder2.AddComponentParameter(8, "Errors", Errors);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(9, "\r\n");
            __builder2.OpenComponent<HiPasswordField>(10);
            __builder2.AddComponentParameter(43, "Localization", Localization);
            __builder2.AddComponentParameter(11, "Id", Id + "-password");
            // A caller-supplied label wins; only a null Labels.Password falls back to the
            // localized "NewPassword" text.
            __builder2.AddComponentParameter(12, "Label", Labels.Password ?? Text("NewPassword"));
            // Both fields use new-password so browsers treat them as a fresh password rather than
            // autofilling a stored one.
            __builder2.AddComponentParameter(13, "AutoComplete", "new-password");
            __builder2.AddComponentParameter(14, "Required", true);
            // Inputs lock while a submit is in flight, as well as when the caller disables the
            // form.
            __builder2.AddComponentParameter(15, "Disabled", Disabled || IsBusy);
            __builder2.AddComponentParameter(16, "Value", Model.Password);
            __builder2.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.CreateInferred(this, __value => Model.Password = __value, Model.Password));
            // Value, ValueChanged and ValueExpression together make up two-way binding; the
            // expression is what lets validation messages be tied to Model.Password.
            __builder2.AddComponentParameter(18, "ValueExpression", (System.Linq.Expressions.Expression<Func<string?>>)(() => Model.Password));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(19, "\r\n");
            __builder2.OpenComponent<HiPasswordField>(20);
            __builder2.AddComponentParameter(44, "Localization", Localization);
            __builder2.AddComponentParameter(21, "Id", Id + "-confirm");
            __builder2.AddComponentParameter(22, "Label", Labels.ConfirmPassword ?? Text("ConfirmPassword"));
            __builder2.AddComponentParameter(23, "AutoComplete", "new-password");
            __builder2.AddComponentParameter(24, "Required", true);
            __builder2.AddComponentParameter(25, "Disabled", Disabled || IsBusy);
            __builder2.AddComponentParameter(26, "Value", Model.ConfirmPassword);
            __builder2.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.CreateInferred(this, __value => Model.ConfirmPassword = __value, Model.ConfirmPassword));
            __builder2.AddComponentParameter(28, "ValueExpression", (System.Linq.Expressions.Expression<Func<string?>>)(() => Model.ConfirmPassword));
            __builder2.CloseComponent();
            // The failure paragraph exists only when there is a failure, and its alert role gets
            // it announced at once.
            if (Failure is not null)
            {
                __builder2.OpenElement(29, "p");
                __builder2.AddAttribute(30, "role", "alert");
                __builder2.AddContent(31, Failure);
                __builder2.CloseElement();
            }
            // The status region is rendered even when StatusMessage is empty. The live region then
            // already exists when a message is later set, which screen readers need in order to
            // announce it.
            __builder2.OpenElement(32, "p");
            __builder2.AddAttribute(33, "role", "status");
            __builder2.AddContent(34, StatusMessage);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(35, "\r\n");
            __builder2.OpenComponent<HiLoadingButton>(36);
            __builder2.AddComponentParameter(45, "Localization", Localization);
            __builder2.AddComponentParameter(37, "Text", Labels.Submit ?? Text("ResetPassword"));
            __builder2.AddComponentParameter(38, "Type", "submit");
            // Busy and Disabled are passed separately. A busy form shows its loading state, while
            // only the caller's Disabled decides the button's disabled flag.
            __builder2.AddComponentParameter(39, "Busy", IsBusy);
            __builder2.AddComponentParameter(40, "Disabled", Disabled);
            __builder2.CloseComponent();
            // Caller content lands inside the EditForm, after the submit button.
            __builder2.AddContent(41, ChildContent);
        }));
        __builder.CloseComponent();
    }
}
