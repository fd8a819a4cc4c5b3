using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.Resources;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Send section of the email task editor: attachments, file system,
/// segment per record and message body.
/// </summary>
public partial class EmailSendPanel : EmailPanelBase
{
    /// <summary>The host's records; drives the segment dropdown.</summary>
    [Parameter]
    public List<MergeFieldRecord> Records { get; set; } = [];

    /// <summary>SMTP system list for the dropdown.</summary>
    [Parameter]
    public IEnumerable<SmtpEssenceDto>? SmtpSystems { get; set; }

    /// <summary>File system configuration ID.</summary>
    [Parameter]
    public string? FileSystemId { get; set; }

    /// <summary>Notifies the host of FileSystemId changes.</summary>
    [Parameter]
    public EventCallback<string> FileSystemIdChanged { get; set; }

    /// <summary>
    /// Notifies the host that the body changed.
    /// </summary>
    [Parameter]
    public EventCallback OnBodyChanged { get; set; }

    /// <summary>
    /// Built fresh on every read from the task, so changes to the returned object are lost; edits
    /// go back only through HandleBodyChanged.
    /// </summary>
    private EmailBodyValue BodyValue => new(this.EmailTask.Body, this.EmailTask.UseInternalStylesheet);

    private async Task HandleAttachmentsChanged(List<string> attachments)
    {
        this.EmailTask.Attachments = attachments;
        await this.OnChanged.InvokeAsync();
    }

    /// <summary>
    /// A null value clears the body and turns the internal stylesheet off, because the null check
    /// makes the flag false.
    /// </summary>
    private async Task HandleBodyChanged(EmailBodyValue value)
    {
        this.EmailTask.Body = value?.Body;
        this.EmailTask.UseInternalStylesheet = value?.UseInternalStylesheet == true;
        await this.OnBodyChanged.InvokeAsync();
    }

    private List<string?> SegmentOptions()
    {
        // The leading empty entry gives a "no segment" choice, so the list is never empty even
        // with no records.
        var options = new List<string?> { string.Empty };
        if (this.Records is not null)
            foreach (var rec in this.Records)
                options.Add(rec.RecordId);
        return options;
    }
}
