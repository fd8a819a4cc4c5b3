/*
 * Holds the email task editor's state: the loaded task, which decides the mode flags, and the SMTP
 * and POP system lists that the loaders fill.
 */
using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Data.Model.Pop;
using System.Collections.Generic;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.JobDefinition.Model;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

public partial class EmailTaskControl
{
    #region State

    private EmailTask? _emailTask;
    private bool _emailTaskLoaded;
    private TransformFieldsDto? _mappedFields;
    private List<MergeFieldRecord>? _records;
    private IEnumerable<SmtpEssenceDto>? _smtpSystems;
    private IEnumerable<PopEssenceDto>? _popSystems;

    /// <summary>
    /// Set by the framework; the loaders create the named "authorizedClient" from it.
    /// </summary>
    [Inject]
    private IHttpClientFactory HttpClientFactory { get; set; } = null!;

    #endregion

}
