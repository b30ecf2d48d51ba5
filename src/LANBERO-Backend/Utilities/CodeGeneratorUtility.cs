using System.Security.Cryptography;

namespace Utilities;

public static class CodeGeneratorUtility
{
    private const string Letters = "ABCDEFGHJKLMNPQRSTUVWXYZ";
    private const string LettersAndDigits = Letters + "23456789";

    /// <summary>The prefix followed by <paramref name="length"/> random code characters, digits among them when asked.</summary>
    public static string GetTripCode(string prefix, int length, bool includeDigits)
    {
        // Cryptographic randomness over 32 characters when digits are included: a 12-character
        // code has 32^12 = 2^60 possible values.
        return prefix + RandomNumberGenerator.GetString(includeDigits ? LettersAndDigits : Letters, length);
    }
}
