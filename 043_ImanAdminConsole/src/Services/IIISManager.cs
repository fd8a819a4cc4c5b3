using Pelrobex.Resources;

namespace ImanAdminConsole.Services;

/// <summary>
/// PORT: IIS application-pool administration — recycle, state, 32-bit flag, idle timeout.
/// </summary>
public interface IIISManager
{
   /// <summary>
   /// All members take the application pool's name as the id.
   /// </summary>
   void RecycleAppPool(string appPoolId);
   IISState GetAppPoolState(string appPoolId);
   bool IsAppPool32Bit(string appPoolId);
   void SetAppPool32Bit(string appPoolId, bool value);
   /// <summary>
   /// Takes the idle timeout in minutes, fractional values included.
   /// </summary>
   double GetIdleTimeoutMinutes(string appPoolId);
   void SetIdleTimeoutMinutes(string appPoolId, double minutes);
}
