/*
 * Gives every entity a Guid Id, fresh at construction and settable by subclasses.
 */
namespace LANBERO.Domain.Common;

public abstract class DomainEntity
{
    public Guid Id { get; protected set; } = Guid.NewGuid();
}
