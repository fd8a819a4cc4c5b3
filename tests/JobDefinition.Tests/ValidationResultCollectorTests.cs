/*
 * Checks that ValidationResultCollector, once a transform's status is Completed, ignores a later
 * status for that transform and still reports Completed with no error from WaitForResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.TransactionProvider;
using Xunit;

namespace JobDefinition.Tests
{
    public class ValidationResultCollectorTests
    {
        [Fact]
        public async Task AStatusArrivingAfterCompletionLeavesTheTransformCompleted()
        {
            // The collector is bound to job JOB1 and transform TFM1; both statuses below carry the
            // hash TFM1.
            var collector = new ValidationResultCollector("JOB1", "TFM1");

            collector.TransformStatusChange(new TransformStatus { TransformHash = "TFM1", Status = TransformStatusOptions.Completed });
            // A Started status arriving after Completed must not reset the result.
            collector.TransformStatusChange(new TransformStatus { TransformHash = "TFM1", Status = TransformStatusOptions.Started });
            // Five seconds bounds the wait, so the test fails instead of hanging if no result is
            // produced.
            ValidateTransformResult result = await collector.WaitForResult(TimeSpan.FromSeconds(5), CancellationToken.None);

            Assert.Equal(ValidateTransformStatus.Completed, result.Status);
            Assert.Null(result.Error);
        }
    }
}
