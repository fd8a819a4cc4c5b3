/*
 * Message types that carry the iterator state and object description for one unit of work, along
 * with fields a processor fills in afterwards: an error flag, the response text and a continuation
 * flag.
 */
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors.Salesforce.Dataflow.Model
{
    public class BaseMessage
    {
        public BaseMessage(TransactionIterator.IteratorState state, DescribeSObjectResultSmall description)
        {
            State = state;
            Description = description;
        }
        /// <summary>
        /// State and Description are fixed at construction, while IsError, Response and
        /// IsContinuation stay writable for later stages.
        /// </summary>
        public TransactionIterator.IteratorState State { get; }
        public DescribeSObjectResultSmall Description { get; }
        public bool IsError { get; set; }
        public string Response { get; set; }
        public bool IsContinuation { get; set; }
    }


    /// <summary>
    /// The three subclasses add no members, so only their runtime type tells a composite message
    /// from a hierarchical or flat tree message.
    /// </summary>
    public class ProcessCompositeMessage : BaseMessage
    {
        public ProcessCompositeMessage(TransactionIterator.IteratorState state, DescribeSObjectResultSmall description)
            : base(state, description)
        { }
    }

    public class ProcessTreeHierarchichalMessage : BaseMessage
    {
        public ProcessTreeHierarchichalMessage(TransactionIterator.IteratorState state, DescribeSObjectResultSmall description)
            : base(state, description)
        { }
    }

    public class ProcessTreeFlatMessage : BaseMessage
    {
        public ProcessTreeFlatMessage(TransactionIterator.IteratorState state, DescribeSObjectResultSmall description)
            : base(state, description)
        { }
    }

}
