namespace ImanAdminConsole.Presentation;

/// <summary>How the console logs on to SQL Server.</summary>
public enum SqlAuthenticationMode
{
   /// <summary>
   /// Windows logs on with the current account and needs no user id or password.
   /// </summary>
   Windows,
   SqlServer
}
