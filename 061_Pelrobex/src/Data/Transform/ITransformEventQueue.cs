using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Log.Model;

namespace Pelrobex.Data.Transform
{
   /// <summary>
   /// Queue onto which transform events are enqueued and from which they are dequeued for processing.
   /// </summary>
   public interface ITransformEventQueue
   {
      ValueTask     QueueAsync(TransformEventWorkItem workItem);
      /// <summary>
      /// Waits until an item is available or the token is cancelled.
      /// </summary>
      ValueTask<TransformEventWorkItem> DequeueAsync(CancellationToken cancellationToken);
   }
}
