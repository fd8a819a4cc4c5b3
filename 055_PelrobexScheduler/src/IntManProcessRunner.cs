/*
 * Starts the integration engine as a separate process for one scheduled job, passing the job ID
 * and client ID as arguments. RunIntegrationManager builds the start info from the configured
 * engine path. SetSecurity may then switch the process to the job's logon user, with a password
 * from the supplied reader. The process is started without waiting for it to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Utils.Security;
using Pelrobex.Utils.Services;

namespace Pelrobex.Scheduler
{
	internal class IntManProcessRunner
	{
		private const string INTEGRATION_MANAGER_EXE = "IntManEng.exe";
		private const string ARG_FMT = "\"{0}\" {1}";
		private const string NO_LOGON_READER =
			"Job {0} runs as '{1}' but no logon password reader was supplied to the process runner.";

		public static void RunIntegrationManager(
			IJobScheduleEntity procInfo,
			ConfigurationServices configurationServices,
			ScheduledLogonReader logonReader,
            string imanProcessExecutable = INTEGRATION_MANAGER_EXE)
		{
            // A null argument also falls back to the default executable name, not only an omitted
            // one.
            string exeToUse = imanProcessExecutable ?? INTEGRATION_MANAGER_EXE;
			using Process processIMan = new Process();

			//set the IntMan executable
			var enginePath = configurationServices.ConfigurationProvider.EnginePath;
			processIMan.StartInfo.FileName = Path.Combine(enginePath, exeToUse);
			// Off Windows the engine's apphost has no .exe extension.
			if (!File.Exists(processIMan.StartInfo.FileName) && File.Exists(Path.ChangeExtension(processIMan.StartInfo.FileName, null)))
				processIMan.StartInfo.FileName = Path.ChangeExtension(processIMan.StartInfo.FileName, null);
			processIMan.StartInfo.WorkingDirectory = enginePath;

			//set arguments (should be the Job ID and Client ID)
			processIMan.StartInfo.Arguments = string.Format(ARG_FMT, procInfo.JobId, procInfo.UniqueClientId).Trim();

			// Credentials set by SetSecurity need UseShellExecute to be false.
			processIMan.StartInfo.UseShellExecute = false;

			SetSecurity(procInfo, processIMan, logonReader);

			processIMan.Start();
		}

		private static void SetSecurity(
			IJobScheduleEntity procInfo,
			Process processIMan,
			ScheduledLogonReader logonReader)
		{
			//check if User and Password have been set
			if (string.IsNullOrWhiteSpace(procInfo.LogonUser))
            {
                // With a blank or whitespace logon user, the process runs under the current
                // account and no reader is needed.
                return;
            }

            if (logonReader == null)
            {
                throw new InvalidOperationException(
                    string.Format(NO_LOGON_READER, procInfo.JobId, procInfo.LogonUser));
            }

            UserIdentity identity = UserIdentity.Parse(procInfo.LogonUser);
			// For a UPN, the domain travels inside the user name, so Domain is left unset.
			if (identity.IsUPN)
			{
				processIMan.StartInfo.UserName = identity.UserName;
			}
			else
			{
				processIMan.StartInfo.UserName = identity.UserName;
				processIMan.StartInfo.Domain = identity.Domain;
			}

			processIMan.StartInfo.Password = logonReader.Read(procInfo);
		}
	}
}
