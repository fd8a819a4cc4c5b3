/*
 * IDbUpdate step that asks the key-admin provider to initialise its HTTPS certificate, but only
 * while the provider reports it as not yet initialised, so repeat runs skip the call.
 */
using System;
using System.Data.SqlClient;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Utils.DBEvolution
{
    internal class InitialiseHttpsCertificates : IDbUpdate
    {
        private IOnPremiseKeyAdmin _encryptProvider;
        
        public InitialiseHttpsCertificates(IOnPremiseKeyAdmin encryptProvider)
        {
            _encryptProvider = encryptProvider;
        }
        
        public void Execute(EventHandler<MessagingEventArgs> statusDelegate)
        {
           if (!_encryptProvider.IsHttpsCertificateInitialised)
           {
               _encryptProvider.InitialiseHttpsCertificate();
           }
        }
    }
}
