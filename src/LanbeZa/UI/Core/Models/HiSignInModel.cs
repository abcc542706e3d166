namespace LanbeZa.UI.Core.Models;
/// <summary>The fields of the sign-in form; HiSignInValidation checks them.</summary>
public sealed class HiSignInModel
{
    public string Identifier { get; set; } = "";
    public string Password { get; set; } = "";
    public string TotpCode { get; set; } = "";
    public bool RememberMe { get; set; }
    /// <summary>Wipes the password and the code.</summary>
    public void ClearCredentials()
    {
        Password = string.Empty;
        TotpCode = string.Empty;
    }
}
