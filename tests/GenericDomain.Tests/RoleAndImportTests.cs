/*
 * Checks that role permissions expose both ids and a role type built from them, and that import
 * files need a location.
 */
using LANBERO.GenericDomain.Entities;
using LANBERO.Shared.Enums;

namespace GenericDomain.Tests;

public class RoleAndImportTests
{
    [Fact]
    public void Role_permission_copies_both_ids_and_builds_the_role()
    {
        var permission = new PermissionType(5, "Billing");

        var rolePermission = RolePermission.Create(new UserRoleType(2, "Manager"), permission);
        var seed = RolePermission.GetSeed(3, 4);

        // Create keeps the permission object and exposes a role type with id 2 and name Manager.
        Assert.Equal((2, 5, permission), (rolePermission.UserRoleTypeId, rolePermission.PermissionTypeId, rolePermission.PermissionType));
        Assert.Equal((2, "Manager"), (rolePermission.UserRoleType.Id, rolePermission.UserRoleType.Name));
        Assert.Equal((3, 4), (seed.UserRoleTypeId, seed.PermissionTypeId));
    }

    [Fact]
    public void Import_file_needs_a_location_and_takes_an_organisation()
    {
        var organisation = new UserOrganisation("Acme");

        var file = UserImportFile.Create("imports/users.csv");
        file.SetOrganisation(organisation);

        // A new import file starts unprocessed and holds the organisation it was given.
        Assert.Equal(("imports/users.csv", organisation, false), (file.FileLocation, file.Organisation, file.Processed));
        Assert.Throws<ArgumentException>(() => UserImportFile.Create(""));
    }
}
