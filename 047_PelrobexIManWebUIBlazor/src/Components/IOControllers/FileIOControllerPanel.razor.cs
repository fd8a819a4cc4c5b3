/*
 * A Blazor panel keeps file input/output settings in private fields and reports them to its
 * parent. Each change handler stores one new value and then calls EmitAsync, which rebuilds the
 * full set of settings under fixed keys and passes it to PropertiesChanged. The parent therefore
 * always gets every setting, not just the one that changed. The field is set before EmitAsync
 * runs, so the value just received is part of what gets reported.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components.IOControllers
{
    public partial class FileIOControllerPanel : ComponentBase
    {
        /// <summary>
        /// These strings are the keys of the dictionary that EmitAsync sends. A parent reading the
        /// settings uses them, so renaming one changes what the parent receives.
        /// </summary>
        private const string PROP_FILESYSTEM = "filesystem";
        private const string PROP_FILE_DIR = "filedir";
        private const string PROP_FILE_FILTER = "filter";
        private const string PROP_EVALUATE = "evaluate";
        private const string PROP_OVERWRITE = "overwrite";
        private const string PROP_CHECK_CONTENTS = "checkcontents";
        private const string PROP_AUTO_CREATE_FOLDER = "autocreatefolder";
        private const string PROP_ENCODING = "encoding";
        private const string PROP_WRITE_BOM = "writebom";

        /// <summary>
        /// This is reported as the encoding while _encoding is still null.
        /// </summary>
        private const string DEFAULT_ENCODING = "utf-8";

        private Dictionary<string, string>? _observedProperties;
        private string? _fileSystemId;
        private string? _fileDir;
        /// <summary>
        /// This value is reported under the "filter" key, not under a key named after a file.
        /// </summary>
        private string? _fileName;
        private bool _evaluate;
        private bool _overwrite;
        private bool _checkContents;
        private bool _autoCreateFolder;
        private string? _encoding;
        private bool _writeBom;
        /// <summary>
        /// This flag gates the BOM setting: writebom is reported from the AND of this flag and
        /// _writeBom.
        /// </summary>
        private bool _encodingHasBom;

        // ---------------------------------------------------------------------
        // PARAMETERS
        // ---------------------------------------------------------------------
        [Parameter]
        public Dictionary<string, string>? Properties { get; set; }
        [Parameter]
        public bool Enabled { get; set; }
        [Parameter]
        public bool IsBinary { get; set; }
        [Parameter]
        public bool DisplayEncodingMethod { get; set; } = false;
        [Parameter]
        public string TransformHash { get; set; }
        [Parameter]
        public string TopRecordId { get; set; }
        [Parameter]
        public EventCallback<Dictionary<string, string>> PropertiesChanged { get; set; }

        // ---------------------------------------------------------------------
        // INTERNAL FUNCTIONS
        // ---------------------------------------------------------------------
        private async Task EmitAsync()
        {
            // A new dictionary is built on each call. Null text fields are sent as empty strings
            // and a null encoding as "utf-8", so the parent never gets a null value.
            Dictionary<string, string>? loc = new()
            {
                { PROP_FILESYSTEM, _fileSystemId ?? String.Empty },
                { PROP_FILE_DIR, _fileDir ?? String.Empty },
                { PROP_FILE_FILTER, _fileName ?? String.Empty },
                { PROP_EVALUATE, BooleanString(_evaluate) },
                { PROP_OVERWRITE, BooleanString(_overwrite) },
                { PROP_CHECK_CONTENTS, BooleanString(_checkContents) },
                { PROP_AUTO_CREATE_FOLDER, BooleanString(_autoCreateFolder) },
                { PROP_ENCODING, _encoding ?? DEFAULT_ENCODING },
                { PROP_WRITE_BOM, BooleanString(_encodingHasBom && _writeBom) },
            };
            // This waits for the parent's handler, so a handler's caller resumes only after the
            // parent has processed the new set.
            await PropertiesChanged.InvokeAsync(loc);
        }

        // ---------------------------------------------------------------------
        // EVENT HANDLERS
        // ---------------------------------------------------------------------
        private async Task OnFileSystemIdChangedAsync(string value)
        {
            _fileSystemId = value;
            await EmitAsync();
        }

        private async Task OnBrowseResultChangedAsync(FileSystemBrowseResult result)
        {
            // The directory is always replaced by the browse result, even when it is null; a null
            // directory is then reported as an empty string.
            _fileDir = result.Directory;

            // The file name is kept when the result has none. For example, with _fileName
            // "data.txt" and a result of Directory "/out" and FileName "", the emitted values are
            // filedir "/out" and filter "data.txt".
            if (!String.IsNullOrEmpty(result.FileName))
            {
                _fileName = result.FileName;
            }

            await EmitAsync();
        }

        private async Task OnFileDirChangedAsync(string value)
        {
            _fileDir = value;
            await EmitAsync();
        }

        private async Task OnFileNameChangedAsync(string value)
        {
            _fileName = value;
            await EmitAsync();
        }

        private async Task OnEvaluateChangedAsync(bool value)
        {
            _evaluate = value;
            await EmitAsync();
        }

        private async Task OnOverwriteChangedAsync(bool value)
        {
            _overwrite = value;
            await EmitAsync();
        }

        private async Task OnCheckContentsChangedAsync(bool value)
        {
            _checkContents = value;
            await EmitAsync();
        }

        private async Task OnAutoCreateFolderChangedAsync(bool value)
        {
            _autoCreateFolder = value;
            await EmitAsync();
        }

        private async Task OnEncodingChangedAsync(string value)
        {
            _encoding = value;
            await EmitAsync();
        }

        /// <summary>
        /// Setting this flag alone does not make writebom true; _encodingHasBom must also be set.
        /// </summary>
        private async Task OnWriteBomChangedAsync(bool value)
        {
            _writeBom = value;
            await EmitAsync();
        }
    }
}
