using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay
{
	/// <summary>
	/// The connector calls Initialise and then CreateTransactions once per Process call. Post sends
	/// one transaction and writes the reply back onto it.
	/// </summary>
	interface ISagePayTransaction
	{
		/// <summary>
		/// Initialises the import class with all supported parameters
		/// Separated to remove the need for constructor overloads
		/// </summary>
		/// <param name="transformId">Transform being processed</param>
		/// <param name="iterator">Import data</param>
		/// <param name="updateOperation">Update operation</param>
		/// <param name="errorAction">Error action</param>
		/// <param name="wrapper">SagePay wrapper interface</param>
		void Initialise(string transformId, 
			TransactionIterator iterator,
			eERPUpdateOperation updateOperation, 
			eTransformErrorAction errorAction, 
			SagePayWrapper wrapper);

		/// <summary>
		/// Iterates through the transaction(s) and processes them, generating any
		/// defaulted objects as required
		/// </summary>
		void CreateTransactions();

		/// <summary>
		/// Deals with the logic of sending the Transaction to Sage Pay, updates the transaction data object with the
		/// response.
		/// </summary>
		void Post();
	}
}
