using System.Web;

namespace Pelrobex.IManWebUI.Controls
{
    /// <summary>
    /// Aux control options in order to pass parameters to Json
    /// </summary>
	[System.Serializable]
	public class ContextOptions
	{
		/// <summary>
		/// Identification of the record pushed into this control, to be used
		/// with context injection formulas in the DependencyGroup
		/// </summary>
		public string RecordId { get; set; }

        /// <summary>
        /// Identification of the current record.field id of the control inside
        /// the dependency group, to avoid the recalculation of current field
        /// when triggered
        /// </summary>
        public string FieldId { get; set; }

        /// <summary>
        /// Identification of the control inside the dependency group
        /// </summary>
        public string UniqueClientContextID { get; set; }

		/// <summary>
		/// Context formula if any
		/// </summary>
		public string Formula { get; set; }
		
        /// <summary>
        /// Indicator for mandatory for context wether a selection is available
        /// </summary>
        public bool MustSelect { get; set; }
				
		/// <summary>
		/// Identification of the dependency group the control belongs to
		/// </summary>
		public string DependencyGroup { get; set; }

        /// <summary>
        /// If forced the control also behaves as if a dependent changed
        /// </summary>
        public bool ForceUpdate { get; set; }

        /// <summary>
        /// *Informative only*. Indicates whether the control is read-only.
        /// </summary>
        public bool ReadOnly { get; set; }
	}

	/// <summary>
	/// Common options serialized into the JSON handed to each control's client-side constructor.
	/// </summary>
	public class ControlOptions
	{
		/// <summary>
		/// Not set by the controls shown, so it serializes as null unless a caller assigns it.
		/// </summary>
		public string ID { get; set; }

		public string InitialValue { get; set; }

		public string ClientControl { get; set; }

		public bool Enabled { get; set; }
		
		/// <summary>
		/// Null unless a caller assigns it; the controls shown never fill it.
		/// </summary>
		public ContextOptions ContextOptions { get; set; }
	}
}
