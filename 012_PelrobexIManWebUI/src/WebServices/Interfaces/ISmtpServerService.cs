/*
 * Declares an internal WCF contract for SMTP servers with the same shape as the POP contract. It
 * lists summaries as SmtpEssenceDto, saves, deletes by string id and tests a connection with a
 * full SmtpDto. It also has a register, status and clear authentication sequence. Each operation
 * is an async POST with a wrapped body and a JSON result.
 */
using Pelrobex.Data.Repository.Smtp;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices.Interfaces
{
    [ServiceContract(Namespace = "http://pelrobex/SmtpServerService")]
    internal interface ISmtpServerService
    {
        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        Task<IEnumerable<SmtpEssenceDto>> GetSmtpServers();

        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        Task<SmtpDto> AddOrUpdateSmtpServer(SmtpDto smtpServer);

        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        Task<bool> DeleteSmtpServer(string smtpServerId);

        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        Task<TestResponse> TestConnection(SmtpDto smtpServer);

        /// <summary>
        /// Takes the server DTO and answers only with a bool; progress is read separately through
        /// GetAuthenticationStatus.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        Task<bool> RegisterAuthentication(SmtpDto smtpServer);

        /// <summary>
        /// Takes no argument, so it cannot name which server's state it reports.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        Task<AuthenticationResponse> GetAuthenticationStatus();

        /// <summary>
        /// Takes no argument either, so it clears whatever state the status call reports, with no
        /// server named.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        Task<bool> ClearAuthenticationState();
    }
}
