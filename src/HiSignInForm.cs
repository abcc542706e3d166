/*
 * Renders a sign-in form in two steps: identifier, password and remember-me during Credentials,
 * and a verification-code input during VerifyTotp or whenever TotpMode is Required or MustSetup.
 * When a different Model object arrives, the previous one's credentials are cleared and a new
 * EditContext and ValidationMessageStore are built for it. Submitting runs HiSignInValidation into
 * that store and builds a HiSignInSubmission holding only the secrets the current step uses. It
 * then awaits Submitted and clears credentials on both the submission and the model, whether the
 * handler succeeds or throws. The first render of the code step focuses the code input through a
 * JS module, and Back and disposal clear the model's credentials.
 */
using System.Linq.Expressions;
using LanbeZa.UI.Blazor.Diagnostics;
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;
using LanbeZa.UI.Core.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Sign-in form. Credential lifecycle is owned by a parent flow.
/// </summary>
public class HiSignInForm : HiComponentBase
{
    // This reference is the canonical membership token: only the current model object retains transient secrets.
    private HiSignInModel? _observed;
    /// <summary>
    /// Built for the current Model instance only, and replaced together with _validation whenever
    /// the Model reference changes.
    /// </summary>
    private EditContext? _context;
    private ValidationMessageStore? _validation;
    private bool _submitting;
    private bool _disposed;
    private bool _focusCode;
    /// <summary>
    /// Step seen on the previous parameter set, used to spot the move into VerifyTotp.
    /// </summary>
    private HiSignInStep _previousStep;
    /// <summary>
    /// Localized, generic failure text shown in an alert; null hides the alert, and each new
    /// submission resets it.
    /// </summary>
    private string? _failure;
    /// <summary>
    /// Set by the first render, so that later parameter sets can tell the component is already
    /// showing.
    /// </summary>
    private bool _rendered;

    [Parameter, EditorRequired]
    public HiSignInModel Model { get; set; } = new();

    [Parameter]
    public HiIdentityLabels Labels { get; set; } = new();

    [Parameter]
    public IReadOnlyList<string> Errors { get; set; } = [];

    [Parameter]
    public HiSignInIdentifierKind IdentifierKind { get; set; }

    [Parameter]
    public HiSignInStep Step { get; set; }

    [Parameter]
    public HiTotpMode TotpMode { get; set; }

    [Parameter]
    public bool Busy { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public string? IdentifierLabel { get; set; }

    [Parameter]
    public string? TotpLabel { get; set; }

    [Parameter]
    public EventCallback<HiSignInSubmission> Submitted { get; set; }

    [Parameter]
    public EventCallback BackRequested { get; set; }

    /// <summary>
    /// Combines the parent's Busy flag with this component's own in-flight submission, so either
    /// one locks the inputs.
    /// </summary>
    private bool IsBusy => Busy || _submitting;

    protected override void OnParametersSet()
    {
        HiSignInValidation.Validate(Model, IdentifierKind, TotpMode, Step);
        // EditContext and the message store are tied to one model object, so a new Model needs
        // fresh ones. Keeping the old ones would attach field errors to the wrong object, and the
        // old model would keep its secrets.
        if (!ReferenceEquals(_observed, Model))
        {
            _observed?.ClearCredentials();
            _observed = Model;
            _context = new EditContext(Model);
            _validation = new ValidationMessageStore(_context);
        }
        // Focus is requested only on entering VerifyTotp from another step, or when VerifyTotp is
        // the first step ever rendered. For example, Credentials then VerifyTotp sets the flag
        // once, and later parameter sets that stay on VerifyTotp do not set it again.
        if (Step == HiSignInStep.VerifyTotp && (_previousStep != Step || !_rendered))
            _focusCode = true;
        // Credentials never survive the step that collected them.
        if (Step == HiSignInStep.VerifyTotp)
            Model.Password = string.Empty;
        _previousStep = Step;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Set before the early return, so it is recorded even when no focus is pending.
        _rendered = true;
        if (!_focusCode || _disposed) return;
        // Cleared before the JS call, so a render that happens while the call is awaited does not
        // focus again.
        _focusCode = false;
        // The element id matches the Id + "-totp" given to HiOtpInput in BuildRenderTree.
        await (await ModuleAsync()).InvokeVoidAsync("focusElement", Id + "-totp");
    }

    private async Task SubmitAsync()
    {
        // Ignores repeat submits while a submission is in flight or the parent is busy, and
        // submits after disposal.
        if (IsBusy || Disabled || _disposed) return;
        _validation!.Clear();
        // Each validation result is recorded once for every member name it lists, so one rule can
        // flag several fields.
        foreach (var result in HiSignInValidation.Validate(Model, IdentifierKind, TotpMode, Step))
            foreach (var member in result.MemberNames)
                _validation.Add(new FieldIdentifier(Model, member), result.ErrorMessage!);
        _context!.NotifyValidationStateChanged();
        // EditContext.Validate reports failure while the store holds any message, so any
        // HiSignInValidation error stops the submission here.
        if (!_context.Validate()) return;

        _submitting = true;
        _failure = null;
        // Captured before the await, so the finally block clears the instance that was actually
        // submitted even if the parent swaps Model during the callback.
        var submitted = Model;
        // The password is sent only from the Credentials step, and the code only where the code
        // field is rendered. For example, Credentials with TotpMode Required sends both, while
        // VerifyTotp sends an empty password and the code.
        var submission = new HiSignInSubmission(
            Step == HiSignInStep.Credentials ? Model.Password : string.Empty,
            Step == HiSignInStep.VerifyTotp || TotpMode is HiTotpMode.Required or HiTotpMode.MustSetup ? Model.TotpCode : string.Empty)
        {
            Identifier = Model.Identifier,
            RememberMe = Model.RememberMe,
            Step = Step
        };
        try
        {
            await Submitted.InvokeAsync(submission); // The successful handler must transfer/clear its own copy.
        }
        catch (Exception)
        {
            // After disposal no state is written for display.
            if (!_disposed)
                // Authentication failures belong to the host; keep their real text internal.
                _failure = Text("ActionFailed");
        }
        finally
        {
            // Secrets are per attempt, never redisplayable in this component.
            submission.ClearCredentials();
            submitted.ClearCredentials(); // The parent's copied submission must transfer its own secrets.
            // Reset in finally so a throwing handler does not leave the form locked.
            _submitting = false;
        }
    }

    private async Task BackAsync()
    {
        if (IsBusy || Disabled || _disposed) return;
        // Secrets are dropped before the parent is told to go back, so the previous step starts
        // empty.
        Model.ClearCredentials();
        await BackRequested.InvokeAsync();
    }

    public override async ValueTask DisposeAsync()
    {
        // Set first, so an in-flight SubmitAsync or a pending focus call sees the component as
        // gone.
        _disposed = true;
        Model.ClearCredentials();
        await base.DisposeAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<EditForm>(0);
        __builder.AddComponentParameter(1, "EditContext", _context);
        __builder.AddComponentParameter(2, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitAsync));
        __builder.AddComponentParameter(3, "class", "hi-identity-form");
        __builder.AddComponentParameter(4, "aria-busy", IsBusy.ToString().ToLowerInvariant());
        // The EditContext argument is not used; every field binds directly to this component's
        // Model.
        __builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            form.OpenComponent<HiValidationSummary>(6);
            form.AddComponentParameter(61, "Localization", Localization);
            form.AddComponentParameter(7, "Errors", Errors);
            form.CloseComponent();
            if (Step == HiSignInStep.Credentials)
            {
                // An Email identifier gets the email field; any other kind gets a text field with
                // username autocomplete.
                if (IdentifierKind == HiSignInIdentifierKind.Email)
                {
                    form.OpenComponent<HiEmailField>(8);
                    form.AddComponentParameter(62, "Localization", Localization);
                    form.AddComponentParameter(9, "Id", Id + "-identifier");
                    form.AddComponentParameter(10, "Label", IdentifierLabel ?? Text("Email"));
                    form.AddComponentParameter(11, "Required", true);
                    form.AddComponentParameter(12, "Disabled", Disabled || IsBusy);
                    form.AddComponentParameter(13, "Value", Model.Identifier);
                    form.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Identifier = value));
                    form.AddComponentParameter(15, "ValueExpression", (Expression<Func<string>>)(() => Model.Identifier));
                    form.CloseComponent();
                }
                else
                {
                    form.OpenComponent<HiTextField>(16);
                    form.AddComponentParameter(63, "Localization", Localization);
                    form.AddComponentParameter(17, "Id", Id + "-identifier");
                    form.AddComponentParameter(18, "AutoComplete", "username");
                    form.AddComponentParameter(19, "Label", IdentifierLabel ?? Text("Username"));
                    form.AddComponentParameter(20, "Required", true);
                    form.AddComponentParameter(21, "Disabled", Disabled || IsBusy);
                    form.AddComponentParameter(22, "Value", Model.Identifier);
                    form.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Identifier = value));
                    form.AddComponentParameter(24, "ValueExpression", (Expression<Func<string>>)(() => Model.Identifier));
                    form.CloseComponent();
                }
                form.OpenComponent<HiPasswordField>(25);
                form.AddComponentParameter(64, "Localization", Localization);
                form.AddComponentParameter(26, "Label", Labels.Password ?? Text("Password"));
                form.AddComponentParameter(27, "Required", true);
                form.AddComponentParameter(28, "Disabled", Disabled || IsBusy);
                form.AddComponentParameter(29, "Value", Model.Password);
                form.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Password = value));
                form.AddComponentParameter(31, "ValueExpression", (Expression<Func<string>>)(() => Model.Password));
                form.CloseComponent();
                form.AddMarkupContent(32, "\r\n        ");
                form.OpenComponent<HiCheckbox>(33);
                form.AddComponentParameter(65, "Localization", Localization);
                form.AddComponentParameter(34, "Label", Labels.RememberMe ?? Text("RememberMe"));
                form.AddComponentParameter(35, "Disabled", Disabled || IsBusy);
                form.AddComponentParameter(36, "Value", Model.RememberMe);
                form.AddComponentParameter(37, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => Model.RememberMe = value));
                form.AddComponentParameter(38, "ValueExpression", (Expression<Func<bool>>)(() => Model.RememberMe));
                form.CloseComponent();
            }
            // Same condition that decides whether the submission carries the code, so the visible
            // field and the sent value stay in step.
            if (Step == HiSignInStep.VerifyTotp || TotpMode is HiTotpMode.Required or HiTotpMode.MustSetup)
            {
                form.OpenComponent<HiOtpInput>(39);
                form.AddComponentParameter(66, "Localization", Localization);
                form.AddComponentParameter(40, "Id", Id + "-totp");
                form.AddComponentParameter(41, "Label", TotpLabel ?? Text("VerificationCode"));
                // The code is required on the VerifyTotp step and under MustSetup. Under Required
                // at the Credentials step the field is shown but not marked required.
                form.AddComponentParameter(42, "Required", Step == HiSignInStep.VerifyTotp || TotpMode == HiTotpMode.MustSetup);
                form.AddComponentParameter(43, "Disabled", Disabled || IsBusy);
                form.AddComponentParameter(44, "Value", Model.TotpCode);
                form.AddComponentParameter(45, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.TotpCode = value));
                form.AddComponentParameter(46, "ValueExpression", (Expression<Func<string>>)(() => Model.TotpCode));
                form.CloseComponent();
            }
            if (_failure is not null)
            {
                form.OpenElement(47, "p");
                form.AddAttribute(48, "role", "alert");
                form.AddContent(49, _failure);
                form.CloseElement();
            }
            form.OpenComponent<HiLoadingButton>(50);
            form.AddComponentParameter(67, "Localization", Localization);
            form.AddComponentParameter(51, "Text", Labels.Submit ?? Text("SignIn"));
            form.AddComponentParameter(52, "Type", "submit");
            form.AddComponentParameter(53, "Busy", IsBusy);
            // Only Disabled is passed here; the busy state reaches the button through its Busy
            // parameter.
            form.AddComponentParameter(54, "Disabled", Disabled);
            form.CloseComponent();
            // Back is offered only on the code step. Its button type keeps a click from submitting
            // the form.
            if (Step == HiSignInStep.VerifyTotp)
            {
                form.OpenElement(55, "button");
                form.AddAttribute(56, "type", "button");
                form.AddAttribute(57, "class", "hi-button hi-button-secondary");
                form.AddAttribute(58, "disabled", Disabled || IsBusy);
                form.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BackAsync));
                form.AddContent(60, Text("Back"));
                form.CloseElement();
            }
        }));
        __builder.CloseComponent();
    }
}
