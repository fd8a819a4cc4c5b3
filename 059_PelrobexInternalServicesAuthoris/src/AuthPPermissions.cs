using System.ComponentModel.DataAnnotations;

namespace Pelrobex.InternalServices.Authorisation.AuthPermisssion
{
    /// <summary>
    /// The permission settings
    /// Note that once these are set DO NOT CHANGE the numbers after product release, it would change the meaning of database entries
    /// </summary>
    public enum AuthPPermissions : ushort
    {
        /// <summary>
        /// Zero is default(ushort), so any field or stored value that was never set reads back as
        /// NotSet. It must keep meaning "no right" so that a default value can never grant access.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// "Can create and update Designer";
        /// </summary>
        [Display(GroupName = "Designer", Description = "Can create and update designer")]
        CreateUpdateDesigner = 10,

        /// <summary>
        /// "Can read Designer";
        /// </summary>
        [Display(GroupName = "Designer", Description = "Can read designer")] ReadDesigner = 11,

        /// <summary>
        /// "Can delete Designer";
        /// </summary>
        [Display(GroupName = "Designer", Description = "Can delete designer")]
        DeleteDesigner = 20,

        /// <summary>
        /// "Can create and update Scheduler";
        /// </summary>
        [Display(GroupName = "Scheduler", Description = "Can create and update Scheduler")]
        CreateUpdateScheduler = 21,

        /// <summary>
        /// "Can read Scheduler";
        /// </summary>
        [Display(GroupName = "Scheduler", Description = "Can read Scheduler")] ReadScheduler = 22,

        /// <summary>
        /// "Can delete Scheduler";
        /// </summary>
        [Display(GroupName = "Scheduler", Description = "Can delete Scheduler")]
        DeleteScheduler = 23,

        /// <summary>
        /// "Can create and update SetUp";
        /// </summary>
        [Display(GroupName = "SetUp", Description = "Can create and update SetUp")]
        CreateUpdateSetUp = 24,

        /// <summary>
        /// "Can read SetUp";
        /// </summary>
        [Display(GroupName = "SetUp", Description = "Can read SetUp")] ReadSetUp = 25,

        /// <summary>
        /// "Can delete SetUp";
        /// </summary>
        [Display(GroupName = "SetUp", Description = "Can delete SetUp")]
        DeleteSetUp = 26,

        /// <summary>
        /// "Can read SystemConnection";
        /// </summary>
        [Display(GroupName = "SystemConnection", Description = "Can read SystemConnection")]
        SystemConnectionRead = 27,

        /// <summary>
        /// "Can create/update SystemConnection";
        /// </summary>
        [Display(GroupName = "SystemConnection", Description = "Can create/update SystemConnection")]
        SystemConnectionCreateUpdate = 28,

        /// <summary>
        /// "Can delete SystemConnection";
        /// </summary>
        [Display(GroupName = "SystemConnection", Description = "Can delete SystemConnection")]
        SystemConnectionDelete = 29,

        /// <summary>
        /// "Can check SystemConnection";
        /// </summary>
        [Display(GroupName = "SystemConnection", Description = "Can check SystemConnection")]
        SystemConnectionCheck = 30,

        /// <summary>
        /// "Can read BasicAuth";
        /// </summary>
        [Display(GroupName = "BasicAuth", Description = "Can read BasicAuth")]
        BasicAuthRead = 34,

        /// <summary>
        /// "Can create/update BasicAuth";
        /// </summary>
        [Display(GroupName = "BasicAuth", Description = "Can create/update BasicAuth")]
        BasicAuthCreateUpdate = 35,

        /// <summary>
        /// "Can delete BasicAuth";
        /// </summary>
        [Display(GroupName = "BasicAuth", Description = "Can delete BasicAuth")]
        BasicAuthDelete = 36,

        /// <summary>
        /// "Can check BasicAuth";
        /// </summary>
        [Display(GroupName = "BasicAuth", Description = "Can check BasicAuth")]
        BasicAuthCheck = 37,

        /// <summary>
        /// "Can read Counters";
        /// </summary>
        [Display(GroupName = "Counters", Description = "Can read Counters")]
        CountersRead = 38,

        /// <summary>
        /// "Can create/update Counters";
        /// </summary>
        [Display(GroupName = "Counters", Description = "Can create/update Counters")]
        CountersCreateUpdate = 39,

        /// <summary>
        /// "Can delete Counters";
        /// </summary>
        [Display(GroupName = "Counters", Description = "Can delete Counters")]
        CountersDelete = 40,

        /// <summary>
        /// "Can check Counters";
        /// </summary>
        [Display(GroupName = "Counters", Description = "Can check Counters")]
        CountersCheck = 41,

        /// <summary>
        /// "Can read CustomProperty";
        /// </summary>
        [Display(GroupName = "CustomProperty", Description = "Can read CustomProperty")]
        CustomPropertyRead = 42,

        /// <summary>
        /// "Can create/update CustomProperty";
        /// </summary>
        [Display(GroupName = "CustomProperty", Description = "Can create/update CustomProperty")]
        CustomPropertyCreateUpdate = 43,

        /// <summary>
        /// "Can delete CustomProperty";
        /// </summary>
        [Display(GroupName = "CustomProperty", Description = "Can delete CustomProperty")]
        CustomPropertyDelete = 44,

        /// <summary>
        /// "Can check CustomProperty";
        /// </summary>
        [Display(GroupName = "CustomProperty", Description = "Can check CustomProperty")]
        CustomPropertyCheck = 45,

        /// <summary>
        /// "Can read CustomPropertySet";
        /// </summary>
        [Display(GroupName = "CustomPropertySet", Description = "Can read CustomPropertySet")]
        CustomPropertySetRead = 46,

        /// <summary>
        /// "Can create/update CustomPropertySet";
        /// </summary>
        [Display(GroupName = "CustomPropertySet", Description = "Can create/update CustomPropertySet")]
        CustomPropertySetCreateUpdate = 47,

        /// <summary>
        /// "Can delete CustomPropertySet";
        /// </summary>
        [Display(GroupName = "CustomPropertySet", Description = "Can delete CustomPropertySet")]
        CustomPropertySetDelete = 48,

        /// <summary>
        /// "Can check CustomPropertySet";
        /// </summary>
        [Display(GroupName = "CustomPropertySet", Description = "Can check CustomPropertySet")]
        CustomPropertySetCheck = 49,

        /// <summary>
        /// "Can read CustomPropertyValue";
        /// </summary>
        [Display(GroupName = "CustomPropertyValue", Description = "Can read CustomPropertyValue")]
        CustomPropertyValueRead = 50,

        /// <summary>
        /// "Can create/update CustomPropertyValue";
        /// </summary>
        [Display(GroupName = "CustomPropertyValue", Description = "Can create/update CustomPropertyValue")]
        CustomPropertyValueCreateUpdate = 51,

        /// <summary>
        /// "Can delete CustomPropertyValue";
        /// </summary>
        [Display(GroupName = "CustomPropertyValue", Description = "Can delete CustomPropertyValue")]
        CustomPropertyValueDelete = 52,

        /// <summary>
        /// "Can check CustomPropertyValue";
        /// </summary>
        [Display(GroupName = "CustomPropertyValue", Description = "Can check CustomPropertyValue")]
        CustomPropertyValueCheck = 53,

        /// <summary>
        /// "Can read DatabaseConnection";
        /// </summary>
        [Display(GroupName = "DatabaseConnection", Description = "Can read DatabaseConnection")]
        DatabaseConnectionRead = 54,

        /// <summary>
        /// "Can create/update DatabaseConnection";
        /// </summary>
        [Display(GroupName = "DatabaseConnection", Description = "Can create/update DatabaseConnection")]
        DatabaseConnectionCreateUpdate = 55,

        /// <summary>
        /// "Can delete DatabaseConnection";
        /// </summary>
        [Display(GroupName = "DatabaseConnection", Description = "Can delete DatabaseConnection")]
        DatabaseConnectionDelete = 56,

        /// <summary>
        /// "Can check DatabaseConnection";
        /// </summary>
        [Display(GroupName = "DatabaseConnection", Description = "Can check DatabaseConnection")]
        DatabaseConnectionCheck = 57,

        /// <summary>
        /// "Can read EmailGroup";
        /// </summary>
        [Display(GroupName = "EmailGroup", Description = "Can read EmailGroup")]
        EmailGroupRead = 58,

        /// <summary>
        /// "Can create/update EmailGroup";
        /// </summary>
        [Display(GroupName = "EmailGroup", Description = "Can create/update EmailGroup")]
        EmailGroupCreateUpdate = 59,

        /// <summary>
        /// "Can delete EmailGroup";
        /// </summary>
        [Display(GroupName = "EmailGroup", Description = "Can delete EmailGroup")]
        EmailGroupDelete = 601,

        /// <summary>
        /// "Can check EmailGroup";
        /// </summary>
        [Display(GroupName = "EmailGroup", Description = "Can check EmailGroup")]
        EmailGroupCheck = 61,

        /// <summary>
        /// "Can read FileEvent";
        /// </summary>
        [Display(GroupName = "FileEvent", Description = "Can read FileEvent")]
        FileEventRead = 62,

        /// <summary>
        /// "Can create/update FileEvent";
        /// </summary>
        [Display(GroupName = "FileEvent", Description = "Can create/update FileEvent")]
        FileEventCreateUpdate = 63,

        /// <summary>
        /// "Can delete FileEvent";
        /// </summary>
        [Display(GroupName = "FileEvent", Description = "Can delete FileEvent")]
        FileEventDelete = 64,

        /// <summary>
        /// "Can check FileEvent";
        /// </summary>
        [Display(GroupName = "FileEvent", Description = "Can check FileEvent")]
        FileEventCheck = 65,

        /// <summary>
        /// "Can read FileSystem";
        /// </summary>
        [Display(GroupName = "FileSystem", Description = "Can read FileSystem")]
        FileSystemRead = 600,

        /// <summary>
        /// "Can create/update FileSystem";
        /// </summary>
        [Display(GroupName = "FileSystem", Description = "Can create/update FileSystem")]
        FileSystemCreateUpdate = 602,

        /// <summary>
        /// "Can delete FileSystem";
        /// </summary>
        [Display(GroupName = "FileSystem", Description = "Can delete FileSystem")]
        FileSystemDelete = 603,

        /// <summary>
        /// "Can check FileSystem";
        /// </summary>
        [Display(GroupName = "FileSystem", Description = "Can check FileSystem")]
        FileSystemCheck = 604,

        /// <summary>
        /// "Can browse, open and download in the File Explorer";
        /// </summary>
        [Display(GroupName = "FileExplorer", Description = "Can browse, open and download in the File Explorer")]
        FileExplorerView = 610,

        /// <summary>
        /// "Can upload, create, rename, move and copy in the File Explorer";
        /// </summary>
        [Display(GroupName = "FileExplorer", Description = "Can upload, create, rename, move and copy in the File Explorer")]
        FileExplorerEdit = 611,

        /// <summary>
        /// "Can delete in the File Explorer";
        /// </summary>
        [Display(GroupName = "FileExplorer", Description = "Can delete in the File Explorer")]
        FileExplorerDelete = 612,

        /// <summary>
        /// "Can read FTP";
        /// </summary>
        [Display(GroupName = "FTP", Description = "Can read FTP")]
        FTPRead = 66,

        /// <summary>
        /// "Can create/update FTP";
        /// </summary>
        [Display(GroupName = "FTP", Description = "Can create/update FTP")]
        FTPCreateUpdate = 67,

        /// <summary>
        /// "Can delete FTP";
        /// </summary>
        [Display(GroupName = "FTP", Description = "Can delete FTP")]
        FTPDelete = 68,

        /// <summary>
        /// "Can check FTP";
        /// </summary>
        [Display(GroupName = "FTP", Description = "Can check FTP")]
        FTPCheck = 69,

        /// <summary>
        /// "Can read Functions";
        /// </summary>
        [Display(GroupName = "Functions", Description = "Can read Functions")]
        FunctionsRead = 70,

        /// <summary>
        /// "Can create/update Functions";
        /// </summary>
        [Display(GroupName = "Functions", Description = "Can create/update Functions")]
        FunctionsCreateUpdate = 71,

        /// <summary>
        /// "Can delete Functions";
        /// </summary>
        [Display(GroupName = "Functions", Description = "Can delete Functions")]
        FunctionsDelete = 72,

        /// <summary>
        /// "Can check Functions";
        /// </summary>
        [Display(GroupName = "Functions", Description = "Can check Functions")]
        FunctionsCheck = 73,

        /// <summary>
        /// "Can read HttpListenerEndpoint";
        /// </summary>
        [Display(GroupName = "HttpListenerEndpoint", Description = "Can read HttpListenerEndpoint")]
        HttpListenerEndpointRead = 74,

        /// <summary>
        /// "Can create/update HttpListenerEndpoint";
        /// </summary>
        [Display(GroupName = "HttpListenerEndpoint", Description = "Can create/update HttpListenerEndpoint")]
        HttpListenerEndpointCreateUpdate = 75,

        /// <summary>
        /// "Can delete HttpListenerEndpoint";
        /// </summary>
        [Display(GroupName = "HttpListenerEndpoint", Description = "Can delete HttpListenerEndpoint")]
        HttpListenerEndpointDelete = 76,

        /// <summary>
        /// "Can check HttpListenerEndpoint";
        /// </summary>
        [Display(GroupName = "HttpListenerEndpoint", Description = "Can check HttpListenerEndpoint")]
        HttpListenerEndpointCheck = 77,

        /// <summary>
        /// "Can read HttpListenerWebUser";
        /// </summary>
        [Display(GroupName = "HttpListenerWebUser", Description = "Can read HttpListenerWebUser")]
        HttpListenerWebUserRead = 78,

        /// <summary>
        /// "Can create/update HttpListenerWebUser";
        /// </summary>
        [Display(GroupName = "HttpListenerWebUser", Description = "Can create/update HttpListenerWebUser")]
        HttpListenerWebUserCreateUpdate = 79,

        /// <summary>
        /// "Can delete HttpListenerWebUser";
        /// </summary>
        [Display(GroupName = "HttpListenerWebUser", Description = "Can delete HttpListenerWebUser")]
        HttpListenerWebUserDelete = 80,

        /// <summary>
        /// "Can check HttpListenerWebUser";
        /// </summary>
        [Display(GroupName = "HttpListenerWebUser", Description = "Can check HttpListenerWebUser")]
        HttpListenerWebUserCheck = 81,

        /// <summary>
        /// "Can read IntegrationEssence";
        /// </summary>
        [Display(GroupName = "IntegrationEssence", Description = "Can read IntegrationEssence")]
        IntegrationEssenceRead = 82,

        /// <summary>
        /// "Can create/update IntegrationEssence";
        /// </summary>
        [Display(GroupName = "IntegrationEssence", Description = "Can create/update IntegrationEssence")]
        IntegrationEssenceCreateUpdate = 83,

        /// <summary>
        /// "Can delete IntegrationEssence";
        /// </summary>
        [Display(GroupName = "IntegrationEssence", Description = "Can delete IntegrationEssence")]
        IntegrationEssenceDelete = 84,

        /// <summary>
        /// "Can check IntegrationEssence";
        /// </summary>
        [Display(GroupName = "IntegrationEssence", Description = "Can check IntegrationEssence")]
        IntegrationEssenceCheck = 85,

        /// <summary>
        /// "Can read Lookup";
        /// </summary>
        [Display(GroupName = "Lookup", Description = "Can read Lookup")]
        LookupRead = 86,

        /// <summary>
        /// "Can create/update Lookup";
        /// </summary>
        [Display(GroupName = "Lookup", Description = "Can create/update Lookup")]
        LookupCreateUpdate = 87,

        /// <summary>
        /// "Can delete Lookup";
        /// </summary>
        [Display(GroupName = "Lookup", Description = "Can delete Lookup")]
        LookupDelete = 88,

        /// <summary>
        /// "Can check Lookup";
        /// </summary>
        [Display(GroupName = "Lookup", Description = "Can check Lookup")]
        LookupCheck = 89,

        /// <summary>
        /// "Can read LookupEntry";
        /// </summary>
        [Display(GroupName = "LookupEntry", Description = "Can read LookupEntry")]
        LookupEntryRead = 90,

        /// <summary>
        /// "Can create/update LookupEntry";
        /// </summary>
        [Display(GroupName = "LookupEntry", Description = "Can create/update LookupEntry")]
        LookupEntryCreateUpdate = 91,

        /// <summary>
        /// "Can delete LookupEntry";
        /// </summary>
        [Display(GroupName = "LookupEntry", Description = "Can delete LookupEntry")]
        LookupEntryDelete = 92,

        /// <summary>
        /// "Can check LookupEntry";
        /// </summary>
        [Display(GroupName = "LookupEntry", Description = "Can check LookupEntry")]
        LookupEntryCheck = 93,

        /// <summary>
        /// "Can read LookupKey";
        /// </summary>
        [Display(GroupName = "LookupKey", Description = "Can read LookupKey")]
        LookupKeyRead = 94,

        /// <summary>
        /// "Can create/update LookupKey";
        /// </summary>
        [Display(GroupName = "LookupKey", Description = "Can create/update LookupKey")]
        LookupKeyCreateUpdate = 95,

        /// <summary>
        /// "Can delete LookupKey";
        /// </summary>
        [Display(GroupName = "LookupKey", Description = "Can delete LookupKey")]
        LookupKeyDelete = 96,

        /// <summary>
        /// "Can check LookupKey";
        /// </summary>
        [Display(GroupName = "LookupKey", Description = "Can check LookupKey")]
        LookupKeyCheck = 97,

        /// <summary>
        /// "Can read LookupKeyDefinition";
        /// </summary>
        [Display(GroupName = "LookupKeyDefinition", Description = "Can read LookupKeyDefinition")]
        LookupKeyDefinitionRead = 98,

        /// <summary>
        /// "Can create/update LookupKeyDefinition";
        /// </summary>
        [Display(GroupName = "LookupKeyDefinition", Description = "Can create/update LookupKeyDefinition")]
        LookupKeyDefinitionCreateUpdate = 99,

        /// <summary>
        /// "Can delete LookupKeyDefinition";
        /// </summary>
        [Display(GroupName = "LookupKeyDefinition", Description = "Can delete LookupKeyDefinition")]
        LookupKeyDefinitionDelete = 100,

        /// <summary>
        /// "Can check LookupKeyDefinition";
        /// </summary>
        [Display(GroupName = "LookupKeyDefinition", Description = "Can check LookupKeyDefinition")]
        LookupKeyDefinitionCheck = 101,

        /// <summary>
        /// "Can read LookupTable";
        /// </summary>
        [Display(GroupName = "LookupTable", Description = "Can read LookupTable")]
        LookupTableRead = 102,

        /// <summary>
        /// "Can create/update LookupTable";
        /// </summary>
        [Display(GroupName = "LookupTable", Description = "Can create/update LookupTable")]
        LookupTableCreateUpdate = 103,

        /// <summary>
        /// "Can delete LookupTable";
        /// </summary>
        [Display(GroupName = "LookupTable", Description = "Can delete LookupTable")]
        LookupTableDelete = 104,

        /// <summary>
        /// "Can check LookupTable";
        /// </summary>
        [Display(GroupName = "LookupTable", Description = "Can check LookupTable")]
        LookupTableCheck = 105,

        /// <summary>
        /// "Can read OAuth";
        /// </summary>
        [Display(GroupName = "OAuth", Description = "Can read OAuth")]
        OAuthRead = 106,

        /// <summary>
        /// "Can create/update OAuth";
        /// </summary>
        [Display(GroupName = "OAuth", Description = "Can create/update OAuth")]
        OAuthCreateUpdate = 107,

        /// <summary>
        /// "Can delete OAuth";
        /// </summary>
        [Display(GroupName = "OAuth", Description = "Can delete OAuth")]
        OAuthDelete = 108,

        /// <summary>
        /// "Can check OAuth";
        /// </summary>
        [Display(GroupName = "OAuth", Description = "Can check OAuth")]
        OAuthCheck = 109,

        /// <summary>
        /// "Can read PopServer";
        /// </summary>
        [Display(GroupName = "PopServer", Description = "Can read PopServer")]
        PopServerRead = 110,

        /// <summary>
        /// "Can create/update PopServer";
        /// </summary>
        [Display(GroupName = "PopServer", Description = "Can create/update PopServer")]
        PopServerCreateUpdate = 111,

        /// <summary>
        /// "Can delete PopServer";
        /// </summary>
        [Display(GroupName = "PopServer", Description = "Can delete PopServer")]
        PopServerDelete = 112,

        /// <summary>
        /// "Can check PopServer";
        /// </summary>
        [Display(GroupName = "PopServer", Description = "Can check PopServer")]
        PopServerCheck = 113,

        /// <summary>
        /// "Can read Schedules";
        /// </summary>
        [Display(GroupName = "Schedules", Description = "Can read Schedules")]
        SchedulesRead = 114,

        /// <summary>
        /// "Can create/update Schedules";
        /// </summary>
        [Display(GroupName = "Schedules", Description = "Can create/update Schedules")]
        SchedulesCreateUpdate = 115,

        /// <summary>
        /// "Can delete Schedules";
        /// </summary>
        [Display(GroupName = "Schedules", Description = "Can delete Schedules")]
        SchedulesDelete = 116,

        /// <summary>
        /// "Can check Schedules";
        /// </summary>
        [Display(GroupName = "Schedules", Description = "Can check Schedules")]
        SchedulesCheck = 117,

        /// <summary>
        /// "Can read SchedulingOptions";
        /// </summary>
        [Display(GroupName = "SchedulingOptions", Description = "Can read SchedulingOptions")]
        SchedulingOptionsRead = 118,

        /// <summary>
        /// "Can create/update SchedulingOptions";
        /// </summary>
        [Display(GroupName = "SchedulingOptions", Description = "Can create/update SchedulingOptions")]
        SchedulingOptionsCreateUpdate = 119,

        /// <summary>
        /// "Can delete SchedulingOptions";
        /// </summary>
        [Display(GroupName = "SchedulingOptions", Description = "Can delete SchedulingOptions")]
        SchedulingOptionsDelete = 120,

        /// <summary>
        /// "Can check SchedulingOptions";
        /// </summary>
        [Display(GroupName = "SchedulingOptions", Description = "Can check SchedulingOptions")]
        SchedulingOptionsCheck = 121,

        /// <summary>
        /// "Can read SmtpServer";
        /// </summary>
        [Display(GroupName = "SmtpServer", Description = "Can read SmtpServer")]
        SmtpServerRead = 122,

        /// <summary>
        /// "Can create/update SmtpServer";
        /// </summary>
        [Display(GroupName = "SmtpServer", Description = "Can create/update SmtpServer")]
        SmtpServerCreateUpdate = 123,

        /// <summary>
        /// "Can delete SmtpServer";
        /// </summary>
        [Display(GroupName = "SmtpServer", Description = "Can delete SmtpServer")]
        SmtpServerDelete = 124,

        /// <summary>
        /// "Can check SmtpServer";
        /// </summary>
        [Display(GroupName = "SmtpServer", Description = "Can check SmtpServer")]
        SmtpServerCheck = 125,

        /// <summary>
        /// "Can read WebserviceBehaviour";
        /// </summary>
        [Display(GroupName = "WebserviceBehaviour", Description = "Can read WebserviceBehaviour")]
        WebserviceBehaviourRead = 126,

        /// <summary>
        /// "Can create/update WebserviceBehaviour";
        /// </summary>
        [Display(GroupName = "WebserviceBehaviour", Description = "Can create/update WebserviceBehaviour")]
        WebserviceBehaviourCreateUpdate = 127,

        /// <summary>
        /// "Can delete WebserviceBehaviour";
        /// </summary>
        [Display(GroupName = "WebserviceBehaviour", Description = "Can delete WebserviceBehaviour")]
        WebserviceBehaviourDelete = 128,

        /// <summary>
        /// "Can check WebserviceBehaviour";
        /// </summary>
        [Display(GroupName = "WebserviceBehaviour", Description = "Can check WebserviceBehaviour")]
        WebserviceBehaviourCheck = 129,

        /// <summary>
        /// "Can read WebserviceLookup";
        /// </summary>
        [Display(GroupName = "WebserviceLookup", Description = "Can read WebserviceLookup")]
        WebserviceLookupRead = 130,

        /// <summary>
        /// "Can create/update WebserviceLookup";
        /// </summary>
        [Display(GroupName = "WebserviceLookup", Description = "Can create/update WebserviceLookup")]
        WebserviceLookupCreateUpdate = 131,

        /// <summary>
        /// "Can delete WebserviceLookup";
        /// </summary>
        [Display(GroupName = "WebserviceLookup", Description = "Can delete WebserviceLookup")]
        WebserviceLookupDelete = 132,

        /// <summary>
        /// "Can check WebserviceLookup";
        /// </summary>
        [Display(GroupName = "WebserviceLookup", Description = "Can check WebserviceLookup")]
        WebserviceLookupCheck = 133,

        /// <summary>
        /// "Can read WebUser";
        /// </summary>
        [Display(GroupName = "WebUser", Description = "Can read WebUser")]
        WebUserRead = 134,

        /// <summary>
        /// "Can create/update WebUser";
        /// </summary>
        [Display(GroupName = "WebUser", Description = "Can create/update WebUser")]
        WebUserCreateUpdate = 135,

        /// <summary>
        /// "Can delete WebUser";
        /// </summary>
        [Display(GroupName = "WebUser", Description = "Can delete WebUser")]
        WebUserDelete = 136,

        /// <summary>
        /// "Can check WebUser";
        /// </summary>
        [Display(GroupName = "WebUser", Description = "Can check WebUser")]
        WebUserCheck = 137,

        /// <summary>
        /// "Can check CustomScript";
        /// </summary>
        [Display(GroupName = "CustomScript", Description = "Can check CustomScript")]
        CustomScriptCheck = 138,


        /// <summary>
        /// "Can check SimpleEmailGroupConnection";
        /// </summary>
        [Display(GroupName = "SimpleEmailGroupConnection", Description = "Can check SimpleEmailGroupConnection")]
        SimpleEmailGroupConnectionCheck = 139,



        /// <summary>
        /// "Can manage users under Tenant";
        /// </summary>
        [Display(GroupName = "TenantAdmin", Description = "Can manage users under Tenant")]
        ManageUsers = 140,

        /// <summary>
        /// "Can read HttpListenerPartner";
        /// </summary>
        [Display(GroupName = "HttpListenerPartner", Description = "Can read HttpListenerPartner")]
        HttpListenerPartnerRead = 141,

        /// <summary>
        /// "Can create/update HttpListenerPartner";
        /// </summary>
        [Display(GroupName = "HttpListenerPartner", Description = "Can create/update HttpListenerPartner")]
        HttpListenerPartnerCreateUpdate = 142,

        /// <summary>
        /// "Can delete HttpListenerPartner";
        /// </summary>
        [Display(GroupName = "HttpListenerPartner", Description = "Can delete HttpListenerPartner")]
        HttpListenerPartnerDelete = 143,

        /// <summary>
        /// "Can check HttpListenerPartner";
        /// </summary>
        [Display(GroupName = "HttpListenerPartner", Description = "Can check HttpListenerPartner")]
        HttpListenerPartnerCheck = 144,

        /// <summary>
        /// "Can show the passwords of a job";
        /// </summary>
        [Display(GroupName = "Integration", Description = "Can show the passwords of a job")]
        IntegrationJobShowPasswords = 145,



        /// <summary>
        /// OBSOLETE Was "Can read tenant employees";
        /// </summary>
        [Display(GroupName = "Employees", Description = "Can read tenant employees")]
        [System.Obsolete]
        EmployeeRead = 31,

        /// <summary>
        /// OBSOLETE Was "Can revoke or activate a tenant employee";
        /// </summary>
        [Display(GroupName = "Employees", Description = "Can revoke or activate a tenant employee")]
        [System.Obsolete]
        EmployeeRevokeActivate = 32,

        /// <summary>
        /// "Can invite new users to join the tenant";
        /// </summary>
        [Display(GroupName = "Employees", Description = "Can invite new users to join the tenant")]
        InviteUsers = 33,

        /// <summary>
        /// OBSOLETE Was "example of old permission that is not used";
        /// </summary>
        [Display(GroupName = "Old", Name = "Not used", Description = "example of old permission")]
        [System.Obsolete]
        OldPermissionNotUsed = 1000,

        /// <summary>
        /// "example of a completely different permission";
        /// </summary>
        AnotherPermission = 2000,    //an example of another block of permission

        /// <summary>
        /// "Can list User";
        /// </summary>
        [Display(GroupName = "UserAdmin", Name = "Read users", Description = "Can list User")]
        UserRead = 40000,

        /// <summary>
        /// "Syncs authorization provider with AuthUsers";
        /// </summary>
        [Display(GroupName = "UserAdmin", Name = "Sync users", Description = "Syncs authorization provider with AuthUsers")]
        UserSync = 40001,

        /// <summary>
        /// "Can access the user update";
        /// </summary>
        [Display(GroupName = "UserAdmin", Name = "Alter users", Description = "Can access the user update")]
        UserChange = 40002,

        /// <summary>
        /// "Can add/remove roles from a user";
        /// </summary>
        [Display(GroupName = "UserAdmin", Name = "Alter user's roles", Description = "Can add/remove roles from a user")]
        UserRolesChange = 40003,

        /// <summary>
        /// "Can control what tenant they are in";
        /// </summary>
        [Display(GroupName = "UserAdmin", Name = "Move a user to another tenant", Description = "Can control what tenant they are in")]
        UserChangeTenant = 40004,

        /// <summary>
        /// "Can delete the user";
        /// </summary>
        [Display(GroupName = "UserAdmin", Name = "Remove user", Description = "Can delete the user")]
        UserRemove = 40005,


        /// <summary>
        /// "Can list Role";
        /// </summary>
        [Display(GroupName = "RolesAdmin", Name = "Read Roles", Description = "Can list Role")]
        RoleRead = 41000,

        /// <summary>
        /// "Can create, update or delete a Role";
        /// </summary>
        [Display(GroupName = "RolesAdmin", Name = "Change Role", Description = "Can create, update or delete a Role", AutoGenerateFilter = true)]
        RoleChange = 41001,

        /// <summary>
        /// "Can display the list of permissions";
        /// </summary>
        [Display(GroupName = "RolesAdmin", Name = "See permissions", Description = "Can display the list of permissions", AutoGenerateFilter = true)]
        PermissionRead = 41100,

        /// <summary>
        /// "list will included filtered Permission ";
        /// </summary>
        [Display(GroupName = "RolesAdmin", Name = "See all permissions", Description = "list will included filtered Permission ", AutoGenerateFilter = true)]
        IncludeFilteredPermissions = 41101,



        /// <summary>
        /// "Can list Tenant";
        /// </summary>
        [Display(GroupName = "TenantAdmin", Name = "Read Tenants", Description = "Can list Tenants")]
        TenantList = 42000,

        /// <summary>
        /// "Can create a new Tenant";
        /// </summary>
        [Display(GroupName = "TenantAdmin", Name = "Create new Tenant", Description = "Can create new Tenants", AutoGenerateFilter = true)]
        TenantCreate = 42001,

        /// <summary>
        /// "Can update the name of a tenant";
        /// </summary>
        [Display(GroupName = "TenantAdmin", Name = "Alter Tenants info", Description = "Can update Tenant's name", AutoGenerateFilter = true)]
        TenantUpdate = 42002,

        /// <summary>
        /// "Can move the tenant to a different parent";
        /// </summary>
        [Display(GroupName = "TenantAdmin", Name = "Move tenant to another parent", Description = "Can move tenant to different parent (WARNING)", AutoGenerateFilter = true)]
        TenantMove = 42003,

        /// <summary>
        /// "Can delete the tenant";
        /// </summary>
        [Display(GroupName = "TenantAdmin", Name = "Delete tenant", Description = "Can delete tenant (WARNING)", AutoGenerateFilter = true)]
        TenantDelete = 42004,

        /// <summary>
        /// "Can select other tenant's data";
        /// </summary>
        [Display(GroupName = "TenantAdmin", Name = "Access other tenant data", Description = "Sets DataKey of user to another tenant", AutoGenerateFilter = true)]
        TenantAccessData = 42005,



        /// <summary>
        /// "Can read and update global system settings";
        /// </summary>
        [Display(GroupName = "GlobalAdmin", Name = "Change global settings", Description = "Can read and update global system settings", AutoGenerateFilter = true)]
        GlobalChange = 43000,


        /// <summary>Access to all adminstrative functions</summary>
        [Display(GroupName = "SuperAdmin", Name = "AccessAll", Description = "This allows the user to access every feature", AutoGenerateFilter = true)]
        AccessAll = ushort.MaxValue        //By setting this to ushort.MaxValue this limits the Permissions number to the ushort
    }
}
