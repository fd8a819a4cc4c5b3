/*
 * IDbUpdate step that asks the key-admin provider to initialise its keys, but only while the
 * provider's IsInitialised flag is false, so repeat runs skip the call.
 */
using System;
using System.Data.SqlClient;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Utils.DBEvolution
{
    internal class InitialiseRSAKeyPair : IDbUpdate
    {
        private IOnPremiseKeyAdmin _encryptProvider;
        
        public InitialiseRSAKeyPair(IOnPremiseKeyAdmin encryptProvider)
        {
            _encryptProvider = encryptProvider;
        }
        
        public void Execute(EventHandler<MessagingEventArgs> statusDelegate)
        {
            if (!_encryptProvider.IsInitialised)
            {
                _encryptProvider.InitialiseKeys();
            }
        }
    }
}
