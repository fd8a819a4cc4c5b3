using System;

namespace Pelrobex.Scripting.Parse
{
    /// <summary>
    /// Raised when a function is saved under a name another function already has.
    /// </summary>
    [Serializable]
    public class DuplicateFunctionException : Exception
    {
        public DuplicateFunctionException(string message) : base(message) { }
    }
}
