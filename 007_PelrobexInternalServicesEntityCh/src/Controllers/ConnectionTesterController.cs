/*
 * Exposes authorised POST endpoints that test stored integration settings (SMTP, POP, FTP,
 * database, lookups, VBScript functions, web services, basic and OAuth HTTP authentication, email
 * groups) before they are saved. Each endpoint builds a live connection object from the request
 * body, tries it, and returns a result object whose Ok flag and ExceptionMessage describe the
 * outcome, so most failures come back as data rather than as HTTP errors. Trace output is gathered
 * one of two ways: a ConnectionTestSlimTrace appends events straight into the result, or a filter
 * on the shared FilterableTraceWriter picks out events tagged with a made-up transform id. For
 * Office365 mail servers, tokens come from the OAuth merge handler when the request carries an
 * authorisation id, and otherwise from the persisted entity loaded through the mediator.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Connectors.Runtime;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.BasicAuth;
using Pelrobex.Data.Repository.OAuth;
using Pelrobex.Data.Repository.Pop;
using Pelrobex.Data.Repository.Smtp;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.IOControllers;
using Pelrobex.Data.Transform.Lookup;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Functions.Lookup;
using Pelrobex.InternalServices.Authorisation;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.InternalServices.EntityCheck.Utilities;
using Pelrobex.InternalServices.OAuthBff.Client;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.JobDefinition.Data;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FTP;
using Pelrobex.Utils.Mail;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;
using HttpAuthenticationType = Pelrobex.Resources.HttpAuthenticationType;
using Microsoft.AspNetCore.Mvc;

namespace Pelrobex.InternalServices.EntityCheck.Controllers
{
    [Route("entityCheck-api/[controller]")]
    [ApiController]
    public class ConnectionTesterController : Microsoft.AspNetCore.Mvc.ControllerBase
    {
        private readonly IMediator _mediator;
        private readonly IFileSystem _fileSystem;
        private readonly IManagedDatabaseConnectionFactory _managedDatabaseConnectionFactory;
        private readonly IVbScriptEvaluatorFactory  _vbScriptFactory;
        /// <summary>
        /// Lazy, so the lookup factory is built only on the first LookupCheck call on this
        /// controller instance; the lambda reads the fields when it runs, after the constructor has
        /// set them.
        /// </summary>
        private readonly Lazy<LookupFactory> _lookupFactory;
        /// <summary>
        /// Static, so it is shared by every request and instance; it holds the time of the last
        /// email group test sent with no attachments, and DateTime.MinValue means none has been
        /// sent yet.
        /// </summary>
        private static DateTime _lastSendTime = DateTime.MinValue;
        private readonly HttpConnection _httpConnection;
        private readonly ITransformAuditController _transformAuditController;
        private readonly IOAuthMergeHandler _mergeHandler;
        private readonly FilterableTraceWriter _filterableTraceWriter;
        private IEmailFactory _emailFactory;
        private ConfigurationServices _configurationServices;
        private ObjectLoaderProvider _objectLoaderProvider;

        public ConnectionTesterController(IMediator mediator,
                                          IFileSystem fileSystem,
                                          IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory,
                                          IVbScriptEvaluatorFactory vbScriptFactory, 
                                          HttpConnection httpConnection,
                                          FilterableTraceWriter filterableTraceWriter,
                                          IEmailFactory emailFactory,
                                          ConfigurationServices configurationServices,
                                          ITransformAuditController transformAuditController,
                                          IOAuthMergeHandler mergeHandler)
        {
            _mediator = mediator;
            _fileSystem = fileSystem;
            _managedDatabaseConnectionFactory = managedDatabaseConnectionFactory;
            _vbScriptFactory = vbScriptFactory;
            // The factory needs the mediator and the database connection factory, both assigned
            // just above.
            _lookupFactory = new Lazy<LookupFactory>(() => new LookupFactory(_mediator, _managedDatabaseConnectionFactory));
            _httpConnection = httpConnection;
            _filterableTraceWriter = filterableTraceWriter;
            _emailFactory = emailFactory;
            _configurationServices = configurationServices;
            // Built from the configuration services passed in; nothing else in this controller
            // uses it.
            _objectLoaderProvider = new ObjectLoaderProvider(_configurationServices); 
            _transformAuditController = transformAuditController;
            _mergeHandler = mergeHandler;
        }

        [HttpPost("SmtpServerCheck")]
        [HasPermission(AuthPermisssion.AuthPPermissions.SmtpServerCheck)]
        public async Task<TestResult> SmtpServerCheck([FromBody]SmtpCheckRequest smtpCheckRequest)
        {
            // Declared outside the try so the finally block can dispose whatever server was
            // created, even when creation or the test throws.
            ISmtpServer smtpServer = null;
            TestResult smtpServerTestResult = new TestResult();

            // The tracer appends each event to the same result object that is returned, so the
            // traces reach the caller on both the success and the failure path.
            ConnectionTestSlimTrace tracer = new ConnectionTestSlimTrace(traceEvent =>
                smtpServerTestResult.Traces.Add(traceEvent));

            try
            {
                // Resolving the DTO may throw OAuthAcquisitionException for Office365 servers; the
                // catch below turns that into a failed result.
                SmtpDto smtpDto = await GetSmtpDto(smtpCheckRequest);

                // The blocking server creation runs on a thread-pool thread; any exception inside
                // it comes out through the await and reaches the catch below.
                return await Task.Run(() =>
                {
                    smtpServer = new SmtpServerFactory(new MediatrStub(), _configurationServices).CreateSmtpServer(smtpDto, tracer);

                    // The test is judged only by the IsConnected state of the server the factory
                    // returns.
                    if (smtpServer.IsConnected)
                    {
                        smtpServerTestResult.Ok = true;

                        return smtpServerTestResult;
                    }

                    smtpServerTestResult.Ok = false;
                    smtpServerTestResult.ExceptionMessage = "Server not connected";

                    return smtpServerTestResult;
                });
            }
            catch (Exception e)
            {
                // Any exception, from token resolution, creation or the connection check, becomes
                // Ok = false with just the exception's message.
                smtpServerTestResult.Ok = false;
                smtpServerTestResult.ExceptionMessage = e.Message;

                return smtpServerTestResult;
            }
            finally
            {
                (smtpServer as IDisposable)?.Dispose();
            }
        }

        private async Task<SmtpDto> GetSmtpDto(SmtpCheckRequest smtpCheckRequest)
        {
            SmtpDto smtpDto = null;
            // Only Office365 servers need OAuth tokens; every other server type is mapped straight
            // from the submitted essence.
            if(smtpCheckRequest.SmtpEssence.Type == Resources.SmtpServerType.Office365)
            {
                // A non-empty AuthorisationId means the client has a fresh authorisation to apply,
                // so the tokens come from the merge handler; Guid.Empty falls back to the stored
                // record.
                if(smtpCheckRequest.AuthorisationId != Guid.Empty)
                {
                    smtpDto = await MergeSmtpAuthDetailsWithEntity(smtpCheckRequest);
                }
                else
                {
                    // Loads the saved SMTP entity by EmailId; a failed load is rethrown as
                    // OAuthAcquisitionException by GetPersistedEntity.
                    var persistedEntity = await GetPersistedEntity(new Pelrobex.Data.Repository.Smtp.GetByIdRequest(smtpCheckRequest.SmtpEssence.EmailId));
                    // Only the three token fields are copied from the stored entity below; every
                    // other setting stays as submitted, so edited settings are tested with the
                    // saved credentials.
                    smtpDto = SmtpMapper.BuildFromEssence(smtpCheckRequest.SmtpEssence);
                    //Need to merge from current persisted objecat
                    smtpDto.AccessToken = persistedEntity.AccessToken;
                    smtpDto.RefreshToken = persistedEntity.RefreshToken;
                    smtpDto.TokenExpiry = persistedEntity.TokenExpiry;
                }
            }
            else
            {
                smtpDto = SmtpMapper.BuildFromEssence(smtpCheckRequest.SmtpEssence);
            }

            return smtpDto;
        }

        private async Task<SmtpDto> MergeSmtpAuthDetailsWithEntity(SmtpCheckRequest checkRequest)
        {
            try
            {
                 var authMergeRequest = new SmtpMergeRequest
                {
                    AuthenticationId = checkRequest.AuthorisationId,
                    Entity = SmtpMapper.BuildFromEssence(checkRequest.SmtpEssence)
                };

                // The handler receives the mapped entity together with the authorisation id, and
                // its response entity carries the merged result that is tested.
                var response = await _mergeHandler.MergeEntities<SmtpMergeRequest, SmtpDto>(ApiModel.MERGE_SMTP, authMergeRequest);

                return response.Entity;
            }
            catch(Exception ex)
            {
                // Any merge failure is rethrown as OAuthAcquisitionException; the message is
                // formatted from the email id, a newline and the inner exception's message.
                throw new OAuthAcquisitionException(string.Format(EntityCheckRsrc.OAUTH_MERGE_EXCEPTION, checkRequest.SmtpEssence.EmailId, Environment.NewLine, ex.Message));
            }
        }

        [HttpPost("PopServerCheck")]
        [HasPermission(AuthPermisssion.AuthPPermissions.PopServerCheck)]
        public async Task<TestResult> PopServerCheck([FromBody]PopCheckRequest popCheckRequest)
        {
            // Kept outside the try so the finally block can dispose the controller after a failed
            // connect.
            IEmailServerController popServer = null;
            TestResult popServerTestResult = new TestResult();

            ConnectionTestSlimTrace tracer = new ConnectionTestSlimTrace(traceEvent =>
                popServerTestResult.Traces.Add(traceEvent));

            try
            {
                PopDto popDto = await GetPopDto(popCheckRequest);

                return await Task.Run(() =>
                {
                    // The factory is given a MediatrStub, not the injected mediator.
                    popServer = new Pelrobex.Utils.Mail.EmailServerControllerFactory(new MediatrStub(), _emailFactory).CreateEmailServerController(popDto, tracer);

                    // Ok is set only after both Connect and Disconnect return; a throw from either
                    // one goes to the catch.
                    popServer.Connect();
                    popServer.Disconnect();


                    popServerTestResult.Ok = true;

                    return popServerTestResult;
                });
            }
            catch (Exception e)
            {
                popServerTestResult.Ok = false;
                popServerTestResult.ExceptionMessage = e.Message;

                return popServerTestResult;
            }
            finally
            {
                // Null when GetPopDto or the factory threw, and the null-conditional call then
                // does nothing.
                popServer?.Dispose();
            }
        }

        private async Task<PopDto> GetPopDto(PopCheckRequest popCheckRequest)
        {
            PopDto popDto;
            // Mirrors GetSmtpDto: Office365 authentication takes its tokens from a merge or from
            // the stored POP entity, and other types are mapped as submitted.
            if (popCheckRequest.PopEssence.ServerAuthenticationType == PopServerAuthType.Office365)
            {
                if (popCheckRequest.AuthorisationId != Guid.Empty)
                {
                    popDto = await MergePopAuthDetailsWithEntity(popCheckRequest);
                }
                else
                {
                    popDto = PopServerMapper.BuildFromEssence(popCheckRequest.PopEssence);
                    // The stored record is looked up by the essence's Id, and only its access
                    // token, refresh token and expiry are copied over.
                    var persistedEntity = await GetPersistedEntity(new Pelrobex.Data.Repository.Pop.GetByIdRequest(popCheckRequest.PopEssence.Id));

                    //Need to merge from current persisted objecat
                    popDto.AccessToken = persistedEntity.AccessToken;
                    popDto.RefreshToken = persistedEntity.RefreshToken;
                    popDto.TokenExpiry = persistedEntity.TokenExpiry;
                }
            }
            else
            {
                popDto = PopServerMapper.BuildFromEssence(popCheckRequest.PopEssence);
            }

            return popDto;
        }

        private async Task<PopDto> MergePopAuthDetailsWithEntity(PopCheckRequest checkRequest)
        {
            try
            {
                 var authMergeRequest = new Pop3MergeRequest
                {
                    AuthenticationId = checkRequest.AuthorisationId,
                    Entity = PopServerMapper.BuildFromEssence(checkRequest.PopEssence)
                };

                // Same merge flow as for SMTP, under the MERGE_POP3 key and with a
                // Pop3MergeRequest.
                var response = await _mergeHandler.MergeEntities<Pop3MergeRequest, PopDto>(ApiModel.MERGE_POP3, authMergeRequest);

                return response.Entity;
            }
            catch(Exception ex)
            {
                throw new OAuthAcquisitionException(string.Format(EntityCheckRsrc.OAUTH_MERGE_EXCEPTION, checkRequest.PopEssence.Id, Environment.NewLine, ex.Message));
            }
        }
        /// <summary>
        /// Generic over the response type, so one wrapper serves the SMTP and POP lookups and names
        /// the entity type in its error text.
        /// </summary>
        private async Task<T> GetPersistedEntity<T>(IRequest<T> request)
        {
            try
            {
                return await _mediator.Send(request);
            }
            catch(Exception ex)
            {
                // typeof(T).Name puts the requested DTO type name into the
                // OAuthAcquisitionException message.
                throw new OAuthAcquisitionException(string.Format(EntityCheckRsrc.OAUTH_CANNOT_GET_ENTITY, typeof(T).Name, Environment.NewLine, ex.Message));
            }
        }

        [HttpPost("DatabaseCheck")]
        [HasPermission(AuthPermisssion.AuthPPermissions.DatabaseConnectionCheck)]
        public async Task<TestResult> DatabaseCheck([FromBody]DbConnectionCheckRequest dbConnectionCheckRequest)
        {
            try
            {
                return await Task.Run(() =>
                {
                    // Named parameters are substituted into the connection string before
                    // connecting; with no parameters the string is used unchanged.
                    string realConnectionString =
                        ReplaceExpandoString(dbConnectionCheckRequest.ConnectionString,
                                                          dbConnectionCheckRequest.Parameters);

                    // A failed connection that returns false gives Ok = false with no
                    // ExceptionMessage; only a thrown exception fills in the message.
                    bool connectResult = PelrobexDatabaseUtilities.TryConnectDatabase(realConnectionString, true);

                    return new TestResult
                    {
                        Ok = connectResult
                    };
                });
            }
            catch (Exception ex)
            {
                return new TestResult
                {
                    Ok = false,
                    ExceptionMessage = ex.Message
                };
            }
        }

        [HttpPost("LookupCheck")]
        [HasPermission(AuthPermisssion.AuthPPermissions.LookupCheck)]
        public async Task<LookupCheckResult> LookupCheck([FromBody]LookupCheckRequest lookupCheckRequest)
        {
            // The try/catch sits inside the Task.Run delegate, so every failure comes back as a
            // LookupCheckResult with Ok = false.
            LookupCheckResult lookupCheckResult = await Task.Run(() =>
            {
                try
                {
                    // Parameter values are passed by position, in the order they arrive in the
                    // request.
                    List<string> strlist = lookupCheckRequest.Parameters.Select(p => p.Value).ToList();
                    string[] parms = strlist.ToArray();

                    ILookup lookup = _lookupFactory.Value.GetLookupReader(lookupCheckRequest.Lookup);
                    // Connection parameters are optional; when the request has none, null is
                    // passed in their place.
                    using (var reader = lookup.GetReader(parms, null, lookupCheckRequest.ConnectionParameters?.Select(p => (object)p.Value).ToArray()))
                    {
                        int count = 0;
                        List<object[]> data = new List<object[]>();
                        // Caps the sample at 10 rows: a query returning 25 rows gives 10, one
                        // returning 3 gives 3. Read is called before the count test, so the reader
                        // advances once more after the tenth row.
                        while (reader.Read() && count < 10)
                        {
                            object[] row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            data.Add(row);
                            count++;
                        }

                        // The column names come from the reader's column schema, so the result
                        // lists every column even when no rows were read.
                        return new LookupCheckResult
                        {
                            Ok = true,
                            Columns = reader.GetColumnSchema().Select(c => c.ColumnName).ToList(),
                            Rows = data
                        };
                    }
                }
                catch (Exception ex)
                {
                    return new LookupCheckResult
                    {
                        Ok = false,
                        ExceptionMessage = ex.Message
                    };
                }
            });

            return lookupCheckResult;
        }

        [HttpPost("CustomScriptCheck")]
        [HasPermission(AuthPermisssion.AuthPPermissions.CustomScriptCheck)]
        public async Task<CustomScriptCheckResult> CustomScriptCheck(CustomScriptCheckRequest scriptCheckRequest)
        {
            // Each call gets its own evaluator with the default options, so code added for one
            // check does not carry into another.
            VBScriptEvaluator scriptEvaluator = _vbScriptFactory.Get(VBScriptOptions.DefaultOptions);
            // Each value is wrapped in double quotes, so every argument reaches VBScript as a
            // string literal; values a and 5 become "a", "5".
            string[] functionParms = scriptCheckRequest.Parameters?.Select(i => "\"" + i.Value + "\"").ToArray();
            string parmString =  functionParms != null ? string.Join(", ", functionParms) : string.Empty;
            try
            {
                // A failure to add the code is reported as a syntax error: CheckOk stays true
                // while SyntaxOk is false.
                scriptEvaluator.AddCode(scriptCheckRequest.Function);
            }
            catch (Exception ex)
            {
                return await Task.FromResult(new CustomScriptCheckResult
                {
                    CheckOk = true,
                    SyntaxOk = false,
                    ExceptionMessage = ex.Message
                });
            }

            // The name is taken as the second token after splitting on spaces, '(' and line
            // breaks; "Function AddOne(x)" gives Function, AddOne, x) and so AddOne. The code text
            // must therefore begin with a keyword followed by the name.
            string functionName = scriptCheckRequest.Function.Split(new string[] {" ", "(" , "\r\n", "\r", "\n"}, StringSplitOptions.RemoveEmptyEntries)[1];

            // With the example above, this builds the inline call AddOne("a", "5").
            string evaluate = functionName + "(" + parmString + ")";
            
            try
            {
                // A runtime error during evaluation is reported with SyntaxOk true and CheckOk
                // false, which separates it from a syntax error.
                object result = scriptEvaluator.EvaluateInlineStatement(evaluate);

                return await Task.FromResult(new CustomScriptCheckResult
                {
                    CheckOk = true,
                    SyntaxOk = true,
                    Result = result
                });

            }
            catch (Exception ex)
            {
                return await Task.FromResult(new CustomScriptCheckResult
                {
                    CheckOk = false,
                    SyntaxOk = true,
                    ExceptionMessage = ex.Message
                });
            }
        }
        /// <summary>
        /// No [FromBody] here, but [ApiController] binds complex parameters from the body by
        /// default.
        /// </summary>
        [HttpPost("WebserviceLookupCheck")]
        [HasPermission(AuthPermisssion.AuthPPermissions.WebserviceLookupCheck)]
        public async Task<WebserviceRequestResult> WebserviceLookupCheck(WebserviceLookupRequest lookupRequest)
        {
            // The lookup runs synchronously; the async signature only wraps the result with
            // Task.FromResult.
            WebserviceLookup webLookup = new WebserviceLookup(_httpConnection, lookupRequest.Lookup);

            // Null parameter values are sent as empty strings.
            List<string> args = lookupRequest.Parameters.Select(p => p.Value ?? string.Empty).ToList();

            var traceEvents = new List<TraceEvent>();

            // A synthetic transform id built from the lookup id tags this run's trace events, so
            // the filter below can select them.
            string fakeTransformId = "WSLOOKUP-" +lookupRequest.Lookup.LookupId;

            // The filter keeps only events whose TransformId matches and copies each into the
            // local list returned with the result.
            _filterableTraceWriter.SetFilter((jobId, eventArgs) => eventArgs.TransformId == fakeTransformId, (jobId, eventArgs) =>
            {
                traceEvents.Add(new TraceEvent {Data = eventArgs.Data, TraceName = eventArgs.TraceName, TraceType = (int) eventArgs.TraceType});
            });

            try
            {
                // The id passed here is what stamps the trace events the filter above matches.
                object result = webLookup.Lookup(args, lookupRequest.Lookup.ReturnPath, fakeTransformId);

                return await Task.FromResult(new WebserviceRequestResult
                {
                    Ok = true,
                    Traces = traceEvents,
                    Result = result?.ToString() ?? "(null)"
                });
            }
            catch (Exception e)
            {
                return await Task.FromResult(new WebserviceRequestResult
                {
                    Ok = false,
                    ExceptionMessage = e.Message,
                    Traces = traceEvents
                });
            }
        }

        [HttpPost("WebserviceBehaviourCheck")]
        [HasPermission(AuthPermisssion.AuthPPermissions.WebserviceBehaviourCheck)]
        public async Task<WebserviceRequestResult> WebserviceBehaviourCheck(WebBehaviourDto webserviceBehaviour)
        {
            var traceEvents = new List<TraceEvent>();

            // Same tagging scheme as WebserviceLookupCheck, with a WSBEHAVE- prefix and the
            // behaviour id.
            string fakeTransformId = "WSBEHAVE-" + webserviceBehaviour.BehaviourId;

            _filterableTraceWriter.SetFilter((jobId, eventArgs) => eventArgs.TransformId == fakeTransformId, (jobId, eventArgs) =>
            {
                traceEvents.Add(new TraceEvent {Data = eventArgs.Data, TraceName = eventArgs.TraceName, TraceType = (int) eventArgs.TraceType});
            });

            try
            {
                // Issues a GET to the behaviour's TestUrl with the behaviour's own settings, the
                // UTF-8 encoding name and the tag id.
                IResponse<string> response = _httpConnection.Get(webserviceBehaviour.TestUrl, 
                                                                  webserviceBehaviour, 
                                                                  System.Text.Encoding.UTF8.WebName,
                                                                  null,
                                                                  fakeTransformId);

                return await Task.FromResult(new WebserviceRequestResult
                {
                    Ok = true,
                    Traces = traceEvents,
                    Result = response.Value ?? "(null)"
                });
            }
            catch (WebserviceException<string> ex)
            {
                return await Task.FromResult(new WebserviceRequestResult
                {
                    Ok = false,
                    ExceptionMessage = ex.Message,
                    Traces = traceEvents
                });
            }
        }
        [HttpPost("FTPServerCheck")]
        [HasPermission(AuthPermisssion.AuthPPermissions.FTPCheck)]
        public async Task<TestResult> FTPServerCheck([FromBody]FtpDto ftpDto)
        {
            TestResult ftpServerTestResult = new TestResult();

            ConnectionTestSlimTrace tracer = new ConnectionTestSlimTrace(traceEvent =>
                ftpServerTestResult.Traces.Add(traceEvent));

            try
            {
                return await Task.Run(() =>
                {
                    // The using block disposes the FTP controller whether Connect or Disconnect
                    // succeeds or throws.
                    using (var ftpServerController = new FTPServerControllerFactory(new MediatrStub(), _fileSystem).CreateFtpServerController(ftpDto, tracer))
                    {
                        ftpServerController.Connect();

                        ftpServerController.Disconnect();

                        ftpServerTestResult.Ok = true;

                        return ftpServerTestResult;
                    }
                });
            }
            catch (Exception e)
            {
                ftpServerTestResult.Ok = false;
                ftpServerTestResult.ExceptionMessage = e.Message;

                return ftpServerTestResult;
            }
        }

        [HttpPost("HttpBasicAuthCheck")]
        [HasPermission(AuthPermisssion.AuthPPermissions.BasicAuthCheck)]
        public async Task<TestResult> HttpBasicAuthCheck([FromBody]BasicAuthDto basicHttpAuth)
        {
            try
            {
                return await Task.Run(() =>
                {
                    // Only the id, description, test URL and headers are copied into the entity
                    // that the check uses.
                    var basicHttpAuthentication = new BasicHttpAuthEntity
                    {
                        BasicAuthId = basicHttpAuth.BasicAuthId,
                        Description = basicHttpAuth.Description,
                        TestUrl = basicHttpAuth.TestUrl,
                        Headers = basicHttpAuth.Headers,
                    };

                    // The adapter's boolean becomes Ok directly; false carries no
                    // ExceptionMessage.
                    bool result =
                        HttpIOControllerAdapter.CheckUrlBasicAuthentication(basicHttpAuthentication);
                    
                    return new TestResult
                    {
                        Ok  = result
                    };
                });
            }
            catch(Exception e)
            {
                return new TestResult
                {
                    Ok = false,
                    ExceptionMessage =  e.Message
                };
            }
        }
        [HttpPost("HttpOAuthCheck")]
        [HasPermission(AuthPermisssion.AuthPPermissions.OAuthCheck)]
        public async Task<TestResult> HttpOAuthCheck([FromBody] OAuthCheckRequest checkRequest)
        {
            // The transform id marks this test's trace events; it is built from a fixed prefix and
            // the current time of day, so it differs between calls.
            string transformId = "4s2qaOauthTest" + DateTime.Now.ToString("hhmmssnnn");

            var traceEvents = new List<TraceEvent>();

            _filterableTraceWriter.SetFilter((jobId, eventArgs) => eventArgs.TransformId == transformId, (jobId, eventArgs) =>
            {
                traceEvents.Add(new TraceEvent {Data = eventArgs.Data, TraceName = eventArgs.TraceName, TraceType = (int) eventArgs.TraceType});
            });

            try
            {
                // The submitted view model is mapped to an OAuth DTO; null is passed for the
                // second mapping argument.
                var oAuthDto = OAuthMapper.DirectToDto(checkRequest.OAuthViewModelDto, null);

                //If we are editing a previously existing entity we will need to merge the tokens with
                //the incoming view model object. Note that we don't actually save the object to the repository
                //in this check - we just use it in testing.
                //Only after the check will we do an actually save. This is done on the client.
                //This means that no DTO object will be present to test on the server
                if(!String.IsNullOrEmpty(oAuthDto.AuthoriseURL) && (checkRequest.AuthorisationId != Guid.Empty))
                {
                    // The merge runs only for an existing authorisation (non-empty id) whose
                    // AuthoriseURL is set; otherwise the DTO is tested exactly as submitted.
                    oAuthDto = await MergeOAuthDetailsWithEntity(checkRequest.AuthorisationId, oAuthDto);
                }
                
               
                // Trace is switched on for this DTO before the request is made.
                oAuthDto.Trace = true;

                // An empty TestUrl throws ArgumentNullException here, and the catch reports it as
                // a failed result with this message.
                ExceptionExtensions.Check<ArgumentNullException>(!String.IsNullOrEmpty(oAuthDto.TestUrl), "OAuth.TestURL cannot be null");

                // The OAuth DTO is wrapped as an OAuth 2.0 web behaviour whose BehaviourId is the
                // transform id, so the HTTP request carries the same tag as the trace filter.
                var webBehaviourDto = new WebBehaviourDto
                {
                    BehaviourId = transformId,
                    AuthenticationType = HttpAuthenticationType.eOAuth20,
                    AuthenticationObject = oAuthDto
                };
                
                 // Success is judged only by the GET completing without an exception; the response
                 // body is not placed in the result.
                 var response = _httpConnection.Get(oAuthDto.TestUrl, 
                                                    webBehaviourDto, 
                                                    System.Text.Encoding.UTF8.WebName,
                                                    null,
                                                    transformId).Value;
                return await Task.FromResult(new TestResult{ Ok = true, Traces = traceEvents});
            }
            catch (Exception e)
            {
                // Traces gathered before the failure are still returned, which shows how far the
                // OAuth exchange got.
                return new TestResult{ Ok = false, ExceptionMessage = e.Message, Traces = traceEvents};
            }
        }

        private async Task<OAuthDto> MergeOAuthDetailsWithEntity(Guid authorisationId, OAuthDto oauthDto)
        {
            try
            {
                 var oauthMergeRequest = new OAuthMergeRequest
                {
                    AuthenticationId = authorisationId,
                    Entity = oauthDto
                };

                var response = await _mergeHandler.MergeEntities<OAuthMergeRequest, OAuthDto>(ApiModel.MERGE_OAUTH, oauthMergeRequest);

                return response.Entity;
            }
            catch(Exception ex)
            {
                // Failures are rethrown as OAuthAcquisitionException keyed by the DTO's OAuthId,
                // with only the inner message carried into the text.
                throw new OAuthAcquisitionException(string.Format(EntityCheckRsrc.OAUTH_MERGE_EXCEPTION, oauthDto.OAuthId, Environment.NewLine, ex.Message));
            }
        }

        [HttpPost("EmailGroupCheck")]
        [HasPermission(AuthPermisssion.AuthPPermissions.EmailGroupCheck)]
        public async Task<TestResult> EmailGroupCheck([FromBody]EmailGroupDto emailGroup)
        {
            ISmtpServer smtpServer = null;
            TestResult emailGroupTestResult = new TestResult();

            var tracer = new ConnectionTestSlimTrace(traceEvent =>
 emailGroupTestResult.Traces.Add(traceEvent));

            try
            {
                int attachmentCount = 0;
                // Chooses the attachment count from the time since the last attachment-free send.
                // With a last send at 10:00, a test at 10:10 uses 1, at 10:20 uses 2, and at 10:40
                // uses 0. With no earlier send (MinValue) it is 0.
                if (DateTime.Now < _lastSendTime.AddMinutes(15))
                {
                    attachmentCount = 1;
                }
                else if (DateTime.Now < _lastSendTime.AddMinutes(30))
                {
                    attachmentCount = 2;
                }

                // Unlike SmtpServerCheck, this path gives the factory the injected mediator.
                smtpServer = new SmtpServerFactory(_mediator, _configurationServices).CreateSmtpServer(emailGroup.Server, tracer);

                TestEmail.SendTestMail(smtpServer, emailGroup, attachmentCount, _emailFactory);

                // The timestamp moves only after an attachment-free send succeeds, which starts a
                // new 15 and 30 minute window; sends with attachments and failed sends leave it as
                // it was.
                if (attachmentCount == 0)
                {
                    _lastSendTime = DateTime.Now;
                }

                emailGroupTestResult.Ok = true;

                return emailGroupTestResult;
            }
            catch (Exception e)
            {
                emailGroupTestResult.Ok = false;
                emailGroupTestResult.ExceptionMessage = e.Message;

                return emailGroupTestResult;
            }
            finally
            {
                (smtpServer as IDisposable)?.Dispose();
            }
        }

        [HttpPost("SimpleEmailGroupConnectionCheck")]
        [HasPermission(AuthPermisssion.AuthPPermissions.SimpleEmailGroupConnectionCheck)]
        public async Task<TestResult> SimpleEmailGroupConnectionCheck([FromBody]SimpleEmailGroupDto simpleEmailGroup)
        {
            // Rebuilds a full email group from the simple one, with the SMTP server loaded by id
            // through the mediator.
            var fullEmailGrp = new EmailGroupDto
            {
                Id = simpleEmailGroup.Id,
                Description = simpleEmailGroup.Description,
                FromAddress = simpleEmailGroup.FromAddress,
                ToAddress = simpleEmailGroup.ToAddress,
                CCAddress = simpleEmailGroup.CCAddress,
                BCCAddress = simpleEmailGroup.BCCAddress,
                Server = await _mediator.Send(new Pelrobex.Data.Repository.Smtp.GetByIdRequest(simpleEmailGroup.SmtpServerId))
            };

            // From here on, behaviour, including the static attachment throttle, is that of
            // EmailGroupCheck.
            return await EmailGroupCheck(fullEmailGrp);

        }

        private static string ReplaceExpandoString(string expandoString, List<ExpandoStringParameter> parameters)
        {
            // A null or empty parameter list returns the string untouched and skips the transform
            // call.
            if (parameters == null || parameters.Count == 0)
            {
                return expandoString;
            }

            // Each parameter becomes a custom field replacement keyed by its Name, so a
            // placeholder for Server can be given a value such as db01.
            List<TransformTaskFieldReplacement> expandoValues = 
                parameters.Select(p => new TransformTaskFieldReplacement
                {
                    IsCustomReplacement = true,
                    FieldId = p.Name,
                    Value = p.Value
                }).ToList();

            // The transform is called with null as its second argument, so the given replacement
            // list supplies the substitutions.
            return TransformTaskListGenerator.TransformString(expandoString, null, expandoValues);
        }
    }
}
