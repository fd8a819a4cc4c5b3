using Fluxor;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase;
using System.Net.Http;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    /// <summary>
    /// Grid data manager for the FTP servers (entityPersistence/FTP, 062's FTPController).
    /// </summary>
    public class FtpDataManager : NotifyingDataManager<FtpDto>
    {
        public FtpDataManager(IHttpClientFactory httpClientFactory, IDispatcher dispatcher)
            : base("FTP", httpClientFactory, dispatcher, SetupEntity.Ftp)
        {
        }

        protected override string IdOf(object record) => (record as FtpDto)?.FTPId;
    }
}
