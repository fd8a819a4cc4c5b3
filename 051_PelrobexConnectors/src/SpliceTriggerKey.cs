/*
 * Pairs a field id with a token; Clone returns a new key holding the same two values.
 */
using System;

namespace Pelrobex.Connectors
{
    public class SpliceTriggerKey : ICloneable
    {
        public string FieldId { get; set; }

        public string Token { get; set; }

        public object Clone()
        {
            return new SpliceTriggerKey
            {
                FieldId = FieldId,
                Token = Token
            };
        }
    }
}
