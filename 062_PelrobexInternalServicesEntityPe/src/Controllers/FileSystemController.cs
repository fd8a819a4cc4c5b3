/*
 * Manages file system records under entity-api/FileSystem and adds two helpers for setting one up.
 * Listing, lookup, save and delete go through MediatR like the other entity controllers, and save
 * turns FluentValidation failures into a 400 with per-field messages. The connection test and the
 * certificate generator work directly, without the mediator or any stored record. The test builds
 * a store from the posted record and lists its root, and the generator returns a fresh certificate
 * for the caller to place in the record's config.
 */
using Microsoft.AspNetCore.Mvc;
using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.Data.Repository.FileSystem;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.Utils.Windows.Implementation;
using System.Security.Cryptography.X509Certificates;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class FileSystemController : ControllerBase
{
    private readonly IMediator _mediator;
    public FileSystemController(IMediator mediator)
    {
        _mediator = mediator;
    }
    [HttpGet]
    [HasPermission(AuthPPermissions.FileSystemRead)]
    public async Task<IEnumerable<FileSystemDto>> Get()
    {
        return await _mediator.Send(new GetAllRequest());
    }
    [HttpGet]
    [Route("{fileSystemId}")]
    [HasPermission(AuthPPermissions.FileSystemRead)]
    public async Task<FileSystemDto> GetById(string fileSystemId)
    {
        return await _mediator.Send(new GetFileSystemByIdRequest(fileSystemId));
    }
    [HttpPost]
    [Consumes("application/json")]
    [ProducesResponseType(typeof(FileSystemDto), StatusCodes.Status200OK)]
    [ProducesResponseType(typeof(ValidationProblemDetails), StatusCodes.Status400BadRequest)]
    [HasPermission(AuthPPermissions.FileSystemCreateUpdate)]
    public async Task<ActionResult<FileSystemDto>> AddOrUpdate([FromBody] FileSystemDto fileSystem)
    {
        try
        {
            var result = await _mediator.Send(new AddUpdateCommand(fileSystem));
            return Ok(result);
        }
        catch (FluentValidation.ValidationException ex)
        {
            // Groups failures by property so each field maps to all its messages: two errors on
            // Config and one on Name become Config with two entries and Name with one. Exceptions
            // of any other type are not caught here.
            var errors = ex.Errors
                          .GroupBy(e => e.PropertyName)
                          .ToDictionary(
                              g => g.Key,
                              g => g.Select(e => e.ErrorMessage).ToArray());
            return BadRequest(new ValidationProblemDetails(errors)
            {
                Title = "Validation failed",
                Status = StatusCodes.Status400BadRequest,
                Detail = "One or more validation errors occurred. Please check the Config field for proper credentials."
            });
        }
    }
    /// <summary>
    /// The setup form's connection test: the file system of the posted record (its type and config, saved or
    /// not) lists its root. A failure is reported in the result, not as an error status.
    /// </summary>
    [HttpPost]
    [Route("test")]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.FileSystemCheck)]
    public TestResult Test([FromBody] FileSystemDto fileSystem)
    {
        try
        {
            // Creating the store sits inside the outer try, so a bad type or config fails the test
            // in the same way a failed listing does.
            var store = Pelrobex.Data.Transform.FileSystemFactory.Create(fileSystem);
            try
            {
                // Only whether the listing throws matters; the directory names are discarded.
                store.Directory.GetDirectories(store.RootPath);
            }
            finally
            {
                (store as IDisposable)?.Dispose();
            }
            return new TestResult { Ok = true };
        }
        catch (Exception ex)
        {
            return new TestResult { Ok = false, ExceptionMessage = ex.Message };
        }
    }
    /// <summary>
    /// A new self-signed certificate for the subject: the PFX (with its private key, under the given password)
    /// that the record's config keeps, and the public certificate as PEM to register with the cloud provider.
    /// </summary>
    [HttpPost]
    [Route("generate-certificate")]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.FileSystemCreateUpdate)]
    public ActionResult<GenerateCertificateResponse> GenerateCertificate([FromBody] GenerateCertificateRequest request)
    {
        if (string.IsNullOrWhiteSpace(request.SubjectName))
        {
            return BadRequest("A certificate subject (CN) is required.");
        }
        // The generated bytes are loaded as PKCS#12 with an empty password. Exportable lets the
        // private key be written out again in the PFX below, and using disposes the certificate
        // once both exports are done.
        using var certificate = X509CertificateLoader.LoadPkcs12(
            CertificateService.CreateCertificate(request.SubjectName.Trim(), Pelrobex.Utils.Model.CertificateType.SigningCertificate),
            string.Empty, X509KeyStorageFlags.Exportable);
        return new GenerateCertificateResponse
        {
            PfxBase64 = Convert.ToBase64String(certificate.Export(X509ContentType.Pfx, request.Password ?? string.Empty)),
            PublicCertificatePem = certificate.ExportCertificatePem()
        };
    }
    [HttpDelete]
    [Route("{fileSystemId}")]
    [HasPermission(AuthPPermissions.FileSystemDelete)]
    public async Task<bool> Delete(string fileSystemId)
    {
        return await _mediator.Send(new DeleteCommand(fileSystemId));
    }
}
