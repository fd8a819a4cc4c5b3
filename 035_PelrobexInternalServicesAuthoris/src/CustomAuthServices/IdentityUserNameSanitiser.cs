using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace Pelrobex.InternalServices.Authorisation.CustomAuthServices;

/// <summary>
/// Strips the characters that Identity forbids out of a user name and keeps the names it issues
/// distinct from one another.
/// </summary>
public class IdentityUserNameSanitiser
{
    /// <summary>
    /// The first number appended when two sanitised names collide; successive collisions carry
    /// on from there.
    /// </summary>
    private const int FIRST_COLLISION_SUFFIX = 2;

    /// <summary>
    /// The character that separates the local part of an e-mail address from its domain.
    /// </summary>
    private const char EMAIL_LOCAL_PART_DELIMITER = '@';

    private readonly HashSet<char> _allowedCharacters;
    /// <summary>
    /// Names are compared ignoring case, so "Bob" and "bob" collide and the second becomes "bob2".
    /// </summary>
    private readonly HashSet<string> _issuedNames = new(StringComparer.OrdinalIgnoreCase);

    /// <param name="allowedCharacters">The characters a user name may keep.</param>
    public IdentityUserNameSanitiser(string allowedCharacters)
    {
        // An empty set would strip every name to nothing, so no call could succeed.
        if (string.IsNullOrEmpty(allowedCharacters))
        {
            throw new ArgumentException(
                "Identity must allow at least one user name character.",
                nameof(allowedCharacters));
        }

        // Repeated characters in the argument collapse into one set entry.
        _allowedCharacters = [.. allowedCharacters];
    }

    /// <summary>
    /// Builds a user name for an account from its own name and e-mail.
    /// </summary>
    /// <param name="userName">The account's own user name; may be null or empty.</param>
    /// <param name="email">The account's e-mail address; may be null or empty.</param>
    /// <param name="sanitisedName">Returns the issued name when one could be built.</param>
    /// <returns><c>true</c> when a name was built; <c>false</c> when neither source holds any character Identity accepts.</returns>
    public bool TrySanitise(string? userName, string? email, [MaybeNullWhen(false)] out string sanitisedName)
    {
        // The e-mail is consulted only when nothing of the user name survives stripping.
        var candidate = Strip(userName);
        if (candidate.Length == 0)
        {
            candidate = Strip(ExtractEmailLocalPart(email));
        }

        if (candidate.Length == 0)
        {
            sanitisedName = null;
            return false;
        }

        sanitisedName = MakeUnique(candidate);
        // Recording the name before returning lets later calls on this instance see it. Issued
        // names are never removed.
        _issuedNames.Add(sanitisedName);
        return true;
    }

    /// <summary>
    /// Removes the characters Identity forbids.
    /// </summary>
    /// <param name="value">The user name or e-mail local part; may be null or empty.</param>
    /// <returns>The characters that remain, in their original order; empty when none do.</returns>
    private string Strip(string? value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }

        StringBuilder stripped = new(value.Length);
        foreach (char character in value)
        {
            if (_allowedCharacters.Contains(character))
            {
                stripped.Append(character);
            }
        }

        return stripped.ToString();
    }

    /// <summary>
    /// Returns the part of an e-mail address before the <c>@</c>, or the whole value when there
    /// is no local part before a delimiter.
    /// </summary>
    private static string ExtractEmailLocalPart(string? email)
    {
        if (string.IsNullOrEmpty(email))
        {
            return string.Empty;
        }

        int delimiter = email.IndexOf(EMAIL_LOCAL_PART_DELIMITER);
        // A delimiter at index 0 leaves an empty local part, so the whole value is kept and left
        // to Strip, which also drops the @ when it is not an allowed character. With no @ at all,
        // the whole value is kept as well.
        return delimiter > 0 ? email[..delimiter] : email;
    }

    private string MakeUnique(string candidate)
    {
        // The first account with a given name keeps it unnumbered.
        if (!_issuedNames.Contains(candidate))
        {
            return candidate;
        }

        int suffix = FIRST_COLLISION_SUFFIX;
        // Numbering starts at 2 and skips any taken suffix. With "alice" and "alice2" already
        // issued, the next "alice" becomes "alice3".
        while (_issuedNames.Contains(candidate + suffix.ToString(CultureInfo.InvariantCulture)))
        {
            suffix++;
        }

        return candidate + suffix.ToString(CultureInfo.InvariantCulture);
    }
}
