/*
 * Extends the role type with read-only views of its permissions, user mappings and group mappings.
 */
using LANBERO.Shared.Enums;

namespace LANBERO.GenericDomain.Entities;

/// <summary>
/// The id and name are passed straight to the UserRoleType base.
/// </summary>
public class UserRole(int id, string name) : UserRoleType(id, name)
{
    private readonly List<RolePermission> _permissions = [];
    private readonly List<UserRoleMapping> _users = [];

    private readonly List<UserGroupRoleMapping> _groups = [];

    public IReadOnlyCollection<RolePermission> Permissions
    {
        get { return _permissions.AsReadOnly(); }
    }

    public IReadOnlyCollection<UserRoleMapping> Users
    {
        get { return _users.AsReadOnly(); }
    }

    public IReadOnlyCollection<UserGroupRoleMapping> Groups => _groups.AsReadOnly();
}
