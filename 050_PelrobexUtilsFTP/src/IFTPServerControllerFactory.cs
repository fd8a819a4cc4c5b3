/*
 * Contract for getting a file-transfer controller for a server, from either its stored id or its
 * settings.
 */
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Log;

namespace Pelrobex.Utils.FTP
{
  public interface IFTPServerControllerFactory
  {
    IFtpServerController CreateFtpServerController(string ftpId, ITracerSlim tracer);
    IFtpServerController CreateFtpServerController(FtpDto ftpDto, ITracerSlim tracer);
  }

}
