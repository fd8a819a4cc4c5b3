using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Data.Transform
{
    internal static class StackExtensions
    {
        /// <summary>
        /// A copy of the stack with the same items in the same order (the top stays on top).
        /// </summary>
        public static Stack<T> Clone<T>(this Stack<T> stack)
        {
            return new Stack<T>(stack.Reverse());
        }
    }
}
