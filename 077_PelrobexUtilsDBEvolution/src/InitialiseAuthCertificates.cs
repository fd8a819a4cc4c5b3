/*
 * IDbUpdate step that asks the key-admin provider to initialise its auth certificates, but only
 * while the provider reports them as not yet initialised, so repeat runs skip the call.
 */
using System;
using System.Data.SqlClient;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Utils.DBEvolution
{
    internal class InitialiseAuthCertificates : IDbUpdate
    {
        private IOnPremiseKeyAdmin _encryptProvider;
        
        public InitialiseAuthCertificates(IOnPremiseKeyAdmin encryptProvider)
        {
            _encryptProvider = encryptProvider;
        }
        
        public void Execute(EventHandler<MessagingEventArgs> statusDelegate)
        {
             if (!_encryptProvider.IsAuthCertificatesInitialised)
             {
                 _encryptProvider.InitialiseAuthCertificates();
             }
        }
    }
}
