/*
 * Re-encrypts the password of each system connector whose CustomAssembly ends with the filtered
 * suffix, so the stored plaintext becomes upper case. Every changed connector is saved inside one
 * read-committed transaction that commits only after all of them succeed.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Pelrobex.Utils.Model;
using Pelrobex.Data.Repository;

namespace Pelrobex.Utils.DBEvolution
{
    internal class UpdateS300Auth : IDbUpdate
    {
        private readonly HibernateRepository _hibernateRepository;

        public UpdateS300Auth(HibernateRepository hibernateRepository)
        {
            _hibernateRepository = hibernateRepository;
        }

        public void Execute(EventHandler<MessagingEventArgs> statusDelegate)
        {
            using (var transaction = _hibernateRepository.CreateTransaction(IsolationLevel.ReadCommitted))
            {
                try
                {
                    var systems = _hibernateRepository.Query<Pelrobex.Data.Repository.SystemConnection.SystemConnector>().Where(sys => sys.CustomAssembly.EndsWith("Sage300"));
                    foreach (var system in systems)
                    {
                        var decryptedPassword = Encryption.DecryptString(system.Password, string.Empty);
                        // Example: a stored "secret1" is saved again as the encryption of
                        // "SECRET1".
                        system.Password = Encryption.EncryptString(decryptedPassword.ToUpperInvariant());
                        _hibernateRepository.UpdateSync(system);
                    }
                    transaction.Commit();
                    return;
                }
                catch (Exception e)
                {
                    // Any failure rolls back the connectors changed so far and rethrows wrapped,
                    // so a failed run leaves every password as it was.
                    transaction.Rollback();
                    throw new Exception("Error updating Sage300 password", e);
                }
            }
        }
    }
}
