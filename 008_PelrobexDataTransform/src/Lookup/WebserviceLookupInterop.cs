/*
 * Exposes webservice lookups to COM callers through a dual interface. Lookup keeps one
 * WebserviceLookup per lookup id, binds a thread-static session first when that builder type
 * applies, and returns the result as a string. Close unbinds that session and then forces
 * finalisation and garbage collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Pelrobex.Utils.OM;

namespace Pelrobex.Data.Transform.Lookup
{
    [ComVisible(true)]
    [GuidAttribute("9C791CDB-E864-40ea-866E-0235DF5C2F45")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IWebserviceLookupInterop
    {
        string Lookup(string lookupId, ref String[] whereVals, string returnPath);

        void Close();
    }

    [ComVisible(true)]
    [GuidAttribute("DB0C1F17-C6E8-4bdb-BF37-2DEF58E69155")]
    [ProgIdAttribute("PelrobexWSLookup.WSLookup")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class WebserviceLookupInterop : IWebserviceLookupInterop
    {
        /// <summary>
        /// Created on the first Lookup call and keyed by lookup id. Nothing here removes entries,
        /// so each instance is reused for the life of this object.
        /// </summary>
        private Dictionary<string, WebserviceLookup> _lookups;

        public WebserviceLookupInterop()
        {

        }

        public string Lookup(string lookupId, ref string[] whereVals, string returnPath)
        {
            _lookups = _lookups ?? new Dictionary<string, WebserviceLookup>();
            OpenSessionBuilderFactory();
            WebserviceLookup lookup;
            if (!_lookups.TryGetValue(lookupId, out lookup))
            {
                lookup = new WebserviceLookup();
                _lookups.Add(lookupId, lookup);
            }
            object ret = lookup.Lookup(lookupId, whereVals.ToList(), returnPath);
            // A null result reaches the COM caller as an empty string, not null.
            if (ret == null)
            {
                return String.Empty;
            }
            return ret.ToString();
        }

        public void Close()
        {
            ThreadStaticSessionBuilder.UnbindSession();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        private void OpenSessionBuilderFactory()
        {
            // Uses the current builder, or a thread-static one if none is set. Binding happens
            // only when that builder is thread-static.
            if ((SessionBuilderFactory.CurrentBuilder ??
                SessionBuilderFactory.GetBuilder(SessionBuilderType.ThreadStatic)) is ThreadStaticSessionBuilder)
            {
                ThreadStaticSessionBuilder.BindSession();
            }
        }
    }
}
