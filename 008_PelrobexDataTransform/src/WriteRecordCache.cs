/*
 * Keeps one slot per record id on the single-child chain that leads from the top record toward the
 * commit record; the commit record itself gets no slot. Each slot links to the next one through
 * NextItem. SetCacheItem stores a transaction in an existing slot and ignores any other id.
 * EntryItem returns the slot for the first id in the export sequence, or null if there is none.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data;
using Pelrobex.JobDefinition;

namespace Pelrobex.Data.Transform
{
	public class WriteRecordCache
    {
        readonly List<string> _sequence;
		public WriteRecordCache( TransformDefinition tfmDef, List<string> sequence, string commitTran )
		{
            Cache = new Dictionary<string, WriteRecordCacheItem>();
            CreateCache( tfmDef, commitTran );
            _sequence = sequence;
		}

		/// <summary>
		/// Trace with top record A whose only child is B, whose only child is the commit record C:
		/// A and B get slots, with A linking to B. The loop ends on reaching the commit record or a
		/// record without exactly one child. A record reached that way gets no slot unless it is
		/// the top record, and a commit record at the top adds nothing.
		/// </summary>
		void CreateCache( TransformDefinition tfmDef, string commitTran )
		{
			WriteRecordCacheItem nullParentCacheItem = null;
			WriteRecordCacheItem parentCacheItem = null;
			if ( !String.IsNullOrEmpty( commitTran ) )
			{
				TransformRecordDefinition recDef = tfmDef.TopRecordDefinition;
				do
				{
					if ( recDef.RecordId != commitTran )
					{
						nullParentCacheItem = parentCacheItem;
						parentCacheItem = new WriteRecordCacheItem() { TransactionId = recDef.RecordId };

						if ( nullParentCacheItem != null ) nullParentCacheItem.NextItem = parentCacheItem;
						Cache.Add( recDef.RecordId, parentCacheItem );

						if ( recDef.ChildrenRecords.Count == 1 )
							recDef = recDef.ChildrenRecords[0];
					}
				} while ( ( recDef.RecordId != commitTran ) && ( recDef.ChildrenRecords.Count == 1 ) );
			}
		}
        public Dictionary<string, WriteRecordCacheItem> Cache { get; private set; }

		public WriteRecordCacheItem EntryItem
		{
			get
			{
				if ( _sequence.Count > 0 && Cache.ContainsKey( _sequence[0] ) )
					return Cache[_sequence[0]];
				else 
					return null;
			}
		}

		public void SetCacheItem( string recordId, Transaction data )
		{
			if ( !Cache.ContainsKey( recordId ) ) return;
			Cache[recordId].Data = data;
		}
	}

	public class WriteRecordCacheItem
	{
		public string TransactionId { get; set; }
		public Transaction Data { get; set; }
		public WriteRecordCacheItem NextItem { get; set; }
	}
}
