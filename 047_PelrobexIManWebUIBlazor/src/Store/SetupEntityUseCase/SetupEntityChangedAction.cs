/*
 * Immutable message pairing a SetupEntity value with a string id. The constructor takes the entity
 * first and the id second, which callers must match.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase
{
	public class SetupEntityChangedAction
	{
		private readonly SetupEntity entity;
		private readonly String entityId;

		public SetupEntityChangedAction(SetupEntity entity, String entityId)
		{
			this.entity = entity;
			this.entityId = entityId;
		}

		public SetupEntity Entity => entity;
		public String EntityId => entityId;
	}
}
