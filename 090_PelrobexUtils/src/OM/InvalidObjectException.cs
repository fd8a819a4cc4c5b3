using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// Invalid Object Exception
    /// </summary>
    [Serializable]
    public class InvalidObjectException : Exception
    {
        //
        // For guidelines regarding the creation of new exception types, see
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconerrorraisinghandlingguidelines.asp
        // and
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dncscol/html/csharp07192001.asp
        //

        public InvalidObjectException(string message) : base (message)
        {
        }
        /// <summary>
        /// Keeps the inner exception so the original SqlException stays reachable.
        /// </summary>
        public InvalidObjectException(string message, Exception inner) : base(message, inner)
        {
        }


        /// <summary>
        /// Needed for a [Serializable] exception to be rebuilt from serialized data. No extra
        /// fields are added, so the base class restores everything.
        /// </summary>
        protected InvalidObjectException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        {
        }
    }
}
