using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// <c>EmailTaskControl</c> — the email task transform editor, backed by the
/// SMTP and POP system lists.
/// </summary>
public partial class EmailTaskControl : TransformEditorBase
{
    /// <summary>Loads this transform's setup.</summary>
    protected override void DispatchLoadActions()
    {
        Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.EmailTaskUseCase.LoadEmailTaskAction(TransformHash));
    }

    #region Properties

    /// <summary>
    /// Always true here; it is get-only and set only by its initialiser.
    /// </summary>
    protected bool ControlsEnabled { get; } = true;

    #endregion

    #region Mode flags

    /// <summary>
    /// The panel shown follows the loaded task's action. This version's action has no mark-read or move value, so
    /// those two flags stay false.
    /// </summary>
    private bool IsSend => _emailTask?.TaskAction == eEmailTaskAction.eSendMail;

    private bool IsDelete => _emailTask?.TaskAction == eEmailTaskAction.eDeleteMail;

    private bool IsRetrieve => _emailTask?.TaskAction == eEmailTaskAction.eRetrieveMail;

    private bool IsMarkRead { get; }

    private bool IsMove { get; }

    #endregion

    #region Load

    private async Task LoadEmailSystems()
    {
        // Loads run one after the other, so POP loading starts only after SMTP finishes.
        await LoadSmtpSystems();
        await LoadPopSystems();
    }

    #endregion
}
