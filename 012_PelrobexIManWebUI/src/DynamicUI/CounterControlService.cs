using System.ServiceModel;
using System.ServiceModel.Activation;
using Pelrobex.Functions.Counter;
using Pelrobex.IManWebUI.Workflow;

namespace Pelrobex.IManWebUI.DynamicUI
{
	/// <summary>
	/// Required means the host must enable ASP.NET compatibility mode, or activation fails. In that
	/// mode each call runs in the ASP.NET pipeline with an HttpContext.
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
	[ServiceBehavior(IncludeExceptionDetailInFaults = true)]
	public class CounterControlService : ICounterControlService
	{
		private readonly MediatR.IMediator _mediator;
		private readonly Pelrobex.Scripting.Eval.VbScript.VBScriptEvaluator _scriptEvaluator;

		public CounterControlService(MediatR.IMediator mediator, Pelrobex.Scripting.Eval.VbScript.VBScriptEvaluator scriptEvaluator)
		{
			_mediator = mediator;
			_scriptEvaluator = scriptEvaluator;
		}

		/// <summary>
		/// Retrieves the next sequence without raising the counter. Since the service isn't really
		/// in-process, there is no concern of running out of resources in using a secondary hibernate
		/// session to generate the sequence number. However - must raise the counter after the current
		/// document has been saved
		/// </summary>
		/// <param name="counterId">Id of the counter to be processed</param>
		/// <returns>Next seed in sequence as a string - do not return an integer through since Javascript
		/// casts all numeric types to floats which are imprecise and hence return rounding errors</returns>
		public string NextSequence(string counterId)
		{
			// Create and return the Sequence - but don't raise the counter
			var counter = Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(() => _mediator.Send(new Pelrobex.Data.Repository.Counters.GetCounterByIdRequest(counterId)));
			// The generator runs inside the page's current workflow transaction rather than its
			// own.
			CounterGenerator generator = new CounterGenerator(counter, _mediator, _scriptEvaluator)
			{
				Transaction = WorkflowDocumentHelper.CurrentTransaction
			};

			// RunSync blocks the service thread until the async lookup completes. The string
			// result keeps every digit of large sequence values on the client.
			return Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(() => generator.GetNextSequence(false));
		}
	}
}
