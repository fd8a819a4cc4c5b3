using NHibernate;

namespace Pelrobex.Data.Repository;

/// <summary>
/// Wrapper for the Nhibernate Transaction instance.
/// </summary>
public class HibernateTransaction : IDisposable
{
    private readonly ITransaction _transaction;
    private bool _disposedValue = false;

    public HibernateTransaction(ITransaction transaction)
    {
        _transaction = transaction;
    }

    #region Public Methods

    public void Commit()
    {
        _transaction.Commit();
    }
	/// <summary>
	/// Async commit, for callers that must not block on the database round trip.
	/// </summary>
	public async Task CommitAsync()
	{
		await _transaction.CommitAsync();
	}

	public void Rollback()
    {
        _transaction.Rollback();
    }

    #endregion

    #region IDisposable Implementation

    // This code added to correctly implement the disposable pattern.
    protected virtual void Dispose(bool disposing)
    {
        // Guarding with the flag makes repeated Dispose calls harmless.
        if (_disposedValue == false)
        {
            if (disposing)
            {
                _transaction.Dispose();
            }
            _disposedValue = true;
        }
    }

    // This code added to correctly implement the disposable pattern.
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this); // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
    }

    #endregion
}
