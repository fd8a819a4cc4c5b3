using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// 1 Job can open & process several connectors at runtime. If the number of connector ids is known at design time, the property 
    /// "TransformDefinition.Options.SysConnectSysIds" represents those ids. If the number of connector ids must be derived from a feed set (file, soap response etc..)
    /// we need some way of extracting these ids from the transaction.
    /// This class provides an interface to the poorly designed transaction selector / iterator combination, which will are called
    /// "get set id" - "get only ids which are in list" - "use iterator to iterate between first and last, returning only selected ιd"
    /// </summary>
    internal class SystemConnectorIdSelector
    {
        private readonly TransformDefinition _tfmDef;
        private readonly TransactionFactory _trnFctry;

        /// <summary>
        /// The dynamic company option defaults to false when it is absent, so ids come only from
        /// the static option list.
        /// </summary>
        public SystemConnectorIdSelector(TransactionFactory transactionFactory)
        {
            _trnFctry = transactionFactory;
            _tfmDef = _trnFctry.TransformDefinition;
            if (_tfmDef.Options.HasProperty(GlobalResources.SYS_CONNECT_DYN_SYS_CONNECT_OPT))
                SupportsDynamicCompany = _tfmDef.Options.GetProperty<bool>(GlobalResources.SYS_CONNECT_DYN_SYS_CONNECT_OPT);
            else
                SupportsDynamicCompany = false; // Default it to enforce behaviour 
        }

        public bool SupportsDynamicCompany { get; private set; }

        /// <summary>
        /// Distinct company ids in first-seen order, taken from every transaction; the list is
        /// empty when dynamic companies are off.
        /// </summary>
        public List<string> DynamicCompanyIds
        {
            get
            {
                List<string> ids = new List<string>();
                if (SupportsDynamicCompany)
                {
                    TransactionIterator iterator = _trnFctry.CreateTransactionIterator();
                    while (iterator.Read())
                    {
                        string compId = iterator.Item().GetValue<string>(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD);
                        if (!ids.Contains(compId))
                            ids.Add(compId);
                    }
                }
                return ids;
            }
        }

        public TransactionIterator CreateIterator(string systemConnectorId)
        {
            // An id holding a single quote is put between double quotes, so the id stays a single
            // literal within the expression.
            string quote = systemConnectorId != null && systemConnectorId.Contains("'") ? "\"" : "'";
            string criteria = $"{GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD} = {quote}{systemConnectorId}{quote}";

            string entryPointTransaction = _tfmDef.TopRecordDefinition.RecordId;
            TransactionSelector selector = _trnFctry.CreateTransactionSelector();
            selector.ReturnTransaction = entryPointTransaction;     
            selector.AddSearch(entryPointTransaction, criteria);
            selector.Open();
            // When the selector has no matches, the iterator is returned unpositioned.
            if (!selector.EOF) 
                selector.MoveFirst(); // positions the iterator

            return selector.Iterator;
        }
    }
}
