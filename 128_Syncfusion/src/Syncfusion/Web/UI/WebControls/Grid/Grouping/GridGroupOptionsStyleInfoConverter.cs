namespace Syncfusion.Web.UI.WebControls.Grid.Grouping {
    using System;
    using System.Globalization;
    using System.ComponentModel;
    using Syncfusion.Styles;

    /// <summary>
    /// Provides type conversion for GroupOptionsStyleInfo because of multiple properties
    /// </summary>
    public class GridGroupOptionsStyleInfoConverter : StyleInfoBaseConverter {

        /// <summary>
        /// Initializes an instance of GridGroupOptionsStyleInfoConverter
        /// </summary>
        public GridGroupOptionsStyleInfoConverter() {
        }

        /// <summary>
        /// Coverts the value to a new data type
        /// </summary>
        /// <param name="context">The System.ComponentModel.ITypeDescriptorContext</param>
        /// <param name="culture">The CultureInfo</param> 
        /// <param name="value">The value to be converted</param>
        /// <param name="destinationType">The resultant type</param>
        /// <returns>A new instance of converted value</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {

            // The result is always the value's text, whatever destinationType is, and culture is
            // not used. Only trailing carriage returns and line feeds are removed, e.g. "A\r\n"
            // gives "A".
            return value.ToString().TrimEnd(new char[] { '\r', '\n' });
        }
    }
}
