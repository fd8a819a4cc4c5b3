using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.FTP
{

    /// <summary>
    /// FTP Server factor class
    /// </summary>
    public class FTPServerControllerFactory
    {
        #region [Shared Methods]

        /// <summary>
        /// Method to create a controller based on the server properties passed
        /// </summary>
        /// <param name="serverSettings"></param>
        /// <returns></returns>
        public static IFtpServerController CreateFtpServerController(FTPServerSettings serverSettings)
        {
            IFtpServerController connection;
            // SSH selects SFTP. Everything else uses FTPServer, which covers plain FTP and both
            // explicit and implicit TLS.
            if (serverSettings.SSH == false)
            {
                connection = new FTPServer();
            }
            else
            {
                connection = new SSHServer();
            }
            // The controller is returned initialised but not connected. The caller must call
            // Connect.
            connection.Initialise(serverSettings);
            return connection;
        } 

        #endregion

    }
}
