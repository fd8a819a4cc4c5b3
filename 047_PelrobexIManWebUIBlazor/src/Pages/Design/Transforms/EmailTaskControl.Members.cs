using System.Linq;
using System.Threading.Tasks;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Store.EmailTaskUseCase;
using Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The rest of EmailTaskControl (was missing): the task taken from its store entry (a copy to edit), the SMTP and POP
/// systems and the mapped records loaded beside it, and its save.
/// </summary>
public partial class EmailTaskControl
{
    protected EmailTaskEntry EmailTaskSlot => EditorSlot?.EmailTask ?? EmailTaskEntry.Empty;

    /// <summary>The e-mail systems and the mapped fields (the records a send may segment by) are loaded beside the task.</summary>
    protected override async Task OnPageReadyAsync()
    {
        Dispatcher.Dispatch(new LoadTransformFieldsAction(TransformHash));
        await LoadEmailSystems();
    }

    /// <summary>Takes the loaded task once, as a copy the form edits, and the mapped records as they arrive.</summary>
    private void TakeEmailTask()
    {
        if (_mappedFields == null && EditorSlot?.TransformFields?.TransformFields is { } fields)
        {
            _mappedFields = fields;
            _records = MergeFieldRecordMapper.Map(fields);
        }
        EmailTask loaded = EmailTaskSlot.EmailTask;
        if (_emailTaskLoaded || loaded == null || EmailTaskSlot.IsLoading)
            return;
        _emailTask = new EmailTask
        {
            TaskAction = loaded.TaskAction, SmtpSystemId = loaded.SmtpSystemId, PopSystemId = loaded.PopSystemId,
            Folder = loaded.Folder, MoveFolder = loaded.MoveFolder, From = loaded.From, To = loaded.To, Cc = loaded.Cc,
            Bcc = loaded.Bcc, Subject = loaded.Subject, IndividualEmails = loaded.IndividualEmails,
            SendNoData = loaded.SendNoData, SegmentBy = loaded.SegmentBy,
            UseInternalStylesheet = loaded.UseInternalStylesheet, EmbedMime = loaded.EmbedMime,
            Body = loaded.Body?.ToList() ?? [], Attachments = loaded.Attachments?.ToList() ?? [],
            FileSystemId = loaded.FileSystemId, AddressFilter = loaded.AddressFilter,
            SubjectFilter = loaded.SubjectFilter, OutputDirectory = loaded.OutputDirectory,
            DeleteFromServer = loaded.DeleteFromServer, AttachmentFilter = loaded.AttachmentFilter,
            UidlFilter = loaded.UidlFilter, ReadStateField = loaded.ReadStateField
        };
        _emailTaskLoaded = true;
    }

    /// <summary>Saves the task through the store, once it has loaded.</summary>
    private Task PersistEmailTask()
    {
        if (_emailTaskLoaded)
            Dispatcher.Dispatch(new UpdateEmailTaskAction(TransformHash, _emailTask));
        StateHasChanged();
        return Task.CompletedTask;
    }
}
