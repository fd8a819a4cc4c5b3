using Microsoft.AspNetCore.Mvc;
using Pelrobex.JobDefinition;

namespace Pelrobex.InternalServices.Integration.Controllers;


/// <summary>
/// Shared infrastructure for the controllers that inspect or mutate the loaded job definition.
/// </summary>
[ServiceFilter(typeof(LoadedDefinitionGateFilter))]
public abstract class LoadedDefinitionControllerBase : ControllerBase
{
	protected readonly ILoadedJobDefinitionManager _loadedJobDefinitionManager;
	protected readonly IJobDefinitionLoader _jobDefinitionLoader;

	protected LoadedDefinitionControllerBase(ILoadedJobDefinitionManager loadedJobDefinitionManager, IJobDefinitionLoader jobDefinitionLoader)
	{
		_loadedJobDefinitionManager = loadedJobDefinitionManager;
		_jobDefinitionLoader = jobDefinitionLoader;
	}

	/// <summary>
	/// Resolve the loaded definition and the transform carrying the supplied hash.
	/// </summary>
	protected TransformDefinition ResolveTransform(string transformHash, out Pelrobex.JobDefinition.JobDefinition jobDef)
	{
		jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
		return GetCheckTransformByHash(jobDef, transformHash);
	}

	/// <summary>
	/// Find the transform carrying the supplied hash, else fail the request as a bad request.
	/// </summary>
	protected TransformDefinition GetCheckTransformByHash(Pelrobex.JobDefinition.JobDefinition jobDef, string transformHash)
	{
		// A null definition, meaning nothing is loaded, is reported as the same bad request as an
		// unknown hash.
		if (jobDef == null || !jobDef.HasTransformByHash(transformHash))
		{
			throw BadRequestException($"Invalid transform hash '{transformHash}'.");
		}

		return jobDef.TransformDefinitionByHash(transformHash);
	}

	/// <summary>
	/// Apply a mutation atomically: on any failure the loaded definition is restored from a
	/// pre-mutation snapshot before the exception escapes.
	/// </summary>
	protected T RunGuarded<T>(Pelrobex.JobDefinition.JobDefinition jobDef, Func<T> mutation)
	{
		return RunGuarded(jobDef, mutation, out _);
	}

	/// <summary>
	/// As <see cref="RunGuarded{T}(Pelrobex.JobDefinition.JobDefinition, Func{T})"/>, reporting through
	/// <paramref name="definitionChanged"/> whether the mutation altered the definition.
	/// </summary>
	protected T RunGuarded<T>(Pelrobex.JobDefinition.JobDefinition jobDef, Func<T> mutation, out bool definitionChanged)
	{
		// The snapshot is the serialised form, so "changed" means the serialised text differs; an
		// edit that leaves the text identical reports false.
		string snapshot = jobDef.ToString();

		try
		{
			// Any exception from the mutation, including a bad-request or conflict raised inside
			// it, triggers the restore.
			T result = mutation();
			definitionChanged = jobDef.ToString() != snapshot;
			return result;
		}
		catch (Exception)
		{
			// Restore runs before rethrow so the caller's exception leaves the loaded slot as it
			// was before the mutation, never half-applied.
			RestoreLoadedDefinition(snapshot, jobDef);
			throw;
		}
	}

	/// <summary>
	/// Void counterpart of <see cref="RunGuarded{T}(Pelrobex.JobDefinition.JobDefinition, Func{T})"/>.
	/// </summary>
	protected void RunGuarded(Pelrobex.JobDefinition.JobDefinition jobDef, Action mutation)
	{
		RunGuarded(jobDef, mutation, out _);
	}

	/// <summary>
	/// Void counterpart of <see cref="RunGuarded{T}(Pelrobex.JobDefinition.JobDefinition, Func{T}, out bool)"/>.
	/// </summary>
	protected void RunGuarded(Pelrobex.JobDefinition.JobDefinition jobDef, Action mutation, out bool definitionChanged)
	{
		// The void form wraps the action as a function returning null, so both forms share one
		// snapshot and restore path.
		RunGuarded<object>(jobDef, () =>
		{
			mutation();
			return null;
		}, out definitionChanged);
	}

	/// <summary>
	/// Replace the loaded definition with one restored from the snapshot.
	/// </summary>
	protected void RestoreLoadedDefinition(string snapshotXml, Pelrobex.JobDefinition.JobDefinition corrupted)
	{
		// The restored definition replaces the slot; references to the old object held elsewhere
		// still point at the mutated one.
		_loadedJobDefinitionManager.GetLoadedState().JobDefinition =
			Pelrobex.JobDefinition.JobDefinition.FromSnapshot(snapshotXml, corrupted);
	}

	protected static Log.Model.HttpStatusException BadRequestException(string message)
	{
		return new Log.Model.HttpStatusException(System.Net.HttpStatusCode.BadRequest, message);
	}

	protected static Log.Model.HttpStatusException ConflictException(string message)
	{
		return new Log.Model.HttpStatusException(System.Net.HttpStatusCode.Conflict, message);
	}
}
