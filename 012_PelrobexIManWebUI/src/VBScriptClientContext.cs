namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// This class contains the information required to generate the VBScript Code for a 'context' parameter
    /// eg. "AssetType.AssetTypeName" - where AssetType is the RecordName
    /// and AssetTypeName is the Field Name
    /// </summary>
    public class VBScriptClientContext
    {
        /// <summary>
        /// The part before the dot in a context such as AssetType.AssetTypeName.
        /// </summary>
        public string RecordId { get; set; }
        public string FieldName { get; set; }
    }
}
