/*
 * Plain data holder pairing a success flag with an optional exception.
 */
using System;
using System.Web;

namespace Pelrobex.IManWebUI.Design
{
  public class ConnectNodesResponse
  {
    public Boolean IsOK { get; set; }

    public Exception Exception { get; set; }
  }
}
