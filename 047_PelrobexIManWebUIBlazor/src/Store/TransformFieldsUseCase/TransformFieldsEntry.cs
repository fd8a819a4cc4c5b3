/*
 * Immutable record of one transform's field-list state: the fields DTO, a loading flag and an
 * error message. Empty is a shared default with null fields and error and IsLoading false. The
 * init accessors allow values to be set only at creation or in a with-expression.
 */
using System;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase
{
	public record TransformFieldsEntry
	{
		public static readonly TransformFieldsEntry Empty = new();

		private readonly TransformFieldsDto transformFields;
		private readonly Boolean isLoading;
		private readonly String errorMessage;

		public TransformFieldsDto TransformFields { get => transformFields; init => transformFields = value; }
		public Boolean IsLoading { get => isLoading; init => isLoading = value; }
		public String ErrorMessage { get => errorMessage; init => errorMessage = value; }
	}
}
