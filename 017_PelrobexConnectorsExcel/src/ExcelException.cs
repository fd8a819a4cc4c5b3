using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.Excel
{
    /// <summary>
    /// Thrown when a workbook cannot be loaded or the configured worksheet is not in it.
    /// </summary>
    [Serializable]
    public class ExcelException : Exception, ISerializable
    {
        public ExcelException(string message) : base(message) { }

        public ExcelException(string message, Exception inner)
            : base(message, inner)
        { }

        protected ExcelException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        { }
    }
}
