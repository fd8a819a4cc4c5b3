/*
 * Read-only message naming one writer record by transform hash and record hash, with separate
 * string maps for its attributes and its options.
 */
using Pelrobex.IManWebUI.Blazor.Store;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase
{
    public class UpdateWriterRecordAction
    {
        private readonly string _transformHash;
        private readonly string _recordHash;
        /// <summary>
        /// Both dictionaries are kept by reference and exposed as mutable Dictionary types, so
        /// edits made after construction show through the properties.
        /// </summary>
        private readonly Dictionary<string, string> _attributes;
        private readonly Dictionary<string, string> _options;

        public UpdateWriterRecordAction(string transformHash, string recordHash, Dictionary<string, string> attributes, Dictionary<string, string> options)
        {
            _transformHash = transformHash;
            _recordHash = recordHash;
            _attributes = attributes;
            _options = options;
        }

        public string TransformHash => _transformHash;
        public string RecordHash => _recordHash;
        public Dictionary<string, string> Attributes => _attributes;
        public Dictionary<string, string> Options => _options;
    }
}
