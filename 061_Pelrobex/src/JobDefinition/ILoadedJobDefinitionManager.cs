/*
 * Reads or clears the loaded job definition state.
 */
namespace Pelrobex.JobDefinition;

public interface ILoadedJobDefinitionManager
{
    void ClearLoadedState();
    LoadedJobDefinitionState GetLoadedState();
}
