/*
 * Runs the external command lines from the "cmdline" option, which TransformTaskListGenerator may
 * expand into several commands, with at most "maxproc" processes running at once. Each line is
 * split into an executable and its arguments and started through ProcessEx.RunAsync in the
 * configured working directory and, when "userid" is set, under that account. A non-zero exit code
 * is logged when the audit definition reports warnings; a launch failure either aborts with
 * TransformTaskProcessException or is logged, depending on the error action. Cancellation stops
 * new launches and is passed to each running process.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Diagnostics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Security;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform
{
    [TransformType(TransformType = TransformTypes.eTaskExecute)]
    class TransformTaskProcess : ITransformController
    {
        private TransformDefinition _tfmDef;
        private TransactionFactory _tranFactory;
        private ITransformAuditController _auditController;
        /// <summary>
        /// Concurrency limit read in the constructor; any value below 1 is raised to 1.
        /// </summary>
        private int _maxProcesses;
        private bool _runAsUser;
        private string _workingDirectory;
        private CancellationToken _cancellationToken;

        private class Command
        {
            public string Path { get; set; }
            public string Arguments { get; set; }

            public override string ToString()
            {
                return this.Path + " " + this.Arguments;
            }
        }
        
        public TransformTaskProcess(TransformDefinition inputDefinition, ITransformAuditController auditController, TransactionFactory transactionFactory, bool designMode)
        {
            this._tranFactory = transactionFactory;
            this._tfmDef = transactionFactory.TransformDefinition;
            this._auditController = auditController;
            // Decided once here from whether "userid" is set; RunProcess reads the account and
            // password again for each command.
            this._runAsUser = !string.IsNullOrEmpty(this._tfmDef.Options.GetProperty("userid"));
            this._maxProcesses = this._tfmDef.Options.GetProperty<int>("maxproc");
            this._maxProcesses = this._maxProcesses < 1 ? 1 : this._maxProcesses;
            this._workingDirectory = this._tfmDef.Options.GetProperty("workingdir");
        }
        
        public System.Threading.Tasks.Task ProcessAsync(CancellationToken cancellationToken)
        {
            this._cancellationToken = cancellationToken;
            return RunProcessAsync();
        }

        private async System.Threading.Tasks.Task RunProcessAsync()
        {
            // The semaphore starts with _maxProcesses slots; each launch waits for a slot and each
            // task frees it in finally. E.g. with maxproc 2 and five commands, the third starts
            // only after one of the first two ends.
            using (var concurrencySemaphore = new SemaphoreSlim(this._maxProcesses))
            {
                List<Task> tasks = new List<Task>();

                // Commands are produced lazily, so a line that cannot be parsed throws only after
                // the commands before it have started.
                foreach (Command cmd in this.GenerateProcCmds)
                {
                    // A cancelled token throws OperationCanceledException here and no further
                    // commands are launched.
                    await concurrencySemaphore.WaitAsync(this._cancellationToken);
                    var t = Task.Run(async () =>
                    {
                        try
                        {
                            await this.RunProcess(cmd);
                        }
                        finally
                        {
                            concurrencySemaphore.Release();
                        }
                    });
                    tasks.Add(t);
                }
                // Waits for every started command; if any failed, the awaited WhenAll rethrows the
                // first exception, e.g. the abort exception from RunProcess.
                await Task.WhenAll(tasks);
            }
        }

        private IEnumerable<Command> GenerateProcCmds
        {
            get
            {
                var cmdNameGenerator = new TransformTaskListGenerator(this._tfmDef.Options.GetProperty("cmdline"), this._tranFactory);
                // Select is deferred, so ParseCommand runs for each line as the loop reaches it.
                return cmdNameGenerator.GenerateResultList().Select(cmd => this.ParseCommand(cmd));
            }
        }

        private async Task RunProcess(Command command)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = command.Path,
                    WorkingDirectory = this._workingDirectory,
                    Arguments = command.Arguments,
                };
                if (this._runAsUser)
                {
                    string userId = this._tfmDef.Options.GetProperty("userid");
                    string passWord = this._tfmDef.Options.GetProperty("password");
                    UserIdentity userIdentity = UserIdentity.Parse(userId);
                    // A UPN form sets only UserName; a domain form sets both UserName and Domain.
                    if (userIdentity.IsUPN)
                    {
                        startInfo.UserName = userIdentity.UserName;
                    }
                    else
                    {
                        startInfo.UserName = userIdentity.UserName;
                        startInfo.Domain = userIdentity.Domain;
                    }
                    // The option holds an encrypted password, which is turned into the secure
                    // string that ProcessStartInfo expects.
                    startInfo.Password = SecureStringUtil.ConvertFromEncrypted(passWord);
                }

                ProcessResults procResults = await ProcessEx.RunAsync(startInfo, this._cancellationToken);
                
                // Optionally log a non-zero exit code as a warning
                if (this._tfmDef.AuditDefinition.ReportWarnings && procResults.ExitCode != 0)
                {
                    // Standard error lines are joined with newlines; when there are none the
                    // message holds only the exit code and the command.
                    string stdErr = string.Join(Environment.NewLine, procResults.StandardError);
                    string errorReason = string.IsNullOrEmpty (stdErr) ? string.Format(TransformRsrc.TASK_PROCESS_UNKNOWN_RESULT, procResults.ExitCode, command) : string.Format(TransformRsrc.TASK_PROCESS_ERROR_RESULT, procResults.ExitCode, command, stdErr);
                    List<ErrorEntry> logErrorEntries = new List<ErrorEntry>
                    {
                        new ErrorEntry
                        {
                            TransformId = _tfmDef.TransformId,
                            ResultCode = procResults.ExitCode.ToString(),
                            ErrorReason = errorReason
                        }
                    };
                    this._auditController.WriteAuditLog(_tfmDef.TransformId, logErrorEntries);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the general handler below never logs it as a launch
                // failure.
                throw;
            }
            catch (Exception ex)
            {
                string errorReason = string.Format(TransformRsrc.TASK_PROCESS_COULD_NOT_LAUNCH, command.ToString(), Environment.NewLine, ex.Message);
                // Abort throws TransformTaskProcessException; Continue and RejectRecord log one
                // entry with the exception type name as result code; any other action ends the
                // command without logging.
                switch (this._tfmDef.AuditDefinition.ErrorAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw new TransformTaskProcessException(errorReason);
                    case eTransformErrorAction.eTransformErrorActionContinue:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        List<ErrorEntry> logErrorEntries = new List<ErrorEntry>
                        {
                            new ErrorEntry
                            {
                                TransformId = _tfmDef.TransformId,
                                ResultCode = ex.GetType().Name,
                                ErrorReason = errorReason
                            }
                        };
                        this._auditController.WriteAuditLog(_tfmDef.TransformId, logErrorEntries);
                        break;
                }
            }
        }

        /// <summary>
        /// A leading quote makes the text up to the next quote the executable and the rest the
        /// arguments, e.g. "\"C:\Program Files\x.exe\" -a" gives "C:\Program Files\x.exe" and "-a".
        /// Otherwise the line is split at the first space, e.g. "x.exe -a b" gives "x.exe" and "-a
        /// b". An empty line fails at command[0], and a missing closing quote throws
        /// TransformTaskProcessException.
        /// </summary>
        private Command ParseCommand(string command)
        {
            int spacePos;
            string executable;
            if (command[0] == '"')
            {
                spacePos = command.IndexOf('"', 1);
                ExceptionExtensions.Check<TransformTaskProcessException>(spacePos >= 0, TransformRsrc.TASK_PROCESS_COULD_NOT_PARSE_COMMAND, command);
                executable = command.Substring(1, spacePos - 1);
                // Moves past the closing quote, so the arguments start right after it; for "\"a\""
                // Substring(3) is empty and the arguments are "".
                spacePos++;
            }
            else
            {
                spacePos = command.IndexOf(' ');
                // A leading space gives position 0, so the whole line, trimmed at the end, becomes
                // the path and the arguments are empty.
                executable = (spacePos > 0) ? StringUtils.Left(command, spacePos).Trim() : command.TrimEnd();
            }
            var result = new Command
            {
                Path = executable,
                Arguments = (spacePos > 0) ? command.Substring(spacePos).Trim() : string.Empty,
            };
            return result;
        }
    }

    /// <summary>
    /// Thrown by ParseCommand for an unclosed quote and by RunProcess when the error action is
    /// abort.
    /// </summary>
    [Serializable]
    public class TransformTaskProcessException : Exception
    {
        #region Constructors
        public TransformTaskProcessException(string message) : base(message)
        { }

        public TransformTaskProcessException(string message, Exception inner) : base (message, inner)
        { }

        protected TransformTaskProcessException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        { }

        #endregion

    }
}
