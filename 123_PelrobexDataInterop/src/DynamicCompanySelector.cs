/*
 * Finds which company ids a transform's data refers to, and builds a transaction iterator for each
 * id. Both use transaction selectors over the top record of the transform definition. The
 * TransactionFactory given to the constructor supplies the definition and the selectors. The
 * constructor decides once whether the dynamic company option is on.
 */
using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Data.Interop
{
    internal class DynamicCompanySelector
    {

        private readonly TransactionFactory _trnFctry;
        private readonly TransformDefinition _tfmDef;

        public DynamicCompanySelector(TransactionFactory transactionFactory)
        {
            _trnFctry = transactionFactory;
            _tfmDef = _trnFctry.TransformDefinition;

            // A missing option counts as off; when the option is present, its value is read as a
            // bool.
            if (_tfmDef.Options.HasProperty(GlobalResources.SYS_CONNECT_DYN_SYS_CONNECT_OPT))
            {
                SupportsDynamicCompany = _tfmDef.Options.GetProperty<bool>(GlobalResources.SYS_CONNECT_DYN_SYS_CONNECT_OPT);
            }
            else
            {
                SupportsDynamicCompany = false;
            }
        }

        public bool SupportsDynamicCompany { get; private set; }

        /// <summary>
        /// Each get runs a fresh selector search over all top records and returns the ids without
        /// duplicates, in first-seen order. For example, field values C01, C02, C01 give [C01,
        /// C02]. With the option off, it returns an empty list without searching.
        /// </summary>
        public List<string> DynamicCompanyIds
        {
            get
            {

                List<string> ids = new List<string>();

                if (SupportsDynamicCompany)
                {
                    TransactionSelector selector = CreateTransactionSelector("*");

                    while (selector.Read())
                    {
                        string sysConnectorId = selector.Item.GetValue<string>(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD);

                        if (!ids.Contains(sysConnectorId))
                        {
                            ids.Add(sysConnectorId);
                        }
                    }

                }

                return ids;
            }
        }

        private TransactionSelector CreateTransactionSelector(string search)
        {
            string tran = _tfmDef.TopRecordDefinition.RecordId;
            TransactionSelector selector = _trnFctry.CreateTransactionSelector();

            selector.ReturnTransaction = tran;
            selector.AddSearch(tran, search);
            selector.Open();

            // MoveFirst is called only when the result has rows, so an empty result comes back
            // unmoved with EOF set.
            if (!selector.EOF)
            {
                selector.MoveFirst();
            }

            return selector;
        }

        /// <summary>
        /// The id is placed inside single quotes in the search text unchanged, for example id "C01"
        /// gives the field name followed by " = 'C01'"; an id holding a single quote goes inside
        /// double quotes instead.
        /// </summary>
        public TransactionIterator CreateIterator(string systemConnectorId)
        {
            string quote = systemConnectorId != null && systemConnectorId.Contains("'") ? "\"" : "'";
            TransactionSelector selector = CreateTransactionSelector(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD + " = " + quote + systemConnectorId + quote);
            return selector.Iterator;
        }


    }
}
