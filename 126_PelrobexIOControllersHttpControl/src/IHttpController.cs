using System.Runtime.InteropServices;

namespace Pelrobex.IOControllers.HttpController
{
    /// <summary>
    /// The Guid and dual interface type form the COM contract; changing either breaks hosts already
    /// bound to it.
    /// </summary>
    [Guid("E38ED72E-769A-49da-81B5-0F863934189C"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IHttpController
    {
        /// <summary>
        ///     Set the character encoding to me used by the controller (i.e. UTF8).
        /// </summary>
        string CharacterEncoding { get; set; }

        /// <summary>
        ///     Set the URL to be connected to at the next connection.
        /// </summary>
        string Url { get; set; }

        /// <summary>
        ///     Initialising method allowing the specification of the URL.
        /// </summary>
        void Initialise(string encoding, string url, string proxy);

        /// <summary>
        ///     Check to see if the currently nominated controller is valid in Read mode.
        /// </summary>
        /// <returns>The current validity of the controller.</returns>
        bool IsValidController();

        /// <summary>
        ///     Read a full byte[] dataset as byte array (Used in mode READ_BYTES_ONLY).
        /// </summary>
        /// <returns>A byte[] dataset array</returns>
        byte[] FetchNextBinaryData();

        /// <summary>
        ///     Read a full data set as string, ready for text processing (Used in READ_PROCESSABLE mode only).
        /// </summary>
        /// <returns>The dataset as a string.</returns>
        string FetchNextTextData();

        /// <summary>
        ///     Returns <code>true</code> if the EOF of the data stream has been encountered.
        /// </summary>
        bool EOF { get; }

        /// <summary>
        ///     Set a user specific mode to be used by the Controller on a dataset level.
        /// </summary>
        void SetOption(string option, object value);

        /// <summary>
        ///     Return the location of the source data last read.
        /// </summary>
        /// <returns>String representing the location of the source data</returns>
        string CurrentSource();

        /// <summary>
        ///     Write method that writes a string to the IO Connection.
        /// </summary>
        void WriteDataSet(string text);

        /// <summary>
        ///     Write method that writes a byte[] array to the IO Connection.
        /// </summary>
        void WriteDataSet(ref byte[] data);

        /// <summary>
        ///     Reset the node back to the beginning so it can be read from the start again.
        /// </summary>
        void ResetController();
    }
}
