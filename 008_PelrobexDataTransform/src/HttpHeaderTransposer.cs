/*
 * Resolves field references in HTTP header values and merges two header sets into one dictionary.
 * Each Transpose overload maps behaviour headers and request headers value by value: one overload
 * draws values from a transaction, the other from a list of field replacements.
 * GroupTransposedHeaders then joins the two sets, so a request header overrides a behaviour header
 * with the same key. A null input dictionary counts as empty. Any failure while transforming a
 * value is rethrown as HttpHeaderTransposeException naming the header.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform
{
	[Serializable()]
	internal class HttpHeaderTransposeException : Exception
	{
		public HttpHeaderTransposeException(string message) : base(message) { }
		public HttpHeaderTransposeException(string message, Exception inner) : base(message, inner) { }
		protected HttpHeaderTransposeException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}


	internal class HttpHeaderTransposer
	{
		public static Dictionary<string, string> Transpose(
		  Dictionary<string, string> wsBehaviourHeaders,
		  Dictionary<string, string> requestHeaders,
		  Transaction transaction)
		{
			// With a null transaction, values are copied unchanged instead of transformed.
			var transposedBehaviourHeaders = wsBehaviourHeaders?.ToDictionary(
			  kp => kp.Key,
			  kp => transaction != null ? TransposeWithTransaction(transaction, kp.Key, kp.Value)
									 : wsBehaviourHeaders[kp.Key]
			) ?? new Dictionary<string, string>();

			var transposedRequestHeaders = requestHeaders?.ToDictionary(
			  kp => kp.Key,
			  kp => transaction != null ? TransposeWithTransaction(transaction, kp.Key, kp.Value)
									 : requestHeaders[kp.Key]
			) ?? new Dictionary<string, string>();

			return GroupTransposedHeaders(transposedBehaviourHeaders, transposedRequestHeaders);
		}

		public static Dictionary<string, string> Transpose(
		  Dictionary<string, string> wsBehaviourHeaders,
		  Dictionary<string, string> requestHeaders,
		  List<TransformTaskFieldReplacement> fieldReplacements)
		{
			var transposedBehaviourHeaders = wsBehaviourHeaders?.ToDictionary(
			  kp => kp.Key,
			  kp => TransposeWithReplacements(fieldReplacements, kp.Key, kp.Value)
			) ?? new Dictionary<string, string>();

			var transposedRequestHeaders = requestHeaders?.ToDictionary(
			  kp => kp.Key,
			  kp => TransposeWithReplacements(fieldReplacements, kp.Key, kp.Value)
			) ?? new Dictionary<string, string>();

			return GroupTransposedHeaders(transposedBehaviourHeaders, transposedRequestHeaders);
		}

		private static Dictionary<string, string> GroupTransposedHeaders(
		  Dictionary<string, string> transposedBehaviourHeaders,
		  Dictionary<string, string> transposedRequestHeaders)
		{
			// Concat places request headers after behaviour headers, and Last keeps the later
			// value. Keys compare case-sensitively, so "Accept" and "accept" both survive.
			return transposedBehaviourHeaders
			  .Concat(transposedRequestHeaders)
			  .GroupBy(kvp => kvp.Key, kvp => kvp.Value)
			  .ToDictionary(g => g.Key, g => g.Last());
		}

		private static string TransposeWithTransaction(Transaction transaction, string hdrName, string hdrValue)
		{
			try
			{
				return TransformTaskListGenerator.TransformString(hdrValue, transaction);
			}
			catch (Exception x)
			{
				// The message combines the header name, its raw value and the inner error's text
				// after a line break.
				throw new HttpHeaderTransposeException(
				  string.Format(TransformRsrc.HTTP_HDR_TRANSPOSE_ERR, hdrName, hdrValue, Environment.NewLine, x.Message));
			}
		}

		private static string TransposeWithReplacements(
		  List<TransformTaskFieldReplacement> replacements,
		  string hdrName,
		  string hdrValue)
		{
			try
			{

				// A null replacement list becomes an empty one, and no transaction is passed on
				// this path.
				return TransformTaskListGenerator.TransformString(
				  hdrValue, null, replacements ?? new List<TransformTaskFieldReplacement>());
			}
			catch (Exception x)
			{
				throw new HttpHeaderTransposeException(
				  string.Format(TransformRsrc.HTTP_HDR_TRANSPOSE_ERR, hdrName, hdrValue, Environment.NewLine, x.Message));
			}
		}
	}
}
