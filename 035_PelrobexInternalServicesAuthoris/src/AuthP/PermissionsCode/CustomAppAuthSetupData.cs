/*
 * Holds static seed data for the authorisation setup: comma-separated permission-name strings
 * grouped by feature, role definitions built from them, and one bulk-loaded user. The Admin role
 * gets the single AccessAll permission name. The NonAdmin role gets five group constants joined
 * with ", " into one list, which starts "SchedulesRead,
 * SchedulesCreateUpdate,SchedulesDelete,SchedulesCheck, SchedulingOptionsRead, ...". The lone user
 * entry's last argument is a fresh GUID string made when the static fields are first initialised,
 * so it differs on each process run. All members are constants or static readonly fields.
 */
using System;
using System.Collections.Generic;
using Pelrobex.AuthPermissions.BaseCode;
using Pelrobex.AuthPermissions.BaseCode.SetupCode;
using Pelrobex.Authorization.Data.Models.SupportTypes;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace  Pelrobex.InternalServices.Authorisation.AuthP.PermissionsCode
{
    /// <summary>
    /// Each permission constant is a single string of names separated by commas, and the role
    /// entries consume it as text, so a name that is misspelt here only shows up when that text is
    /// matched against real permission names.
    /// </summary>
    public static class CustomAppAuthSetupData
    {
        /// <summary>
        /// Unlike the other groups, this one covers three areas (Designer, Scheduler, SetUp). Each
        /// area gets CreateUpdate, Read and Delete, but no Check.
        /// </summary>
        public const string EnterpriseCommonPermissions = "CreateUpdateDesigner, ReadDesigner, DeleteDesigner, CreateUpdateScheduler, ReadScheduler, DeleteScheduler, CreateUpdateSetUp, ReadSetUp, DeleteSetUp";

        /// <summary>
        /// This group and the ones after it follow the pattern Read, CreateUpdate, Delete, Check
        /// for one feature prefix.
        /// </summary>
        public const string SystemConnectionPermissions = "SystemConnectionRead, SystemConnectionCreateUpdate, SystemConnectionDelete, SystemConnectionCheck";
        public const string BasicAuthPermissions = "BasicAuthRead, BasicAuthCreateUpdate, BasicAuthDelete, BasicAuthCheck";
        /// <summary>
        /// In this group and many after it, only the first comma is followed by a space, so
        /// consumers must cope with both separators.
        /// </summary>
        public const string CounterPermissions = "CountersRead, CountersCreateUpdate,CountersDelete,CountersCheck";
        public const string CustomPropertyPermissions = "CustomPropertyRead, CustomPropertyCreateUpdate,CustomPropertyDelete,CustomPropertyCheck";
        public const string CustomPropertySetPermissions = "CustomPropertySetRead, CustomPropertySetCreateUpdate,CustomPropertySetDelete,CustomPropertySetCheck";
        public const string CustomPropertyValuePermissions = "CustomPropertyValueRead, CustomPropertyValueCreateUpdate,CustomPropertyValueDelete,CustomPropertyValueCheck";
        public const string DatabaseConnectionPermissions = "DatabaseConnectionRead, DatabaseConnectionCreateUpdate,DatabaseConnectionDelete,DatabaseConnectionCheck";
        public const string EmailGroupPermissions = "EmailGroupRead, EmailGroupCreateUpdate,EmailGroupDelete,EmailGroupCheck";
        public const string FileEventPermissions = "FileEventRead, FileEventCreateUpdate,FileEventDelete,FileEventCheck";
        public const string FileSystemPermissions = "FileSystemRead, FileSystemCreateUpdate,FileSystemDelete,FileSystemCheck";
        public const string FTPPermissions = "FTPRead, FTPCreateUpdate,FTPDelete,FTPCheck";
        public const string FunctionsPermissions = "FunctionsRead, FunctionsCreateUpdate,FunctionsDelete,FunctionsCheck";
        public const string HttpListenerEndpointPermissions = "HttpListenerEndpointRead, HttpListenerEndpointCreateUpdate,HttpListenerEndpointDelete,HttpListenerEndpointCheck";
        public const string HttpListenerWebUserPermissions = "HttpListenerWebUserRead, HttpListenerWebUserCreateUpdate,HttpListenerWebUserDelete,HttpListenerWebUserCheck";
        public const string HttpListenerPartnerPermissions = "HttpListenerPartnerRead, HttpListenerPartnerCreateUpdate,HttpListenerPartnerDelete,HttpListenerPartnerCheck";
        public const string IntegrationEssencePermissions = "IntegrationEssenceRead, IntegrationEssenceCreateUpdate,IntegrationEssenceDelete,IntegrationEssenceCheck";
        public const string LookupPermissions = "LookupRead, LookupCreateUpdate,LookupDelete,LookupCheck";
        public const string LookupEntryPermissions = "LookupEntryRead, LookupEntryCreateUpdate,LookupEntryDelete,LookupEntryCheck";
        public const string LookupKeyPermissions = "LookupKeyRead, LookupKeyCreateUpdate,LookupKeyDelete,LookupKeyCheck";
        public const string LookupKeyDefinitionPermissions = "LookupKeyDefinitionRead, LookupKeyDefinitionCreateUpdate,LookupKeyDefinitionDelete,LookupKeyDefinitionCheck";
        public const string LookupTablePermissions = "LookupTableRead, LookupTableCreateUpdate,LookupTableDelete,LookupTableCheck";
        public const string OAuthPermissions = "OAuthRead, OAuthCreateUpdate,OAuthDelete,OAuthCheck";
        public const string PopServerPermissions = "PopServerRead, PopServerCreateUpdate,PopServerDelete,PopServerCheck";
        public const string SchedulesPermissions = "SchedulesRead, SchedulesCreateUpdate,SchedulesDelete,SchedulesCheck";
        public const string SchedulingOptionsPermissions = "SchedulingOptionsRead, SchedulingOptionsCreateUpdate,SchedulingOptionsDelete,SchedulingOptionsCheck";
        public const string SmtpServerPermissions = "SmtpServerRead, SmtpServerCreateUpdate,SmtpServerDelete,SmtpServerCheck";
        public const string WebserviceBehaviourPermissions = "WebserviceBehaviourRead, WebserviceBehaviourCreateUpdate,WebserviceBehaviourDelete,WebserviceBehaviourCheck";
        public const string WebserviceLookupPermissions = "WebserviceLookupRead, WebserviceLookupCreateUpdate,WebserviceLookupDelete,WebserviceLookupCheck";
        public const string WebUserPermissions = "WebUserRead, WebUserCreateUpdate,WebUserDelete,WebUserCheck";
        /// <summary>
        /// Holds one permission name rather than a full Read/CreateUpdate/Delete/Check set.
        /// </summary>
        public const string CustomScriptPermissions = "CustomScriptCheck";
        /// <summary>
        /// Also a single name, a Check permission, though this constant's name has no Permissions
        /// suffix.
        /// </summary>
        public const string SimpleEmailGroupConnection = "SimpleEmailGroupConnectionCheck";

        /// <summary>
        /// Roles Data
        /// </summary>
        public static readonly List<BulkLoadRolesDto> RolesDefinition = ([
            new BulkLoadRolesDto("Admin", "Admin", AuthPPermissions.AccessAll.ToString()),
            new BulkLoadRolesDto("NonAdmin", "NonAdmin", string.Join(", ",
                SchedulesPermissions,
                SchedulingOptionsPermissions,
                LookupTablePermissions,
                LookupEntryPermissions,
                IntegrationEssencePermissions)),
        ]);

        /// <summary>
        /// UserRoles Data
        /// </summary>
        public static readonly List<BulkLoadUserWithRolesTenant> UsersRolesDefinition =
        [
            new BulkLoadUserWithRolesTenant("Super@platform.example", null, "SuperAdmin", Guid.NewGuid().ToString()),
        ];
    }
}
