/*
 * Three message format strings fetched by key from ResourceManager for resourceCulture. The file
 * watcher formats the system-error and run-failure texts, and the loader formats the SQL-error
 * text.
 */
using System.Resources;
using System.Runtime.CompilerServices;          

namespace Pelrobex.Scheduler
{
  public partial class SchedRes
  {

    internal static string FILE_WATCH_IMAN_SYSTEM_ERROR {
      get {
        return ResourceManager.GetString("FILE_WATCH_IMAN_SYSTEM_ERROR", resourceCulture);
      }
    }
    
    internal static string FILE_WATCH_IMAN_PROC_RUN_EXCEPTION {
      get {
        return ResourceManager.GetString("FILE_WATCH_IMAN_PROC_RUN_EXCEPTION", resourceCulture);
      }
    }
    
    internal static string FILE_WATCH_SQL_ERROR {
      get {
        return ResourceManager.GetString("FILE_WATCH_SQL_ERROR", resourceCulture);
      }
    }
    
  }
}
