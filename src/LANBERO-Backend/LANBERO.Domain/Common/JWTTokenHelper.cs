/*
 * Writes and checks the HMAC-SHA256 JWTs of sign-in, with both sides keyed by a JwtConfig.
 * WriteToken stamps issuer, audience, the given claims and a one-hour expiry. ValidateToken
 * accepts a token only when its config has the same key, issuer and audience.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.Tokens;

namespace LANBERO.Domain.Common;

/// <summary>Writes and validates the HMAC-SHA256 signed JWTs of sign-in.</summary>
public static class JWTTokenHelper
{
    /// <summary>
    /// ValidateToken checks expiry with zero clock skew, so a token is refused as soon as this hour
    /// is up.
    /// </summary>
    private static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);

    public class JwtConfig
    {
        public string Audience { get; set; } = "";
        public string Issuer { get; set; } = "";
        public string JwtKey { get; set; } = "";

        /// <summary>
        /// The key is rebuilt from the UTF-8 bytes of JwtKey on each read, so writing and checking
        /// agree only when both configs carry the same string.
        /// </summary>
        internal SymmetricSecurityKey SigningKey => new(Encoding.UTF8.GetBytes(JwtKey));
    }

    public static string WriteToken(JwtConfig config, IEnumerable<Claim> claims)
    {
        var token = new JwtSecurityToken(
            issuer: config.Issuer,
            audience: config.Audience,
            claims: claims,
            expires: DateTime.UtcNow.Add(TokenLifetime),
            signingCredentials: new SigningCredentials(config.SigningKey, SecurityAlgorithms.HmacSha256));
        return new JwtSecurityTokenHandler().WriteToken(token);
    }

    /// <summary>Checks signature, issuer, audience and lifetime; gives the token's subject, or the reason it was refused.</summary>
    public static Result<string> ValidateToken(string token, JwtConfig config)
    {
        var parameters = new TokenValidationParameters
        {
            ValidIssuer = config.Issuer,
            ValidAudience = config.Audience,
            IssuerSigningKey = config.SigningKey,
            ValidAlgorithms = [SecurityAlgorithms.HmacSha256],
            ClockSkew = TimeSpan.Zero
        };
        try
        {
            new JwtSecurityTokenHandler().ValidateToken(token, parameters, out var validated);
            return Result<string>.Success(((JwtSecurityToken)validated).Subject);
        }
        catch (Exception ex) when (ex is SecurityTokenException or ArgumentException)
        {
            return Result<string>.Failure($"The token was refused: {ex.Message}");
        }
    }
}
