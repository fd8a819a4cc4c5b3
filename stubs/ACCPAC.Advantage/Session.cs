// Stand-in for Sage 300's ACCPAC.Advantage Session, DBLink, Errors and their enums and exceptions.
// A company is a folder <ACCPAC_STORE_ROOT>/<COMPANY>; each view the company has is a file <VIEWID>.xml there
// (see View.cs). Failures are queued in Session.Errors and raised as SessionException/DBLinkException/ViewException,
// as the host does. Sign-in is not checked (the host's security is not rebuilt). Only the members this code base calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ACCPAC.Advantage
{
    public enum DBLinkType { Company = 1, System = 2 }

    public enum DBLinkFlags { ReadWrite = 0, ReadOnly = 1 }

    public enum ErrorPriority { SevereError = 0, Message = 1, Warning = 2, Error = 3, Security = 4 }

    public class SessionException : Exception { public SessionException(string message) : base(message) { } }

    public class DBLinkException : Exception { public DBLinkException(string message) : base(message) { } }

    public class ViewException : Exception { public ViewException(string message) : base(message) { } }

    public class Error
    {
        internal Error(string message, ErrorPriority priority) { Message = message; Priority = priority; }
        public string Message { get; }
        public ErrorPriority Priority { get; }
    }

    public class Errors
    {
        private readonly List<Error> _errors = new List<Error>();
        public int Count => _errors.Count;
        public Error this[int index] => _errors[index];
        public void Clear() => _errors.Clear();
        internal void Put(string message) => _errors.Add(new Error(message, ErrorPriority.Error));
    }

    public class Session : IDisposable
    {
        public const string StoreRootVariable = "ACCPAC_STORE_ROOT";

        public Errors Errors { get; } = new Errors();
        internal string CompanyFolder { get; private set; }
        internal DateTime SessionDate { get; private set; }

        /// <summary>
        /// This does nothing in the stub, while the real Session.Init sets up the session for the
        /// given application before Open.
        /// </summary>
        public void Init(string objectHandle, string appID, string programName, string appVersion)
        {
        }

        public void Open(string userID, string password, string databaseID, DateTime sessionDate, int flags)
        {
            string root = Environment.GetEnvironmentVariable(StoreRootVariable);
            if (string.IsNullOrEmpty(root))
                throw Fail<SessionException>(StoreRootVariable + " is not set: no company store.");
            string folder = Path.Combine(root, databaseID);
            if (!Directory.Exists(folder))
                throw Fail<SessionException>("Company " + databaseID + " does not exist.");
            CompanyFolder = folder;
            SessionDate = sessionDate;
        }

        public DBLink OpenDBLink(DBLinkType type, DBLinkFlags flags)
        {
            if (CompanyFolder == null)
                throw Fail<SessionException>("The session is not open.");
            return new DBLink(this);
        }

        internal T Fail<T>(string message) where T : Exception
        {
            Errors.Put(message);
            return (T)Activator.CreateInstance(typeof(T), message);
        }

        public void Dispose() => CompanyFolder = null;
    }

    public class ActiveApplication
    {
        internal ActiveApplication(string appID) { AppID = appID; }
        public string AppID { get; }
        /// <summary>
        /// Always true in this stub, while the real property reports whether the application is
        /// installed.
        /// </summary>
        public bool IsInstalled => true;
    }

    public class ActiveApplications : IEnumerable
    {
        private readonly List<ActiveApplication> _apps;
        internal ActiveApplications(IEnumerable<ActiveApplication> apps) { _apps = apps.ToList(); }
        public int Count => _apps.Count;
        public ActiveApplication this[int index] => _apps[index];
        public IEnumerator GetEnumerator() => ((IEnumerable)_apps).GetEnumerator();
    }

    /// <summary>The stand-in company's fiscal year is the calendar year, twelve monthly periods, all open.</summary>
    public class FiscalCalendar
    {
        public void GetPeriod(DateTime date, out short period, out string year, out bool isOpen)
        {
            period = (short)date.Month;
            year = date.Year.ToString("0000");
            isOpen = true;
        }
    }

    public class DBLink : IDisposable
    {
        private readonly Session _session;
        internal DBLink(Session session) { _session = session; }

        /// <summary>An application is active when the company holds views of it (the first two letters of a view id).</summary>
        public ActiveApplications ActiveApplications =>
            new ActiveApplications(Directory.GetFiles(_session.CompanyFolder, "*.xml")
                .Select(f => Path.GetFileNameWithoutExtension(f).Substring(0, 2).ToUpperInvariant())
                .Distinct().OrderBy(a => a).Select(a => new ActiveApplication(a)));

        public FiscalCalendar FiscalCalendar { get; } = new FiscalCalendar();

        public View OpenView(string viewID)
        {
            string file = Path.Combine(_session.CompanyFolder ?? string.Empty, viewID + ".xml");
            if (_session.CompanyFolder == null || !File.Exists(file))
                throw _session.Fail<DBLinkException>("View " + viewID + " is not available in this company.");
            return new View(_session, viewID, file);
        }

        public void Dispose()
        {
        }
    }
}
