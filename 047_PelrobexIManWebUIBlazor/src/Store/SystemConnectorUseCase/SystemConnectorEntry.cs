/*
 * Immutable record of one system connector's UI state: the setup, flags for loading, saving and
 * pending metadata, and an error message. Empty is a shared default with a null setup and error
 * and every flag false. The init accessors allow values only at creation or in a with-expression.
 */
using System;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public record SystemConnectorEntry
	{
		public static readonly SystemConnectorEntry Empty = new();

		private readonly SystemConnectorSetupDto setup;
		private readonly Boolean isLoading;
		private readonly Boolean isSaving;
		private readonly Boolean isMetaDataPending;
		private readonly String errorMessage;

		public SystemConnectorSetupDto Setup { get => setup; init => setup = value; }
		public Boolean IsLoading { get => isLoading; init => isLoading = value; }
		public Boolean IsSaving { get => isSaving; init => isSaving = value; }
		public Boolean IsMetaDataPending { get => isMetaDataPending; init => isMetaDataPending = value; }
		public String ErrorMessage { get => errorMessage; init => errorMessage = value; }
	}
}
