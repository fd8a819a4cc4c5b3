/*
 * Hands out one process-wide StandardFunctionCollection, created lazily on first access;
 * FunctionObject is unsupported and throws.
 */
using System;
using Pelrobex.Scripting.Common.Model;

namespace Pelrobex.Scripting.Eval.VbScript
{
	public class StandardFunctionLoader : IFunctionLoader
	{
		static Lazy<StandardFunctionCollection> _standardFunctionCollection = new Lazy<StandardFunctionCollection>(() => new StandardFunctionCollection());
		/// <summary>
		/// Never assigned, so it holds the enum's default value.
		/// </summary>
		public FunctionLoadType LoadType { get; }

		public object FunctionObject
		{
			get { throw new NotSupportedException(); }
		}

		public IFunctionCollection FunctionCollection
		{
			get
			{
				return _standardFunctionCollection.Value;
			}
		}
	}
}
