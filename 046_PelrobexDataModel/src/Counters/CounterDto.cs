namespace Pelrobex.Data.Model.Counters
{
    using System;
    
    /// <summary>
    /// Settings that shape generated counter values.
    /// </summary>
    [Serializable]
    public class CounterDto
    {
        /// <summary>
        /// Gets or sets the Counter Id.
        /// </summary>
        public String CounterId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public String Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Prefix.
        /// </summary>
        public String Prefix
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Suffix.
        /// </summary>
        public String Suffix
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether EvaluateKey.
        /// </summary>
        public Boolean EvaluateKey
        {
            // Flag that goes with EvaluateFormula.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the EvaluateFormula.
        /// </summary>
        public String EvaluateFormula
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Step.
        /// </summary>
        public Byte Step
        {
            // Byte, so the step is 0 to 255.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the StartingValue.
        /// </summary>
        public Int32 StartingValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the CounterLength.
        /// </summary>
        public Byte CounterLength
        {
            // Byte, so the length is 0 to 255.
            get;
            set;
        }
    }
}
