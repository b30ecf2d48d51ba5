/*
 * Argument checks that either return their input unchanged, so they can sit inside an expression,
 * or throw. Guard.Against is the one shared instance, since the private constructor allows no
 * other. CallerArgumentExpression fills in the caller's argument text as the parameter name,
 * except in LessThan, where the caller must pass it.
 */
using System.Runtime.CompilerServices;

namespace LANBERO.Domain.Guards;

/// <summary>Argument guards: each returns the value when it passes and throws an ArgumentException kind when it fails.</summary>
public sealed class Guard
{
    private Guard()
    {
    }

    public static Guard Against { get; } = new();

    public T Null<T>(T? input, [CallerArgumentExpression(nameof(input))] string? parameterName = null)
    {
        if (input is null)
        {
            throw new ArgumentNullException(parameterName);
        }
        return input;
    }

    public string NullOrEmpty(string? input, [CallerArgumentExpression(nameof(input))] string? parameterName = null)
    {
        // Null runs first, so a null string gets ArgumentNullException and only an empty one gets
        // ArgumentException.
        if (Null(input, parameterName) == string.Empty)
        {
            throw new ArgumentException("Required input was empty.", parameterName);
        }
        return input!;
    }

    public T Must<T>(T input, Func<T, bool> predicate, [CallerArgumentExpression(nameof(input))] string? parameterName = null)
    {
        if (!predicate(input))
        {
            throw new ArgumentException("Input did not satisfy the required condition.", parameterName);
        }
        return input;
    }

    public T LessThan<T>(T input, T compareTo, string parameterName) where T : IComparable<T>
    {
        // This throws only when input is below compareTo; an equal value passes, so 5 against 5 is
        // returned.
        if (input.CompareTo(compareTo) < 0)
        {
            throw new ArgumentOutOfRangeException(parameterName, input, $"Input must not be less than {compareTo}.");
        }
        return input;
    }
}
