namespace LanbeZa.UI.Core.Enums;
/// <summary>What the sign-in identifier field asks for.</summary>
public enum HiSignInIdentifierKind { Email, Username }
