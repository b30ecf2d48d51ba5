/*
 * Tests organisations, users, accounts and reset codes through their public methods. NewUser
 * builds a user named Ada Lovelace in the given organisation, and SignInTests uses it too. It
 * reads Value of the email result, so an invalid address makes it throw InvalidOperationException.
 * The tests expect a new user to be added to its organisation's Users, and a failed constructor
 * call to add nothing.
 */
using LANBERO.Domain.ValueObjects;
using LANBERO.GenericDomain.Entities;
using LANBERO.Shared.Enums;

namespace GenericDomain.Tests;

public class OrganisationUserTests
{
    internal static User NewUser(UserOrganisation organisation, string email = "ada@example.com") =>
        new("Ada", "Lovelace", EmailAddress.Create(email).Value, organisation);

    [Fact]
    public void Organisation_is_named_set_up_and_keeps_each_admin_once()
    {
        var parent = new UserOrganisation("Parent");
        var organisation = new UserOrganisation("Acme");
        var user = NewUser(organisation);
        organisation.SetParentOrganisation(parent);
        organisation.SetAdminUser(user);
        // Setting the same user twice leaves one admin entry; adding a second user makes two.
        organisation.SetAdminUser(user);
        organisation.SetAdminUser(NewUser(organisation, "bob@example.com"));

        Assert.Same(parent, organisation.ParentOrganisation);
        Assert.Equal(2, organisation.Admins.Count);
        Assert.Same(user, organisation.Admins.First().Admin);
        // Each organisation gets its own WebHookApiKey.
        Assert.NotEqual(parent.WebHookApiKey, organisation.WebHookApiKey);
        Assert.Throws<ArgumentException>(() => new UserOrganisation(""));
        Assert.Throws<ArgumentNullException>(() => organisation.SetAdminUser(null!));
    }

    [Fact]
    public void User_joins_organisation_and_takes_email_roles_and_groups()
    {
        var organisation = new UserOrganisation("Acme");
        var user = NewUser(organisation);
        user.SetEmail("grace@example.com");
        var role = UserRoleMapping.Create(user, new UserRoleType(3, "Admin"));
        var group = new UserGroupMapping();
        user.AddRole(role);
        user.AddGroup(group);

        Assert.Same(user, Assert.Single(organisation.Users));
        Assert.Equal("grace@example.com", user.EmailAddress.Address);
        // The role mapping exposes the role type's id, 3, and the user's Id.
        Assert.Equal((3, user.Id), (Assert.Single(user.UserRoles).RoleId, role.UserId));
        Assert.Single(user.UserGroups);
        user.RemoveRole(role);
        user.RemoveGroup(group);
        Assert.Empty(user.UserRoles);
        Assert.Empty(user.UserGroups);
    }

    [Theory]
    [InlineData("")]
    [InlineData("not-an-email")]
    [InlineData("Ada <ada@example.com>")]
    public void Malformed_email_fails_and_SetEmail_keeps_the_old_address(string email)
    {
        var user = NewUser(new UserOrganisation("Acme"));

        // Each case fails: an empty string and 'not-an-email' do not parse, and the display-name
        // form parses to an address other than its input.
        var result = EmailAddress.Create(email);

        Assert.False(result.IsSuccess);
        Assert.NotNull(result.Error);
        // SetEmail throws InvalidOperationException on a bad address and keeps the old one.
        Assert.Throws<InvalidOperationException>(() => user.SetEmail(email));
        Assert.Equal("ada@example.com", user.EmailAddress.Address);
    }

    [Fact]
    public void User_needs_first_and_last_name()
    {
        var organisation = new UserOrganisation("Acme");
        var email = EmailAddress.Create("ada@example.com").Value;

        Assert.Throws<ArgumentException>(() => new User("", "Lovelace", email, organisation));
        Assert.Throws<ArgumentException>(() => new User("Ada", "", email, organisation));
        Assert.Throws<ArgumentNullException>(() => new User("Ada", "Lovelace", email, null!));
        // The constructors that threw have added nothing to the organisation's Users.
        Assert.Empty(organisation.Users);
    }

    [Fact]
    public void Account_is_added_once_activated_locked_and_unlocked()
    {
        var user = NewUser(new UserOrganisation("Acme"));
        var account = new UserAccount("activate-1", "hash-1");
        user.AddUserAccount(account);
        // The second account is ignored; the first one stays and starts password-locked.
        user.AddUserAccount(new UserAccount("activate-2", "hash-2"));
        Assert.Same(account, user.UserAccount);
        Assert.True(account.PasswordLocked);

        user.ActivateAccount();
        user.UpdatePassword("hash-3");
        // After activation and a password update, the account holds the new hash and is unlocked
        // and activated.
        Assert.Equal(("hash-3", false, true), (account.Password, account.PasswordLocked, account.AccountActivated));

        user.SetAccountLock(true);
        Assert.True(account.AccountLocked);
        Assert.NotNull(account.AccountLockedOn);
        user.UnLockAccount();
        // UnLockAccount and SetAccountLock(false) both clear the lock and its timestamp.
        Assert.Equal((false, null), (account.AccountLocked, account.AccountLockedOn));
        user.SetAccountLock(true);
        user.SetAccountLock(false);
        Assert.Equal((false, null), (account.AccountLocked, account.AccountLockedOn));

        user.SetEmailVerified(false);
        // Setting the email unverified also clears activation; setting it verified again restores
        // activation and its timestamp.
        Assert.False(account.AccountActivated);
        user.SetEmailVerified(true);
        account.SetOTPCode("123456");
        Assert.Equal((true, "123456"), (account.AccountActivated, account.OTPCode));
        Assert.NotNull(account.AccountActivatedOn);
    }

    [Fact]
    public void Reset_code_expires_thirty_minutes_on_and_can_be_expired()
    {
        var user = NewUser(new UserOrganisation("Acme"));

        var token = user.CreateResetCode("RESET-1");
        token.SetExpired();

        Assert.Same(token, Assert.Single(user.ResetTokens));
        // The code expires thirty minutes after creation; the 29 to 30 minute window allows for
        // time spent running the test.
        Assert.InRange(token.ExpiresOn - DateTimeOffset.UtcNow, TimeSpan.FromMinutes(29), TimeSpan.FromMinutes(30));
        Assert.True(token.Expired);
        Assert.Throws<ArgumentException>(() => user.CreateResetCode(""));
        // An expiry already in the past throws ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => UserResetToken.Create("RESET-2", DateTimeOffset.UtcNow.AddMinutes(-1), user));
    }
}
