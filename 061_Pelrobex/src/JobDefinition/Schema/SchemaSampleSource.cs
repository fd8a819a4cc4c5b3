using Pelrobex.Data.Transform;
using System;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Lazily supplies the sample used for schema detection:
    /// - Text(): the sample as text.
    /// - Binary(): the sample as bytes.
    /// - Transaction(): the transaction read under the *input* transform, or null when none was supplied.
    /// </summary>
    public class SchemaSampleSource
    {
        private readonly Func<string> _text;
        private readonly Func<byte[]> _binary;
        private readonly Func<Transaction> _transaction;

        public SchemaSampleSource( Func<string> text, Func<byte[]> binary, Func<Transaction> transaction = null )
        {
            _text = text;
            _binary = binary;
            _transaction = transaction;
        }

        public string Text()
        {
            return _text();
        }

        public byte[] Binary()
        {
            return _binary();
        }

        public Transaction Transaction()
        {
            // A null transaction supplier yields null rather than throwing. The text and binary
            // suppliers are called without such a check and run on every call.
            return _transaction == null ? null : _transaction();
        }
    }
}
