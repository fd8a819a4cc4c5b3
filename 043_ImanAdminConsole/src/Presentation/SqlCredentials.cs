namespace ImanAdminConsole.Presentation;

/// <summary>The SQL user and password to build with.</summary>
public readonly record struct SqlCredentials(string UserId, string Password);

/// <summary>
/// How the console connects for the build, and which credentials to use.
/// </summary>
public static class SqlAuthenticationPresenter
{
    /// <summary>
    /// A blank or whitespace user falls back to Windows authentication, so the password is then
    /// ignored.
    /// </summary>
    public static SqlAuthenticationMode Resolve(string userId) =>
        string.IsNullOrWhiteSpace(userId) ? SqlAuthenticationMode.Windows : SqlAuthenticationMode.SqlServer;

    /// <summary>
    /// Under Windows authentication both values are emptied, so no SQL password is carried into the
    /// build.
    /// </summary>
    public static SqlCredentials ResolveCredentials(SqlAuthenticationMode mode, string userId, string password) =>
        mode == SqlAuthenticationMode.Windows
            ? new SqlCredentials(string.Empty, string.Empty)
            : new SqlCredentials(userId, password);
}
