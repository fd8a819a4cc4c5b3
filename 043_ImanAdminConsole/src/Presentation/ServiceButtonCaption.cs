namespace ImanAdminConsole.Presentation;

/// <summary>Which caption a service button carries — <see cref="Unchanged"/> leaves the text as is.</summary>
public enum ServiceButtonCaption
{
   /// <summary>
   /// The default value, so an unset caption leaves the button text as it is.
   /// </summary>
   Unchanged,
   Start,
   Stop
}
