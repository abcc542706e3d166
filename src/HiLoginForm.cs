/*
 * Builds a sign-in form over HiIdentityFormBase's HiLoginModel. An EditForm bound to the base's
 * Context holds data-annotation validation, an Errors summary, email, password and remember-me
 * fields, failure and status messages, and a submit button. A valid submit calls the base's
 * SubmitAsync. While IsBusy is true the fields are disabled and the form and button are marked
 * busy. Each entry in Labels can replace its default localized text individually.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components.Forms;

namespace LanbeZa.UI.Blazor.Components;

public class HiLoginForm : HiIdentityFormBase<HiLoginModel>
{
    [Parameter] public RenderFragment? ChildContent { get; set; }
    /// <summary>
    /// Clears only Password; Email and RememberMe keep their values.
    /// </summary>
    protected override void ClearPasswords() => Model.Password = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.OpenComponent<EditForm>(0);
        // The form is given the base's EditContext rather than a Model, so validation and field
        // tracking use that Context. EditForm accepts only one of the two.
        __builder.AddComponentParameter(1, "EditContext", Context);
        // Only OnValidSubmit is wired, so SubmitAsync runs only after validation passes. An
        // invalid submit just shows the messages.
        __builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitAsync));
        __builder.AddComponentParameter(3, "class", "hi-identity-form");
        // IsBusy is lowercased to the "true" or "false" form that aria-busy expects.
        __builder.AddComponentParameter(4, "aria-busy", IsBusy.ToString().ToLowerInvariant());
        __builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)((context) => __builder2 => {
            __builder2.OpenComponent<DataAnnotationsValidator>(6);
            __builder2.CloseComponent();
            __builder2.OpenComponent<HiValidationSummary>(7);
            __builder2.AddComponentParameter(47, "Localization", Localization);
            __builder2.AddComponentParameter(8, "Errors", Errors);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(9, "\r\n");
            __builder2.OpenComponent<HiEmailField>(10);
            __builder2.AddComponentParameter(48, "Localization", Localization);
            __builder2.AddComponentParameter(11, "Id", Id + "-email");
            __builder2.AddComponentParameter(12, "Label", Labels.Email ?? Text("Email"));
            __builder2.AddComponentParameter(13, "Required", true);
            // Fields lock while IsBusy is true, so the model cannot change mid-submit. The submit
            // button instead receives Busy, plus Disabled alone.
            __builder2.AddComponentParameter(14, "Disabled", Disabled || IsBusy);
            __builder2.AddComponentParameter(15, "Value", Model.Email);
            // ValueChanged writes straight into Model.Email. ValueExpression below points at the
            // same property, so validation messages attach to that field.
            __builder2.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string?>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.Email = __value, Model.Email)));
            __builder2.AddComponentParameter(17, "ValueExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<string?>>>(() => Model.Email));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(18, "\r\n");
            __builder2.OpenComponent<HiPasswordField>(19);
            __builder2.AddComponentParameter(49, "Localization", Localization);
            __builder2.AddComponentParameter(20, "Id", Id + "-password");
            __builder2.AddComponentParameter(21, "Label", Labels.Password ?? Text("Password"));
            __builder2.AddComponentParameter(22, "Required", true);
            __builder2.AddComponentParameter(23, "Disabled", Disabled || IsBusy);
            __builder2.AddComponentParameter(24, "Value", Model.Password);
            // The password binding follows the same pattern. Its value can be reset through
            // ClearPasswords above.
            __builder2.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string?>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.Password = __value, Model.Password)));
            __builder2.AddComponentParameter(26, "ValueExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<string?>>>(() => Model.Password));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(27, "\r\n");
            __builder2.OpenComponent<HiCheckbox>(28);
            __builder2.AddComponentParameter(50, "Localization", Localization);
            __builder2.AddComponentParameter(29, "Label", Labels.RememberMe ?? Text("RememberMe"));
            __builder2.AddComponentParameter(30, "Disabled", Disabled || IsBusy);
            __builder2.AddComponentParameter(31, "Value", Model.RememberMe);
            __builder2.AddComponentParameter(32, "ValueChanged", EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => Model.RememberMe = __value, Model.RememberMe)));
            __builder2.AddComponentParameter(33, "ValueExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<bool>>>(() => Model.RememberMe));
            __builder2.CloseComponent();
            // Failure is shown only when set, as an alert that is announced on appearance.
            if (Failure is not null) {
                __builder2.OpenElement(34, "p");
                __builder2.AddAttribute(35, "role", "alert");
                __builder2.AddContent(36, Failure);
                __builder2.CloseElement();
            }
            // Unlike the failure alert, the status paragraph renders even when StatusMessage is
            // null, so the status region stays in the page while its text changes.
            __builder2.OpenElement(37, "p");
            __builder2.AddAttribute(38, "role", "status");
            __builder2.AddContent(39, StatusMessage);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(40, "\r\n");
            __builder2.OpenComponent<HiLoadingButton>(41);
            __builder2.AddComponentParameter(51, "Localization", Localization);
            __builder2.AddComponentParameter(42, "Text", Labels.Submit ?? Text("SignIn"));
            // "submit" makes this button submit the EditForm, which then triggers validation and
            // OnValidSubmit.
            __builder2.AddComponentParameter(43, "Type", "submit");
            __builder2.AddComponentParameter(44, "Busy", IsBusy);
            __builder2.AddComponentParameter(45, "Disabled", Disabled);
            __builder2.CloseComponent();
            // Caller content renders last, inside the form and after the submit button.
            __builder2.AddContent(46, ChildContent);
        }));
        __builder.CloseComponent();
    }
}
