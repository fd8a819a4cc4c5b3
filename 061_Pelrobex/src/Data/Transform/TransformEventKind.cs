/*
 * Tells apart transform-end, run-start and run-end events; TransformEnd is zero.
 */
using System.Text.Json.Serialization;
using Pelrobex.Log.Model;

namespace Pelrobex.Data.Transform
{
   public enum TransformEventKind
   {
      TransformEnd = 0,
      RunStarted   = 1,
      RunEnded     = 2
   }
}
