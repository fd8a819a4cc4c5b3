/*
 * Code-behind for the form that edits one file event. It takes the FileEventsDto to edit plus save
 * and cancel callbacks, and exposes four checkbox flags for created, modified, deleted and renamed
 * events.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using Pelrobex.Data.Model.FileEvents;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.InternalServices.EntityCheck.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
	public partial class FileEventsEditForm
    {
      
        [Parameter]
        public FileEventsDto FileEvent { get; set; }

        [Parameter]
        public EventCallback<FileEventsDto> OnSave { get; set; }
        
        [Parameter] 
        public EventCallback OnCancel { get; set; }

        private string _fileSystemWarning;

        
        public bool IsCreatedChecked { get; set; }
        public bool IsModifiedChecked { get; set; }
        public bool IsDeletedChecked { get; set; }
        public bool IsRenamedChecked { get; set; }
    }
}
