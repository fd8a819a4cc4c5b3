/*
 * Immutable message pairing a transform hash with error text for a failed load of transform
 * fields. Both are set once and only read afterwards.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase
{
	public class LoadTransformFieldsFailureAction
	{
		private readonly String transformHash;
		private readonly String errorMessage;

		public LoadTransformFieldsFailureAction(String transformHash, String errorMessage)
		{
		    this.transformHash = transformHash;
		    this.errorMessage = errorMessage;
		}

		public String TransformHash => transformHash;
		public String ErrorMessage => errorMessage;
	}
}
