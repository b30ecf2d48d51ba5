/*
 * Declares the OrganisationTypeId enum, which defines no named values.
 */
namespace LANBERO.Shared.Enums;

public enum OrganisationTypeId
{
}
