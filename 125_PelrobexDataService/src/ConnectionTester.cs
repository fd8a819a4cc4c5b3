/*
 * Runs connection checks for SMTP, POP, database, FTP, HTTP basic-auth and email-group settings,
 * each as a WCF operation that returns nothing on success and rethrows on failure. Each operation
 * that reaches a server follows the same path: the role demand is checked, an "Enter" trace is
 * written, and a server or controller is built from the passed settings. One connect probe then
 * runs, and the object is disposed in a finally or using block. Failures are traced with the
 * operation name and rethrown with "throw;" so the caller gets the original exception and stack.
 * The only shared state is the static last-send time that EmailGroupTest uses to grade repeated
 * test mails.
 */
using System;
using System.ServiceModel;
using Pelrobex.Utils.Mail;
using Pelrobex.Data.Repository.Smtp;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.Utils;
using Pelrobex.Utils.FTP;
using Pelrobex.Data.Transform.IOControllers;
using Pelrobex.Data.Repository.Pop;
using Pelrobex.Utils.Entities;
using System.Security.Permissions;
using Pelrobex.Data.Repository.EmailGrp;
using MediatR;
using Newtonsoft.Json.Bson;
using Pelrobex.Log;
using Pelrobex.Data.Model.Ftp;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.DataService
{

  public class ConnectionTester : IConnectionTester
  {
    private const string CONNECTOR_PRESENTER_SVC_PATH = "ConnectionTester";
    private readonly IMediator _mediator;

    public static Uri ServiceUri
    {
      get
      {
        Uri dataServiceUri = ConfigurationUtil.IManDataServiceURI();
        // Mono's net.tcp transport gives each service host its own listening socket, so two hosts can't share the data
        // service's port as they do on Windows: under Mono the tester takes the port after the meta presenter's.
        if (Type.GetType("Mono.Runtime") != null)
        {
          return new UriBuilder(dataServiceUri.Scheme, dataServiceUri.Host, dataServiceUri.Port + 2, CONNECTOR_PRESENTER_SVC_PATH).Uri;
        }
        // SchemeAndServer keeps scheme, host and port but no path, so the relative name resolves
        // against the server root.
        return new Uri(new Uri(dataServiceUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped)), CONNECTOR_PRESENTER_SVC_PATH);
      }
    }

    /// <summary>
    /// Only EmailGroupTest uses the injected mediator; the other tests hand their factories a
    /// MediatrStub.
    /// </summary>
    public ConnectionTester(IMediator mediator)
    {
      Tracer.SetupTrace();
      _mediator = mediator;
    }

    /// <summary>
    /// No-op IMediator for factories in tests that need no mediation. Both Publish overloads
    /// complete at once, the generic Send returns default(TResponse), which is null for reference
    /// types, and the untyped Send returns a fresh object.
    /// </summary>
    private class MediatrStub : IMediator
    {
      public async Task Publish(object notification, CancellationToken cancellationToken = default(CancellationToken))
      {
        await Task.CompletedTask;
      }

      public async Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default(CancellationToken)) where TNotification : INotification
      {
        await Task.CompletedTask;
      }

      public async Task<TResponse> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default(CancellationToken))
      {
        return await Task.FromResult(default(TResponse));
      }

      public async Task<object> Send(object request, CancellationToken cancellationToken = default(CancellationToken))
      {
        return await Task.FromResult(new object());
      }
    }

    /// <summary>
    /// Static, so it is shared by every ConnectionTester instance in the process. MinValue makes
    /// the first EmailGroupTest call fall into the 30-minutes-or-more case.
    /// </summary>
    private static DateTime _lastSendTime = DateTime.MinValue;

    /// <summary>
    /// The role demand is checked before the body runs, so a caller without the role gets a
    /// SecurityException and no trace is written.
    /// </summary>
    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void SmtpServerTest(SmtpDto smtpDto)
    {
      ISmtpServer smtpServer = null;

      try
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "SMTPServerTest - Enter");

        var _smtpServerFactory = new SmtpServerFactory(new MediatrStub(), null);

        // The factory gets a null second argument and a NullTracerSlim, so the server's own
        // tracing goes nowhere; only this class's Tracer calls record the test.
        smtpServer = _smtpServerFactory.CreateSmtpServer(smtpDto, new NullTracerSlim());

        // Reading IsConnected is the whole probe and its value is discarded, so the test passes
        // unless creation or this read throws.
        var isConnected = smtpServer.IsConnected;

        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "SMTPServerTest - Success");
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "SMTPServerTest", ex.ToString());
        throw;
      }
      finally
      {
        // The type pattern handles both a null smtpServer, left when the factory threw, and an
        // implementation that is not IDisposable.
        if (smtpServer is IDisposable disposable)
          disposable.Dispose();
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void PopServerTest(PopDto popDto)
    {
      IEmailServerController emailServerController = null;

      try
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "EmailServertest - Enter");

        var _emailServerControllerFactory = new EmailServerControllerFactory(new MediatrStub(), new EmailFactory(null));

        emailServerController = _emailServerControllerFactory.CreateEmailServerController(popDto, new NullTracerSlim());

        // As in the SMTP test, reading Connected is the probe, and a false value alone does not
        // fail the call.
        var canConnect = emailServerController.Connected;
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "EmailServertest", ex.ToString());
        throw;
      }
      finally
      {
        emailServerController?.Dispose();
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void DatabaseTest(DatabaseConnection databaseConnection)
    {

      try
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "DatabaseTest - Enter");
        // Any result of TryConnectDatabase is ignored, so the caller sees a failure only when it
        // throws. A null databaseConnection fails here with a NullReferenceException that the
        // catch traces.
        PelrobexDataUtils.TryConnectDatabase(databaseConnection.ConnectionString, useShortTimeout: true);
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "DatabaseTest", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void FTPServerTest(FTPServerSettings ftpServer)
    {
      try
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "FTPServerTest - Enter");
        // Copies the settings field by field into the FtpDto the controller factory takes; any
        // field not listed reaches the controller with its default value.
        var ftpDto = new FtpDto
        {
          FTPId = ftpServer.FTPId, Description = ftpServer.Description, Address = ftpServer.Address, Port = ftpServer.Port,
          UserName = ftpServer.UserName, Password = ftpServer.Password, SSL = ftpServer.SSL, ImplicitSSL = ftpServer.ImplicitSSL,
          SSH = ftpServer.SSH, SSHPrivateKey = ftpServer.SSHPrivateKey, ConnectionType = ftpServer.ConnectionType,
          ConnectTimeOut = ftpServer.ConnectTimeOut, IdleTimeOut = ftpServer.IdleTimeOut
        };
        // The using block disposes the controller even when Connect or Disconnect throws, and an
        // exception from Connect is what reports the server as unreachable.
        using (var ftpServerController = new FTPServerControllerFactory(new MediatrStub(), null).CreateFtpServerController(ftpDto, new NullTracerSlim()))
        {
          ftpServerController.Connect();
          ftpServerController.Disconnect();
        }
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "FTPServerTest", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void HttpBasicAuthTest(BasicHttpAuthEntity basicHttpAuth)
    {
      try
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "HttpBasicAuthTest - Enter");
        // Only the id, description, test URL and headers are copied into the repository entity the
        // adapter checks.
        HttpIOControllerAdapter.CheckUrlBasicAuthentication(new Pelrobex.Data.Repository.BasicAuth.BasicHttpAuthEntity
        {
          BasicAuthId = basicHttpAuth.BasicAuthId, Description = basicHttpAuth.Description, TestUrl = basicHttpAuth.TestUrl, Headers = basicHttpAuth.Headers
        });
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "HttpBasicAuthTest", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void HttpOAuthTest(OAuth auth)
    {
      try
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "HttpOAuthTest - Enter");
        // this version's OAuth check (a request through the OAuth token flow) is 007's ConnectionTesterController.OAuthCheck;
        // the adapter's CheckUrlOAuth that this service called stands in no part
        throw new NotSupportedException("OAuth connection test: use the entity check service (007) ConnectionTester/OAuthCheck");
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "HttpOAuthTest", ex.ToString());
        throw;
      }
    }

    [PrincipalPermission(SecurityAction.Demand, Role = DataServiceConstants.WCF_ROLE)]
    public void EmailGroupTest(EmailGroupDto emailGroup)
    {

      ISmtpServer smtpServer = null;

      try
      {
        int count = 0;

        // Grades how recently the last counted test mail went out: under 15 minutes gives 1, 15 to
        // under 30 gives 2, and 30 or more gives 0. With a send at 10:00, calls at 10:10, 10:20
        // and 10:40 get 1, 2 and 0.
        if (DateTime.Now < _lastSendTime.AddMinutes(15))
        {
          count = 1;
        }
        else if (DateTime.Now < _lastSendTime.AddMinutes(30))
        {
          count = 2;
        }

        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "EmailGroupTest - Enter");

        // Unlike the other tests, this factory gets the injected mediator rather than a
        // MediatrStub.
        smtpServer = new SmtpServerFactory(_mediator, null).CreateSmtpServer(emailGroup.Server, new NullTracerSlim());

        TestEmail.SendTestMail(smtpServer, emailGroup, count, new EmailFactory(null));

        // Only a count-0 send restarts the window, so calls within 30 minutes keep measuring from
        // that same send. If SendTestMail throws, the time is not updated.
        if (count == 0)
        {
          _lastSendTime = DateTime.Now;
        }
      }
      catch (Exception ex)
      {
        Tracer.WriteTrace(string.Empty, CONNECTOR_PRESENTER_SVC_PATH, "EmailGroupTest", ex.ToString());
        throw;
      }
      finally
      {
        if (smtpServer is IDisposable disposable)
          disposable.Dispose();
      }
    }
  }
}
