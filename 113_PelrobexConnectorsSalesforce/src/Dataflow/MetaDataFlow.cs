/*
 * Walks Salesforce object metadata outward from Account with TPL Dataflow blocks. Each child
 * object of Account is described. The lookup targets found in its fields are then described once
 * each. All results go into the shared _descriptions map. SetSkippedObjects must run first,
 * because the filtering helpers and the block delegates read its three sets. Completion flows from
 * describeChild through getLookupRelationships to lookupObject, so waiting on lookupObject's
 * completion waits for the whole chain.
 */
using Pelrobex.Connectors.Salesforce.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks.Dataflow;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    public class MetaDataFlow
    {
        private ForceClient _client;
        private HashSet<string> _skippedViews;
        private HashSet<string> _skippedRelationships;
        private HashSet<string> _skippedObjects;

        /// <summary>
        /// Maps each object name to its description. A null value marks a name whose describe call
        /// is in progress, so the name already counts as taken.
        /// </summary>
        private ConcurrentDictionary<string, DescribeSObjectResultSmall> _descriptions;
        private DescriptionResponseParser _parser;

        public void DataFlowTest(ForceClient client)
        {
            _client = client;
            _parser = new DescriptionResponseParser();
            SetSkippedObjects();

            // Each block's parallelism is derived from half the processor count, so on 8 cores
            // this is 16, the next is 4 and the third is 1; on a single core the halving is
            // raised to 1 so every block keeps a positive parallelism.
            var executionBlockOptions1 = new ExecutionDataflowBlockOptions { MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount / 2) * 4, SingleProducerConstrained = true, EnsureOrdered = false };
            var executionBlockOptions2 = new ExecutionDataflowBlockOptions { MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount / 2) * 1, SingleProducerConstrained = true, EnsureOrdered = false };
            var executionBlockOptions3 = new ExecutionDataflowBlockOptions { MaxDegreeOfParallelism = 1, SingleProducerConstrained = true, EnsureOrdered = false };

            TransformBlock<string, DescribeSObjectResultSmall> describeChild = new TransformBlock<string, DescribeSObjectResultSmall>(name =>
            {
                // The null placeholder goes in before the remote call, so lookupObject's
                // ContainsKey check sees the name while Describe is still running.
                _descriptions.TryAdd(name, null);
                var desc = client.Describe(name);
                _descriptions[name] = desc;
                return desc;
            }, executionBlockOptions2);

            // Turns one description into the target object names of its lookup fields. Each name
            // becomes a separate message for lookupObject.
            TransformManyBlock<DescribeSObjectResultSmall, string> getLookupRelationships = new TransformManyBlock<DescribeSObjectResultSmall, string>(desc =>
            {
                var lookups = GetReferenceFields(desc);
                var set = new HashSet<FieldSmall>(lookups);

                var names = lookups.AsParallel().Select(field => field.referenceTo);

                return names;
            }, executionBlockOptions1);

            ActionBlock<string> lookupObject = new ActionBlock<string>(name =>
            {
                // A name already in the map, whether described or still in progress, is not
                // described again, and neither is a skipped object.
                if (!_descriptions.ContainsKey(name) && !_skippedObjects.Contains(name))
                {
                    _descriptions.TryAdd(name, null);
                    var desc = _client.Describe(name);
                    _descriptions[name] = desc;
                }
            }, executionBlockOptions2);

            // Builds a SystemImport from a full description, using the object's name, its label
            // and the update operation chosen from its createable and updateable flags.
            TransformBlock<DescribeSObjectResult, SystemImport> describeChildIterative = new TransformBlock<DescribeSObjectResult, SystemImport>(
                (parentDesc) =>
                {
                    var importId = parentDesc.name;
                    var label = parentDesc.labelPlural;
                    var operation = DetermineUpdateOperation(parentDesc);
                    var systemImport = new SystemImport(parentDesc.name, parentDesc.label, operation);
                    systemImport.Options.Add(new KeyValuePair<string, string>("", "/records"));

                    return systemImport;
                }
            );
            JoinBlock<SystemImport, RecordAttributes[]> joinBlock = new JoinBlock<SystemImport, RecordAttributes[]>();

            MetaDataDocument doc = new MetaDataDocument();

            // With PropagateCompletion, completing describeChild ends getLookupRelationships once
            // it drains, and that in turn ends lookupObject.
            var options = new DataflowLinkOptions { PropagateCompletion = true };
            describeChild.LinkTo(getLookupRelationships, options);
            getLookupRelationships.LinkTo(lookupObject, options);
            describeChildIterative.LinkTo(joinBlock.Target1, options);

            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            var description = _client.Describe("Account");
            // The map is created before any name is posted at the next step, because the block
            // delegates write to it as soon as items arrive.
            _descriptions = new ConcurrentDictionary<string, DescribeSObjectResultSmall>();

            var children = GetChildren(description);
            // SendAsync returns false when the block declines a message, so the loop posts the
            // same child name again until it is accepted.
            children.ForEach(async relationship =>
            {
                while (!await describeChild.SendAsync(relationship.childSObject)) ;
            });

            describeChild.Complete();
            // Blocks the calling thread until every lookup target reached through the chain has
            // been handled.
            lookupObject.Completion.Wait();

            stopwatch.Stop();
            var count = _descriptions.Count();
            var time = stopwatch.ElapsedMilliseconds;
        }


        /// <summary>
        /// Wraps an ActionBlock and a BufferBlock as one propagator. Each input adds a
        /// RecordAttributes to a queue. When the action block completes, the queued items are sent
        /// as a single array and the buffer is completed. No array is sent if nothing arrived.
        /// </summary>
        private IPropagatorBlock<DescribeSObjectResultSmall, RecordAttributes[]> CreateRecords()
        {
            Queue<RecordAttributes> batch = new Queue<RecordAttributes>();
            BufferBlock<RecordAttributes[]> send = new BufferBlock<RecordAttributes[]>();
            var transformAction = new ActionBlock<DescribeSObjectResultSmall>(item =>
            {
                RecordAttributes attr = new RecordAttributes();
                batch.Enqueue(attr);
            });

            transformAction.Completion.ContinueWith(async t =>
            {
                if (batch.Any())
                {
                    await send.SendAsync(batch.ToArray());
                }

                send.Complete();
            });

            return DataflowBlock.Encapsulate(transformAction, send);
        }



        private DescribeSObjectResultSmall DescribeObject(string name)
        {
            return _client.Describe(name);
        }

        /// <summary>
        /// Skipped relationship names are removed before grouping by child object. Suppose two
        /// relationships point to the same child and the first is skipped: the second still
        /// represents that child. Only the first survivor per child is kept, and skipped child
        /// objects are dropped last.
        /// </summary>
        internal List<ChildRelationshipSmall> GetChildren(DescribeSObjectResultSmall description)
        {
            return description.childRelationships
                .Where(r => !_skippedViews.Contains(r.relationshipName))
                .GroupBy(r => r.childSObject)
                .Select(grp => grp.First())
                .Where(r => !_skippedObjects.Contains(r.childSObject))
                .ToList();
        }

        /// <summary>
        /// Keeps fields with a non-blank referenceTo whose relationship name is not skipped, one
        /// per target object. For example, three fields that all point to User collapse to the
        /// first of them. The result is then empty if User is a skipped object.
        /// </summary>
        internal List<FieldSmall> GetReferenceFields(DescribeSObjectResultSmall description)
        {
            return description.fields
                .Where(f => !string.IsNullOrWhiteSpace(f.referenceTo))
                .Where(f => !_skippedRelationships.Contains(f.relationshipName))
                .GroupBy(f => f.referenceTo)
                .Select(grp => grp.First())
                .Where(o => !_skippedObjects.Contains(o.referenceTo))
                .ToList();

        }




        /// <summary>
        /// The three sets are rebuilt on each call, so any earlier contents are discarded.
        /// </summary>
        internal void SetSkippedObjects()
        {
            //Tables to ignore
            _skippedViews = new HashSet<string>();
            _skippedViews.Add("Events");
            _skippedViews.Add("FeedSubscriptionsForEntity");
            _skippedViews.Add("Histories");
            _skippedViews.Add("Tasks");
            _skippedViews.Add("Notes");
            _skippedViews.Add("Emails");
            _skippedViews.Add("Feeds");

            //Tables to not import for various reasons
            _skippedObjects = new HashSet<string>();
            _skippedObjects.Add("AccountChangeEvent");
            _skippedObjects.Add("ActivityHistory");
            _skippedObjects.Add("AssetChangeEvent");
            _skippedObjects.Add("CaseChangeEvent");
            _skippedObjects.Add("ContactChangeEvent");
            _skippedObjects.Add("LeadChangeEvent");
            _skippedObjects.Add("OpportunityChangeEvent");
            _skippedObjects.Add("FeedItem");
            _skippedObjects.Add("FeedComment");
            _skippedObjects.Add("ProcessInstanceHistory");
            _skippedObjects.Add("TopicAssignment");

            //Relationships to skip
            _skippedRelationships = new HashSet<string>();
            _skippedRelationships.Add("CreatedBy");
            _skippedRelationships.Add("LastModifiedBy");
            _skippedRelationships.Add("Parent");
            _skippedRelationships.Add("InsertedBy");
            _skippedRelationships.Add("Owner");
            _skippedRelationships.Add("Relation");
            _skippedRelationships.Add("C");
        }

        private static FieldType ConvertEnum(string type)
        {
            return (FieldType)Enum.Parse(typeof(FieldType), type);
        }

        /// <summary>
        /// Both flags set gives update-insert, only updateable gives update, and only createable
        /// gives insert. With neither flag set, the enum's default value is returned.
        /// </summary>
        private Pelrobex.Resources.eERPUpdateOperation DetermineUpdateOperation(DescribeSObjectResult sObjectDescribe)
        {
            if (sObjectDescribe.createable && sObjectDescribe.updateable)
            {
                return Pelrobex.Resources.eERPUpdateOperation.eUpdateInsert;
            }
            else if (sObjectDescribe.createable == false && sObjectDescribe.updateable)
            {
                return Pelrobex.Resources.eERPUpdateOperation.eUpdate;
            }
            else if (sObjectDescribe.createable && sObjectDescribe.updateable == false)
            {
                return Pelrobex.Resources.eERPUpdateOperation.eInsert;
            }

            return default(Pelrobex.Resources.eERPUpdateOperation);
        }
    }
}
