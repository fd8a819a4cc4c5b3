-- Creates the integration database schema at version 6.07 (IManDatabaseUtils.DB_VERSION_CURRENT), SQL Server.
-- The tables of the NHibernate mappings of Pelrobex.Data.Repository, as NHibernate's schema export writes them
-- for MsSql2012Dialect (string properties with the '' default of DefaultValueConvention), and beside them what
-- the code's own SQL needs: AUDITLOG.ID and TRANSFORMEVENT.ID are identities (LogQueueReceive and
-- TransformEventWriter insert without them); TENANTID defaults to 1, the on-premise tenant, where the WebForms
-- data sources and JobDetailRecord insert without it, and JOBDETAIL.LASTRUNDATE to SqlDateTime.MinValue; SYSOPTS
-- has the password policy and key escrow columns, and its certificates and client secrets stay NULL until set;
-- secret columns are as wide as SecretManifest records them, with its hint columns; WKFLOWIMAGE has no foreign
-- key to WKFLOWATTACH (the image row is written first); [USER] is a reserved word.
-- Statements end with ';' and the script has no GO, so it runs as one batch or statement by statement.

create table AUDITLOG (
    ID BIGINT IDENTITY NOT NULL,
    TENANTID INT not null,
    INSTANCEID BIGINT not null,
    LOGTYPE INT not null,
    PROCESSID NVARCHAR(40) default '' not null,
    RESULTCODE NVARCHAR(64) default '' not null,
    TFORMID NVARCHAR(20) default '' not null,
    SOURCE NVARCHAR(120) default '' not null,
    RESULTREASON NVARCHAR(MAX) default '' not null,
    TIMESTAMP DATETIME2 not null,
    primary key (ID, TENANTID)
);

create table BASICAUTH (
    BASAUTHID NVARCHAR(255) not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    DESCRIPTION NVARCHAR(60) default '' not null,
    HEADERTOKENS NVARCHAR(MAX) default '' not null,
    URL NVARCHAR(2000) default '' not null,
    HEADERTOKENSHINT NVARCHAR(MAX) null,
    primary key (BASAUTHID, TENANTID)
);

create table CONLIC (
    ASSEMBLY NVARCHAR(60) not null,
    Version timestamp not null,
    LICENSETO NVARCHAR(60) default '' not null,
    SERIAL NVARCHAR(250) default '' not null,
    ACTIVATION NVARCHAR(250) default '' not null,
    LOADASSEMBLY BIT default 0 not null,
    primary key (ASSEMBLY)
);

create table CONNECTORLOADLOG (
    ID BIGINT IDENTITY NOT NULL,
    TENANTID INT default 0 not null,
    ERROR NVARCHAR(MAX) default '' not null,
    TIMESTAMP DATETIME2 not null,
    ASSEMBLY NVARCHAR(60) default '' not null,
    primary key (ID)
);

create table CTRKEYS (
    COUNTERID NVARCHAR(255) not null,
    TENANTID INT not null,
    CTRKEY NVARCHAR(255) not null,
    VERSION timestamp not null,
    NEXTNUM INT default 0 not null,
    primary key (COUNTERID, TENANTID, CTRKEY)
);

create table COUNTERS (
    COUNTERID NVARCHAR(255) not null,
    TENANTID INT default 1 not null,
    VERSION timestamp not null,
    COUNTERDESC NVARCHAR(60) default '' not null,
    PREFIX NVARCHAR(30) default '' not null,
    SUFFIX NVARCHAR(30) default '' not null,
    EVALKEY BIT default 0 not null,
    EVALFORMULA NVARCHAR(60) default '' not null,
    STEP TINYINT not null,
    STARTNUM INT default 0 not null,
    LENGTH TINYINT not null,
    primary key (COUNTERID, TENANTID)
);

create table CUSTOMPROPERTIES (
    CUSTOMPROPERTYID INT IDENTITY NOT NULL,
    TENANTID INT default 0 not null,
    NAME NVARCHAR(128) default '' not null,
    CONFIGURATION NVARCHAR(255) default '' null,
    CUSTOMPROPERTYSETID INT null,
    primary key (CUSTOMPROPERTYID)
);

create table CUSTOMPROPERTYVALUES (
    CUSTOMPROPERTYVALUEID INT IDENTITY NOT NULL,
    TENANTID INT default 0 not null,
    CUSTOMPROPERTYID INT default 0 not null,
    WEBUSERID NVARCHAR(255) default '' not null,
    VALUE NVARCHAR(1024) default '' null,
    primary key (CUSTOMPROPERTYVALUEID)
);

create table CUSTOMPROPERTYSETS (
    CUSTOMPROPERTYSETID INT IDENTITY NOT NULL,
    TENANTID INT default 0 not null,
    NAME NVARCHAR(64) default '' not null,
    primary key (CUSTOMPROPERTYSETID)
);

create table CUSTOMREQUESTCONTEXT (
    CUSTOMREQUESTCONTEXTID INT IDENTITY NOT NULL,
    CUSTOMREQUESTCONTEXT NVARCHAR(255) default '' null,
    HTTPLISTENERENDPOINTID NVARCHAR(255) null,
    TENANTID INT null,
    WEBUSERID NVARCHAR(255) null,
    primary key (CUSTOMREQUESTCONTEXTID)
);

create table DBCONNECT (
    ID NVARCHAR(255) not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    CONDESC NVARCHAR(60) default '' not null,
    CONNECTSTR NVARCHAR(1000) default '' not null,
    CONNECTSTRHINT NVARCHAR(MAX) null,
    primary key (ID, TENANTID)
);

create table EMAILGROUP (
    EMAILID NVARCHAR(255) not null,
    TENANTID INT default 1 not null,
    VERSION timestamp not null,
    EMLDESC NVARCHAR(60) default '' not null,
    MAILSERVID NVARCHAR(12) default '' not null,
    EMLFROM NVARCHAR(120) default '' not null,
    EMLTO NVARCHAR(1000) default '' not null,
    EMLCC NVARCHAR(1000) default '' not null,
    EMLBCC NVARCHAR(1000) default '' not null,
    primary key (EMAILID, TENANTID)
);

create table EMAILREADSTATE (
    JOB_ID NVARCHAR(255) not null,
    TFM_HASH NVARCHAR(255) not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    LAST_UID BIGINT not null,
    UID_VALIDITY BIGINT not null,
    EMAIL_SERVER_ID NVARCHAR(12) default '' not null,
    FOLDER NVARCHAR(255) default '' not null,
    LAST_READ DATETIME2 null,
    primary key (JOB_ID, TFM_HASH, TENANTID)
);

create table WKFLOWEXTIMG (
    ID INT not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    SYSDESC NVARCHAR(60) default '' not null,
    SYSTYPE INT not null,
    CONFIG NVARCHAR(2500) default '' not null,
    primary key (ID, TENANTID)
);

create table FILEEVENTS (
    WATCHID NVARCHAR(255) not null,
    TENANTID INT default 1 not null,
    VERSION timestamp not null,
    WATCHDESC NVARCHAR(60) default '' not null,
    PATH NVARCHAR(255) default '' not null,
    FILTER NVARCHAR(255) default '' not null,
    JOBID NVARCHAR(40) default '' not null,
    WATCHTYPE SMALLINT not null,
    LOGONUSER NVARCHAR(60) default '' not null,
    PASSWORD NVARCHAR(512) default '' not null,
    FILESYSTEMID NVARCHAR(12) default '' not null,
    PASSWORDHINT NVARCHAR(256) null,
    primary key (WATCHID, TENANTID)
);

create table FILESYSTEMS (
    ID NVARCHAR(255) not null,
    TENANTID INT not null,
    DESCRIPTION NVARCHAR(60) default '' not null,
    TYPE INT default 0 not null,
    CONFIG nvarchar(max) default '' not null,
    CONFIGHINT NVARCHAR(MAX) null,
    primary key (ID, TENANTID)
);

create table FTPSERVERS (
    FTPID NVARCHAR(255) not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    FTPDESC NVARCHAR(60) default '' not null,
    SERVERADDRESS NVARCHAR(60) default '' not null,
    USERNAME NVARCHAR(60) default '' not null,
    PASSWORD NVARCHAR(1000) default '' not null,
    CONNTYPE INT not null,
    SSL BIT default 0 not null,
    IMPLICITSSL BIT default 0 not null,
    SSH BIT default 0 not null,
    SSHPK NVARCHAR(MAX) default '' not null,
    SSHPKPASSWORD NVARCHAR(1000) default '' not null,
    PORT INT default 0 not null,
    CONNECTTIMEOUT INT default 0 not null,
    IDLETIMEOUT INT default 0 not null,
    PASSWORDHINT NVARCHAR(256) null,
    SSHPKPASSWORDHINT NVARCHAR(256) null,
    primary key (FTPID, TENANTID)
);

create table FUNCTIONS (
    ID INT IDENTITY NOT NULL,
    TENANTID INT default 0 not null,
    NAME NVARCHAR(64) default '' not null,
    BODY NVARCHAR(MAX) default '' not null,
    primary key (ID)
);

create table HTTPLISTENERENDPOINTS (
    HTTPLISTENERENDPOINTID NVARCHAR(255) not null,
    ENDPOINTTENANTID INT not null,
    DESCRIPTION NVARCHAR(60) default '' not null,
    HTTPMETHOD INT not null,
    ROUTE NVARCHAR(300) default '' not null,
    SECONDROUTE NVARCHAR(300) default '' not null,
    ERRORMESSAGEPATH NVARCHAR(1000) default '' not null,
    HTTPTHROTTLETYPE INT not null,
    REQUESTPERSECOND INT null,
    RESULTHTTPSTATUSCODE INT null,
    REQUESTTIMEOUT INT default 0 not null,
    ALLOWANONYMOUS BIT default 0 not null,
    TRACE BIT default 0 not null,
    DATECREATED DATETIMEOFFSET not null,
    DATEUPDATED DATETIMEOFFSET not null,
    DATEDELETED DATETIMEOFFSET null,
    JOBID NVARCHAR(40) default '' null,
    CUSTOMPROPERTYSETID INT null,
    primary key (HTTPLISTENERENDPOINTID, ENDPOINTTENANTID)
);

create table HTTPLISTENERENDPOINTSWEBUSERS (
    HTTPLISTENERENDPOINTID NVARCHAR(255) not null,
    ENDPOINTTENANTID INT not null,
    WEBUSERID NVARCHAR(255) not null,
    WEBTENANTID INT not null
);

create table JOBDETAIL (
    JOBID NVARCHAR(255) not null,
    TENANTID INT default 1 not null,
    JOBDESC NVARCHAR(60) default '' not null,
    NEXTNO BIGINT not null,
    JOBCONFIG NVARCHAR(255) default '' not null,
    ISPAUSED BIT default 0 not null,
    MAXINSTANCE INT default 0 not null,
    LASTRUNDATE DATETIME2 default '1753-01-01' not null,
    primary key (JOBID, TENANTID)
);

create table USERAUTH (
    ID INT IDENTITY NOT NULL unique,
    JOBID NVARCHAR(255) null,
    TENANTID INT null,
    USERID NVARCHAR(60) default '' not null,
    ROLEID INT default 0 not null,
    APPLICATIONID NVARCHAR(255) default '' not null,
    primary key (ID),
    unique (JOBID, TENANTID, USERID, ROLEID)
);

create table SCHEDULES (
    SCHEDID INT IDENTITY NOT NULL unique,
    VERSION timestamp not null,
    TENANTID INT default 0 not null,
    SCHEDDESC NVARCHAR(60) default '' not null,
    SCHEDTYPE INT not null,
    YEAR INT default 0 not null,
    MONTH INT default 0 not null,
    WEEK INT default 0 not null,
    DAY INT default 0 not null,
    HOUR INT default 0 not null,
    MINUTE INT default 0 not null,
    SECOND INT default 0 not null,
    STARTDATE DATETIME2 not null,
    ENDDATE DATETIME2 not null,
    LASTRUNDATE DATETIME2 not null,
    JOBID NVARCHAR(50) default '' not null,
    LASTEDIT DATETIME2 not null,
    LOGONUSER NVARCHAR(60) default '' null,
    PASSWORD NVARCHAR(256) default '' null,
    PASSWORDHINT NVARCHAR(256) null,
    primary key (SCHEDID)
);

create table LOOKUPSEC (
    Id INT IDENTITY NOT NULL unique,
    JOBID NVARCHAR(255) default '' not null,
    LOOKUPID NVARCHAR(255) null,
    TENANTID INT null,
    primary key (Id)
);

create table LOOKUP (
    LOOKUPID NVARCHAR(255) not null,
    LKUPKEY NVARCHAR(255) not null,
    TENANTID INT default 1 not null,
    LKUPRESULT NVARCHAR(60) default '' not null,
    LKUPDESC NVARCHAR(60) default '' not null,
    FLD01 NVARCHAR(100) default '' not null,
    FLD02 NVARCHAR(100) default '' not null,
    FLD03 NVARCHAR(100) default '' not null,
    FLD04 NVARCHAR(100) default '' not null,
    FLD05 NVARCHAR(100) default '' not null,
    FLD06 NVARCHAR(100) default '' not null,
    FLD07 NVARCHAR(100) default '' not null,
    FLD08 NVARCHAR(100) default '' not null,
    FLD09 NVARCHAR(100) default '' not null,
    FLD10 NVARCHAR(100) default '' not null,
    FLD11 NVARCHAR(100) default '' not null,
    FLD12 NVARCHAR(100) default '' not null,
    FLD13 NVARCHAR(100) default '' not null,
    FLD14 NVARCHAR(100) default '' not null,
    FLD15 NVARCHAR(100) default '' not null,
    FLD16 NVARCHAR(100) default '' not null,
    FLD17 NVARCHAR(100) default '' not null,
    FLD18 NVARCHAR(100) default '' not null,
    FLD19 NVARCHAR(100) default '' not null,
    FLD20 NVARCHAR(100) default '' not null,
    primary key (LOOKUPID, LKUPKEY, TENANTID)
);

create table LOOKUPKEYDEFINITION (
    ID INT IDENTITY NOT NULL unique,
    VERSION timestamp not null,
    TENANTID INT default 0 not null,
    LOOKUPID NVARCHAR(12) default '' not null,
    KEYTYPE INT not null,
    KEYVALUETYPE INT not null,
    TEMPLATEID INT null,
    KEYNAME NVARCHAR(60) default '' not null,
    HASCHILD BIT default 0 not null,
    PARENTID INT null,
    VALUEBASED BIT default 0 not null,
    LOOKUPVALUE NVARCHAR(60) not null,
    ALLOWCATCHALL BIT default 0 not null,
    MATCHTYPE INT not null,
    primary key (ID)
);

create table LOOKUPKEY (
    ID INT IDENTITY NOT NULL unique,
    VERSION timestamp not null,
    TENANTID INT default 0 not null,
    LOOKUPID NVARCHAR(12) default '' not null,
    KEY1MIN NVARCHAR(60) not null,
    KEY1MAX NVARCHAR(60) not null,
    KEY1MULTKEY INT null,
    KEY2MIN NVARCHAR(60) not null,
    KEY2MAX NVARCHAR(60) not null,
    KEY2MULTKEY INT null,
    KEY3MIN NVARCHAR(60) not null,
    KEY3MAX NVARCHAR(60) not null,
    KEY3MULTKEY INT null,
    KEY4MIN NVARCHAR(60) not null,
    KEY4MAX NVARCHAR(60) not null,
    KEY4MULTKEY INT null,
    KEY5MIN NVARCHAR(60) not null,
    KEY5MAX NVARCHAR(60) not null,
    KEY5MULTKEY INT null,
    KEY6MIN NVARCHAR(60) not null,
    KEY6MAX NVARCHAR(60) not null,
    KEY6MULTKEY INT null,
    RESULTID INT default 0 not null,
    RESULTVALUE NVARCHAR(60) not null,
    primary key (ID)
);

create table LOOKUPKEYTEMPLATE (
    ID INT IDENTITY NOT NULL unique,
    VERSION timestamp not null,
    TENANTID INT default 0 not null,
    KEYTYPE INT not null,
    KEYNAME NVARCHAR(60) default '' not null,
    primary key (ID)
);

create table LOOKUPS (
    LOOKUPID NVARCHAR(255) not null,
    TENANTID INT default 1 not null,
    VERSION timestamp not null,
    LOOKUPDESC NVARCHAR(60) default '' not null,
    INTLOOKUP BIT default 0 not null,
    SQLSELECT NVARCHAR(2500) default '' not null,
    SQLFROM NVARCHAR(1500) default '' not null,
    SQLWHERE NVARCHAR(1500) default '' not null,
    DBCONNECT NVARCHAR(1000) default '' not null,
    INTLKUPTABLE NVARCHAR(12) default '' not null,
    USESAFE BIT default 0 not null,
    CACHERESULT BIT default 0 not null,
    DBCONNECTHINT NVARCHAR(MAX) null,
    primary key (LOOKUPID, TENANTID)
);

create table LOOKUPMULTIKEY (
    ID INT IDENTITY NOT NULL unique,
    VERSION timestamp not null,
    TENANTID INT default 0 not null,
    DESCRIPTION NVARCHAR(60) default '' not null,
    primary key (ID)
);

create table LOOKUPMULTIKEYVALUE (
    ID INT IDENTITY NOT NULL unique,
    VERSION timestamp not null,
    TENANTID INT default 0 not null,
    LOOKUPMULTIKEY INT null,
    LOOKUPKEYVALUE NVARCHAR(60) default '' not null,
    primary key (ID),
    unique (LOOKUPMULTIKEY, LOOKUPKEYVALUE)
);

create table LOOKUPTABLES (
    LOOKUPID NVARCHAR(255) not null,
    TENANTID INT default 1 not null,
    LOOKUPDESC NVARCHAR(60) default '' not null,
    LKUPVALDESC NVARCHAR(60) default '' not null,
    SHOWKEY BIT default 0 not null,
    FLD01 BIT default 0 not null,
    FLD01DEF NVARCHAR(50) default '' null,
    FLD01NAME NVARCHAR(50) default '' null,
    FLD01TYP INT default 0 not null,
    FLD02 BIT default 0 not null,
    FLD02DEF NVARCHAR(50) default '' null,
    FLD02NAME NVARCHAR(50) default '' null,
    FLD02TYP INT default 0 not null,
    FLD03 BIT default 0 not null,
    FLD03DEF NVARCHAR(50) default '' null,
    FLD03NAME NVARCHAR(50) default '' null,
    FLD03TYP INT default 0 not null,
    FLD04 BIT default 0 not null,
    FLD04DEF NVARCHAR(50) default '' null,
    FLD04NAME NVARCHAR(50) default '' null,
    FLD04TYP INT default 0 not null,
    FLD05 BIT default 0 not null,
    FLD05DEF NVARCHAR(50) default '' null,
    FLD05NAME NVARCHAR(50) default '' null,
    FLD05TYP INT default 0 not null,
    FLD06 BIT default 0 not null,
    FLD06DEF NVARCHAR(50) default '' null,
    FLD06NAME NVARCHAR(50) default '' null,
    FLD06TYP INT default 0 not null,
    FLD07 BIT default 0 not null,
    FLD07DEF NVARCHAR(50) default '' null,
    FLD07NAME NVARCHAR(50) default '' null,
    FLD07TYP INT default 0 not null,
    FLD08 BIT default 0 not null,
    FLD08DEF NVARCHAR(50) default '' null,
    FLD08NAME NVARCHAR(50) default '' null,
    FLD08TYP INT default 0 not null,
    FLD09 BIT default 0 not null,
    FLD09DEF NVARCHAR(50) default '' null,
    FLD09NAME NVARCHAR(50) default '' null,
    FLD09TYP INT default 0 not null,
    FLD10 BIT default 0 not null,
    FLD10DEF NVARCHAR(50) default '' null,
    FLD10NAME NVARCHAR(50) default '' null,
    FLD10TYP INT default 0 not null,
    FLD11 BIT default 0 not null,
    FLD11DEF NVARCHAR(50) default '' null,
    FLD11NAME NVARCHAR(50) default '' null,
    FLD11TYP INT default 0 not null,
    FLD12 BIT default 0 not null,
    FLD12DEF NVARCHAR(50) default '' null,
    FLD12NAME NVARCHAR(50) default '' null,
    FLD12TYP INT default 0 not null,
    FLD13 BIT default 0 not null,
    FLD13DEF NVARCHAR(50) default '' null,
    FLD13NAME NVARCHAR(50) default '' null,
    FLD13TYP INT default 0 not null,
    FLD14 BIT default 0 not null,
    FLD14DEF NVARCHAR(50) default '' null,
    FLD14NAME NVARCHAR(50) default '' null,
    FLD14TYP INT default 0 not null,
    FLD15 BIT default 0 not null,
    FLD15DEF NVARCHAR(50) default '' null,
    FLD15NAME NVARCHAR(50) default '' null,
    FLD15TYP INT default 0 not null,
    FLD16 BIT default 0 not null,
    FLD16DEF NVARCHAR(50) default '' null,
    FLD16NAME NVARCHAR(50) default '' null,
    FLD16TYP INT default 0 not null,
    FLD17 BIT default 0 not null,
    FLD17DEF NVARCHAR(50) default '' null,
    FLD17NAME NVARCHAR(50) default '' null,
    FLD17TYP INT default 0 not null,
    FLD18 BIT default 0 not null,
    FLD18DEF NVARCHAR(50) default '' null,
    FLD18NAME NVARCHAR(50) default '' null,
    FLD18TYP INT default 0 not null,
    FLD19 BIT default 0 not null,
    FLD19DEF NVARCHAR(50) default '' null,
    FLD19NAME NVARCHAR(50) default '' null,
    FLD19TYP INT default 0 not null,
    FLD20 BIT default 0 not null,
    FLD20DEF NVARCHAR(50) default '' null,
    FLD20NAME NVARCHAR(50) default '' null,
    FLD20TYP INT default 0 not null,
    primary key (LOOKUPID, TENANTID)
);

create table USERS (
    USERID NVARCHAR(255) not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    PKID UNIQUEIDENTIFIER not null,
    ADMIN BIT default 0 not null,
    USERNAME NVARCHAR(255) default '' null,
    APPLICATIONNAME NVARCHAR(60) default '' null,
    CREATIONDATE DATETIME2 null,
    EMAIL NVARCHAR(128) default '' not null,
    PASSWORDANSWER NVARCHAR(255) default '' null,
    PASSWORDQUESTION NVARCHAR(255) default '' null,
    FAILEDPASSWORDANSWERATTEMPTCOUNT INT null,
    FAILEDPASSWORDANSWERATTEMPTWINDOWSTART DATETIME2 null,
    FAILEDPASSWORDATTEMPTCOUNT INT null,
    FAILEDPASSWORDATTEMPTWINDOWSTART DATETIME2 null,
    ISAPPROVED BIT null,
    LANGUAGE NVARCHAR(10) default '' null,
    LASTACTIVITYDATE DATETIME2 null,
    LASTLOCKEDOUTDATE DATETIME2 null,
    LASTLOGINDATE DATETIME2 null,
    LASTPASSWORDCHANGEDDATE DATETIME2 null,
    LOGGEDIN BIT null,
    LOCKEDOUT BIT null,
    PASSWORD NVARCHAR(60) default '' not null,
    OPTIONS NVARCHAR(MAX) default '' not null,
    primary key (USERID, TENANTID)
);

create table MONITOR (
    MONITOR_ID INT IDENTITY NOT NULL unique,
    VERSION timestamp not null,
    TENANTID INT default 0 not null,
    ENABLED BIT default 0 not null,
    JOB_ID NVARCHAR(40) default '' not null,
    LAST_STATUS NVARCHAR(250) default '' not null,
    TFM_HASH NVARCHAR(20) default '' not null,
    TYPE INT not null,
    primary key (MONITOR_ID)
);

create table OAUTH (
    OAUTHID NVARCHAR(255) not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    REFRESHID NVARCHAR(12) default '' not null unique,
    DESCRIPTION NVARCHAR(60) default '' not null,
    CONSUMER_AS_BASIC BIT default 0 not null,
    CONSUMER_KEY NVARCHAR(1000) default '' not null,
    CONSUMER_SECRET NVARCHAR(1000) default '' not null,
    USER_AS_BASIC BIT default 0 not null,
    USERNAME NVARCHAR(60) default '' not null,
    PASSWORD NVARCHAR(1000) default '' not null,
    TOKEN_URL NVARCHAR(1000) default '' not null,
    AUTHORISE_URL NVARCHAR(1000) default '' not null,
    TOKEN_XPATH NVARCHAR(100) default '' not null,
    REFRESH_PATH NVARCHAR(255) default '' not null,
    REFRESH_TOKEN NVARCHAR(3000) default '' not null,
    TOKEN_EXPIRY NVARCHAR(255) default '' not null,
    EXPIRY_PATH NVARCHAR(255) default '' not null,
    TOKEN_REQUEST_TYPE INT not null,
    TOKEN_REQUEST_HEADERS NVARCHAR(1000) default '' not null,
    TOKEN_REQUEST_SETTINGS NVARCHAR(1000) default '' not null,
    REFRESH_REQUEST_SETTINGS NVARCHAR(1000) default '' not null,
    TOKEN_REQUEST_AGENT NVARCHAR(100) default '' not null,
    AUTH_HEADERS NVARCHAR(300) default '' not null,
    AUTH_HEADER_TOKEN NVARCHAR(100) default '' not null,
    AUTH_TOKEN_PREFIX NVARCHAR(100) default '' not null,
    ERROR_XPATH NVARCHAR(300) default '' not null,
    RESPONSE_MIMETYPE NVARCHAR(100) default '' not null,
    CONNECTION_TIMEOUT INT default 0 not null,
    TRACE BIT default 0 not null,
    TEST_URL NVARCHAR(255) default '' not null,
    PERSIST_TOKEN BIT default 0 not null,
    PERSISTENT_TOKEN NVARCHAR(MAX) default '' not null,
    CULTURE_INFO NVARCHAR(255) default '' not null,
    PROXY_REQUEST_ID NVARCHAR(30) default '' not null,
    PASSWORDHINT NVARCHAR(256) null,
    CONSUMER_SECRETHINT NVARCHAR(256) null,
    PERSISTENT_TOKENHINT NVARCHAR(256) null,
    TOKEN_REQUEST_HEADERSHINT NVARCHAR(MAX) null,
    TOKEN_REQUEST_SETTINGSHINT NVARCHAR(MAX) null,
    REFRESH_REQUEST_SETTINGSHINT NVARCHAR(MAX) null,
    REFRESH_TOKENHINT NVARCHAR(256) null,
    primary key (OAUTHID, TENANTID)
);

create table EMAILSERVERS (
    ID NVARCHAR(255) not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    DESCRIPTION NVARCHAR(60) default '' not null,
    TYPE INT not null,
    HOST NVARCHAR(60) default '' not null,
    PORT INT default 0 not null,
    USERNAME NVARCHAR(1000) default '' not null,
    PASSWORD NVARCHAR(1000) default '' not null,
    SPA BIT default 0 not null,
    SSL BIT default 0 not null,
    TLS BIT default 0 not null,
    CONNECTTIMEOUT INT default 0 not null,
    READTIMEOUT INT default 0 not null,
    SVRTYPE INT not null,
    CLIENTID NVARCHAR(255) default '' not null,
    ACCESSTOKEN NVARCHAR(MAX) default '' not null,
    REFRESHTOKEN NVARCHAR(MAX) default '' not null,
    TOKENEXPIRY NVARCHAR(255) default '' not null,
    AZURETENANTID NVARCHAR(255) default '' not null,
    PASSWORDHINT NVARCHAR(256) null,
    REFRESHTOKENHINT NVARCHAR(256) null,
    ACCESSTOKENHINT NVARCHAR(256) null,
    primary key (ID, TENANTID)
);

create table SCHEDOPTS (
    ID INT not null,
    TENANTID INT not null,
    PAUSESCHED BIT default 0 not null,
    ACTIVEGRID NVARCHAR(672) null,
    RUNNOWBLACKOUT BIT default 1 not null,
    AUDITRETAINDAYS INT default 365 not null,
    primary key (ID, TENANTID)
);

create table MAILSERVERS (
    MAILID NVARCHAR(255) not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    MAILDESC NVARCHAR(60) default '' not null,
    TYPE INT not null,
    SERVERADDRESS NVARCHAR(60) default '' not null,
    USERNAME NVARCHAR(1000) default '' not null,
    PASSWORD NVARCHAR(1000) default '' not null,
    SSL BIT default 0 not null,
    TLS BIT default 0 not null,
    PORT INT default 0 not null,
    CLIENTID NVARCHAR(255) default '' not null,
    ACCESSTOKEN NVARCHAR(MAX) default '' not null,
    REFRESHTOKEN NVARCHAR(MAX) default '' not null,
    TOKENEXPIRY NVARCHAR(255) default '' not null,
    AZURETENANTID NVARCHAR(255) default '' not null,
    PASSWORDHINT NVARCHAR(256) null,
    REFRESHTOKENHINT NVARCHAR(256) null,
    ACCESSTOKENHINT NVARCHAR(256) null,
    primary key (MAILID, TENANTID)
);

create table SYSOPTS (
    ID INT not null unique,
    VERSION timestamp not null,
    DBVERSION NVARCHAR(12) default '' not null,
    PRIVKEY NVARCHAR(MAX) default '' not null,
    PUBKEY NVARCHAR(MAX) default '' not null,
    AUTHSIGNINGCERTIFICATE VARBINARY(MAX) null,
    AUTHENCRYPTIONCERTIFICATE VARBINARY(MAX) null,
    APIAUTHCLIENTSECRETS NVARCHAR(MAX) null,
    TWOFACTORENABLED BIT default 0 not null,
    DEFAULTPASSWORDLENGTH INT not null,
    PASSWORDEXPIRATIONDAYS INT null,
    PASSWORDROTATIONENABLED BIT null,
    KEKESCROW VARBINARY(MAX) null,
    KEKESCROWSALT VARBINARY(64) null,
    KEKESCROWKDF NVARCHAR(100) null,
    KEKESCROWCREATEDUTC DATETIME2 null,
    primary key (ID)
);

create table SYSTEMS (
    SYSID NVARCHAR(255) not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    SYSDESC NVARCHAR(60) default '' not null,
    USERNAME NVARCHAR(60) default '' not null,
    PASSWORD NVARCHAR(MAX) default '' not null,
    CONNECTSTR NVARCHAR(1000) default '' not null,
    ORGID NVARCHAR(60) default '' not null,
    SYSTYPE INT not null,
    ASSEMBLY NVARCHAR(60) default '' not null,
    CONNECTVER NVARCHAR(12) default '' not null,
    OPTIONS NVARCHAR(MAX) default '' not null,
    AUTHID NVARCHAR(1000) default '' not null,
    AUTHTOKEN NVARCHAR(4000) default '' not null,
    REFRESHTOKEN NVARCHAR(4000) default '' not null,
    PASSWORDHINT NVARCHAR(256) null,
    AUTHTOKENHINT NVARCHAR(256) null,
    REFRESHTOKENHINT NVARCHAR(256) null,
    CONNECTSTRHINT NVARCHAR(MAX) null,
    primary key (SYSID, TENANTID)
);

create table TRANSFORMEVENT (
    ID BIGINT IDENTITY NOT NULL,
    TENANTID INT not null,
    INTEGRATIONID NVARCHAR(40) default '' not null,
    INSTANCEID NVARCHAR(40) default '' not null,
    TRANSFORMID NVARCHAR(20) default '' not null,
    TRANSFORMTYPE INT not null,
    TIMESTAMP DATETIME2 not null,
    PROCESSED INT default 0 not null,
    INSERTED INT default 0 not null,
    UPDATED INT default 0 not null,
    DELETED INT default 0 not null,
    ERRORS INT default 0 not null,
    primary key (ID, TENANTID)
);

create table USEROPTS (
    USERID NVARCHAR(255) not null,
    TENANTID INT not null,
    OPTIONS nvarchar(max) default '' not null,
    primary key (USERID, TENANTID)
);

create table WSBEHAVIOUR (
    BEHAVIOURID NVARCHAR(255) not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    DESCRIPTION NVARCHAR(60) default '' not null,
    URL NVARCHAR(1000) default '' not null,
    AUTHTYPE INT not null,
    AUTHID NVARCHAR(12) default '' not null,
    THROTTLETYPE INT not null,
    THROTTLESETTINGS NVARCHAR(2000) default '' not null,
    ERRORIDPATH NVARCHAR(1000) default '' not null,
    ERRORMSGPATH NVARCHAR(1000) default '' not null,
    PAGETYPE INT not null,
    PAGESETTINGS NVARCHAR(255) default '' not null,
    HEADERTOKENS NVARCHAR(MAX) default '' not null,
    TRACE BIT default 0 not null,
    TESTURL NVARCHAR(255) default '' not null,
    HEADERTOKENSHINT NVARCHAR(MAX) null,
    primary key (BEHAVIOURID, TENANTID)
);

create table WSLOOKUP (
    LOOKUPID NVARCHAR(255) not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    LOOKUPDESC NVARCHAR(60) default '' not null,
    BEHAVIOURID NVARCHAR(12) default '' not null,
    QUERYURL NVARCHAR(2500) default '' not null,
    CONTENTTYPE INT not null,
    RETURNPATH NVARCHAR(2500) default '' not null,
    CACHERESULT BIT default 0 not null,
    HEADERTOKENS NVARCHAR(MAX) default '' not null,
    HEADERTOKENSHINT NVARCHAR(MAX) null,
    primary key (LOOKUPID, TENANTID)
);

create table WEBUSERS (
    WEBUSERID NVARCHAR(255) not null,
    WEBTENANTID INT not null,
    USERTOKEN UNIQUEIDENTIFIER not null,
    HTTPAUTHENTICATIONTYPE INT not null,
    HTTPTHROTTLETYPE INT not null,
    REQUESTPERSECOND INT null,
    ISENABLED BIT default 0 not null,
    CREDENTIALS NVARCHAR(1024) default '' not null,
    primary key (WEBUSERID, WEBTENANTID)
);

create table WKFLOWACTION (
    ID INT not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    DOCID INT null,
    WKFLOWDEFID NVARCHAR(60) null,
    USERID NVARCHAR(50) default '' not null,
    STATUS INT not null,
    CREATED DATETIME2 not null,
    CLOSED DATETIME2 not null,
    REMINDER DATETIME2 not null,
    primary key (ID, TENANTID)
);

create table WKFLOWATTRIBDEF (
    ID INT not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    ATTRIBID NVARCHAR(255) default '' not null,
    WKFLOWDEFID NVARCHAR(60) null,
    DESCNOTE NVARCHAR(60) default '' not null,
    VALUE NVARCHAR(120) default '' not null,
    TYPE INT not null,
    DEFINITION NVARCHAR(120) default '' not null,
    primary key (ID, TENANTID),
    unique (ATTRIBID, WKFLOWDEFID)
);

create table WKFLOWATTRIBS (
    ID INT IDENTITY NOT NULL unique,
    VERSION timestamp not null,
    ATTRIBID NVARCHAR(255) default '' not null,
    WKFLOWRULEID INT null,
    VALUE NVARCHAR(250) default '' not null,
    DESCNOTE NVARCHAR(60) default '' not null,
    GROUPID NVARCHAR(12) null,
    primary key (ID),
    unique (ATTRIBID, WKFLOWRULEID)
);

create table WKFLOWAUDIT (
    ID INT not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    WKFLOWDEFID NVARCHAR(50) default '' not null,
    [USER] NVARCHAR(50) default '' not null,
    AUDITDATE DATETIME2 not null,
    Note NVARCHAR(500) default '' not null,
    primary key (ID, TENANTID)
);

create table WKFLOWDEF (
    WKFLOWDEFID NVARCHAR(60) not null,
    VERSION timestamp not null,
    DESCRIPTION NVARCHAR(60) default '' not null,
    RULESECURITY BIT default 0 not null,
    RULESELECTNAME NVARCHAR(60) default '' not null,
    primary key (WKFLOWDEFID)
);

create table WKFLOWATTACH (
    ID INT not null,
    VERSION timestamp not null,
    DOCID INT null,
    DOCDESC NVARCHAR(255) default '' not null,
    CREATED DATETIME2 not null,
    USERID NVARCHAR(60) default '' not null,
    DOCTYPE NVARCHAR(50) default '' not null,
    primary key (ID)
);

create table WKFLOWIMAGE (
    ID INT IDENTITY NOT NULL,
    VERSION timestamp not null,
    IMAGE VARBINARY(MAX) not null,
    primary key (ID)
);

create table WKFLOWDOC (
    ID INT IDENTITY NOT NULL unique,
    VERSION timestamp not null,
    NATURALID NVARCHAR(60) default '' not null,
    DOCUMENT XML not null,
    INSTANCEID INT null,
    WKFLOWDEFID NVARCHAR(60) null,
    WKFLOWRULEID INT null,
    STATUS INT not null,
    CREATED DATETIME2 not null,
    USERID NVARCHAR(60) default '' not null,
    UPDATED DATETIME2 not null,
    UPDATEDBY NVARCHAR(60) default '' not null,
    POSTED BIT default 0 not null,
    MATCHSTATUS INT not null,
    MATCHFROMDOC INT null,
    MATCHTODOC INT null,
    primary key (ID)
);

create table WKFLOWGROUP (
    GROUPID NVARCHAR(12) not null unique,
    VERSION timestamp not null,
    GROUPDESC NVARCHAR(60) default '' not null,
    TEMPLATE NVARCHAR(12) default '' not null,
    ISTEMPLATE BIT default 0 not null,
    primary key (GROUPID)
);

create table WKFLOWINSTANCE (
    INSTANCEID INT IDENTITY NOT NULL unique,
    VERSION timestamp not null,
    JOBID NVARCHAR(40) default '' not null,
    TFMHASH NVARCHAR(20) default '' not null,
    DESCRIPTION NVARCHAR(60) default '' not null,
    WKFLOWDEFID NVARCHAR(60) null,
    POST INT not null,
    SWPRINT BIT default 0 not null,
    FORMNAME NVARCHAR(60) default '' not null,
    SWALOWED BIT default 0 not null,
    KEEPHISTORY BIT default 0 not null,
    primary key (INSTANCEID)
);

create table WKFLOWNOTES (
    ID INT not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    DOCID INT null,
    TIMESTAMP DATETIME2 not null,
    USERID NVARCHAR(255) default '' not null,
    NOTE NVARCHAR(255) default '' not null,
    primary key (ID, TENANTID)
);

create table WKFLOWOPTIONS (
    ID INT not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    REPLYTOEML NVARCHAR(120) default '' not null,
    DISABLENOTIFY BIT default 0 not null,
    primary key (ID, TENANTID)
);

create table WKFLOWPENDMSG (
    ID INT not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    USERID NVARCHAR(60) default '' not null,
    STATUSTYPE INT not null,
    MESSAGE NVARCHAR(250) default '' not null,
    INSTANCEID INT null,
    primary key (ID, TENANTID)
);

create table WKFLOWROUTE (
    ID INT not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    PRIORITY INT default 0 not null,
    RULEID INT null,
    CONDITION NVARCHAR(1000) default '' not null,
    USERID NVARCHAR(50) default '' not null,
    primary key (ID, TENANTID),
    unique (PRIORITY, RULEID)
);

create table WKFLOWRULE (
    WKFLOWRULEID INT IDENTITY NOT NULL unique,
    VERSION timestamp not null,
    RULEID INT default 0 not null,
    WKFLOWDEFID NVARCHAR(60) null,
    DESCRIPTION NVARCHAR(60) default '' not null,
    CONDITION NVARCHAR(1000) default '' not null,
    primary key (WKFLOWRULEID),
    unique (RULEID, WKFLOWDEFID)
);

create table WKFLOWUSRPERM (
    ID INT not null,
    TENANTID INT not null,
    VERSION timestamp not null,
    PERMISSION INT not null,
    WKFLOWRULEID INT null,
    primary key (ID, TENANTID)
);

create table WKFLOWUSROPT (
    USERID NVARCHAR(60) not null,
    VERSION timestamp not null,
    WKFLOWONLY BIT default 0 not null,
    NOTIFY INT not null,
    REASSIGN NVARCHAR(60) default '' not null,
    REASSIGNSTART DATETIME2 not null,
    REASSIGNEND DATETIME2 not null,
    WKFLOWADMIN BIT default 0 not null,
    primary key (USERID)
);

-- Tables that only the code's SQL uses: ISOCOUNTRY (UpdateISOUpdate loads it, InlineFunctions' country
-- lookups read it), PROXYSERVERS (the WebForms proxy server setup), SECRETKEYS (SqlSecretKeyStore).

create table ISOCOUNTRY (
    ISO2 NVARCHAR(2) not null,
    ISO3 NVARCHAR(3) not null,
    NUMBER_CODE INT not null,
    PHONE_PFX NVARCHAR(20) null,
    IANA_TLD NVARCHAR(10) null,
    CURRENCY NVARCHAR(3) null,
    ISEU BIT default 0 not null,
    ENG_NAME NVARCHAR(100) null,
    ENG_DEMONYM NVARCHAR(100) null,
    ENG_SYNONYMS NVARCHAR(1000) null,
    FRA_NAME NVARCHAR(100) null,
    FRA_DEMONYM NVARCHAR(100) null,
    FRA_SYNONYMS NVARCHAR(1000) null,
    DEU_NAME NVARCHAR(100) null,
    DEU_DEMONYM NVARCHAR(100) null,
    DEU_SYNONYMS NVARCHAR(1000) null,
    ZHO_NAME NVARCHAR(100) null,
    ZHO_DEMONYM NVARCHAR(100) null,
    ZHO_SYNONYMS NVARCHAR(1000) null,
    POR_NAME NVARCHAR(100) null,
    POR_DEMONYM NVARCHAR(100) null,
    POR_SYNONYMS NVARCHAR(1000) null,
    SPA_NAME NVARCHAR(100) null,
    SPA_DEMONYM NVARCHAR(100) null,
    SPA_SYNONYMS NVARCHAR(1000) null,
    ARA_NAME NVARCHAR(100) null,
    ARA_DEMONYM NVARCHAR(100) null,
    ARA_SYNONYMS NVARCHAR(1000) null,
    RUS_NAME NVARCHAR(100) null,
    RUS_DEMONYM NVARCHAR(100) null,
    RUS_SYNONYMS NVARCHAR(1000) null,
    JPN_NAME NVARCHAR(100) null,
    JPN_DEMONYM NVARCHAR(100) null,
    JPN_SYNONYMS NVARCHAR(1000) null,
    primary key (ISO2)
);

create table PROXYSERVERS (
    PXYID NVARCHAR(12) not null,
    PXYDESC NVARCHAR(60) null,
    USERNAME NVARCHAR(255) null,
    HOSTNAME NVARCHAR(120) null,
    PASSWORD NVARCHAR(1000) null,
    PXYTYPE INT null,
    PROXYPROTOTYPE INT null,
    PORT INT null,
    primary key (PXYID)
);

create table SECRETKEYS (
    KEYREF INT IDENTITY NOT NULL,
    TENANTID INT not null,
    SCOPE NVARCHAR(200) not null,
    GENERATION INT not null,
    WRAPPEDDEK VARBINARY(MAX) not null,
    KEKLOCATOR NVARCHAR(400) not null,
    ALGORITHM NVARCHAR(50) not null,
    STATE INT not null,
    CANARY VARBINARY(MAX) null,
    CREATEDUTC DATETIME2 not null,
    RETIREDUTC DATETIME2 null,
    primary key (KEYREF)
);

-- Foreign keys of the mappings' References.

alter table CTRKEYS add constraint FK_135497C7 foreign key (COUNTERID, TENANTID) references COUNTERS;
alter table CUSTOMPROPERTIES add constraint FK_FFA33AEF foreign key (CUSTOMPROPERTYSETID) references CUSTOMPROPERTYSETS;
alter table CUSTOMPROPERTYVALUES add constraint FK_6AF5AC6E foreign key (CUSTOMPROPERTYID) references CUSTOMPROPERTIES;
alter table CUSTOMPROPERTYVALUES add constraint FK_927CE8A1 foreign key (WEBUSERID, TENANTID) references WEBUSERS;
alter table CUSTOMREQUESTCONTEXT add constraint FK_90397D96 foreign key (HTTPLISTENERENDPOINTID, TENANTID) references HTTPLISTENERENDPOINTS;
alter table CUSTOMREQUESTCONTEXT add constraint FK_6BBFAE70 foreign key (WEBUSERID, TENANTID) references WEBUSERS;
alter table HTTPLISTENERENDPOINTS add constraint FK_22DF985 foreign key (CUSTOMPROPERTYSETID) references CUSTOMPROPERTYSETS;
alter table HTTPLISTENERENDPOINTSWEBUSERS add constraint FK_682F80A5 foreign key (WEBUSERID, WEBTENANTID) references WEBUSERS;
alter table HTTPLISTENERENDPOINTSWEBUSERS add constraint FK_A8DA6F00 foreign key (HTTPLISTENERENDPOINTID, ENDPOINTTENANTID) references HTTPLISTENERENDPOINTS;
alter table USERAUTH add constraint FK_73D41BDA foreign key (JOBID, TENANTID) references JOBDETAIL;
alter table LOOKUPSEC add constraint FK_F6C04873 foreign key (LOOKUPID, TENANTID) references LOOKUPTABLES;
alter table LOOKUPKEYDEFINITION add constraint FK_B6189473 foreign key (TEMPLATEID) references LOOKUPKEYTEMPLATE;
alter table LOOKUPKEYDEFINITION add constraint FK_3C07DC09 foreign key (PARENTID) references LOOKUPKEYDEFINITION;
alter table LOOKUPMULTIKEYVALUE add constraint FK_A92C5EB6 foreign key (LOOKUPMULTIKEY) references LOOKUPMULTIKEY;
alter table WKFLOWACTION add constraint FK_285938BB foreign key (DOCID) references WKFLOWDOC;
alter table WKFLOWACTION add constraint FK_7BA57BC5 foreign key (WKFLOWDEFID) references WKFLOWDEF;
alter table WKFLOWATTRIBDEF add constraint FK_27EC777B foreign key (WKFLOWDEFID) references WKFLOWDEF;
alter table WKFLOWATTRIBS add constraint FK_A507477B foreign key (WKFLOWRULEID) references WKFLOWRULE;
alter table WKFLOWATTRIBS add constraint FK_85DBF923 foreign key (GROUPID) references WKFLOWGROUP;
alter table WKFLOWATTACH add constraint FK_A0162F0 foreign key (DOCID) references WKFLOWDOC;
alter table WKFLOWATTACH add constraint FK_CB48B352 foreign key (ID) references WKFLOWIMAGE;
alter table WKFLOWDOC add constraint FK_822DCC00 foreign key (INSTANCEID) references WKFLOWINSTANCE;
alter table WKFLOWDOC add constraint FK_56BFEA53 foreign key (WKFLOWDEFID) references WKFLOWDEF;
alter table WKFLOWDOC add constraint FK_48C97E4D foreign key (WKFLOWRULEID) references WKFLOWRULE;
alter table WKFLOWINSTANCE add constraint FK_A041DDDB foreign key (WKFLOWDEFID) references WKFLOWDEF;
alter table WKFLOWNOTES add constraint FK_F211D847 foreign key (DOCID) references WKFLOWDOC;
alter table WKFLOWROUTE add constraint FK_C1F5F05D foreign key (RULEID) references WKFLOWRULE;
alter table WKFLOWRULE add constraint FK_11E9FB02 foreign key (WKFLOWDEFID) references WKFLOWDEF;
alter table WKFLOWUSRPERM add constraint FK_68DD6F0B foreign key (WKFLOWRULEID) references WKFLOWRULE;

-- The single SYSOPTS row, in the form IManDatabaseUtils.UpdateDatabaseVersion writes it. The keys and
-- certificates stay empty until the InitialiseRSAKeyPair and InitialiseAuthCertificates steps set them.
INSERT INTO [dbo].[SYSOPTS] ([ID], [DBVERSION], [PUBKEY], [PRIVKEY], [TWOFACTORENABLED], [DEFAULTPASSWORDLENGTH], [PASSWORDEXPIRATIONDAYS], [PASSWORDROTATIONENABLED]) VALUES (1,'6.07','','','0','8','30','False');

-- The ASP.NET Core Identity, OpenIddict and CompanyTenants tables of the authorisation server's ApplicationDbContext,
-- as EF Core's SQL Server provider creates them (EnsureCreated adds nothing to a database that has tables).
CREATE TABLE [AspNetRoles] (
    [Id] nvarchar(450) NOT NULL,
    [Name] nvarchar(256) NULL,
    [NormalizedName] nvarchar(256) NULL,
    [ConcurrencyStamp] nvarchar(max) NULL,
    CONSTRAINT [PK_AspNetRoles] PRIMARY KEY ([Id])
);

CREATE TABLE [AspNetUsers] (
    [Id] nvarchar(450) NOT NULL,
    [MustChangePassword] bit NOT NULL,
    [LastPasswordChangedDate] datetime2 NULL,
    [UserName] nvarchar(256) NULL,
    [NormalizedUserName] nvarchar(256) NULL,
    [Email] nvarchar(256) NULL,
    [NormalizedEmail] nvarchar(256) NULL,
    [EmailConfirmed] bit NOT NULL,
    [PasswordHash] nvarchar(max) NULL,
    [SecurityStamp] nvarchar(max) NULL,
    [ConcurrencyStamp] nvarchar(max) NULL,
    [PhoneNumber] nvarchar(max) NULL,
    [PhoneNumberConfirmed] bit NOT NULL,
    [TwoFactorEnabled] bit NOT NULL,
    [LockoutEnd] datetimeoffset NULL,
    [LockoutEnabled] bit NOT NULL,
    [AccessFailedCount] int NOT NULL,
    CONSTRAINT [PK_AspNetUsers] PRIMARY KEY ([Id])
);

CREATE TABLE [CompanyTenants] (
    [CompanyTenantId] int NOT NULL IDENTITY,
    [DataKey] nvarchar(max) NOT NULL,
    [AuthPTenantId] int NOT NULL,
    [CompanyName] nvarchar(max) NOT NULL,
    CONSTRAINT [PK_CompanyTenants] PRIMARY KEY ([CompanyTenantId])
);

CREATE TABLE [OpenIddictApplications] (
    [Id] nvarchar(450) NOT NULL,
    [ApplicationType] nvarchar(50) NULL,
    [ClientId] nvarchar(100) NULL,
    [ClientSecret] nvarchar(max) NULL,
    [ClientType] nvarchar(50) NULL,
    [ConcurrencyToken] nvarchar(50) NULL,
    [ConsentType] nvarchar(50) NULL,
    [DisplayName] nvarchar(max) NULL,
    [DisplayNames] nvarchar(max) NULL,
    [JsonWebKeySet] nvarchar(max) NULL,
    [Permissions] nvarchar(max) NULL,
    [PostLogoutRedirectUris] nvarchar(max) NULL,
    [Properties] nvarchar(max) NULL,
    [RedirectUris] nvarchar(max) NULL,
    [Requirements] nvarchar(max) NULL,
    [Settings] nvarchar(max) NULL,
    CONSTRAINT [PK_OpenIddictApplications] PRIMARY KEY ([Id])
);

CREATE TABLE [OpenIddictScopes] (
    [Id] nvarchar(450) NOT NULL,
    [ConcurrencyToken] nvarchar(50) NULL,
    [Description] nvarchar(max) NULL,
    [Descriptions] nvarchar(max) NULL,
    [DisplayName] nvarchar(max) NULL,
    [DisplayNames] nvarchar(max) NULL,
    [Name] nvarchar(200) NULL,
    [Properties] nvarchar(max) NULL,
    [Resources] nvarchar(max) NULL,
    CONSTRAINT [PK_OpenIddictScopes] PRIMARY KEY ([Id])
);

CREATE TABLE [AspNetRoleClaims] (
    [Id] int NOT NULL IDENTITY,
    [RoleId] nvarchar(450) NOT NULL,
    [ClaimType] nvarchar(max) NULL,
    [ClaimValue] nvarchar(max) NULL,
    CONSTRAINT [PK_AspNetRoleClaims] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_AspNetRoleClaims_AspNetRoles_RoleId] FOREIGN KEY ([RoleId]) REFERENCES [AspNetRoles] ([Id]) ON DELETE CASCADE
);

CREATE TABLE [AspNetUserClaims] (
    [Id] int NOT NULL IDENTITY,
    [UserId] nvarchar(450) NOT NULL,
    [ClaimType] nvarchar(max) NULL,
    [ClaimValue] nvarchar(max) NULL,
    CONSTRAINT [PK_AspNetUserClaims] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_AspNetUserClaims_AspNetUsers_UserId] FOREIGN KEY ([UserId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE
);

CREATE TABLE [AspNetUserLogins] (
    [LoginProvider] nvarchar(450) NOT NULL,
    [ProviderKey] nvarchar(450) NOT NULL,
    [ProviderDisplayName] nvarchar(max) NULL,
    [UserId] nvarchar(450) NOT NULL,
    CONSTRAINT [PK_AspNetUserLogins] PRIMARY KEY ([LoginProvider], [ProviderKey]),
    CONSTRAINT [FK_AspNetUserLogins_AspNetUsers_UserId] FOREIGN KEY ([UserId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE
);

CREATE TABLE [AspNetUserRoles] (
    [UserId] nvarchar(450) NOT NULL,
    [RoleId] nvarchar(450) NOT NULL,
    CONSTRAINT [PK_AspNetUserRoles] PRIMARY KEY ([UserId], [RoleId]),
    CONSTRAINT [FK_AspNetUserRoles_AspNetRoles_RoleId] FOREIGN KEY ([RoleId]) REFERENCES [AspNetRoles] ([Id]) ON DELETE CASCADE,
    CONSTRAINT [FK_AspNetUserRoles_AspNetUsers_UserId] FOREIGN KEY ([UserId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE
);

CREATE TABLE [AspNetUserTokens] (
    [UserId] nvarchar(450) NOT NULL,
    [LoginProvider] nvarchar(450) NOT NULL,
    [Name] nvarchar(450) NOT NULL,
    [Value] nvarchar(max) NULL,
    CONSTRAINT [PK_AspNetUserTokens] PRIMARY KEY ([UserId], [LoginProvider], [Name]),
    CONSTRAINT [FK_AspNetUserTokens_AspNetUsers_UserId] FOREIGN KEY ([UserId]) REFERENCES [AspNetUsers] ([Id]) ON DELETE CASCADE
);

CREATE TABLE [OpenIddictAuthorizations] (
    [Id] nvarchar(450) NOT NULL,
    [ApplicationId] nvarchar(450) NULL,
    [ConcurrencyToken] nvarchar(50) NULL,
    [CreationDate] datetime2 NULL,
    [Properties] nvarchar(max) NULL,
    [Scopes] nvarchar(max) NULL,
    [Status] nvarchar(50) NULL,
    [Subject] nvarchar(400) NULL,
    [Type] nvarchar(50) NULL,
    CONSTRAINT [PK_OpenIddictAuthorizations] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_OpenIddictAuthorizations_OpenIddictApplications_ApplicationId] FOREIGN KEY ([ApplicationId]) REFERENCES [OpenIddictApplications] ([Id])
);

CREATE TABLE [OpenIddictTokens] (
    [Id] nvarchar(450) NOT NULL,
    [ApplicationId] nvarchar(450) NULL,
    [AuthorizationId] nvarchar(450) NULL,
    [ConcurrencyToken] nvarchar(50) NULL,
    [CreationDate] datetime2 NULL,
    [ExpirationDate] datetime2 NULL,
    [Payload] nvarchar(max) NULL,
    [Properties] nvarchar(max) NULL,
    [RedemptionDate] datetime2 NULL,
    [ReferenceId] nvarchar(100) NULL,
    [Status] nvarchar(50) NULL,
    [Subject] nvarchar(400) NULL,
    [Type] nvarchar(150) NULL,
    CONSTRAINT [PK_OpenIddictTokens] PRIMARY KEY ([Id]),
    CONSTRAINT [FK_OpenIddictTokens_OpenIddictApplications_ApplicationId] FOREIGN KEY ([ApplicationId]) REFERENCES [OpenIddictApplications] ([Id]),
    CONSTRAINT [FK_OpenIddictTokens_OpenIddictAuthorizations_AuthorizationId] FOREIGN KEY ([AuthorizationId]) REFERENCES [OpenIddictAuthorizations] ([Id])
);

CREATE INDEX [IX_AspNetRoleClaims_RoleId] ON [AspNetRoleClaims] ([RoleId]);

CREATE UNIQUE INDEX [RoleNameIndex] ON [AspNetRoles] ([NormalizedName]) WHERE [NormalizedName] IS NOT NULL;

CREATE INDEX [IX_AspNetUserClaims_UserId] ON [AspNetUserClaims] ([UserId]);

CREATE INDEX [IX_AspNetUserLogins_UserId] ON [AspNetUserLogins] ([UserId]);

CREATE INDEX [IX_AspNetUserRoles_RoleId] ON [AspNetUserRoles] ([RoleId]);

CREATE INDEX [EmailIndex] ON [AspNetUsers] ([NormalizedEmail]);

CREATE UNIQUE INDEX [UserNameIndex] ON [AspNetUsers] ([NormalizedUserName]) WHERE [NormalizedUserName] IS NOT NULL;

CREATE UNIQUE INDEX [IX_OpenIddictApplications_ClientId] ON [OpenIddictApplications] ([ClientId]) WHERE [ClientId] IS NOT NULL;

CREATE INDEX [IX_OpenIddictAuthorizations_ApplicationId_Status_Subject_Type] ON [OpenIddictAuthorizations] ([ApplicationId], [Status], [Subject], [Type]);

CREATE UNIQUE INDEX [IX_OpenIddictScopes_Name] ON [OpenIddictScopes] ([Name]) WHERE [Name] IS NOT NULL;

CREATE INDEX [IX_OpenIddictTokens_ApplicationId_Status_Subject_Type] ON [OpenIddictTokens] ([ApplicationId], [Status], [Subject], [Type]);

CREATE INDEX [IX_OpenIddictTokens_AuthorizationId] ON [OpenIddictTokens] ([AuthorizationId]);

CREATE UNIQUE INDEX [IX_OpenIddictTokens_ReferenceId] ON [OpenIddictTokens] ([ReferenceId]) WHERE [ReferenceId] IS NOT NULL;

