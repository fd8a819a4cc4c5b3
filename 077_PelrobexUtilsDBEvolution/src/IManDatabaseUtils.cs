/*
 * Reads, checks and writes the schema version that is kept in the DBVERSION column of the SYSOPTS
 * table, over a DbConnection. IsDBCreated decides whether the schema exists by looking for the
 * AUDITLOG table in sys.tables. DetermineIManDBVersion builds on that check: it reads DBVERSION,
 * normalises the text and maps it to an IManDBVersion value. CheckDatabaseVersionCurrent uses that
 * result to reject a database that is not at 6.07. UpdateDatabaseVersion uses it to choose between
 * inserting the first SYSOPTS row and updating the stored version. The DB_VERSION_* strings, the
 * DBVersions table and the switch must stay in step with each other.
 */
using System;
using System.Collections.Specialized;
using System.Data.Common;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Model;

namespace Pelrobex.Utils.DBEvolution
{
    /// <summary>
    /// Holds only static helpers and no instance state. The methods create commands on the
    /// connection they are given but never open it, so the caller must pass an open connection. A
    /// closed connection makes IsDBCreated return false, and DetermineIManDBVersion then reports
    /// NotCreated.
    /// </summary>
    public class IManDatabaseUtils
    {
        /// <summary>
        /// Existence probe: the schema counts as created when sys.tables lists a table named
        /// AUDITLOG. When there is no such row, ExecuteScalar yields null.
        /// </summary>
        private const string IS_DB_CREATED_SELECT = "SELECT * FROM sys.tables WHERE name = 'AUDITLOG'";
        /// <summary>
        /// ExecuteScalar returns only the first column of the first row, so if SYSOPTS has several
        /// rows, only one DBVERSION value is used.
        /// </summary>
        private const string DB_VERSION_SELECT = "SELECT DBVERSION FROM SYSOPTS";
        /// <summary>
        /// Has no WHERE clause, so it rewrites DBVERSION on every SYSOPTS row. {0} receives a
        /// string taken from DBVersions.
        /// </summary>
        private const string DB_VERSION_UPDATE = "UPDATE SYSOPTS SET DBVERSION = '{0}'";
        /// <summary>
        /// Composite-format template for the first SYSOPTS row. {0} is the numeric ID and is
        /// unquoted; {1} is the version text; {2} to {7} fill the remaining columns, each wrapped
        /// in single quotes.
        /// </summary>
        private const string DB_VERSION_INSERT = "INSERT INTO [dbo].[SYSOPTS] ([ID], [DBVERSION], [PUBKEY], [PRIVKEY], [TWOFACTORENABLED], [DEFAULTPASSWORDLENGTH], [PASSWORDEXPIRATIONDAYS], [PASSWORDROTATIONENABLED]) VALUES ({0},'{1}','{2}','{3}','{4}','{5}','{6}','{7}')";
        /// <summary>
        /// Password defaults formatted into a new SYSOPTS row. string.Format renders a bool as True
        /// or False, so PASSWORDROTATIONENABLED is written as 'False'.
        /// </summary>
        private const int DEFAULTPASSWORDLENGTH = 8;
        private const bool TWOFACTORENABLED = false;
        private const int PASSWORDEXPIRATIONDAYS = 30;
        private const bool PASSWORDROTATIONENABLED = false;
        /// <summary>
        /// Version strings exactly as they are compared after trimming and cutting at a second
        /// period. The switch matches them as whole strings, so "1.9" and "1.91" are distinct
        /// versions, and "5.20" only matches if it is stored as "5.20", never as "5.2".
        /// </summary>
        public const string DB_VERSION_11 = "1.1";
        public const string DB_VERSION_12 = "1.2";
        public const string DB_VERSION_13 = "1.3";
        public const string DB_VERSION_14 = "1.4";
        public const string DB_VERSION_15 = "1.5";
        public const string DB_VERSION_16 = "1.6";
        public const string DB_VERSION_17 = "1.7";
        public const string DB_VERSION_18 = "1.8";
        public const string DB_VERSION_19 = "1.9";
        public const string DB_VERSION_191 = "1.91";
        public const string DB_VERSION_192 = "1.92";
        public const string DB_VERSION_193 = "1.93";
        public const string DB_VERSION_194 = "1.94";
        public const string DB_VERSION_200 = "2.00";
        public const string DB_VERSION_201 = "2.01";
        public const string DB_VERSION_202 = "2.02";
        public const string DB_VERSION_21 = "2.1";
        public const string DB_VERSION_212 = "2.12";
        public const string DB_VERSION_213 = "2.13";
        public const string DB_VERSION_300 = "3.0";
        public const string DB_VERSION_301 = "3.01";
        public const string DB_VERSION_302 = "3.02";
        public const string DB_VERSION_303 = "3.03";
        public const string DB_VERSION_304 = "3.04";
        public const string DB_VERSION_305 = "3.05";
        public const string DB_VERSION_306 = "3.06";
        public const string DB_VERSION_307 = "3.07";
        public const string DB_VERSION_31 = "3.1";
        public const string DB_VERSION_311 = "3.11";
        public const string DB_VERSION_312 = "3.12";
        public const string DB_VERSION_321 = "3.21";
        public const string DB_VERSION_40 = "4.0";
        public const string DB_VERSION_401 = "4.01";
        public const string DB_VERSION_41 = "4.1";
        public const string DB_VERSION_411 = "4.11";
        public const string DB_VERSION_412 = "4.12";
        public const string DB_VERSION_413 = "4.13";
        public const string DB_VERSION_420 = "4.20";
        public const string DB_VERSION_421 = "4.21";
        public const string DB_VERSION_500 = "5.00";
        public const string DB_VERSION_501 = "5.01";
        public const string DB_VERSION_502 = "5.02";
        public const string DB_VERSION_503 = "5.03";
        public const string DB_VERSION_504 = "5.04";
        public const string DB_VERSION_505 = "5.05";
        public const string DB_VERSION_506 = "5.06";
        public const string DB_VERSION_507 = "5.07";
        public const string DB_VERSION_51 = "5.1";
        public const string DB_VERSION_511 = "5.11";
        public const string DB_VERSION_512 = "5.12";
        public const string DB_VERSION_519 = "5.19";
        public const string DB_VERSION_520 = "5.20";
        public const string DB_VERSION_60 = "6.0";
        public const string DB_VERSION_601 = "6.01";
        public const string DB_VERSION_602 = "6.02";
        public const string DB_VERSION_603 = "6.03";
        public const string DB_VERSION_604 = "6.04";
        public const string DB_VERSION_605 = "6.05";
        public const string DB_VERSION_606 = "6.06";
        public const string DB_VERSION_607 = "6.07";
        
        /// <summary>
        /// Version text shown in the not-current and out-of-range messages. DB_CURRENT_VER names
        /// the same release as an enum value.
        /// </summary>
        public const string DB_VERSION_CURRENT = "6.07";
        public const IManDBVersion DB_CURRENT_VER = IManDBVersion.Version6_07;

        /// <summary>
        /// Maps each IManDBVersion to the text written to DBVERSION, in release order; NotCreated
        /// maps to an empty string. Lookups use the enum value as the key. UpdateDatabaseVersion
        /// writes whatever string it finds here, so a new release needs an entry here as well as a
        /// constant and a switch case.
        /// </summary>
        public static OrderedDictionary DBVersions { get; } = new OrderedDictionary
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
                    {IManDBVersion.Version5_11,DB_VERSION_511},
                    { IManDBVersion.Version5_12, DB_VERSION_512 },
                    { IManDBVersion.Version5_19, DB_VERSION_519 },
                    { IManDBVersion.Version5_2, DB_VERSION_520 },
                    { IManDBVersion.Version6_0, DB_VERSION_60 },
                    { IManDBVersion.Version6_01, DB_VERSION_601 },
                    { IManDBVersion.Version6_02, DB_VERSION_602 },
                    { IManDBVersion.Version6_03, DB_VERSION_603 },
                    { IManDBVersion.Version6_04, DB_VERSION_604 },
                    { IManDBVersion.Version6_05, DB_VERSION_605 },
                    { IManDBVersion.Version6_06,DB_VERSION_606},
                    { IManDBVersion.Version6_07, DB_VERSION_607 }
            };

        /// <summary>
        /// Throws DataException unless the database reached through IntegrationManagerDatabase
        /// reports version 6.07. A database without the schema reports NotCreated, whose DBVersions
        /// text is empty, so the message then shows an empty found version. Unrecognised version
        /// text throws NotImplementedException from DetermineIManDBVersion before the comparison
        /// runs.
        /// </summary>
        public static void CheckDatabaseVersionCurrent(IConfigurationProvider configurationProvider)
        {
            IManDBVersion currentDB = DetermineIManDBVersion(new PelrobexDatabaseUtilities(configurationProvider).IntegrationManagerDatabase());
            // The comparison names Version6_07 itself rather than DB_CURRENT_VER, so moving to a
            // new release means changing both.
            if (currentDB != IManDBVersion.Version6_07)
            {
                throw new DataException(string.Format(UtilsRsrc.IMAN_DB_NOT_CURRENT, DBVersions[currentDB], DB_VERSION_CURRENT));
            }
        }

        /// <summary>
        /// Returns NotCreated when the AUDITLOG probe fails or DBVERSION is null or empty, and the
        /// matching enum value for a known version string. Any other text throws
        /// NotImplementedException. One call runs up to three queries: two inside IsDBCreated and
        /// one here.
        /// </summary>
        public static IManDBVersion DetermineIManDBVersion(DbConnection connection)
        {
            if (!IsDBCreated(connection))
            {
                return IManDBVersion.NotCreated;
            }

            DbCommand versionCommand = connection.CreateCommand();
            versionCommand.CommandText = DB_VERSION_SELECT;


            // A database null in DBVERSION reads as null.
            string dbVersion = versionCommand.ExecuteScalar() as string;

            // A missing SYSOPTS row (ExecuteScalar returns null), a value that is not a string
            // (the as cast gives null) and a stored empty string all end here. So a schema that
            // has AUDITLOG but no version still counts as not created.
            if (string.IsNullOrEmpty(dbVersion))
            {
                return IManDBVersion.NotCreated;
            }

            // Strips padding such as the trailing spaces returned by a fixed-width char column;
            // for example, "6.07  " becomes "6.07".
            dbVersion = dbVersion.Trim();

            // Searching from index 2 skips the period at index 1 and finds the next one, so
            // "5.11.3" is cut at index 4 to "5.11". A value with one period, such as "6.07", has
            // no period after index 1 and stays whole.
            int indexOfSecondPeriod = dbVersion.IndexOf('.', 2);
            if (indexOfSecondPeriod > -1)
            {
                dbVersion = dbVersion.Substring(0, indexOfSecondPeriod);
            }

            // Exact, case-sensitive match against the DB_VERSION_* constants. Each constant is
            // distinct, so the order of the cases does not affect the result.
            switch (dbVersion)
            {
                case DB_VERSION_11:
                    return IManDBVersion.Version1_1;
                case DB_VERSION_12:
                    return IManDBVersion.Version1_2;
                case DB_VERSION_13:
                    return IManDBVersion.Version1_3;
                case DB_VERSION_14:
                    return IManDBVersion.Version1_4;
                case DB_VERSION_15:
                    return IManDBVersion.Version1_5;
                case DB_VERSION_16:
                    return IManDBVersion.Version1_6;
                case DB_VERSION_17:
                    return IManDBVersion.Version1_7;
                case DB_VERSION_18:
                    return IManDBVersion.Version1_8;
                case DB_VERSION_19:
                    return IManDBVersion.Version1_9;
                case DB_VERSION_191:
                    return IManDBVersion.Version1_91;
                case DB_VERSION_192:
                    return IManDBVersion.Version1_92;
                case DB_VERSION_193:
                    return IManDBVersion.Version1_93;
                case DB_VERSION_194:
                    return IManDBVersion.Version1_94;
                case DB_VERSION_200:
                    return IManDBVersion.Version2_00;
                case DB_VERSION_201:
                    return IManDBVersion.Version2_01;
                case DB_VERSION_202:
                    return IManDBVersion.Version2_02;
                case DB_VERSION_21:
                    return IManDBVersion.Version2_1;
                case DB_VERSION_212:
                    return IManDBVersion.Version2_12;
                case DB_VERSION_213:
                    return IManDBVersion.Version2_13;
                case DB_VERSION_300:
                    return IManDBVersion.Version3_0;
                case DB_VERSION_301:
                    return IManDBVersion.Version3_01;
                case DB_VERSION_302:
                    return IManDBVersion.Version3_02;
                case DB_VERSION_303:
                    return IManDBVersion.Version3_03;
                case DB_VERSION_304:
                    return IManDBVersion.Version3_04;
                case DB_VERSION_305:
                    return IManDBVersion.Version3_05;
                case DB_VERSION_306:
                    return IManDBVersion.Version3_06;
                case DB_VERSION_307:
                    return IManDBVersion.Version3_07;
                case DB_VERSION_31:
                    return IManDBVersion.Version3_1;
                case DB_VERSION_311:
                    return IManDBVersion.Version3_11;
                case DB_VERSION_312:
                    return IManDBVersion.Version3_12;
                case DB_VERSION_321:
                    return IManDBVersion.Version3_21;
                case DB_VERSION_40:
                    return IManDBVersion.Version4_0;
                    case DB_VERSION_401:
                        return IManDBVersion.Version4_01;
                    case DB_VERSION_41:
                        return IManDBVersion.Version4_1;
                    case DB_VERSION_411:
                        return IManDBVersion.Version4_11;
                    case DB_VERSION_412:
                        return IManDBVersion.Version4_12;
                    case DB_VERSION_413:
                        return IManDBVersion.Version4_13;
                    case DB_VERSION_420:
                        return IManDBVersion.Version4_20;
                    case DB_VERSION_421:
                        return IManDBVersion.Version4_21;
                    case DB_VERSION_500:
                        return IManDBVersion.Version5_0;
                    case DB_VERSION_501:
                        return IManDBVersion.Version5_01;
                    case DB_VERSION_502:
                        return IManDBVersion.Version5_02;
                    case DB_VERSION_503:
                        return IManDBVersion.Version5_03;
                    case DB_VERSION_504:
                        return IManDBVersion.Version5_04;
                    case DB_VERSION_505:
                        return IManDBVersion.Version5_05;
                    case DB_VERSION_506:
                        return IManDBVersion.Version5_06;
                    case DB_VERSION_507:
                        return IManDBVersion.Version5_07;
                    case DB_VERSION_51:
                        return IManDBVersion.Version5_1;
                    case DB_VERSION_511:
                        return IManDBVersion.Version5_11;
                    case DB_VERSION_512:
                        return IManDBVersion.Version5_12;
                    case DB_VERSION_519:
                        return IManDBVersion.Version5_19;
                    case DB_VERSION_520:
                        return IManDBVersion.Version5_2;
                    case DB_VERSION_60:
                        return IManDBVersion.Version6_0;
                    case DB_VERSION_601:
                        return IManDBVersion.Version6_01;
                    case DB_VERSION_602:
                        return IManDBVersion.Version6_02;
                    case DB_VERSION_603:
                        return IManDBVersion.Version6_03;
                    case DB_VERSION_604:
                        return IManDBVersion.Version6_04;
                    case DB_VERSION_605:
                        return IManDBVersion.Version6_05;
                    case DB_VERSION_606:
                        return IManDBVersion.Version6_06;
                    case DB_VERSION_607:
                        return IManDBVersion.Version6_07;
                    // Any text that matches none of the constants ends the lookup here, with the
                    // found text and the current version in the message.
                    default:
                    throw new NotImplementedException(string.Format(UtilsRsrc.IMAN_DB_OUT_OF_RANGE, dbVersion, DB_VERSION_CURRENT));
            }
        }

        /// <summary>
        /// Runs the AUDITLOG probe and treats a null scalar as meaning the schema was not created.
        /// Any exception, for example from a closed connection or a failed query, is caught and
        /// also yields false.
        /// </summary>
        public static bool IsDBCreated(DbConnection connection)
        {
            try
            {
                DbCommand command = connection.CreateCommand();
                command.CommandText = IS_DB_CREATED_SELECT;
                string result = (string) command.ExecuteScalar();
                if (command.ExecuteScalar() == null)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the DBVersions text for dbVersion into SYSOPTS. If the database reads as
        /// NotCreated, it inserts row ID 1 with the password defaults; otherwise it updates
        /// DBVERSION on the existing rows. The SYSOPTS table must already exist for either
        /// statement to succeed.
        /// </summary>
        public static void UpdateDatabaseVersion(DbConnection connection, IManDBVersion dbVersion)
        {
            string sql;

            if (DetermineIManDBVersion(connection) == IManDBVersion.NotCreated)
            {
                // Worked values for Version6_07: the statement inserts
                // 1,'6.07','','','0','8','30','False'. Asking for NotCreated writes an empty
                // version, which reads back as NotCreated.
                sql = string.Format(DB_VERSION_INSERT, 1, DBVersions[dbVersion], string.Empty, string.Empty,0, DEFAULTPASSWORDLENGTH, PASSWORDEXPIRATIONDAYS, PASSWORDROTATIONENABLED);
                PelrobexDatabaseUtilities.ExecuteCommand(connection, sql);
                // Re-reads the version and passes its comparison with dbVersion to
                // ExceptionExtensions.Check, with IManDatabaseVersionException as the type
                // argument. The message arguments call DetermineIManDBVersion again, and
                // string.Format runs before Check, so that extra read happens whatever the
                // outcome.
                ExceptionExtensions.Check<IManDatabaseVersionException>(DetermineIManDBVersion(connection) == dbVersion, string.Format(UtilsRsrc.IMAN_DB_CANNOT_CREATE_OLD_VERSION, DetermineIManDBVersion(connection), dbVersion));
            }
            else
            {
                // This branch does not read the version back after writing it.
                sql = string.Format(DB_VERSION_UPDATE, DBVersions[dbVersion]);
                PelrobexDatabaseUtilities.ExecuteCommand(connection, sql);
            }
        }
    }
}
