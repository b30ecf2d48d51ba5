/*
 * Joins a user role to a permission. Create fills both ids and both navigations from the given
 * objects, while GetSeed sets only the two ids and leaves the navigations null.
 */
using LANBERO.Domain.Common;
using LANBERO.Shared.Enums;


namespace LANBERO.GenericDomain.Entities
{
    public class RolePermission : DomainEntity
    {
        private RolePermission() { }
        public static RolePermission Create(UserRoleType role, PermissionType permission)
        {
            // UserRoleType is a new UserRole built from role's id and name rather than the object
            // passed in.
            return new RolePermission
            {
                UserRoleTypeId = role.Id,
                PermissionType = permission,
                PermissionTypeId = permission.Id,
                UserRoleType = new UserRole(role.Id, role.Name)
            };
        }

        public static RolePermission GetSeed(int roleId, int permissionTypeId)
        {
            return new RolePermission
            {
                UserRoleTypeId = roleId,
                PermissionTypeId = permissionTypeId
            };
        }

        public int UserRoleTypeId { get; private set; }
        public UserRole UserRoleType { get; private set; }
        public int PermissionTypeId { get; private set; }
        public PermissionType PermissionType { get; private set; }


    }
}
