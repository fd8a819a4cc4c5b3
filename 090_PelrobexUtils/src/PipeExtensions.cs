/*
 * Pipes a value through a function: 5.Then(x => x * 2) returns 10.
 */
using Pelrobex.Utils;
using System;

namespace Pelrobex.Utils
{
    public static class PipeExtensions
    {
        public static TOut Then<TIn, TOut>(this TIn item, Func<TIn, TOut> fn)
            => fn(item);
    }
}
