namespace LanbeZa.UI.Core.Enums;
/// <summary>Whether the sign-in form asks for a one-time code; None hides the code field.</summary>
public enum HiTotpMode { None, Required, MustSetup }
