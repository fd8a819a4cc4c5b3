/*
 * Writes raw response bytes back onto a transaction. On the first call it checks whether the
 * transaction's record definition has a binary SYS.RESPONSE field and caches that answer. From
 * then on the bytes are stored only when that field exists. The iterator overload throws
 * NotSupportedException.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;
using System;

namespace Pelrobex.Data.Transform
{
    internal class BinaryResultReplay : IWriterWriteback<byte[]>
    {
        public const string REPLAY_FIELD = "SYS.RESPONSE";

        private bool _hasWriteBackField;
        private bool _hasSet;

        public void RewriteValues(TransformDefinition tfmDef, byte[] data, Transaction transaction, ConfigurationServices configurationServices = null)
        {
            // The field check runs against the first transaction's definition only; every later
            // call reuses the cached answer, even if a later transaction has a different
            // definition.
            if (!_hasSet)
            {
                TransformRecordDefinition rdef = transaction.Definition;
                _hasWriteBackField = rdef.HasField(REPLAY_FIELD) && rdef.FieldByName(REPLAY_FIELD).Type == IntManFieldTypeEnum.eBinary;
                _hasSet = true;
            }

            // When the field is absent or is not binary, the data is silently dropped rather than
            // raising an error.
            if (_hasWriteBackField)
                transaction.SetFieldValue(REPLAY_FIELD, data, true);
        }

        public void RewriteValues(TransformDefinition tfmDef, byte[] data, TransactionIterator iterator)
        {
            throw new NotSupportedException();
        }
    }
}
