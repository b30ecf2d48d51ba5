/*
 * Decides a user's sign-in once, when it is built, and issues a JWT only when that check passed.
 * Each Create overload runs its check at once and stores either null or the refusal text in
 * _error. GetJwtToken reads that field, so a refused Authentication only ever yields a failed
 * Result. The password path compares against a BCrypt hash. The token path has JWTTokenHelper
 * validate the token and then matches the token's subject to this user's id.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using BCrypt.Net;

namespace LANBERO.Domain.Common;

/// <summary>
/// A user's sign-in: by password, checked against its BCrypt hash, or by a token this user was issued.
/// A token is only given out when that check passed.
/// </summary>
public class Authentication
{
    /// <summary>
    /// _id becomes the sub claim, and on the token path it is the value a token's subject must
    /// equal.
    /// </summary>
    private readonly string _id;
    private readonly string _name;
    private readonly string _userName;
    private readonly string? _error;

    private Authentication(string id, string name, string userName, string? error)
    {
        _id = id;
        _name = name;
        _userName = userName;
        _error = error;
    }

    public static Authentication Create(string id, string name, string userName, string hashedPassword, string plainPassword)
    {
        // A wrong password, an empty hash and an unreadable hash all give the same message, so a
        // caller cannot tell them apart.
        return new Authentication(id, name, userName, VerifyPassword(hashedPassword, plainPassword) ? null : "Invalid user name or password.");
    }

    public static Authentication Create(string id, string name, string userName, string token, JWTTokenHelper.JwtConfig jwtConfig)
    {
        var subject = JWTTokenHelper.ValidateToken(token, jwtConfig);
        // A validation failure keeps its 'The token was refused' message; a valid token whose
        // subject differs from id gets the other-user message.
        var error = !subject.IsSuccess ? subject.Error : subject.Value != id ? "The token was issued for another user." : null;
        return new Authentication(id, name, userName, error);
    }

    public Result<UserToken> GetJwtToken(JWTTokenHelper.JwtConfig jwtConfig, (string claimName, string claimValue)[] claims)
    {
        if (_error is not null)
        {
            return Result<UserToken>.Failure(_error);
        }
        // Subject, name and unique name come first, then the caller's pairs in their given order.
        Claim[] userClaims =
        [
            new(JwtRegisteredClaimNames.Sub, _id),
            new(JwtRegisteredClaimNames.Name, _name),
            new(JwtRegisteredClaimNames.UniqueName, _userName),
            .. claims.Select(c => new Claim(c.claimName, c.claimValue))
        ];
        return Result<UserToken>.Success(new UserToken(JWTTokenHelper.WriteToken(jwtConfig, userClaims)));
    }

    private static bool VerifyPassword(string hashedPassword, string plainPassword)
    {
        if (string.IsNullOrEmpty(hashedPassword) || plainPassword is null)
        {
            return false;
        }
        try
        {
            return BCrypt.Net.BCrypt.Verify(plainPassword, hashedPassword);
        }
        catch (SaltParseException)
        {
            return false;
        }
    }
}
