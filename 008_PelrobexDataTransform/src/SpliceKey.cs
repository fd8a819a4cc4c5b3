/*
 * A value-equality key made of token/value string pairs, usable as a dictionary or set key. The
 * pairs are kept sorted by token in ordinal order, and Equals, GetHashCode and ToString all walk
 * that sorted array, so they agree with one another. The indexer finds a token's value by linear
 * scan and throws KeyNotFoundException when the token is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Data.Transform
{
    public class SpliceKey : IEquatable<SpliceKey>
    {
        private readonly KeyValuePair<string, string>[] _parts;

        public SpliceKey(IEnumerable<KeyValuePair<string, string>> parts)
        {
            // The parts are sorted by token so two keys built from the same assigned values always
            // compare (and hash) equally, whatever order the tokens were listed in.
            _parts = parts.OrderBy(part => part.Key, StringComparer.Ordinal).ToArray();
        }

        public int Count
        {
            get { return _parts.Length; }
        }

        public string this[string token]
        {
            get
            {
                foreach (var part in _parts)
                {
                    if (part.Key == token)
                    {
                        return part.Value;
                    }
                }
                throw new KeyNotFoundException(token);
            }
        }

        public bool Equals(SpliceKey other)
        {
            // Keys with different pair counts are never equal; otherwise pairs are compared
            // position by position with ordinal string equality, which works because both arrays
            // are sorted the same way.
            if (other == null || other._parts.Length != _parts.Length)
            {
                return false;
            }

            for (int i = 0; i < _parts.Length; i++)
            {
                if (_parts[i].Key != other._parts[i].Key || _parts[i].Value != other._parts[i].Value)
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SpliceKey);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                foreach (var part in _parts)
                {
                    // Key and value of each pair are mixed in order with the 17/31 multiply-add,
                    // so equal keys give equal hashes; unchecked lets the products wrap instead of
                    // throwing on overflow.
                    hash = hash * 31 + StringComparer.Ordinal.GetHashCode(part.Key);
                    hash = hash * 31 + StringComparer.Ordinal.GetHashCode(part.Value);
                }
                return hash;
            }
        }

        public override string ToString()
        {
            // Gives for example "a=1, b=2", always in token order.
            return string.Join(", ", _parts.Select(part => part.Key + "=" + part.Value));
        }
    }
}
