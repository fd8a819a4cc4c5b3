/*
 * Immutable message holding a transform hash and a list of system options. SystemConnectorEffects
 * substitutes an empty list rather than pass null, but the list itself is mutable and is stored by
 * reference rather than copied.
 */
using System;
using System.Collections.Generic;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public class SystemConnectorSystemsRefreshedAction
	{
		private readonly String transformHash;
		private readonly List<SystemConnectorOptionDto> systems;

		public SystemConnectorSystemsRefreshedAction(String transformHash, List<SystemConnectorOptionDto> systems)
		{
		    this.transformHash = transformHash;
		    this.systems = systems;
		}

		public String TransformHash => transformHash;
		public List<SystemConnectorOptionDto> Systems => systems;
	}
}
