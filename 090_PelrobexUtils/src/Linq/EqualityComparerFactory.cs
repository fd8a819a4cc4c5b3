/*
 * Builds an IEqualityComparer<T> from two delegates, so that code such as LINQ's Distinct or a
 * Dictionary can compare values by custom rules without a dedicated class. Create rejects null
 * delegates up front, and the private Comparer forwards each call to the delegates it holds.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.Utils.Linq
{
    public static class EqualityComparerFactory
    {
        public static IEqualityComparer<T> Create<T>(
            Func<T, int> getHashCode,
            Func<T, T, bool> equals)
        {
            if (getHashCode == null)
                throw new ArgumentNullException("getHashCode");
            if (equals == null)
                throw new ArgumentNullException("equals");

            return new Comparer<T>(getHashCode, equals);
        }

        private class Comparer<T> : IEqualityComparer<T>
        {
            private readonly Func<T, int> _getHashCode;
            private readonly Func<T, T, bool> _equals;

            public Comparer(Func<T, int> getHashCode, Func<T, T, bool> equals)
            {
                _getHashCode = getHashCode;
                _equals = equals;
            }

            /// <summary>
            /// The two delegates must agree: values that equals treats as equal need the same hash
            /// code, or hash-based lookups will miss them.
            /// </summary>
            public bool Equals(T x, T y)
            {
                return _equals(x, y);
            }

            public int GetHashCode(T obj)
            {
                return _getHashCode(obj);
            }
        }
    }
}
