/*
 * Serves FTP records under entity-api/FTP, a route that takes the class name FTPController without
 * its suffix. It offers list, fetch by string id, save and delete, each behind its own permission
 * and each forwarded to MediatR, whose handler supplies the response.
 */
using Microsoft.AspNetCore.Mvc;
using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Data.Repository.Ftp;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class FTPController : ControllerBase
{
    private readonly IMediator _mediator;
    public FTPController(IMediator mediator)
    {
        _mediator = mediator;
    }
    [HttpGet]
    [HasPermission(AuthPPermissions.FTPRead)]
    public async Task<IEnumerable<FtpDto>> Get()
    {
        return await _mediator.Send(new GetAllRequest());
    }
    [HttpGet]
    [Route("{ftpId}")]
    [HasPermission(AuthPPermissions.FTPRead)]
    public async Task<FtpDto> GetById(string ftpId)
    {
        return await _mediator.Send(new GetByIdRequest(ftpId));
    }
    /// <summary>
    /// One POST covers both adding and updating an FTP record.
    /// </summary>
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.FTPCreateUpdate)]
    public async Task<FtpDto> AddOrUpdate([FromBody]FtpDto ftp)
    {
        return await _mediator.Send(new AddUpdateCommand(ftp));
    }
    /// <summary>
    /// The id comes from the path, and the response is the boolean the delete handler returns.
    /// </summary>
    [HttpDelete]
    [Route("{ftpId}")]
    [HasPermission(AuthPPermissions.FTPDelete)]
    public async Task<bool> Delete(string ftpId)
    {
        return await _mediator.Send(new DeleteCommand(ftpId));
    }
}
