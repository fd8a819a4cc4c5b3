using Pelrobex.Data.Transform.Db;
using System;
using System.Collections.Generic;
using System.Linq;

using Pelrobex.JobDefinition;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Resolves the distinct targets a DbWriter writes to from its connection string's %-parameters.
    /// With no %-parameters there is exactly one target - the connection string as written.
    /// With parameters, the distinct combinations are found by scanning the return records once; each parameter's value
    /// is its bound field's value on the first transaction of the combination.
    /// </summary>
    public class DbWriterTargetSelector
    {
        /// <summary>
        /// Control character used to join values into a dedup key, so values that contain ordinary
        /// punctuation cannot merge two distinct combinations.
        /// </summary>
        private const char KEY_SEPARATOR = '\x01';

        private readonly TransformDefinition _tfmDef;
        private readonly TransactionFactory _trnFctry;

        private readonly string _connectionString;
        private readonly List<DbConnectionParameter> _parameters;

        /// <summary>Binds a loaded transform and the target's connection string and field mapping for resolution.</summary>
        public DbWriterTargetSelector(TransactionFactory transactionFactory, string connectionString, string fieldMap)
        {
            _trnFctry = transactionFactory;
            _tfmDef = _trnFctry.TransformDefinition;
            _connectionString = connectionString;

            // Bound parameters only - unbound %-tokens are not dynamic targets.
            _parameters = DbConnectionParameters.Load(connectionString, fieldMap, string.Empty).Where(parameter => !string.IsNullOrEmpty(parameter.FieldName)).ToList();
        }

        /// <summary>True when the connection string carries %-parameters - the target is resolved per transaction.</summary>
        public bool SupportsDynamicTarget => _parameters.Count > 0;

        /// <summary>
        /// Checks that every parameter name used in the connection string is bound in the mapping, and that every bound
        /// field exists on its transform record. A failure throws a <see cref="DbWriterException"/>.
        /// </summary>
        public void Validate()
        {
            TransformRecordDefinition recordDef = _tfmDef.TopRecordDefinition;

            // Every %-parameter name in the connection string must be bound in the mapping.
            foreach (DbConnectionParameter parameter in DbConnectionParameters.Load(_connectionString, string.Empty, string.Empty))
            {
                DbConnectionParameter mapped = _parameters.FirstOrDefault(p => string.Equals(p.Name, parameter.Name, StringComparison.InvariantCultureIgnoreCase));
                if (mapped == null)
                    throw new DbWriterException(string.Format(TransformRsrc.DB_WRITE_DYN_TARGET_UNBOUND_PARAM, parameter.Name, recordDef.RecordId));

                // Only the top record definition is checked, because every bound field is read
                // from the Return transactions.
                if (!recordDef.HasField(mapped.FieldName))
                    throw new DbWriterException(string.Format(TransformRsrc.DB_WRITE_DYN_TARGET_FIELD_NOT_FOUND, mapped.FieldName, mapped.Name, recordDef.RecordId));
            }
        }

        /// <summary>The distinct targets - scans the return records once and keys each by its resolved field values.</summary>
        public List<DbWriterTarget> Targets
        {
            get
            {
                List<DbWriterTarget> targets = new List<DbWriterTarget>();
                HashSet<string> seenKeys = new HashSet<string>(StringComparer.Ordinal);

                TransactionIterator iterator = _trnFctry.CreateTransactionIterator();
                // One pass over all transactions; targets keep first-seen order, and values come
                // from the first transaction of each combination.
                while (iterator.Read())
                {
                    Transaction transaction = iterator.Item();

                    // A null field value becomes an empty string, so null and empty fall under one
                    // key and both reject the target.
                    List<string> values = _parameters.Select(parameter => transaction.GetValue<string>(parameter.FieldName) ?? string.Empty).ToList();
                    // For example, values "A" and "B" give the key "A\x01B", which stays distinct
                    // from a single value "A\x01B" only when no field holds the separator itself.
                    string key = string.Join(KEY_SEPARATOR.ToString(), values);

                    // Add returns false for a key already seen, so each combination yields exactly
                    // one target.
                    if (seenKeys.Add(key))
                        targets.Add(CreateTarget(values));
                }

                return targets;
            }
        }

        /// <summary>
        /// Opens an iterator yielding only the Return records of the target's transaction set - those carrying its
        /// parameter values.
        /// </summary>
        public TransactionIterator CreateIterator(DbWriterTarget target)
        {
            string returnRecordId = _tfmDef.TopRecordDefinition.RecordId;

            TransactionSelector selector = _trnFctry.CreateTransactionSelector();
            selector.ReturnTransaction = returnRecordId;
            // The search matches the target's resolved values on the return record, so this
            // iterator yields only that target's transactions.
            selector.AddSearch(returnRecordId, BuildSearch(target));
            selector.Open();

            // MoveFirst is called only when there is at least one row. An empty selection returns
            // its iterator unmoved.
            if (!selector.EOF)
                selector.MoveFirst();

            return selector.Iterator;
        }

        private DbWriterTarget CreateTarget(List<string> values)
        {
            // A rejected target keeps its values but has no connection string, since a missing
            // value would leave an unresolved token.
            DbWriterTarget target = new DbWriterTarget { Values = values, RejectionReason = RejectionReason(values) };
            if (!target.IsRejected)
                target.ConnectionString = DbConnectionParameters.Resolve(_connectionString, ValueMap(values));

            return target;
        }

        /// <summary>The reason a target is rejected - a parameter resolving to an empty value - or empty when valid.</summary>
        private string RejectionReason(List<string> values)
        {
            for (int i = 0; i < values.Count; i++)
            {
                // Values line up by index with _parameters, so the reason names the first empty
                // parameter in declaration order.
                if (string.IsNullOrEmpty(values[i]))
                    return string.Format(TransformRsrc.DB_WRITE_DYN_TARGET_MISSING_VALUE, _parameters[i].Name, _parameters[i].FieldName);
            }

            return string.Empty;
        }

        private Dictionary<string, string> ValueMap(List<string> values)
        {
            // Case-insensitive keys let Resolve match %-tokens whatever their case, as Validate
            // matches names ignoring case.
            Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            for (int i = 0; i < values.Count; i++)
                map[_parameters[i].Name] = values[i];

            return map;
        }

        private string BuildSearch(DbWriterTarget target)
        {
            List<string> criteria = new List<string>();
            for (int i = 0; i < target.Values.Count; i++)
                criteria.Add(_parameters[i].FieldName + " = '" + (target.Values[i] ?? string.Empty).Replace("'", "''") + "'");

            return string.Join(" and ", criteria.ToArray());
        }
    }
}
