/*
 * Part of a static reducer class. Invalidate passes editor state through ClearTransformFields,
 * first for the changed hash and then for each child hash.
 */
using System.Collections.Generic;
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase
{
	public static partial class TransformFieldsReducers
	{
		private static JobDefinitionEditorState Invalidate(JobDefinitionEditorState state, string changedHash,
			IReadOnlyList<string>? childHashes)
		{
			var result = ClearTransformFields(state, changedHash);
			// With a null child list, only the changed hash is cleared. For example, hash A with
			// children [B, C] is cleared in the order A, B, C, each step building on the previous
			// result.
			if (childHashes is not null)
				foreach (var c in childHashes)
					result = ClearTransformFields(result, c);
			return result;
		}
	}
}
