namespace LANBERO.Domain.Common;

public class Result<T>
{
    private readonly T? _value;

    private Result(T? value, string? error)
    {
        _value = value;
        Error = error;
    }

    /// <summary>
    /// Success means only that no error was set.
    /// </summary>
    public bool IsSuccess => Error is null;
    public string? Error { get; }

    /// <summary>The value of a successful result; reading it from a failed one throws with its error.</summary>
    public T Value => IsSuccess ? _value! : throw new InvalidOperationException(Error);

    public static Result<T> Success(T value) => new(value, null);
    /// <summary>
    /// A failed result holds default(T), which Value never returns.
    /// </summary>
    public static Result<T> Failure(string error) => new(default, error);
}
