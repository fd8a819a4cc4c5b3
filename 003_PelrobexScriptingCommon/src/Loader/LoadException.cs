using System;

namespace Pelrobex.Scripting.Common.Loader
{
    /// <summary>
    /// Raised when a function set can't be added to the engine; the message names the set or function.
    /// </summary>
    [Serializable]
    public class LoadException : Exception
    {
        public LoadException(string message) : base(message) { }
    }
}
