/*
 * Rebuilds the records of an input transform in this transform's record layout, and skips all work
 * when every record and field hash code already agrees. The constructor builds a ProcessMap tree
 * that mirrors the output record definitions. When the hashes differ, it also detaches the input's
 * top node from /DATA and prepares the insert context and the deletion list. ProcessAsync then
 * walks the input depth-first with one shared iterator, inserts new records and deletes the copied
 * source nodes in deferred batches.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using Pelrobex.Data;
using Pelrobex.JobDefinition;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{

	[TransformType(TransformType = TransformTypes.eTranslate )]
	class TransformTranslate : ITransformController
	{
		/// <summary>
		/// Queued source nodes are deleted once more than this many have built up, counted across
		/// every level of the record tree.
		/// </summary>
		const int MAKE_TRANSLATE_BATCH_SIZE = 150000;

		#region instance variables

		string _tfmId;
		TransformDefinition _tfmDef;

		TransactionFactory _tranFactory;

		TransformDefinition _inputDefinition;
		TransactionFactory _inputFactory;
		ITransformAuditController _auditController;
		Utils.Services.ConfigurationServices _configurationServices;
		
		TransactionIterator _parentIterator;
		/// <summary>
		/// Allocated only when the hashes differ, which is the same condition under which
		/// PerformTransform runs.
		/// </summary>
		List<System.Xml.XmlNode> _nodesToDelete;
		int _nodeToDeleteCount;
		ProcessMap _entryMap;
		TransactionContext _entryContext;

		#endregion

		public TransformTranslate( TransformDefinition inputDefinition, ITransformAuditController auditController, TransactionFactory transactionFactory, bool designMode, Utils.Services.ConfigurationServices configurationServices )
		{
			_tfmDef = transactionFactory.TransformDefinition;
			_tfmId = _tfmDef.TransformId;

			_inputDefinition = inputDefinition;
			_configurationServices = configurationServices;
			_inputFactory = new TransactionFactory( _inputDefinition, transactionFactory.Data, configurationServices );
			_tranFactory = transactionFactory;

			_entryMap = BuildProcessingMap( _tfmDef.TopRecordDefinition );

			_parentIterator = _inputFactory.CreateTransactionIterator();
			// With no input records, construction stops here and leaves the insert context, the
			// audit controller and the deletion list unset.
			if ( _parentIterator.EOF ) return;
			
			if ( !HashesMatch( _entryMap ) )
			{
				var data = _tranFactory.Data.SelectSingleNode( "/DATA" );
				// The input top record's hash code serves as the XPath to its top node under
				// /DATA.
				var inputData = data.SelectSingleNode( _inputDefinition.TopRecordDefinition.HashCode );
				_entryContext = new TransactionContext( data );

				// The node is detached after the input iterator has already been created over it.
				XmlHelper.DeleteNode( inputData );

				_auditController = auditController;

				_nodesToDelete = new List<System.Xml.XmlNode>();
			} 
		}
		
		/// <summary>
		/// Pairs each output record with the input record named by its import id attribute, and
		/// each output field with the input field named by its import field name. HashesMatch holds
		/// only when the field hash codes agree in the same order and the two record hash codes are
		/// equal. Children stays null for leaf records.
		/// </summary>
		private ProcessMap BuildProcessingMap( TransformRecordDefinition recDef )
		{
			var inputRecId = recDef.Attributes.AttributeByName( GlobalResources.XML_GENERIC_IMPORT_ID_ATTR );
			var inputDefinition = _inputDefinition[inputRecId];

			var fldIds = recDef.FieldIds();
			var hashes = recDef.FieldHashCodes();
			var inputFldNames = fldIds.Select( id => recDef.FieldByName(id).AttributeByName( GlobalResources.XML_ATTR_IMPORT_FLD_NAME ) ).ToList();
			var inputHashes = inputFldNames.Select( id => inputDefinition.FieldByName(id).HashCode ).ToList();

			var processMap = new ProcessMap() { RecordId = inputRecId,
						RecordDefinition = recDef,
						DestinationAccessId = _tranFactory.CreateAccessStrategy( recDef.RecordId, fldIds ), 
						SourceAccessId = _inputFactory.CreateAccessStrategy( inputRecId, inputFldNames ),
						HashesMatch = inputHashes.SequenceEqual(hashes) && ( inputDefinition.HashCode == recDef.HashCode ) };

			foreach( var child in recDef.ChildrenRecords )
			{
				if ( processMap.Children == null ) processMap.Children = new List<ProcessMap>();
				processMap.Children.Add( BuildProcessingMap( child ) );
			}

			return processMap;
		}

		private void PerformTransform( ProcessMap processMap, TransactionContext insertContext )
		{
			while ( _parentIterator.Read() ) // throw cancellation into here
			{
				_cancellationToken.ThrowIfCancellationRequested();

				if ( _nodeToDeleteCount > MAKE_TRANSLATE_BATCH_SIZE )
				{
					ReleaseDeletedNodes();
				}

				var tfmParentRec = _parentIterator.Item(); // get transaction on date transform for correct context		
			
				// The input values come back in the order of the output fields, because the source
				// field names were derived from them, so they pass straight to BulkSetFieldValue.
				var values = tfmParentRec.BulkGetValueNullReturn( processMap.SourceAccessId );

				var newRec = _tranFactory.CreateNewTransaction( processMap.RecordDefinition );
				_auditController.OnProcess( _tfmId, newRec );
				newRec.BulkSetFieldValue( processMap.DestinationAccessId, values, true );

				TransactionFactory.InsertTransaction( insertContext, newRec ); // inserts new or existsing transaction into third party file
				var newRecCtx = newRec.Context; // the context the new rec was inserted into

				if ( processMap.Children != null )
				{
					// A false MoveChild means this input record has no child of that type.
					// Otherwise the children are inserted into newRec's context, and MoveParent
					// restores the iterator for the next sibling read.
					foreach ( var child in processMap.Children )
					{
						if ( _parentIterator.MoveChild( child.RecordId ) ) // moves to the child transactions which are "in" out to be translated parent
						{
							PerformTransform( child, newRecCtx );
							_parentIterator.MoveParent();
						}
					}
				}

				// mark parent records to be deleted at a future point (this is to make it faster)
				_nodesToDelete.Add( tfmParentRec.Data );
				_nodeToDeleteCount ++;
			}
			
		}


		/// <summary>
		/// The walk is depth-first and stops at the first false flag, so a mismatch in the first
		/// child skips every later sibling.
		/// </summary>
		private bool HashesMatch( ProcessMap processMap )
		{
			var total = processMap.HashesMatch;
			if ( !total ) return total;

			if ( processMap.Children != null ) // checks sequntially... futher checks necesary if matched 
			foreach( var child in processMap.Children )
			{
				total = total & HashesMatch(child);
				if ( !total ) return total;
			}

			return total;
		}

		private void ReleaseDeletedNodes()  // empties items in nodes to delete and clears the list
		{
			_nodesToDelete.ForEach( node => 
			{
				// A node whose ParentNode is null is already out of the document, so it is
				// skipped.
				if ( node.ParentNode != null) Pelrobex.Utils.XmlHelper.DeleteNode( node );
			} );

			_nodesToDelete.Clear();
			_nodeToDeleteCount = 0;
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		// every recordId, fieldId is reference
		private class ProcessMap
		{
			public TransformRecordDefinition RecordDefinition { get; set; } // this is the definition for the output only
			/// <summary>
			/// Holds the input record id, not the output one; MoveChild uses it to find the source
			/// children.
			/// </summary>
			public string RecordId { get; set; }
			public int SourceAccessId { get; set; }
			public int DestinationAccessId { get; set; }
			public bool HashesMatch { get; set; }
			public List<ProcessMap> Children { get; set; }
		}


		CancellationToken _cancellationToken;
		/// <summary>
		/// Runs synchronously and returns a completed task; cancellation is checked once per input
		/// record.
		/// </summary>
		public System.Threading.Tasks.Task ProcessAsync(CancellationToken cancellationToken)
		{
			_cancellationToken = cancellationToken;
			if ( HashesMatch( _entryMap ) ) return System.Threading.Tasks.Task.CompletedTask; // check if processing is necessary
#pragma warning disable S4158 // Variable is assigned the same value repeatedly without being used in between.
			PerformTransform( _entryMap, _entryContext );
#pragma warning restore S4158 // Variable is assigned the same value repeatedly without being used in between.
			return System.Threading.Tasks.Task.CompletedTask;
		}

	}
}
