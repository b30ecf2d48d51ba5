/*
 * Tests sign-in by password and by token for a user whose account holds a BCrypt hash of
 * 's3cret!'. xUnit builds a fresh instance for each test, so each test starts with a new
 * organisation and user. Config builds a JwtConfig that sets only the key. The password overload
 * takes the key string alone.
 */
using System.IdentityModel.Tokens.Jwt;
using LANBERO.Domain.Common;
using LANBERO.GenericDomain.Entities;

namespace GenericDomain.Tests;

public class SignInTests
{
    private const string JwtKey = "a-signing-key-of-at-least-32-bytes!";
    private readonly UserOrganisation _organisation = new("Acme");
    private readonly User _user;

    public SignInTests()
    {
        _user = OrganisationUserTests.NewUser(_organisation);
        _user.AddUserAccount(new UserAccount("activate-1", BCrypt.Net.BCrypt.HashPassword("s3cret!")));
    }

    private static JWTTokenHelper.JwtConfig Config(string key = JwtKey) => new() { JwtKey = key };

    [Fact]
    public void Password_sign_in_gives_a_signed_token_with_user_group_and_passed_claims()
    {
        var result = _user.AuthenticateUser("s3cret!", JwtKey, ("role", "admin"));

        var token = new JwtSecurityTokenHandler().ReadJwtToken(result.Value.Token);
        var claims = token.Claims.ToDictionary(c => c.Type, c => c.Value);
        // Password sign-in is expected to stamp issuer 'LANBERO Solutions', audience 'LANBERO' and
        // HS256.
        Assert.Equal(("LANBERO Solutions", "LANBERO", "HS256"), (token.Issuer, token.Audiences.Single(), token.SignatureAlgorithm));
        Assert.Equal(_user.Id.ToString(), claims["sub"]);
        Assert.Equal(("Ada Lovelace", "ada@example.com"), (claims["name"], claims["unique_name"]));
        // Besides sub, name and unique_name, the token carries the organisation's Id as group and
        // the role claim passed in.
        Assert.Equal((_organisation.Id.ToString(), "admin"), (claims["group"], claims["role"]));
        // ValidTo lies ahead, since tokens last one hour.
        Assert.True(token.ValidTo > DateTime.UtcNow);
    }

    [Fact]
    public void Token_sign_in_takes_the_users_own_token_and_gives_a_new_one()
    {
        var first = _user.AuthenticateUser("s3cret!", JwtKey).Value.Token;

        // The new token keeps the user's Id as its subject and carries the role passed at this
        // call.
        var result = _user.AuthenticateUser(first, Config(), ("role", "admin"));

        var token = new JwtSecurityTokenHandler().ReadJwtToken(result.Value.Token);
        Assert.Equal(_user.Id.ToString(), token.Subject);
        Assert.Contains(token.Claims, c => c.Type == "role" && c.Value == "admin");
    }

    [Fact]
    public void Wrong_password_or_no_account_gives_a_failed_result()
    {
        var noAccount = OrganisationUserTests.NewUser(_organisation, "bob@example.com");

        // A wrong password and a user with no account fail with the same message.
        foreach (var result in new[] { _user.AuthenticateUser("wrong", JwtKey), noAccount.AuthenticateUser("s3cret!", JwtKey) })
        {
            Assert.False(result.IsSuccess);
            Assert.Equal("Invalid user name or password.", result.Error);
            Assert.Throws<InvalidOperationException>(() => result.Value);
        }
    }

    [Fact]
    public void Unreadable_hash_gives_a_failed_result()
    {
        var user = OrganisationUserTests.NewUser(_organisation, "bob@example.com");
        user.AddUserAccount(new UserAccount("activate-1", "not-a-bcrypt-hash"));

        // A stored value that is not a BCrypt hash gives a failed result, not an exception.
        Assert.False(user.AuthenticateUser("s3cret!", JwtKey).IsSuccess);
    }

    [Fact]
    public void Token_under_another_key_or_of_another_user_or_garbled_is_refused()
    {
        var other = OrganisationUserTests.NewUser(_organisation, "bob@example.com");
        other.AddUserAccount(new UserAccount("activate-2", BCrypt.Net.BCrypt.HashPassword("other!")));
        var otherToken = other.AuthenticateUser("other!", JwtKey).Value.Token;
        var ownToken = _user.AuthenticateUser("s3cret!", JwtKey).Value.Token;

        // Under another key, signature validation fails, so JWTTokenHelper's refusal message comes
        // back.
        var anotherKey = _user.AuthenticateUser(ownToken, Config("another-signing-key-of-32-bytes-or-more"));
        // Bob's token is valid under the same key, but its subject is not this user's Id.
        var anotherUser = _user.AuthenticateUser(otherToken, Config());
        var garbled = _user.AuthenticateUser("not.a.token", Config());

        Assert.StartsWith("The token was refused", anotherKey.Error);
        Assert.Equal("The token was issued for another user.", anotherUser.Error);
        Assert.False(garbled.IsSuccess);
    }
}
