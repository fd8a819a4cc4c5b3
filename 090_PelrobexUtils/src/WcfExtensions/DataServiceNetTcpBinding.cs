using System;
using System.ServiceModel;

namespace Pelrobex.Utils.WcfExtensions
{
    /// <summary>
    /// The net.tcp binding the data service hosts and every client of them share, so both ends
    /// agree on security, message size and timeouts. Transforms and previews run inside a call,
    /// so the timeouts allow long operations and messages carry whole result sets.
    /// </summary>
    public class DataServiceNetTcpBinding : NetTcpBinding
    {
        private static readonly TimeSpan OPERATION_TIMEOUT = TimeSpan.FromMinutes(10);

        public DataServiceNetTcpBinding()
            : base(SecurityMode.None)
        {
            MaxReceivedMessageSize = int.MaxValue;
            MaxBufferSize = int.MaxValue;
            ReaderQuotas.MaxStringContentLength = int.MaxValue;
            ReaderQuotas.MaxArrayLength = int.MaxValue;
            ReaderQuotas.MaxBytesPerRead = int.MaxValue;
            OpenTimeout = OPERATION_TIMEOUT;
            SendTimeout = OPERATION_TIMEOUT;
            ReceiveTimeout = OPERATION_TIMEOUT;
        }
    }
}
