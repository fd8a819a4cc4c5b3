/*
 * Replays a fixed block of text as an IO controller's only input. The first FetchNextTextData
 * returns the data and sets EOF, and ResetController clears the flag so the same data can be read
 * again. It has no controller fields, returns null for every field and ignores options, while
 * binary reads, writes and the Monitor property throw NotImplementedException.
 */
using System.Collections.Generic;
using Pelrobex.JobDefinition;

namespace Pelrobex.Data.Transform
{
    // Essentially a message bus which takes a block of message content and a HTTP request and makes it available within a transform.
    public class ResponeReplayIOController : IOControllerAdapter
    {
        #region Fields
        private readonly string _data;
        /// <summary>
        /// Drives EOF: it is false until the data has been fetched once and false again after
        /// ResetController.
        /// </summary>
        private bool _hasFetched = false;
        #endregion Fields

        #region Constructor / Destructor
        /// <summary>
        /// The base receives the options of the transform definition's IO controller, so tfmDef and
        /// its IOController must be non-null.
        /// </summary>
        public ResponeReplayIOController(TransformDefinition tfmDef, string data) : base(tfmDef, tfmDef.IOController.Options, null)
        {
            _data = data;
        }
        #endregion Constructor / Destructor

        #region Properties
        public override List< string> ControllerFields => new List<string>();
        public override bool EOF => _hasFetched;
        public override bool SupportsMonitor => false;
        public override bool Monitor { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
        #endregion Properties

        #region Methods
        public override void BeginTransaction()
        {
        }

        public override void Commit()
        {
        }

        public override byte[] FetchNextBinaryData() => throw new System.NotImplementedException();

        public override string FetchNextTextData()
        {
            _hasFetched = true;
            return _data;
        }

        public override string GetField(string field) => null;

        public override bool IsValidController() => true;

        public override void ResetController(Transaction transaction)
        {
            _hasFetched = false;
        }

        public override void SetOption(string option, object value)
        {
        }

        public override string WriteDataSet(string text, Transaction transaction) => throw new System.NotImplementedException();

        public override byte[] WriteDataSet(byte[] data, Transaction transaction) => throw new System.NotImplementedException();

        public override R WriteDataSet<R, W>(W stream, Transaction transaction) => throw new System.NotImplementedException();
        #endregion Methods
    }
}
