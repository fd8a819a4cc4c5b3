/*
 * Sends a webservice lookup with named parameters and receives an ok flag, a string Result, trace
 * events and exception text.
 */
using System.Collections.Generic;
using Pelrobex.Data.Model.WebserviceLookup;

namespace Pelrobex.InternalServices.EntityCheck.Model
{
  public class WebserviceLookupRequest
  {
    public WebserviceLookupDto Lookup { get; set; }
    public List<ExpandoStringParameter> Parameters { get; set; }
  }

  public class WebserviceRequestResult
  {
    public bool Ok { get; set; }
    public string Result { get; set; }
    /// <summary>
    /// Unlike TestResult, this list has no initialiser, so it stays null until assigned.
    /// </summary>
    public List<TraceEvent> Traces { get; set; }
    public string ExceptionMessage { get; set; }
  }
}
