/*
 * Domain user tied to one organisation, with an optional UserAccount holding credentials and
 * activation and lock state, plus lists of reset tokens, role mappings and group mappings. The
 * constructor registers the new user with its organisation. Most account operations forward to
 * UserAccount, whose state changes are mostly internal, so other assemblies reach them through
 * User. Both AuthenticateUser overloads build an Authentication from the user's id, full name and
 * email address, then request a JWT whose claims start with a group claim holding the organisation
 * id.
 */
using System.Linq;
using LANBERO.Domain.Common;
using LANBERO.Domain.Common.Attributes;
using LANBERO.Domain.Guards;
using LANBERO.Domain.ValueObjects;
using LANBERO.Shared.Enums;


namespace LANBERO.GenericDomain.Entities
{
    /// <summary>
    /// Domain User, is separate from the Identity User, acts as a potential aggregate boundary
    /// </summary>
    public class User : DomainEntity
    {
        private readonly List<UserResetToken> _resetTokens = [];
        private readonly List<UserRoleMapping> _userRoles = [];
        private readonly List<UserGroupMapping> _userGroups = [];

        private User()
        {
        }
        public User(string firstName, string lastName, EmailAddress emailAddress, UserOrganisation organisation)
        {
            Guard.Against.NullOrEmpty(firstName);
            Guard.Against.NullOrEmpty(lastName);
            Guard.Against.Null(emailAddress);
            Guard.Against.Null(organisation);
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            Organisation = organisation;
            // Every field is assigned before the organisation's AddUser receives this object.
            organisation.AddUser(this);
        }





        public string FirstName { get; private set; }

        public string LastName { get; private set; }

        [QueryFilter("EmailAddress.Address")]
        public EmailAddress EmailAddress { get; private set; }

        public UserAccount UserAccount { get; private set; }

        public Guid OrganisationId { get; private set; }
        public UserOrganisation Organisation { get; private set; }
        public IReadOnlyCollection<UserResetToken> ResetTokens => _resetTokens.AsReadOnly();
        public IReadOnlyCollection<UserRoleMapping> UserRoles => _userRoles.AsReadOnly();
        public IReadOnlyCollection<UserGroupMapping> UserGroups => _userGroups.AsReadOnly();

        public void SetId(Guid id) => Id = id;

        public void AddGroup(UserGroupMapping group) => _userGroups.Add(group);
        public void RemoveGroup(UserGroupMapping group) => _userGroups.Remove(group);

        public void AddRole(UserRoleMapping role) => _userRoles.Add(role);
        public void RemoveRole(UserRoleMapping role) => _userRoles.Remove(role);

        public UserResetToken CreateResetCode(string resetCode)
        {
            // Each call adds a new token expiring 30 minutes from now in UTC; earlier tokens
            // remain in ResetTokens.
            var token = UserResetToken.Create(resetCode, DateTimeOffset.UtcNow.AddMinutes(30), this);
            _resetTokens.Add(token);
            return token;
        }


        public void AddUserAccount(UserAccount userAccount)
        {
            // Once an account is attached, later calls return silently, so it is never replaced;
            // the null guard runs only while none exists.
            if (UserAccount != null)
            {
                return;
            }
            Guard.Against.Null(userAccount);
            UserAccount = userAccount;
            // A newly attached account starts with its password locked until UpdatePassword or
            // UnLockPassword clears it.
            userAccount.LockPassword();
        }
        public void ActivateAccount()
        {

            // Does nothing when no account is attached.
            UserAccount?.ActivateAccount();
        }
        public Result<UserToken> AuthenticateUser(string plainPassword, string jwtKey, params (string claimName, string claimValue)[] claims)
        {
            // With no account or no stored password, an empty string is passed as the hashed
            // password.
            var authDetails = Authentication.Create(id: Id.ToString(), name: FirstName + " " + LastName, userName: EmailAddress.Address, hashedPassword: UserAccount?.Password ?? "", plainPassword: plainPassword);

            (string claimName, string claimValue)[] defaultClaims = [("group", $"{Organisation.Id}")];

            // The group claim comes first and caller claims follow in the combined array.
            return authDetails.GetJwtToken(
                 new JWTTokenHelper.JwtConfig()
                 {
                     Audience = "LANBERO",
                     Issuer = "LANBERO Solutions",
                     JwtKey = jwtKey
                 }, [.. defaultClaims, .. claims]);
        }

        public Result<UserToken> AuthenticateUser(string token, JWTTokenHelper.JwtConfig jwtConfig, params (string claimName, string claimValue)[] claims)
        {
            // Audience and issuer are set on jwtConfig before use, replacing whatever the caller
            // put there.
            jwtConfig.Audience = "LANBERO";
            jwtConfig.Issuer = "LANBERO Solutions";
            var authDetails = Authentication.Create(id: Id.ToString(), name: FirstName + " " + LastName, userName: EmailAddress.Address, token: token, jwtConfig);

            (string claimName, string claimValue)[] defaultClaims = [("group", $"{Organisation.Id}")];

            return authDetails.GetJwtToken(
                 jwtConfig, [.. defaultClaims, .. claims]);
        }

        public void UpdatePassword(string password)
        {
            // This and the other forwarding methods below need an attached account; with none,
            // UserAccount is null and the call throws NullReferenceException.
            UserAccount.UpdatePassword(password);
        }
        public void UnLockPassword()
        {
            UserAccount.UnLockPassword();
        }
        public void UnLockAccount()
        {
            UserAccount.SetAccountUnLock();
        }
        public void SetFirstName(string firstName) => FirstName = firstName;
        public void SetLastName(string lastName) => LastName = lastName;
        public void SetEmail(string email) => EmailAddress = EmailAddress.Create(email).Value;

        public void SetAccountLock(bool locked) => this.UserAccount.SetAccountLock(locked);
        public void SetEmailVerified(bool verified) => UserAccount.SetEmailVerified(verified);


    }
}
