namespace ImanAdminConsole.Presentation;

/// <summary>
/// What may be typed into a numeric field.
/// </summary>
public static class NumericInput
{
    /// <summary>
    /// Backspace must pass or the user could not delete digits; other control keys such as Delete
    /// are not characters and never reach here.
    /// </summary>
    private const char BACKSPACE = '\b';

    /// <summary>Only digits and backspace are allowed.</summary>
    public static bool IsAllowed(char keyChar) => char.IsDigit(keyChar) || keyChar == BACKSPACE;
}
