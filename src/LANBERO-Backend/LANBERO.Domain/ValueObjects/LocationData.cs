/*
 * Declares LocationData, a class that defines no members of its own.
 */
namespace LANBERO.Domain.ValueObjects;

public class LocationData
{
}
