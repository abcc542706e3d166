namespace LanbeZa.UI.Core.Models;
/// <summary>A toast action that was chosen.</summary>
public sealed record HiToastActionInvocation(string ToastId, string ActionId);
