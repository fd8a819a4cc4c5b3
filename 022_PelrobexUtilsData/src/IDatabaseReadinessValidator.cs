namespace Pelrobex.Utils.Data {
    /// <summary>
    /// Interface for abstracting the preflight database-readiness checks that run as part of the async startup. Implementations are expected to be singletons: the migration check runs once per process and then subsequent calls return immediately via a cached success flag.
    /// </summary>
    public interface IDatabaseReadinessValidator {
        /// <summary>
        /// Ensure the database is opened (so the managed database exists) and the migration service reports no pending changes. Returns once the database is known to be ready; throws otherwise.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown if the database is unavailable or has pending migrations.</exception>
        void EnsureReady();
    }
}
