/*
 * Reads and writes the application database's schema version, which is held in SYSOPTS.DBVERSION,
 * maps SQL Server's product version to SQLServerVersionEnum, and builds SqlClient and
 * Provider-based connection strings. DetermineIManDBVersion is the hub. It first calls IsDBCreated
 * to probe for the AUDITLOG table, then reads DBVERSION and maps the string to IManDBVersion
 * through the version constants. CheckDatabaseVersionCurrent and UpdateDatabaseVersion both go
 * through it. DBVersions is the reverse map, from enum to version string, used for messages and
 * for writing. All members are static and hold no mutable state; the methods run commands on the
 * connection they are given, which must already be open.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Pelrobex.Resources;

namespace Pelrobex.Utils
{
	/// <summary>
	/// IManDatabaseUtils
	/// </summary>
	public class IManDatabaseUtils
	{
		#region [ constants ]

		/// <summary>
		/// The placeholders are {0} server, {1} database, {2} user and {3} password.
		/// GenerateDotNetDB uses this form when a user name is given, and the next form, with
		/// Windows authentication through SSPI, when it is not.
		/// </summary>
		private const string DOT_NET_DB_PASS_CONNECT		= "Data Source={0};Initial Catalog={1};User Id={2};Password={3};";
		private const string DOT_NET_DB_NO_PASS_CONNECT		= "Data Source={0};Initial Catalog={1};Integrated Security=SSPI;";

		/// <summary>
		/// The same choice for Provider-based strings, where {0} is one of the SQLNCLI provider
		/// names below, picked in GenerateActiveXDB from the SQL Server version.
		/// </summary>
		private const string ACTIVEX_DB_PASS_CONNECT		= "Provider={0};Server={1};Database={2};Uid={3}; Pwd={4};";
		private const string ACTIVEX_DB_NO_PASS_CONNECT		= "Provider={0};Server={1};Database={2};Trusted_Connection=yes;";

		/// <summary>
		/// Returns text such as "11.0.2100.60"; DetermineSQLVersion keeps only the part before the
		/// first dot.
		/// </summary>
		private const string SQL_SVR_VER_SELECT				= "select SERVERPROPERTY('productversion')";
		/// <summary>
		/// Provider names per SQL Server release; ReturnProviderString maps them back to display
		/// text.
		/// </summary>
		private const string SQL_SVR_PRVDR_2005				= "SQLNCLI";
		private const string SQL_SVR_PRVDR_2008				= "SQLNCLI10";
		private const string SQL_SVR_PRVDR_2012				= "SQLNCLI11";

		/// <summary>
		/// The presence of the AUDITLOG table is taken as the sign that the schema exists;
		/// IsDBCreated only tests whether any row comes back.
		/// </summary>
		private const string IS_DB_CREATED_SELECT			= "SELECT * FROM sys.tables WHERE name = 'AUDITLOG'";
		private const string DB_VERSION_SELECT				= "SELECT DBVERSION FROM SYSOPTS";
		/// <summary>
		/// Values are spliced into the SQL text with string.Format; in this class the argument is
		/// always taken from DBVersions.
		/// </summary>
		private const string DB_VERSION_UPDATE				= "UPDATE SYSOPTS SET DBVERSION = '{0}'";
		/// <summary>
		/// Used only when first writing a version below 2.01; later versions are written through
		/// Entities.SysOpts instead.
		/// </summary>
		private const string DB_VERSION_INSERT				= "INSERT INTO SYSOPTS(DBVERSION) VALUES('{0}')";
		public const string DB_VERSION_11					= "1.1";
		public const string DB_VERSION_12					= "1.2";
		public const string DB_VERSION_13					= "1.3";
		public const string DB_VERSION_14					= "1.4";
		public const string DB_VERSION_15					= "1.5";
		public const string DB_VERSION_16					= "1.6";
		public const string DB_VERSION_17					= "1.7";
		public const string DB_VERSION_18					= "1.8";
		public const string DB_VERSION_19					= "1.9";
		public const string DB_VERSION_191					= "1.91";
		public const string DB_VERSION_192					= "1.92";
		public const string DB_VERSION_193					= "1.93";
		public const string DB_VERSION_194					= "1.94";
		public const string DB_VERSION_200					= "2.00";
		public const string DB_VERSION_201					= "2.01";
		public const string DB_VERSION_202					= "2.02";
		public const string DB_VERSION_21					= "2.1";
		public const string DB_VERSION_212					= "2.12";
		public const string DB_VERSION_213					= "2.13";
		public const string DB_VERSION_300					= "3.0";
		public const string DB_VERSION_301					= "3.01";
		public const string DB_VERSION_302					= "3.02";
		public const string DB_VERSION_303					= "3.03";
		public const string DB_VERSION_304					= "3.04";
		public const string DB_VERSION_305					= "3.05";
		public const string DB_VERSION_306					= "3.06";
		public const string DB_VERSION_307					= "3.07";
		public const string DB_VERSION_31					= "3.1";
		public const string DB_VERSION_311					= "3.11";
		public const string DB_VERSION_312					= "3.12";
		public const string DB_VERSION_321					= "3.21";
		public const string DB_VERSION_40					= "4.0";
		public const string DB_VERSION_401					= "4.01";
		public const string DB_VERSION_41					= "4.1";
		public const string DB_VERSION_411					= "4.11";
		public const string DB_VERSION_412					= "4.12";
		public const string DB_VERSION_413					= "4.13";
		public const string DB_VERSION_420					= "4.20";
		public const string DB_VERSION_421					= "4.21";
		public const string DB_VERSION_500					= "5.00";
		public const string DB_VERSION_501					= "5.01";
		public const string DB_VERSION_502					= "5.02";
		public const string DB_VERSION_503					= "5.03";
		public const string DB_VERSION_504					= "5.04";
		public const string DB_VERSION_505					= "5.05";
		public const string DB_VERSION_506					= "5.06";
        public const string DB_VERSION_507 = "5.07";
        public const string DB_VERSION_51 = "5.1";
		public const string DB_VERSION_511 = "5.11";
        public const string DB_VERSION_512 = "5.12";
        /// <summary>
        /// Must equal the newest version string and stay paired with DB_CURRENT_VER.
        /// DetermineIManDBVersion uses it as the switch label for that version, so a separate case
        /// on DB_VERSION_512, which has the same value, would be a duplicate label and would not
        /// compile.
        /// </summary>
        public const string DB_VERSION_CURRENT = "5.12";

		/// <summary>
		/// CheckDatabaseVersionCurrent compares against this enum value, while its message prints
		/// DB_VERSION_CURRENT.
		/// </summary>
		public const IManDBVersion DB_CURRENT_VER = IManDBVersion.Version5_12;

		#endregion

		#region [ properties ]

		/// <summary>
		/// DBVersions
		/// </summary>
		public static OrderedDictionary DBVersions{ get; } = new OrderedDictionary()
																			{
																			{ IManDBVersion.NotCreated, string.Empty },
																			{ IManDBVersion.Version1_1, DB_VERSION_11 },
																			{ IManDBVersion.Version1_2, DB_VERSION_12 },
																			{ IManDBVersion.Version1_3, DB_VERSION_13 },
																			{ IManDBVersion.Version1_4, DB_VERSION_14 },
																			{ IManDBVersion.Version1_5, DB_VERSION_15 },
																			{ IManDBVersion.Version1_6, DB_VERSION_16 },
																			{ IManDBVersion.Version1_7, DB_VERSION_17 },
																			{ IManDBVersion.Version1_8, DB_VERSION_18 },
																			{ IManDBVersion.Version1_9, DB_VERSION_19 },
																			{ IManDBVersion.Version1_91, DB_VERSION_191 },
																			{ IManDBVersion.Version1_92, DB_VERSION_192 },
																			{ IManDBVersion.Version1_93, DB_VERSION_193 },
																			{ IManDBVersion.Version1_94, DB_VERSION_194 },
																			{ IManDBVersion.Version2_00, DB_VERSION_200 },
																			{ IManDBVersion.Version2_01, DB_VERSION_201 },
																			{ IManDBVersion.Version2_02, DB_VERSION_202 },
																			{ IManDBVersion.Version2_1, DB_VERSION_21 },
																			{ IManDBVersion.Version2_12, DB_VERSION_212 },
																			{ IManDBVersion.Version2_13, DB_VERSION_213 },
																			{ IManDBVersion.Version3_0, DB_VERSION_300 },
																			{ IManDBVersion.Version3_01, DB_VERSION_301 },
																			{ IManDBVersion.Version3_02, DB_VERSION_302 },
																			{ IManDBVersion.Version3_03, DB_VERSION_303 },
																			{ IManDBVersion.Version3_04, DB_VERSION_304 },
																			{ IManDBVersion.Version3_05, DB_VERSION_305 },
																			{ IManDBVersion.Version3_06, DB_VERSION_306 },
																			{ IManDBVersion.Version3_07, DB_VERSION_307 },
																			{ IManDBVersion.Version3_1, DB_VERSION_31 },
																			{ IManDBVersion.Version3_11, DB_VERSION_311 },
																			{ IManDBVersion.Version3_12, DB_VERSION_312 },
																			{ IManDBVersion.Version3_21, DB_VERSION_321 },
																			{ IManDBVersion.Version4_0, DB_VERSION_40 },
																			{ IManDBVersion.Version4_01, DB_VERSION_401 },
																			{ IManDBVersion.Version4_1, DB_VERSION_41 },
																			{ IManDBVersion.Version4_11, DB_VERSION_411 },
																			{ IManDBVersion.Version4_12, DB_VERSION_412 },
																			{ IManDBVersion.Version4_13, DB_VERSION_413 },
																			{ IManDBVersion.Version4_20, DB_VERSION_420 },
																			{ IManDBVersion.Version4_21, DB_VERSION_421 },
																			{ IManDBVersion.Version5_0, DB_VERSION_500 },
																			{ IManDBVersion.Version5_01, DB_VERSION_501 },
																			{ IManDBVersion.Version5_02, DB_VERSION_502 },
																			{ IManDBVersion.Version5_03, DB_VERSION_503 },
																			{ IManDBVersion.Version5_04, DB_VERSION_504 },
																			{ IManDBVersion.Version5_05, DB_VERSION_505 },
																			{ IManDBVersion.Version5_06, DB_VERSION_506 },
																			{ IManDBVersion.Version5_07, DB_VERSION_507 },
																			{ IManDBVersion.Version5_1, DB_VERSION_51 },
																			{ IManDBVersion.Version5_11, DB_VERSION_511 },
																			{ IManDBVersion.Version5_12, DB_VERSION_512 },
		};

        #endregion

        #region [ methods ]

        /// <summary>
        /// CheckDatabaseVersionCurrent
        /// </summary>
        public static void CheckDatabaseVersionCurrent()
        {
            // Gets the connection from PelrobexDataUtils and reads its version; a missing schema
            // or an empty SYSOPTS comes back as NotCreated and so also fails the check.
            IManDBVersion currentImanDB = DetermineIManDBVersion(new PelrobexDataUtils().IntegrationManagerDatabase());

            if (currentImanDB != DB_CURRENT_VER)
            {
                // An enum has no implicit conversion to int, so DBVersions is indexed through the
                // object-key overload rather than by position. For NotCreated the message shows an
                // empty string.
                throw new DataException(string.Format(global::Pelrobex.Utils.UtilsRsrc.IMAN_DB_NOT_CURRENT, DBVersions[currentImanDB], DB_VERSION_CURRENT));
            }
        }

        /// <summary>
        /// DetermineIManDBVersion
        /// </summary>
        public static IManDBVersion DetermineIManDBVersion(DbConnection connection)
        {
            // IsDBCreated swallows every exception, so a failing probe, such as one on a closed
            // connection, also ends here as NotCreated instead of throwing.
            if (!IsDBCreated(connection))
            {
                return IManDBVersion.NotCreated;
            }

            DbCommand dbCommand = connection.CreateCommand();
            dbCommand.CommandText = DB_VERSION_SELECT;
            // ExecuteScalar yields null when SYSOPTS has no rows and DBNull for a NULL column; the
            // as cast turns both into null, which the next check treats as not created.
            String dbVersionGot = dbCommand.ExecuteScalar() as String;

            if (String.IsNullOrEmpty(dbVersionGot))
            {
                return IManDBVersion.NotCreated;
            }
            else
            {
                dbVersionGot = dbVersionGot.Trim();
            }

            // The search starts at index 2 to skip the first dot and cut off any third part. For
            // example, "5.12.1" finds the dot at 4 and keeps "5.12", while "1.1" has no dot from
            // index 2 on and is kept whole.
            int periodPos = dbVersionGot.IndexOf('.', 2);
            if (periodPos > -1)
            {
                dbVersionGot = dbVersionGot.Substring(0, periodPos);
            }

            // Matching is an exact string compare, so "5.1" and "5.10" are different values and
            // only listed constants match.
            switch (dbVersionGot)
            {
                case DB_VERSION_11: return IManDBVersion.Version1_1;
                case DB_VERSION_12: return IManDBVersion.Version1_2;
                case DB_VERSION_13: return IManDBVersion.Version1_3;
                case DB_VERSION_14: return IManDBVersion.Version1_4;
                case DB_VERSION_15: return IManDBVersion.Version1_5;
                case DB_VERSION_16: return IManDBVersion.Version1_6;
                case DB_VERSION_17: return IManDBVersion.Version1_7;
                case DB_VERSION_18: return IManDBVersion.Version1_8;
                case DB_VERSION_19: return IManDBVersion.Version1_9;
                case DB_VERSION_191: return IManDBVersion.Version1_91;
                case DB_VERSION_192: return IManDBVersion.Version1_92;
                case DB_VERSION_193: return IManDBVersion.Version1_93;
                case DB_VERSION_194: return IManDBVersion.Version1_94;
                case DB_VERSION_200: return IManDBVersion.Version2_00;
                case DB_VERSION_201: return IManDBVersion.Version2_01;
                case DB_VERSION_202: return IManDBVersion.Version2_02;
                case DB_VERSION_21: return IManDBVersion.Version2_1;
                case DB_VERSION_212: return IManDBVersion.Version2_12;
                case DB_VERSION_213: return IManDBVersion.Version2_13;
                case DB_VERSION_300: return IManDBVersion.Version3_0;
                case DB_VERSION_301: return IManDBVersion.Version3_01;
                case DB_VERSION_302: return IManDBVersion.Version3_02;
                case DB_VERSION_303: return IManDBVersion.Version3_03;
                case DB_VERSION_304: return IManDBVersion.Version3_04;
                case DB_VERSION_305: return IManDBVersion.Version3_05;
                case DB_VERSION_306: return IManDBVersion.Version3_06;
                case DB_VERSION_307: return IManDBVersion.Version3_07;
                case DB_VERSION_31: return IManDBVersion.Version3_1;
                case DB_VERSION_311: return IManDBVersion.Version3_11;
                case DB_VERSION_312: return IManDBVersion.Version3_12;
                case DB_VERSION_321: return IManDBVersion.Version3_21;
                case DB_VERSION_40: return IManDBVersion.Version4_0;
                case DB_VERSION_401: return IManDBVersion.Version4_01;
                case DB_VERSION_41: return IManDBVersion.Version4_1;
                case DB_VERSION_411: return IManDBVersion.Version4_11;
                case DB_VERSION_412: return IManDBVersion.Version4_12;
                case DB_VERSION_413: return IManDBVersion.Version4_13;
                case DB_VERSION_420: return IManDBVersion.Version4_20;
                case DB_VERSION_421: return IManDBVersion.Version4_21;
                case DB_VERSION_500: return IManDBVersion.Version5_0;
                case DB_VERSION_501: return IManDBVersion.Version5_01;
                case DB_VERSION_502: return IManDBVersion.Version5_02;
                case DB_VERSION_503: return IManDBVersion.Version5_03;
                case DB_VERSION_504: return IManDBVersion.Version5_04;
                case DB_VERSION_505: return IManDBVersion.Version5_05;
                case DB_VERSION_506: return IManDBVersion.Version5_06;
                case DB_VERSION_507:
                    return IManDBVersion.Version5_07;
                case DB_VERSION_51:
                    return IManDBVersion.Version5_1;
                case DB_VERSION_511:
                    return IManDBVersion.Version5_11;
                // Label for the newest version; see DB_VERSION_CURRENT.
                case DB_VERSION_CURRENT:
                    return IManDBVersion.Version5_12;

                // Any string without a constant, including a version newer than the ones listed
                // here, throws rather than mapping to a nearby version.
                default:
                    throw new NotImplementedException(string.Format(global::Pelrobex.Utils.UtilsRsrc.IMAN_DB_OUT_OF_RANGE, dbVersionGot, DB_VERSION_CURRENT));
            }
        }

		/// <summary>
		/// DetermineSQLVersion
		/// </summary>
		public static SQLServerVersionEnum DetermineSQLVersion(SqlConnection connection)
		{
			// The connection must be open, and the result is the server's product version as text.
			string version = (string)new SqlCommand(SQL_SVR_VER_SELECT, connection).ExecuteScalar();

			if (version.Length > 0)
			{
				// Keeps the major number, so "11.0.2100.60" becomes "11".
				version = version.Substring(0, version.IndexOf('.'));

				int ver = 0;

				// The parsed major number is cast straight to the enum, so the enum's member
				// values are the major versions. For example, "11" parses to 11 and is returned
				// only if 11 is a defined member; otherwise NotSupportedException is thrown.
				if (int.TryParse(version, out ver) && System.Enum.IsDefined(typeof(SQLServerVersionEnum), ver))
				{
					return (SQLServerVersionEnum)ver;
				}
				else
				{
					throw new NotSupportedException(string.Format(UtilsRsrc.SQL_SERVER_NOT_SUPPORTED, version));
				}
			}
			else
			{
				// Reached when the server returns an empty string.
				throw new ArgumentException(string.Format(UtilsRsrc.INVALID_SQL_VERSION_RESULT, version));
			}
		}

		/// <summary>
		/// IsDBCreated
		/// </summary>
		public static bool IsDBCreated(DbConnection connection)
		{
			// Any exception from building or running the query is caught and reported as false, so
			// callers cannot tell a missing table from a failed query.
			try 
			{
				DbCommand dbCommand = connection.CreateCommand();
				dbCommand.CommandText = IS_DB_CREATED_SELECT;
				string dbVersion = (string)dbCommand.ExecuteScalar();

				// ExecuteScalar returns null when no row matches, that is, when the AUDITLOG table
				// is absent.
				if (dbCommand.ExecuteScalar() == null)
					return false;

				return true;
			}
			catch (Exception ex)
			{
				string exMessage = ex.Message;

				return false;
			}
		}

		/// <summary>
		/// UpdateDatabaseVersion
		/// </summary>
		public static void UpdateDatabaseVersion(DbConnection connection, IManDBVersion dbVersion)
		{
			// Reads the current value to choose between a first write and an overwrite of
			// DBVERSION; NotCreated covers both a missing schema and an empty SYSOPTS.
			if (DetermineIManDBVersion(connection) == IManDBVersion.NotCreated)
			{
				// Enum comparison uses the underlying numeric values, so this relies on
				// IManDBVersion members being numbered in ascending version order. Versions before
				// 2.01 get a raw INSERT of their DBVersions string.
				if (dbVersion < IManDBVersion.Version2_01)
				{
					string insertQuery = string.Format(DB_VERSION_INSERT, DBVersions[dbVersion]);

					PelrobexDataUtils.ExecuteCommand(connection, insertQuery);
				}
				else
				{
					// From 2.01 on, the value is written through the Entities.SysOpts entity,
					// which is not handed the connection passed to this method.
					Entities.SysOpts sysOpts = new Entities.SysOpts();
					sysOpts.DbVersion = DBVersions[dbVersion].ToString();
					sysOpts.Update();
				}

				// The read-back must equal dbVersion for the check to pass. Both arguments are
				// evaluated before the call, so the version is read twice here even when it
				// matches.
				ExceptionExtensions.Check<IManDatabaseVersionException>(DetermineIManDBVersion(connection) == dbVersion,
					string.Format(UtilsRsrc.IMAN_DB_CANNOT_CREATE_OLD_VERSION, DetermineIManDBVersion(connection), dbVersion));
			}
			else
			{
				// An existing value is overwritten; the UPDATE has no WHERE clause, so it sets
				// DBVERSION on every SYSOPTS row. For example, Version5_12 writes '5.12'.
				string updateQuery = string.Format(DB_VERSION_UPDATE, DBVersions[dbVersion].ToString());

				PelrobexDataUtils.ExecuteCommand(connection, updateQuery);
			}
		}

		/// <summary>
		/// GenerateDotNetDB
		/// </summary>
		public static string GenerateDotNetDB(string server, string database, string user, string password)
		{
			string connectionString = string.Empty;

			// Only an exactly empty user selects integrated security; a null user is not equal to
			// string.Empty and takes the user/password form. For example, ("srv","db","","") gives
			// "Data Source=srv;Initial Catalog=db;Integrated Security=SSPI;".
			if (user != string.Empty)
			{
				connectionString = string.Format(DOT_NET_DB_PASS_CONNECT, server, database, user, password);
			}
			else
			{
				connectionString = string.Format(DOT_NET_DB_NO_PASS_CONNECT, server, database);
			}

			return connectionString;
		}

		/// <summary>
		/// GenerateActiveXDB
		/// </summary>
		public static string GenerateActiveXDB(SQLServerVersionEnum version, string server, string database, string user, string password)
		{
			string connectionString = string.Empty;
			string provider = string.Empty;

			// 2005 and 2008 get their own Native Client providers; 2012 and any other enum value
			// fall to SQLNCLI11.
			switch (version)
			{
				case SQLServerVersionEnum.SQLServer2005: provider = SQL_SVR_PRVDR_2005; break;
				case SQLServerVersionEnum.SQLServer2008: provider = SQL_SVR_PRVDR_2008; break;
				default: provider = SQL_SVR_PRVDR_2012; break;
			}

			// Uses the same empty-user rule as GenerateDotNetDB.
			if (user != string.Empty)
			{
				connectionString = string.Format(ACTIVEX_DB_PASS_CONNECT, provider, server, database, user, password);
			}
			else
			{
				connectionString = string.Format(ACTIVEX_DB_NO_PASS_CONNECT, provider, server, database);
			}

			return connectionString;
		}

		/// <summary>
		/// ReturnProviderString
		/// </summary>
		/// <param name="cliName"></param>
		/// <returns></returns>
		public static string ReturnProviderString(string cliName)
		{
			// Reverses the provider choice in GenerateActiveXDB, turning a provider name into the
			// resource-backed display text of its SQL Server version. Unknown names, including
			// null, reach the default branch and return an empty string.
			switch (cliName)
			{
				case SQL_SVR_PRVDR_2005: return ResourceEnumConverter.ConvertToString(SQLServerVersionEnum.SQLServer2005);
				case SQL_SVR_PRVDR_2008: return ResourceEnumConverter.ConvertToString(SQLServerVersionEnum.SQLServer2008);
				case SQL_SVR_PRVDR_2012: return ResourceEnumConverter.ConvertToString(SQLServerVersionEnum.SQLServer2012);

				default: return string.Empty;
			}
		}

		#endregion
	}
}
