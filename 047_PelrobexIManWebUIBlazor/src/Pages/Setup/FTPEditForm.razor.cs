using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class FTPEditForm : ComponentBase
{
    [Parameter] public FtpDto FTP { get; set; }

    [Inject]
    protected IEntityCheckRequestProcessor EntityCheckRequestProcessor { get; set; }
    protected Pelrobex.InternalServices.EntityCheck.Model.TestResult TestResult { get; set; }
    protected FTPServerType FTPServerType { get; set; }
    protected FTPConnectionType FTPConnectionType { get; set; }
    /// <summary>
    /// True only for SFTP (the SSH server type) when the private key is known to be encrypted and no key password has
    /// been entered; a null encryption flag counts as not encrypted.
    /// </summary>
    protected bool ShowSSHKeyPasswordWarning => FTPServerType == FTPServerType.SSH && (SSHPrivateKeyIsEncrypted.GetValueOrDefault() && string.IsNullOrEmpty(FTP.SSHKeyPassword));

    private async Task OnTest(FtpDto ftp)
    {
        TestResult = await EntityCheckRequestProcessor.Process<FtpDto, Pelrobex.InternalServices.EntityCheck.Model.TestResult>(ftp, "FTPServerCheck");
        // A failed test is rethrown as an exception so the enclosing error handling shows the
        // message; the state update and yield let the result render first.
        if (!TestResult.Ok)
        {
            StateHasChanged();
            await Task.Yield();
            throw new Exception(TestResult.ExceptionMessage ?? "FTP connection test failed");
        }
    }
}
