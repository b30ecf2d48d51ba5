/*
 * Holds a read-only integer id and a name, both set at construction.
 */
namespace LANBERO.Shared.Enums;

public class PermissionType(int id, string name)
{
    public int Id { get; } = id;
    public string Name { get; } = name;
}
