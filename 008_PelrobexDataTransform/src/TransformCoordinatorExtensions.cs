using System.Threading;

namespace Pelrobex.Data.Transform
{
    public static class TransformCoordinatorExtensions
    {
        /// <summary>
        /// Runs the whole job and returns when it has ended, for callers that do not await.
        /// </summary>
        public static void Process(this TransformCoordinator coordinator)
        {
            coordinator.ProcessAsync(CancellationToken.None).GetAwaiter().GetResult();
        }
    }
}
