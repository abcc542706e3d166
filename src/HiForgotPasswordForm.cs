using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;
/// <summary>Password reset request form.</summary>
public class HiForgotPasswordForm : HiIdentityFormBase<HiForgotPasswordModel>
{
    /// <summary>Gets child markup.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }
    /// <inheritdoc />
    protected override void ClearPasswords() { }
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder) { __builder.OpenComponent<EditForm>(0); __builder.AddComponentParameter(1, "EditContext", Context); __builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitAsync)); __builder.AddComponentParameter(3, "class", "hi-identity-form"); __builder.AddComponentParameter(4, "aria-busy", IsBusy.ToString().ToLowerInvariant()); __builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context=>builder=>{ builder.OpenComponent<DataAnnotationsValidator>(6); builder.CloseComponent(); builder.OpenComponent<HiValidationSummary>(7); builder.AddComponentParameter(31, "Localization", Localization); builder.AddComponentParameter(8, "Errors", Errors); builder.CloseComponent(); builder.AddMarkupContent(9, "\r\n"); builder.OpenComponent<HiEmailField>(10); builder.AddComponentParameter(32, "Localization", Localization); builder.AddComponentParameter(11, "Id", Id + "-email"); builder.AddComponentParameter(12, "Label", Labels.Email ?? Text("Email")); builder.AddComponentParameter(13, "Required", true); builder.AddComponentParameter(14, "Disabled", (Disabled || IsBusy)); builder.AddComponentParameter(15, "Value", Model.Email); builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Email = value)); builder.AddComponentParameter(17, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => Model.Email)); builder.CloseComponent(); if (Failure is not null) { builder.OpenElement(18, "p"); builder.AddAttribute(19, "role", "alert"); builder.AddContent(20, Failure); builder.CloseElement(); } builder.OpenElement(21, "p"); builder.AddAttribute(22, "role", "status"); builder.AddContent(23, StatusMessage); builder.CloseElement(); builder.AddMarkupContent(24, "\r\n"); builder.OpenComponent<HiLoadingButton>(25); builder.AddComponentParameter(33, "Localization", Localization); builder.AddComponentParameter(26, "Text", Labels.Submit ?? Text("SendReset")); builder.AddComponentParameter(27, "Type", "submit"); builder.AddComponentParameter(28, "Busy", IsBusy); builder.AddComponentParameter(29, "Disabled", Disabled); builder.CloseComponent(); builder.AddContent(30, ChildContent); })); __builder.CloseComponent(); }
}
