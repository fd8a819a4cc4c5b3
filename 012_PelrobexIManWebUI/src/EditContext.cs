/*
 * Holds a job id, a transform hash and a record hash as settable strings, plus one fixed client
 * identifier constant.
 */
using System.Security.Cryptography;

namespace Pelrobex.IManWebUI
{
    public class EditContext
    {
        public const string EDIT_CONTEXT_CLIENT_ID = "editContextArray";
        public string JobId { get; set; }
        public string TransformHash { get; set; }
        public string RecordHash { get; set; }
        public EditContext() { }
    }
}
