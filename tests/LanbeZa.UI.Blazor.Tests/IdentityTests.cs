/*
 * Tests the account forms with bUnit: login, staged sign-in with a TOTP step, MFA code, forgotten
 * password and reset password, plus the permission view. Every accepted submit is appended to one
 * list. The tests check which submits reach the callback, and that secret fields on the models are
 * emptied after a submit, after a failure and on going back. The constructor accepts focusElement
 * calls with any arguments, so forms that move focus can render.
 */
namespace LanbeZa.UI.Blazor.Tests;

public class IdentityTests : BunitContext
{
    readonly BunitJSModuleInterop _module;

    public IdentityTests()
    {
        _module = JSInterop.SetupModule(Module.Url);
        _module.SetupVoid("focusElement", _ => true);
    }

    [Fact]
    public void AccountFormsValidateSubmitAndClearSecrets()
    {
        var sent = new List<string?>();
        var login = new HiLoginModel();
        var loginForm = Render<HiLoginForm>(p => p.Add(x => x.Model, login).Add(x => x.Submit, m => sent.Add(m.Password)));
        // An empty form is not submitted, so nothing is recorded yet.
        loginForm.Find("form").Submit();
        loginForm.Find("input[type=email]").Change("ann@example.com");
        loginForm.Find("input[type=password]").Change("secret");
        loginForm.Find("form").Submit();
        // After a valid submit the email stays but the password is cleared.
        Assert.Equal(("ann@example.com", ""), (login.Email, login.Password));

        var signIn = new HiSignInModel();
        var signInForm = Render<HiSignInForm>(p => p.Add(x => x.Model, signIn)
            .Add(x => x.Submitted, s => sent.Add($"{s.Identifier}|{s.Password}|{s.TotpCode}")));
        signInForm.Find("form").Submit();
        signInForm.Find("input[type=email]").Change("ann@example.com");
        signInForm.Find("input[type=password]").Change("secret");
        signInForm.Find("form").Submit();
        Assert.Equal("", signIn.Password);
        signInForm.Render(p => p.Add(x => x.Step, HiSignInStep.VerifyTotp));
        // Switching to the TOTP step focuses the code input, whose id is the form's Id plus
        // "-totp".
        Assert.Equal(signInForm.Instance.Id + "-totp", _module.Invocations["focusElement"][^1].Arguments[0]);
        signInForm.Find($"#{signInForm.Instance.Id}-totp").Input("123456");
        // The password was cleared by the first submit, so this record has an empty password and
        // only the code.
        signInForm.Find("form").Submit();
        Assert.Equal("", signIn.TotpCode);

        var mfa = new HiMfaModel();
        var mfaForm = Render<HiMfaForm>(p => p.Add(x => x.Model, mfa).Add(x => x.Submit, m => sent.Add(m.Code)));
        // Five digits are refused with the invalid-value alert, and six digits are sent.
        mfaForm.Find("input").Input("12345");
        mfaForm.Find("form").Submit();
        Assert.Equal(CoreText.InvalidValue, mfaForm.Find("p[role=alert]").TextContent);
        mfaForm.Find("input").Input("123456");
        mfaForm.Find("form").Submit();
        Assert.Equal("", mfa.Code);

        var forgot = Render<HiForgotPasswordForm>(p => p.Add(x => x.Submit, m => sent.Add(m.Email)));
        // A value that is not an email address is not submitted.
        forgot.Find("input").Change("not-an-address");
        forgot.Find("form").Submit();
        forgot.Find("input").Change("ann@example.com");
        forgot.Find("form").Submit();

        var reset = new HiResetPasswordModel();
        var resetForm = Render<HiResetPasswordForm>(p => p.Add(x => x.Model, reset).Add(x => x.Submit, m => sent.Add(m.Password + "/" + m.ConfirmPassword)));
        resetForm.FindAll("input")[0].Change("new-secret");
        resetForm.FindAll("input")[1].Change("other");
        // Mismatched passwords are not submitted.
        resetForm.Find("form").Submit();
        resetForm.FindAll("input")[1].Change("new-secret");
        resetForm.Find("form").Submit();
        Assert.Equal(("", ""), (reset.Password, reset.ConfirmPassword));
        // There is one entry per accepted submit, in order, so every refused submit sent nothing.
        Assert.Equal(["secret", "ann@example.com|secret|", "ann@example.com||123456", "123456", "ann@example.com", "new-secret/new-secret"], sent);
    }

    [Fact]
    public void AccountFormsShowAGenericFailureAndWipeSecretsOnBack()
    {
        var login = new HiLoginModel { Email = "ann@example.com", Password = "secret" };
        // The callback's exception text is not shown. The form shows the generic failure text and
        // still clears the password.
        var form = Render<HiLoginForm>(p => p.Add(x => x.Model, login).Add(x => x.Submit, _ => throw new InvalidOperationException("db down")));
        form.Find("form").Submit();
        Assert.Equal(CoreText.ActionFailed, form.Find("p[role=alert]").TextContent);
        Assert.Equal("", login.Password);

        var signIn = new HiSignInModel { Identifier = "ann@example.com", TotpCode = "123456" };
        var back = 0;
        var signInForm = Render<HiSignInForm>(p => p.Add(x => x.Model, signIn).Add(x => x.Step, HiSignInStep.VerifyTotp).Add(x => x.BackRequested, () => back++));
        // Back raises BackRequested and clears the TOTP code.
        signInForm.FindAll("button").Single(b => b.TextContent == CoreText.Back).Click();
        Assert.Equal((1, ""), (back, signIn.TotpCode));
    }

    [Fact]
    public void PermissionViewShowsOnlyWhatIsAllowed()
    {
        var allowed = Render<HiPermissionView>(p => p.Add(x => x.Allowed, true).AddChildContent("<b>Edit</b>").Add(x => x.NotAllowed, "<i>No access</i>"));
        allowed.MarkupMatches("<b>Edit</b>");
        // Re-rendering with Allowed set to false swaps in the NotAllowed content.
        allowed.Render(p => p.Add(x => x.Allowed, false));
        allowed.MarkupMatches("<i>No access</i>");
    }
}
