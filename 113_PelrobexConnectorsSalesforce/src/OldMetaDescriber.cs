/*
 * Caches describe results for one object and for the objects it relates to. Initialise must run
 * first, since it creates the cache and skip lists and stores the client. GenerateDescriptions
 * describes the root object, then describes each child-relationship object in parallel, then
 * describes the reference targets of every cached description in parallel. Task failures go into a
 * bag and are raised as one SalesforceException when the calls finish. Describe reads only the
 * cache and does no fetching.
 */
using Newtonsoft.Json;
using Pelrobex.Connectors.Salesforce;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Resources;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Connectors.Salesforce
{
    public class OldMetaDescriber : IMetaDescriber
    {
        /// <summary>
        /// Holds one entry per object name; a null describe result is stored as well, and later
        /// passes skip it.
        /// </summary>
        private ConcurrentDictionary<string, DescribeSObjectResultSmall> _objectDescriptions;
        private ConcurrentBag<Exception> _exceptions;

        private List<string> _skippedViews;
        private List<string> _skippedRelationships;

        private ForceClient _client;

        public void Initialise(ForceClient client)
        {
            _objectDescriptions = new ConcurrentDictionary<string, DescribeSObjectResultSmall>();
            _exceptions = new ConcurrentBag<Exception>();

            _skippedViews = new List<string>();
            // Child relationships with these names are not described.
            _skippedViews.Add("Events");
            _skippedViews.Add("FeedSubscriptionsForEntity");
            _skippedViews.Add("Histories");
            _skippedViews.Add("Tasks");
            _skippedViews.Add("Notes");
            _skippedViews.Add("Emails");
            _skippedViews.Add("Feeds");

            _skippedRelationships = new List<string>();
            // Reference fields whose relationship has one of these names are not followed.
            _skippedRelationships.Add("CreatedBy");
            _skippedRelationships.Add("LastModifiedBy");
            _skippedRelationships.Add("Parent");
            _skippedRelationships.Add("InsertedBy");
            _skippedRelationships.Add("Owner");
            _skippedRelationships.Add("Relation");

            _client = client;
        }

        public void GenerateDescription(string importId, bool isWrite)
        {
        }

        public void GenerateDescriptions(string importId, bool isWrite, string lastQueried)
        {
            // The bag is replaced on each call, so only failures from this run are reported. The
            // cache is kept between calls.
            _exceptions = new ConcurrentBag<Exception>();
            DescribeSObjectResultSmall sObjectDescribe = _client.Describe(importId);

            // TryAdd does not overwrite, so a repeated importId keeps its earlier entry in the
            // cache while this call still uses the fresh result.
            _objectDescriptions.TryAdd(importId, sObjectDescribe);

            if (sObjectDescribe == null) return;
            eERPUpdateOperation operation = DetermineUpdateOperation(sObjectDescribe);
            // For a write, an object that can be neither created nor updated gets no related
            // descriptions.
            if (isWrite && operation == default(eERPUpdateOperation)) return;

            using (CancellationTokenSource cts = new CancellationTokenSource())
            {
                GenerateDescriptions(sObjectDescribe, cts);
            }

            // Only the first collected failure of this call is reported.
            if (_exceptions.Count > 0)
            {
                throw new SalesforceException(_exceptions.First().Message,"","");
            }
        }

        private eERPUpdateOperation DetermineUpdateOperation(DescribeSObjectResultSmall sObjectDescribe)
        {
            // Example: createable true, updateable false gives eInsert; both false gives the
            // enum's default, which is what the write check above tests for.
            if (sObjectDescribe.createable && sObjectDescribe.updateable) return eERPUpdateOperation.eUpdateInsert;
            if (!sObjectDescribe.createable && sObjectDescribe.updateable) return eERPUpdateOperation.eUpdate;
            if (sObjectDescribe.createable && !sObjectDescribe.updateable) return eERPUpdateOperation.eInsert;
            return default(eERPUpdateOperation);
        }

        private SystemImport CreateBlankImport(DescribeSObjectResultSmall sObject, eERPUpdateOperation importType)
        {
            SystemImport import = new SystemImport(sObject.name, sObject.label, importType);

            //Results items
            import.Options.Add(new KeyValuePair<string, string>(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, "/records"));
            return import;
        }

        private void GenerateDescriptions(DescribeSObjectResultSmall sObjectDescribe, CancellationTokenSource cts)
        {
            CancellationToken token = cts.Token;

            List<Task> tasks = new List<Task>();

            // LongRunning asks the default scheduler for dedicated threads rather than pool
            // threads, since each task blocks on a remote describe call.
            TaskFactory factory = new TaskFactory(CancellationToken.None, TaskCreationOptions.LongRunning, TaskContinuationOptions.None, TaskScheduler.Default);

            var children = GetChildren(sObjectDescribe);
            children.ForEach((ChildRelationshipSmall relationship) =>
            {
                Task descriptionTask = factory.StartNew(() => AddDescription(relationship.childSObject));
                // The continuation copies the describe task's AggregateException into the bag,
                // because waiting below does not rethrow task faults.
                Task cleanupTask = descriptionTask.ContinueWith(t => { if (descriptionTask.IsFaulted) _exceptions.Add(t.Exception); }, token);
                tasks.Add(descriptionTask);
                tasks.Add(cleanupTask);
            });

            //wait for all of these to finish
            foreach (Task task in tasks)
            {
                // WaitAny on a single task waits until that task completes, whether it ends in
                // success or fault, so looping over the list waits for every task.
                Task.WaitAny(task);
            }

            tasks.Clear();

            // The keys are copied before looping because the tasks started here add entries to the
            // same dictionary. Objects added in this pass are not scanned for further references.
            _objectDescriptions.Keys.ToList().ForEach(key =>
            {
                var description = _objectDescriptions[key];
                if (description == null) return;

                var refFields = GetReferenceFields(description);

                refFields.ForEach((FieldSmall field) =>
                {
                    string objectName = field.referenceTo;
                    Task descriptionTask = factory.StartNew(() => AddDescription(objectName));
                    Task cleanupTask = descriptionTask.ContinueWith(t => { if (descriptionTask.IsFaulted) _exceptions.Add(t.Exception); }, token);
                    tasks.Add(descriptionTask);
                    tasks.Add(cleanupTask);
                });
            }
            );

            //wait for all of these to finish
            foreach (Task task in tasks)
            {
                Task.WaitAny(task);
            }
        }

        private void AddDescription(string name)
        {
            // Two tasks can pass this check for the same name at once; both then call Describe,
            // and TryAdd keeps whichever result arrives first.
            if (_objectDescriptions.ContainsKey(name)) return;

            DescribeSObjectResultSmall description = _client.Describe(name);
            _objectDescriptions.TryAdd(name, description);
        }

        public DescribeSObjectResultSmall Describe(string importId)
        {
            // The indexer throws KeyNotFoundException for an object that no earlier
            // GenerateDescriptions call cached.
            return _objectDescriptions[importId];
        }

        private List<ChildRelationshipSmall> GetChildren(DescribeSObjectResultSmall description)
        {
            // A relationship with a null name is not in the skip list, so it is kept.
            return description.childRelationships.Where(r => !_skippedViews.Contains(r.relationshipName)).ToList();
        }

        private List<FieldSmall> GetReferenceFields(DescribeSObjectResultSmall description)
        {
            // Fields qualify only when their relationship is not in the skip list and referenceTo
            // names a target object.
            return description.fields.Where(f => !_skippedRelationships.Contains(f.relationshipName)).Where(f => !string.IsNullOrWhiteSpace(f.referenceTo)).ToList();
        }
    }
}
