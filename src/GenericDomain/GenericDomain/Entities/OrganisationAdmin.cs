/*
 * Links one User to one UserOrganisation as its administrator; the public constructor refuses a
 * null user or organisation and sets the two navigation objects.
 */
using LANBERO.Domain.Common;
using LANBERO.Domain.Guards;


namespace LANBERO.GenericDomain.Entities
{
    public class OrganisationAdmin : DomainEntity
    {
        private OrganisationAdmin() { }
        public OrganisationAdmin(User user, UserOrganisation organisation)
        {
            Guard.Against.Null(user);
            Guard.Against.Null(organisation);
            Admin = user;
            Organisation = organisation;
        }

        public Guid AdminId { get; private set; }
        public User Admin { get; private set; }
        public Guid OrganisationId { get; private set; }
        public UserOrganisation Organisation { get; private set; }
    }
}
