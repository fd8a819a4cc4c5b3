/*
 * Builds the controller for one server: the SSH flag of its FtpDto selects the SFTP or the plain
 * FTP implementation. An id can first be resolved to that FtpDto through the mediator.
 */
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Data.Repository.Ftp;
using Pelrobex.Log;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FTP
{
  public class FTPServerControllerFactory : IFTPServerControllerFactory
  {
    private readonly IMediator _mediator;
    private readonly IFileSystem _fileSystem;


    public FTPServerControllerFactory(IMediator mediator, IFileSystem fileSystem)
    {
      _mediator = mediator;
      _fileSystem = fileSystem;
    }

    public IFtpServerController CreateFtpServerController(string ftpId, ITracerSlim tracer)
      => CreateFtpServerController(AsyncHelpers.RunSync(async () => await GetFtpServer(ftpId)), tracer);

    public IFtpServerController CreateFtpServerController(FtpDto ftpDto, ITracerSlim tracer)
    {
      if (ftpDto.SSH)
        return new SSHServer(ftpDto, _fileSystem, tracer);
      else
        return new FTPServer(ftpDto, _fileSystem, tracer);
    }


    private async Task<FtpDto> GetFtpServer(string ftpServerId) 
      => await _mediator.Send(new GetByIdRequest(ftpServerId));
  }
}
