/*
 * Exception thrown by the lookup classes for query, configuration and result errors, with message,
 * inner-exception and serialization constructors.
 */
using System;

namespace Pelrobex.Functions.Lookup
{
   [Serializable]
   public class LookupException : Exception
   {
      public LookupException(string message)
         : base(message)
      {
      }

      public LookupException(string config, Exception inner)
         : base(string.Empty, inner)
      {
      }

      protected LookupException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context) { }
   }
}
