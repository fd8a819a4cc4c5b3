// Stand-in for Syncfusion.Runtime.Serialization.AppStateSerializer: the binder used when diagrams are saved
// with the binary formatter, which writes type names as they are.
using System.Runtime.Serialization;

namespace Syncfusion.Runtime.Serialization
{
    public static class AppStateSerializer
    {
        /// <summary>Null: the formatter writes and resolves types by their own names.</summary>
        public static SerializationBinder CustomBinder => null;
    }
}
