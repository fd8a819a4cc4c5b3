/*
 * Connects multi-value lookup actions to the data manager and dispatches a result action with
 * whatever the data manager returns. The key list is fetched only while state holds no keys. Add
 * and update call the same AddOrUpdateMultiKeys method but dispatch different result actions. None
 * of the handlers catch exceptions, so a failing data manager call dispatches no result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Fluxor;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.MultiValueUseCase
{
    public class MultiValueEffects
    {
        private readonly IDataManager _dataManager;
        private readonly IState<MultiValueState> _state;

        public MultiValueEffects(IDataManager dataManager, IState<MultiValueState> state)
        {
            _dataManager = dataManager;
            _state = state;
        }

        [EffectMethod]
        public async Task HandleFetchMultiKeysAction(FetchMultiValuesAction action, IDispatcher dispatcher)
        {
            // Check if data is already loaded to avoid unnecessary API calls
            if (_state.Value.MultiKeys.Any())
            {
                // An empty key list does not count as loaded, so every fetch retries until keys
                // exist.
                return;
            }

            var multiValueKeys = await _dataManager.GetMultiKeysWithHeaders();

            // ToList materializes the sequence before it is handed to reducers.
            dispatcher.Dispatch(new FetchMultiKeysResult(multiValueKeys.ToList()));
        }

        [EffectMethod]
        public async Task HandleFetchMultiValueAction(FetchMultiValueAction action, IDispatcher dispatcher)
        {
            var multiValueKey = await _dataManager.GetMultiKeyById(action.Id);

            dispatcher.Dispatch(new FetchMultiValueResult(multiValueKey));
            await Task.CompletedTask;
        }

        [EffectMethod]
        public async Task HandleAddMultiValueAction(AddMultiValueAction action, IDispatcher dispatcher)
        {
            // The same data manager call serves both add and update; only the dispatched result
            // type differs.
            var multiValue = await _dataManager.AddOrUpdateMultiKeys(action.LookupMultiKey);

            dispatcher.Dispatch(new AddMultiValueResult(multiValue));
            await Task.CompletedTask;
        }

        [EffectMethod]
        public async Task HandleUpdateMultiValueAction(UpdateMultiValueAction action, IDispatcher dispatcher)
        {
            var multiValue = await _dataManager.AddOrUpdateMultiKeys(action.LookupMultiKey);

            dispatcher.Dispatch(new UpdateMultiValueResult(multiValue));
            await Task.CompletedTask;
        }
    }
}
