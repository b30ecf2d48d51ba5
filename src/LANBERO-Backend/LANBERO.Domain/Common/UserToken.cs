namespace LANBERO.Domain.Common;

/// <summary>A signed JWT issued at sign-in; the caller hands <see cref="Token"/> back to sign in by token.</summary>
public record UserToken(string Token);
