// Stand-in for Sage 200's Sage.ObjectStore.PersistentObjectTransaction (the Sage 200 SDK is a host these machines
// lack): each Update is written to the store at once, so committing has nothing left to do.
using System;

namespace Sage.ObjectStore
{
    public class PersistentObjectTransaction : IDisposable
    {
        public void Commit()
        {
        }

        public void Dispose()
        {
        }
    }
}
