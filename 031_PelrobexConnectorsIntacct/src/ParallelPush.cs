/*
 * Pushes transactions concurrently. Process reads every record first and splits them into lanes so
 * that records sharing a key stay on one lane, in input order. It then runs each lane's own
 * TransformWrite on its own thread, writing through a PushBatch that groups records into requests.
 * The requester logs on before the threads start and is given a gate that each lane enters while
 * it runs. The first failure makes lanes stop beginning records. Later errors are only logged, and
 * records reported as posted after that failure are collected so the final exception can name
 * them.
 */
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Xml;

namespace Pelrobex.Connectors.Intacct
{
	/// <summary>
	/// Runs a push across concurrent request lanes. A failure stops every lane and the records
	/// posted after it are identified in the abort message.
	/// </summary>
	internal sealed class ParallelPush
	{
		private readonly TransformDefinition _tfmDef;
		private readonly IntacctIOController _controller;
		private readonly Func<PushBatch, IOutputWriter> _createWriter;
		private readonly ConfigurationServices _configurationServices;
		private readonly PushConcurrency _concurrency;
		/// <summary>
		/// Maps each record's XML node back to its LaneRecord, so OnPosted can find a posted
		/// transaction's position through its Data node.
		/// </summary>
		private readonly Dictionary<XmlNode, LaneRecord> _records = new Dictionary<XmlNode, LaneRecord>();
		private readonly List<LaneRecord> _postedAfterFailure = new List<LaneRecord>();
		private ITransformAuditController _auditController;
		/// <summary>
		/// Holds the first failure; once it is set, Stopping is true for every lane.
		/// </summary>
		private Exception _failure;

		public ParallelPush(TransformDefinition tfmDef, IntacctIOController controller, Func<PushBatch, IOutputWriter> createWriter, ConfigurationServices configurationServices, PushConcurrency concurrency)
		{
			_tfmDef = tfmDef;
			_controller = controller;
			_createWriter = createWriter;
			_configurationServices = configurationServices;
			_concurrency = concurrency;
		}

		public void Process(TransactionIterator iterator, ITransformAuditController auditController)
		{
			_auditController = auditController;
			List<LaneRecord> records = ReadRecords(iterator);
			if (records.Count == 0)
				return;

			IntacctProcessRequester requester = _controller.ProcessRequester;
			requester.GetSessionId(); // log on once, on this thread, so that no lane has to
			PushGate gate = new PushGate();
			requester.Gate = gate;
			try
			{
				List<Lane> lanes = AssignLanes(records).Select((laneRecords, index) => CreateLane(laneRecords, index + 1, requester)).ToList();
				CultureInfo culture = CultureInfo.CurrentCulture;
				CultureInfo uiCulture = CultureInfo.CurrentUICulture;
				// New threads do not take the caller's current culture, so each lane copies it and
				// values are formatted and parsed as on the calling thread.
				List<Thread> threads = lanes.Select(lane => new Thread(() => { Thread.CurrentThread.CurrentCulture = culture; Thread.CurrentThread.CurrentUICulture = uiCulture; Run(lane, gate); }) { IsBackground = true, Name = $"Intacct push lane {lane.Number}" }).ToList();
				threads.ForEach(thread => thread.Start());
				// All lanes finish before the failure is examined.
				threads.ForEach(thread => thread.Join());
			}
			finally
			{
				// Cleared in finally so the requester is left without the gate even if starting
				// the lanes throws.
				requester.Gate = null;
			}

			if (_failure == null)
				return;
			if (_postedAfterFailure.Count == 0)
				ExceptionDispatchInfo.Capture(_failure).Throw();

			// Sorted by input position, so the list follows the source order whichever lane posted
			// each record.
			string keys = String.Join(", ", _postedAfterFailure.OrderBy(record => record.Position).Select(Name));
			throw new IntacctException(String.Format(IntacctRsrc.ABORT_POSTED_AFTER_FAILURE, _failure.Message, Environment.NewLine, keys), _failure);
		}

		private bool Stopping => _failure != null;

		private void Run(Lane lane, PushGate gate)
		{
			gate.Enter();
			try
			{
				lane.Write.Process();
				// Buffered records are not flushed once a failure has stopped the push.
				if (!Stopping)
					lane.Batch.Flush();
			}
			catch (Exception ex)
			{
				// Current is null if the lane failed before it began any record.
				Fail(lane.Records.Current?.Transaction, ex);
			}
			finally
			{
				gate.Exit();
			}
		}

		// The first failure stops every lane, so anything that follows it is logged here and nothing else.
		private void Fail(Transaction transaction, Exception ex)
		{
			if (Stopping)
				LogError(transaction, ex);
			else
				_failure = ex;
		}

		private void LogError(Transaction transaction, Exception ex)
		{
			_auditController.OnError(_tfmDef.TransformId, new List<ErrorEntry> { new ErrorEntry { ErrorReason = ex.Message, ResultCode = ex.GetType().Name } }, transaction);
		}

		private void LogWarning(Transaction transaction, string warning)
		{
			_auditController.OnWarning(_tfmDef.TransformId, new List<ErrorEntry> { new ErrorEntry { ErrorReason = warning, ResultCode = "XL03000010" } }, transaction);
		}

		private Lane CreateLane(List<LaneRecord> records, int number, IntacctProcessRequester requester)
		{
			// Each lane gets its own batch, tagged lane1, lane2 and so on, reporting late
			// failures, posts and warnings back here.
			PushBatch batch = new PushBatch(requester, _concurrency.RecordsPerRequest, $"lane{number}", OnLateFailure, OnPosted, LogWarning);
			LaneRecords laneRecords = new LaneRecords(records, key => BeginRecord(batch, key));
			TransformWrite write = new TransformWrite(_configurationServices);
			write.CreateController(_auditController, _tfmDef, new TransactionIterator(laneRecords, _tfmDef, _configurationServices), _controller.ForLane(batch), _createWriter(batch));
			return new Lane(number, write, batch, laneRecords);
		}

		/// <summary>
		/// Returning false once stopping ends the lane's record enumeration, so no further records
		/// are begun.
		/// </summary>
		private bool BeginRecord(PushBatch batch, string key)
		{
			if (!Stopping)
				batch.BeginRecord(key);
			return !Stopping;
		}

		private void OnPosted(Transaction transaction)
		{
			if (Stopping)
				_postedAfterFailure.Add(_records[transaction.Data]);
		}

		private void OnLateFailure(Transaction transaction, Exception ex)
		{
			// Abort makes a late failure the push's failure; Ignore and Log only record it; any
			// other action does nothing.
			switch (_tfmDef.AuditDefinition.ErrorAction)
			{
				case eTransformErrorAction.Abort:
					Fail(transaction, ex);
					break;
				case eTransformErrorAction.Ignore:
				case eTransformErrorAction.Log:
					LogError(transaction, ex);
					break;
			}
		}

		private List<LaneRecord> ReadRecords(TransactionIterator iterator)
		{
			List<LaneRecord> records = new List<LaneRecord>();
			while (iterator.Read())
			{
				Transaction transaction = iterator.Item();
				// Positions are 1-based and follow the iterator's order across all lanes.
				LaneRecord record = new LaneRecord(iterator.CurentXmlNode, transaction, RecordKey(transaction), records.Count + 1);
				records.Add(record);
				_records[record.Node] = record;
			}
			return records;
		}

		// A record that shares its key with an earlier record goes to that record's lane.
		private List<List<LaneRecord>> AssignLanes(List<LaneRecord> records)
		{
			// Never more lanes than records, e.g. 3 records with a maximum of 8 give 3 lanes.
			int laneCount = Math.Min(_concurrency.MaxConcurrentRequests, records.Count);
			List<List<LaneRecord>> lanes = Enumerable.Range(0, laneCount).Select(_ => new List<LaneRecord>()).ToList();
			Dictionary<string, int> laneByKey = new Dictionary<string, int>();
			int next = 0;
			foreach (LaneRecord record in records)
			{
				int lane;
				// Unkeyed records and first-seen keys go round-robin. With 2 lanes, keys A, B, A,
				// null go to lanes 0, 1, 0, 0.
				if (record.Key == null || !laneByKey.TryGetValue(record.Key, out lane))
				{
					lane = next;
					next = (next + 1) % laneCount;
					if (record.Key != null)
						laneByKey.Add(record.Key, lane);
				}
				lanes[lane].Add(record);
			}
			// Lanes can stay empty when keys repeat, e.g. 2 records with one key fill only lane 0
			// of 2, and empty lanes are dropped.
			return lanes.Where(lane => lane.Count > 0).ToList();
		}

		private string RecordKey(Transaction transaction)
		{
			string fields = _tfmDef.Options.GetProperty("datacheckfield") ?? String.Empty;
			// Takes the first listed field that is set, e.g. "DOCNO, CUSTID" with only CUSTID set
			// gives "CUSTID=<value>".
			string keyField = fields.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(field => field.Trim()).FirstOrDefault(field => IsSet(transaction, field));
			if (keyField != null)
				return keyField + "=" + transaction.GetValue<string>(keyField);
			// Used only when both fields are set; otherwise the key is null and the record is not
			// grouped.
			if (IsSet(transaction, "TYPENAME") && IsSet(transaction, "FROM_CURRENCY"))
				return "TYPENAME=" + transaction.GetValue<string>("TYPENAME") + ";FROM_CURRENCY=" + transaction.GetValue<string>("FROM_CURRENCY");
			return null;
		}

		private static bool IsSet(Transaction transaction, string field) => transaction.HasField(field) && transaction.IsFieldSet(field);

		private static string Name(LaneRecord record)
		{
			string name = String.Format(IntacctRsrc.ABORT_POSTED_RECORD, record.Position);
			string logKey = LogKey(record.Transaction);
			return logKey.Length == 0 ? name : $"{name} ({logKey})";
		}

		private static string LogKey(Transaction transaction)
		{
			// Only fields with a positive logkey order that are set take part, joined in that
			// order with " - ".
			IEnumerable<string> parts = transaction.Definition.Select(field => new { field.Name, Order = LogKeyOrder(field) }).Where(field => field.Order > 0 && IsSet(transaction, field.Name)).OrderBy(field => field.Order).Select(field => transaction.GetValue(field.Name).ToString());
			return String.Join(" - ", parts);
		}

		private static int LogKeyOrder(TransformRecordField field)
		{
			int order;
			// A missing or non-integer attribute gives 0, which leaves the field out of the log
			// key.
			return field.HasAttribute(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY) && Int32.TryParse(field.AttributeByName(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY), out order) ? order : 0;
		}

		private sealed class LaneRecord
		{
			public LaneRecord(XmlNode node, Transaction transaction, string key, int position)
			{
				Node = node;
				Transaction = transaction;
				Key = key;
				Position = position;
			}

			public XmlNode Node { get; }
			public Transaction Transaction { get; }
			public string Key { get; }
			public int Position { get; }
		}

		// Exposes one lane's records to the transform export. Moving to the next record begins it
		// in the lane's batch, and stops once the push is stopping.
		private sealed class LaneRecords : XmlNodeList
		{
			private readonly List<LaneRecord> _records;
			private readonly Func<string, bool> _beginRecord;

			public LaneRecords(List<LaneRecord> records, Func<string, bool> beginRecord)
			{
				_records = records;
				_beginRecord = beginRecord;
			}

			public override int Count => _records.Count;

			// The record the transform is currently writing, used to report where a failure occurred.
			public LaneRecord Current { get; private set; }

			public override XmlNode Item(int index) => _records[index].Node;

			public override System.Collections.IEnumerator GetEnumerator() => new Enumerator(this);

			private sealed class Enumerator : System.Collections.IEnumerator
			{
				private readonly LaneRecords _owner;
				private int _index = -1;

				public Enumerator(LaneRecords owner)
				{
					_owner = owner;
				}

				public object Current => _owner._records[_index].Node;

				public bool MoveNext()
				{
					// The next record must be begun before the index moves; if it is refused,
					// enumeration ends where it is.
					if (_index + 1 >= _owner._records.Count || !_owner._beginRecord(_owner._records[_index + 1].Key))
						return false;
					_index++;
					_owner.Current = _owner._records[_index];
					return true;
				}

				public void Reset()
				{
					// Reset does not clear the owner's Current record.
					_index = -1;
				}
			}
		}

		private sealed class Lane
		{
			public Lane(int number, TransformWrite write, PushBatch batch, LaneRecords records)
			{
				Number = number;
				Write = write;
				Batch = batch;
				Records = records;
			}

			public int Number { get; }
			public TransformWrite Write { get; }
			public PushBatch Batch { get; }
			public LaneRecords Records { get; }
		}
	}

	/// <summary>
	/// Read from the system connection settings. Anything missing or unreadable falls back to one.
	/// </summary>
	internal sealed class PushConcurrency
	{
		private PushConcurrency(int maxConcurrentRequests, int recordsPerRequest)
		{
			MaxConcurrentRequests = maxConcurrentRequests;
			RecordsPerRequest = recordsPerRequest;
		}

		public int MaxConcurrentRequests { get; }
		public int RecordsPerRequest { get; }
		/// <summary>
		/// Either setting above 1 counts as parallel, so lanes of one request each or a single lane
		/// with batching both qualify.
		/// </summary>
		public bool IsParallel => MaxConcurrentRequests > 1 || RecordsPerRequest > 1;

		public static PushConcurrency Read(Utils.DTO.SystemConnectorDTO system)
		{
			// Caps are 8 concurrent requests and 50 records per request.
			return new PushConcurrency(Setting(system, "MaxConcurrentRequests", 8), Setting(system, "RecordsPerRequest", 50));
		}

		private static int Setting(Utils.DTO.SystemConnectorDTO system, string name, int limit)
		{
			string value = IntacctProcessRequester.GetFieldFromConnectionString(system, name);
			int number;
			// Parsed values are clamped to between 1 and the cap: "20" for MaxConcurrentRequests
			// gives 8, "0" or "-3" give 1, and anything unparsable gives 1.
			return Int32.TryParse(value?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? Math.Max(1, Math.Min(number, limit)) : 1;
		}
	}
}
