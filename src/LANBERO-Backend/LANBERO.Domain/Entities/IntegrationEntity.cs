using LANBERO.Domain.Common;

namespace LANBERO.Domain.Entities;

/// <summary>Base of the entities that hold an outside integration's settings.</summary>
public abstract class IntegrationEntity : DomainEntity
{
}
