/*
 * IDbUpdate step that keeps the key-admin provider passed to its constructor. Execute returns at
 * once, without calling the provider or the status callback.
 */
using System;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Data;

namespace Pelrobex.Utils.DBEvolution
{
    public class RegisterOpenIdDictTables : IDbUpdate
    {
        private IOnPremiseKeyAdmin _encryptProvider;
        public RegisterOpenIdDictTables(IOnPremiseKeyAdmin encryptProvider)
        {
            _encryptProvider = encryptProvider;
        }
        
        public void Execute(EventHandler<MessagingEventArgs> statusDelegate)
        {
        }
    }
}
