namespace LanbeZa.UI.Core.Enums;
/// <summary>The step a sign-in form shows.</summary>
public enum HiSignInStep { Credentials, VerifyTotp }
