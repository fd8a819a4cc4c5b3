/*
 * Loads functions from a set of loaders into one script engine, and skips reloading when nothing
 * has changed. Load resets the engine, hands each loader to the object or code bridge that matches
 * its LoadType, and records the loaders that accept a transaction, which SetTransaction later
 * updates. The first Load always runs; later ones run only in design mode, when some dynamic
 * collection was updated after the last load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Scripting.Common.Model;
using Transaction = Pelrobex.Data.Transform.Transaction;
using Pelrobex.Data.Transform;

namespace Pelrobex.Scripting.Common.Loader
{
    public class FunctionCollectionLoader : IFunctionCollectionLoader
    {
        private bool _hasLoaded                                   = false;
        private readonly bool _designMode;
        private DateTime _lastLoad = DateTime.MinValue;
        protected IFunctionLoader[] FunctionLoaders              { get; }
        private List<IAcceptTransaction> _transactionLoaders     = new List<IAcceptTransaction>();

        public FunctionCollectionLoader(IFunctionLoader[] functionLoaders, bool designMode)
        {
            FunctionLoaders = functionLoaders;
            _designMode = designMode;
        }

        public void Load(IFunctionAccept functionAccept)
        {
            // One changed loader is enough to reset the engine and reload every loader, not just
            // that one.
            if (!FunctionLoaders.Any(functionLoader => ShouldLoad(functionLoader))) { return; }

            functionAccept.Reset();
            // The list is rebuilt on each load so SetTransaction reaches only the loaders from the
            // latest load.
            _transactionLoaders = new List<IAcceptTransaction>();

            foreach (var loadEntry in FunctionLoaders)
            {
                // LoadType None adds nothing, though the loader can still collect a transaction.
                switch (loadEntry.LoadType)
                {
                    case FunctionLoadType.AsObject:
                        new ObjectBridge().Load(functionAccept, loadEntry);
                        break;
                    case FunctionLoadType.AsCode:
                        new CodeBridge().Load(functionAccept, loadEntry);
                        break;
                }

                if (loadEntry is IAcceptTransaction acceptTransaction)
                {
                    _transactionLoaders.Add(acceptTransaction);
                }
            }

            _hasLoaded = true;
            _lastLoad = DateTime.Now;
        }

        public void SetTransaction(Transaction transaction)
        {
            foreach (var transLoader in _transactionLoaders) { transLoader.Transaction = transaction; }
        }

        public void CloseSessions()
        {
            foreach (var loadEntry in FunctionLoaders) { (loadEntry as ISessionableFunctions)?.CloseSessions(); }
        }

        private bool ShouldLoad(IFunctionLoader functionLoader)
        {
            if (!_hasLoaded) { return true; }
            if (!_designMode) { return false; }
            // A null collection counts as not dynamic, so it never triggers a reload.
            if (!(functionLoader.FunctionCollection?.IsDynamic ?? false)) { return false; }
            return functionLoader.FunctionCollection.LastUpdate > _lastLoad;
        }
    }
}
