using System.ComponentModel.DataAnnotations;
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Core.Services;
/// <summary>Checks a sign-in model for the step the form shows.</summary>
public static class HiSignInValidation
{
    /// <summary>
    /// The identifier and password are required in the credentials step, the identifier as an
    /// e-mail address for Email. Where the code field shows, the code is required in the code step
    /// and with MustSetup, and a code that is given must be six digits. Arguments are checked at
    /// once: a null model or an undefined enum value throws.
    /// </summary>
    public static IEnumerable<ValidationResult> Validate(HiSignInModel model, HiSignInIdentifierKind identifierKind, HiTotpMode totpMode, HiSignInStep step)
    {
        ArgumentNullException.ThrowIfNull(model);
        if (!Enum.IsDefined(identifierKind)) throw new ArgumentOutOfRangeException(nameof(identifierKind));
        if (!Enum.IsDefined(totpMode)) throw new ArgumentOutOfRangeException(nameof(totpMode));
        if (!Enum.IsDefined(step)) throw new ArgumentOutOfRangeException(nameof(step));
        var results = new List<ValidationResult>();
        if (step == HiSignInStep.Credentials)
        {
            if (string.IsNullOrWhiteSpace(model.Identifier))
                results.Add(new("The identifier is required.", [nameof(HiSignInModel.Identifier)]));
            else if (identifierKind == HiSignInIdentifierKind.Email && !new EmailAddressAttribute().IsValid(model.Identifier))
                results.Add(new("The e-mail address is not valid.", [nameof(HiSignInModel.Identifier)]));
            if (string.IsNullOrEmpty(model.Password))
                results.Add(new("The password is required.", [nameof(HiSignInModel.Password)]));
        }
        // The code is checked only where the form shows its field.
        if (step == HiSignInStep.Credentials && totpMode == HiTotpMode.None) return results;
        if (string.IsNullOrEmpty(model.TotpCode))
        {
            if (step == HiSignInStep.VerifyTotp || totpMode == HiTotpMode.MustSetup)
                results.Add(new("The verification code is required.", [nameof(HiSignInModel.TotpCode)]));
        }
        else if (model.TotpCode.Length != 6 || !model.TotpCode.All(char.IsAsciiDigit))
            results.Add(new("The verification code must be six digits.", [nameof(HiSignInModel.TotpCode)]));
        return results;
    }
}
