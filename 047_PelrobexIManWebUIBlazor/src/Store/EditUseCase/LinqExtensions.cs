/*
 * Extension that applies a transformation to a sequence only when a flag is true, and otherwise
 * returns the sequence itself.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Store.EditUseCase;

/// <summary>
/// Provides the LINQ If extension method.
/// </summary>
public static class LinqExtensions
{
    public static IEnumerable<TSource> If<TSource>(this IEnumerable<TSource> source, bool condition, Func<IEnumerable<TSource>, IEnumerable<TSource>> branch)
    {
        // When the condition is false, the branch delegate is never called, so it can be left null
        // in that case.
        if (!condition)
        {
            return source;
        }

        return branch(source);
    }
}
