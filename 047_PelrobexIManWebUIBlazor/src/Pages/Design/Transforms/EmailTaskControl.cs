using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.JobDefinition.Model;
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
    /// Get-only with no initialiser, so all five mode flags stay false unless set by a constructor.
    /// </summary>
    private bool IsSend { get; }

    private bool IsDelete { get; }

    private bool IsRetrieve { get; }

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
