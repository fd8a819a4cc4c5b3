namespace ImanAdminConsole.Presentation;

/// <summary>What the current Create/Update button state means for the database status panel colour.</summary>
public enum DbCreateStatusKind
{
   /// <summary>The button still offers <c>Create</c>.</summary>
   NotCreated,
   /// <summary>The button offers <c>Update</c> — the schema is behind the build.</summary>
   NotCurrent,
   /// <summary>The database is at the build.</summary>
   Current,
   /// <summary>The schema is at the build and only the secured secrets are left to apply.</summary>
   SecretsPending
}
