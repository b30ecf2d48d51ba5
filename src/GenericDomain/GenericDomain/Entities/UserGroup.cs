/*
 * A named group holding user and role mappings: UserGroupMapping links a User to a group, and
 * UserGroupRoleMapping links a group to a UserRole. Both lists are exposed only as read-only
 * views.
 */
using LANBERO.Domain.Common;
using LANBERO.Domain.Guards;


namespace LANBERO.GenericDomain.Entities
{
    public class UserGroup : AggregateRoot
    {
        private readonly List<UserGroupMapping> _users = [];
        private readonly List<UserGroupRoleMapping> _roles = [];
        private UserGroup() { }
        public string GroupName { get; private set; }

        public IReadOnlyCollection<UserGroupMapping> Users => _users.AsReadOnly();
        public IReadOnlyCollection<UserGroupRoleMapping> Roles => _roles.AsReadOnly();
    }

    public class UserGroupMapping : AggregateRoot
    {
        public User User { get; private set; }
        public UserGroup Group { get; private set; }
    }
    public class UserGroupRoleMapping : AggregateRoot
    {
        public UserGroup Group { get; private set; }
        public UserRole Role { get; private set; }
    }
}
