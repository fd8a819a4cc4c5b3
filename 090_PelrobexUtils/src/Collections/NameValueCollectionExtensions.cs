/*
 * Extension methods that present a NameValueCollection as key/value pairs or as a lookup; both
 * throw ArgumentNullException for a null collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Pelrobex.Utils.Collections
{
	public static class NameValueCollectionExtensions
	{
		public static IEnumerable<KeyValuePair<string, string>> ToPairs(this NameValueCollection collection)
		{
			if (collection == null) throw new ArgumentNullException(nameof(collection));

			// This is evaluated lazily; each key yields one pair whose value is the indexer
			// result, which joins multiple values for that key with commas.
			return collection
				.Cast<string>()
				.Select(key => new KeyValuePair<string, string>(key, collection[key]));
		}

		public static ILookup<string, string> ToLookup(this NameValueCollection collection)
		{
			if (collection == null) throw new ArgumentNullException(nameof(collection));

			// Unlike ToPairs, each value of a key becomes its own element, and the lookup is built
			// immediately.
			return collection.Cast<string>()
				.SelectMany(key => collection.GetValues(key), (key, value) => new { key, value })
				.ToLookup(pair => pair.key, pair => pair.value);
		}
	}
}
