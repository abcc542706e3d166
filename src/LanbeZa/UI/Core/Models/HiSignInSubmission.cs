using LanbeZa.UI.Core.Enums;

namespace LanbeZa.UI.Core.Models;
/// <summary>What the sign-in form submits; the receiver copies the secrets it needs before
/// ClearCredentials wipes them.</summary>
public sealed class HiSignInSubmission(string password, string totpCode)
{
    public string Identifier { get; init; } = "";
    public bool RememberMe { get; init; }
    public HiSignInStep Step { get; init; }
    public string Password { get; private set; } = password;
    public string TotpCode { get; private set; } = totpCode;
    public void ClearCredentials()
    {
        Password = string.Empty;
        TotpCode = string.Empty;
    }
}
