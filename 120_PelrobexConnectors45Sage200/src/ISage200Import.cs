/*
 * Contract each Sage 200 import kind meets: Initialise stores settings and wrapper,
 * CreateTransactions imports, and IsPrintJob turns on the report queue.
 */
namespace Pelrobex.Connectors45.Sage200
{
	internal interface ISage200Import
	{
		bool IsPrintJob { get; }
		void Initialise(string transformId, Pelrobex.Data.Transform.TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation, Pelrobex.Resources.eTransformErrorAction errorAction, Sage200APIWrapper wrapper);
		void CreateTransactions();
		void Post();
	}
}
