namespace LANBERO.Domain.Common.Attributes;

/// <summary>Marks a property as filterable in queries through the given property path.</summary>
[AttributeUsage(AttributeTargets.Property)]
public class QueryFilterAttribute(string propertyPath) : Attribute
{
    /// <summary>
    /// Stored as given, with no check that the path exists.
    /// </summary>
    public string PropertyPath { get; } = propertyPath;
}
