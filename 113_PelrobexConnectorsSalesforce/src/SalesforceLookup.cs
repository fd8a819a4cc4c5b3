/*
 * Answers lookups against Salesforce and caches each result in an LRU cache of up to 20000
 * entries. The client and cache are rebuilt whenever the system id differs from the previous call,
 * so switching systems discards all cached results. A null query result is cached as an empty
 * array, so a lookup that found nothing is not repeated.
 */
using Pelrobex.Connectors.Salesforce.Dataflow;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Model;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.DTO;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Connectors.Salesforce
{
    public class SalesforceLookup : ICustomLookup
    {
        private const int LRU_CACHE_SIZE = 20000;

        private LRUCache<string, string[]> _cache;

        private SystemConnectorDTO _systemDTO;

        private ForceClient _client;

        public string[] Lookup(SystemConnectorDTO system, ref string[] select, string from,
            string where, string value,
            bool required, Transaction transaction)
        {
            // The first call always takes this branch, because _systemDTO starts null.
            if (_systemDTO == null || _systemDTO.SystemId != system.SystemId)
            {
                _systemDTO = system;
                var id = transaction.Definition.TransformDefinition.TransformId;
                var logger = new AuditProxy().CreateSlimTrace(id);
                _client = new ForceClient(_systemDTO);
                _cache = new LRUCache<string, string[]>(LRU_CACHE_SIZE);
            }

            var key = CacheKey(system, select, from, where, value);

            string[] result;
            if (_cache.TryGetValue(key, out result))
            {
                return result;
            }

            // A copy of select is passed, so the client never sees the caller's array.
            var records = _client.Lookup(new List<string>(select), @from, @where, value, required);
            result = records == null 
                ? new string[0] 
                : records.ToArray();
            _cache.Add(key, result);
            return result;
        }

        private string CacheKey(SystemConnectorDTO system, string[] select, string from, string where, string value)
        {
            var fields = string.Join("|", select);
            // For example, system "S1", select Id and Name, from "Account", where "Name" and value
            // "X" give "S1-Id|Name-Account-Name-X". The required flag is not part of the key.
            return system.SystemId + "-" + fields + "-" + from + "-" + where + "-" + value;
        }
    }
}
