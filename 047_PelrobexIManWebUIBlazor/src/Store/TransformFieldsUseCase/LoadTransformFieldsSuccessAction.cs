/*
 * Immutable message pairing a transform hash with a TransformFieldsDto. The constructor stores
 * both references, and the properties only return them.
 */
using System;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase
{
	public class LoadTransformFieldsSuccessAction
	{
		private readonly String transformHash;
		private readonly TransformFieldsDto transformFields;

		public LoadTransformFieldsSuccessAction(String transformHash, TransformFieldsDto transformFields)
		{
		    this.transformHash = transformHash;
		    this.transformFields = transformFields;
		}

		public String TransformHash => transformHash;
		public TransformFieldsDto TransformFields => transformFields;
	}
}
