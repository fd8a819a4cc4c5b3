// The rest of FileIOControllerPanel (written from its callers): the stored properties read into the panel's fields when the
// host hands in others, and the encodings that carry a byte order mark.
using System;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Components.IOControllers
{
    public partial class FileIOControllerPanel
    {
        private static readonly string[] BOM_ENCODINGS = { "utf-8", "utf-16", "utf-16be", "unicode", "unicodefffe", "utf-32", "utf-32be" };

        private static readonly string[] ENCODINGS = { "utf-8", "utf-16", "utf-16be", "utf-32", "us-ascii", "iso-8859-1", "windows-1252" };

        protected override void OnParametersSet()
        {
            // Only another dictionary than the one last read is taken, so the panel's own edits are not overwritten.
            if (Properties == null || ReferenceEquals(Properties, _observedProperties))
                return;
            _observedProperties = Properties;
            _fileSystemId = Properties.GetValueOrDefault(PROP_FILESYSTEM);
            _fileDir = Properties.GetValueOrDefault(PROP_FILE_DIR);
            _fileName = Properties.GetValueOrDefault(PROP_FILE_FILTER);
            _evaluate = IsTrue(PROP_EVALUATE);
            _overwrite = IsTrue(PROP_OVERWRITE);
            _checkContents = IsTrue(PROP_CHECK_CONTENTS);
            _autoCreateFolder = IsTrue(PROP_AUTO_CREATE_FOLDER);
            _encoding = string.IsNullOrWhiteSpace(Properties.GetValueOrDefault(PROP_ENCODING)) ? DEFAULT_ENCODING : Properties[PROP_ENCODING];
            _writeBom = IsTrue(PROP_WRITE_BOM);
            _encodingHasBom = HasBom(_encoding);
        }

        private bool IsTrue(string key) => bool.TryParse(Properties.GetValueOrDefault(key), out bool value) && value;

        private static bool HasBom(string encoding) => Array.IndexOf(BOM_ENCODINGS, (encoding ?? DEFAULT_ENCODING).ToLowerInvariant()) >= 0;

        private static string BooleanString(bool value) => value ? "true" : "false";

        private async System.Threading.Tasks.Task OnEncodingPickedAsync(string value)
        {
            _encodingHasBom = HasBom(value);
            await OnEncodingChangedAsync(value);
        }
    }
}
