namespace Pelrobex.Connectors.Intacct.Lookup {
    internal interface IWebserviceResult {

        /// <summary>
        /// Called once before GetResult is used.
        /// </summary>
        void Initialise(string resultData);

        /// <summary>
        /// Apply the given query path to extract a result
        /// </summary>
        object GetResult(string queryPath);
    }
}
