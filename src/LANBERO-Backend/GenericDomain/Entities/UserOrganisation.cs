/*
 * Models an organisation that holds users, admin links, client organisations and an optional
 * parent, with a webhook key and external id. The public constructors validate the name and fill
 * the key and id. Later Set methods overwrite single fields. The lists are exposed only as
 * read-only views; AddUser and SetAdminUser are the shown ways to add entries.
 */
using LANBERO.Domain.Common;
using LANBERO.Domain.Guards;
using LANBERO.Domain.ValueObjects;
using LANBERO.Shared.Enums;
using Utilities;

namespace LANBERO.GenericDomain.Entities
{
    public class UserOrganisation : DomainEntity
    {
        private readonly List<UserOrganisation> _clients = [];
        private readonly List<OrganisationAdmin> _admins = [];

        private readonly List<User> _users = [];

        /// <summary>
        /// This constructor skips the name guard, so Name, WebHookApiKey and ExternalUserId stay
        /// unset.
        /// </summary>
        private UserOrganisation()
        {
        }

        public UserOrganisation(string name)
        {
            Guard.Against.NullOrEmpty(name);
            Name = name;
            // The webhook key is generated once here; SetApiKey can replace it later.
            WebHookApiKey = CodeGeneratorUtility.GetTripCode("", 32, true);
            // Every organisation built through this constructor starts with this same
            // ExternalUserId until SetExternalId changes it.
            ExternalUserId = "986696969";
        }

        /// <summary>
        /// The chained constructor first runs the name guard and key setup. It then replaces the
        /// empty user list with the caller's list object itself. A null list leaves the empty one
        /// in place.
        /// </summary>
        public UserOrganisation(string name, List<User> users) : this(name)
        {
            if (users != null)
            { _users = users; }
        }

        public string? Name { get; set; }

        public UserOrganisation? ParentOrganisation { get; private set; }
        /// <summary>
        /// AsReadOnly returns a view, so callers cannot modify the list but do see later additions.
        /// </summary>
        public IReadOnlyCollection<UserOrganisation>? Clients { get { return _clients.AsReadOnly(); } }
        public IReadOnlyCollection<User> Users { get { return _users.AsReadOnly(); } }
        public IReadOnlyCollection<OrganisationAdmin> Admins { get { return _admins.AsReadOnly(); } }
        public Subscription Subscription { get; set; }
        public LocationData Location { get; set; }
        public OrganisationTypeId SubscriberTypeId { get; private set; }

        public string WebHookApiKey { get; private set; }

        public string ExternalUserId { get; private set; }

        public void SetAdminUser(User user)
        {
            Guard.Against.Null(user);
            // Admins are compared by user Id, so adding the same user twice leaves a single admin
            // entry.
            if (_admins.Any(x => x.Admin.Id == user.Id))
            {
                return;
            }

            _admins.Add(new OrganisationAdmin(user, this));
        }

        public void SetExternalId(string externalId)
        {
            this.ExternalUserId = externalId;
        }

        public void SetName(string name)
        {
            this.Name = name;
        }

        public void SetOrganisationType(OrganisationTypeId organisationType)
        {
            this.SubscriberTypeId = organisationType;
        }

        public void SetParentOrganisation(UserOrganisation organisation)
        {
            this.ParentOrganisation = organisation;
        }

        public void SetApiKey(string key)
        {
            WebHookApiKey = key;
        }

        /// <summary>
        /// Unlike SetAdminUser, this performs no duplicate or null check.
        /// </summary>
        internal void AddUser(User user)
        {
            _users.Add(user);
        }
    }
}
