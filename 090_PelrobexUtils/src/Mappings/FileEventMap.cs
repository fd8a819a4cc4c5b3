/*
 * Maps a FileEvent to FILEEVENTS: an assigned string id, plus a required description, path,
 * filter, job id and type, and an optional logon user and password.
 */
using System;
using System.Linq.Expressions;
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public class FileEventMap : ClassMap<FileEvent>
    {
        public const string TABLE_ID = "FILEEVENTS";
        public const string FIELD_ID = "WATCHID";
        public const string FIELD_DESC = "WATCHDESC";
        public const string FIELD_PATH = "PATH";
        public const string FIELD_FILTER = "FILTER";
        public const string FIELD_JOB_ID = "JOBID";
        public const string FIELD_TYPE = "WATCHTYPE";
        public const string FIELD_LOGON_USER = "LOGONUSER";
        public const string FIELD_PASSWORD = "PASSWORD";

        public FileEventMap()
        {
            Table(TABLE_ID);

            // The id is assigned, not generated, so code must set a string of at most 12
            // characters before saving.
            Id(x => x.Id).Column(FIELD_ID).Not.Nullable().GeneratedBy.Assigned().Length(12).Default(string.Empty);
            Map(x => x.Description).Column(FIELD_DESC).Not.Nullable().Length(60).Default(string.Empty);
            Map(x => x.Path).Column(FIELD_PATH).Not.Nullable().Length(255).Default(string.Empty);
            Map(x => x.Filter).Column(FIELD_FILTER).Not.Nullable().Length(255).Default(string.Empty);
            // InstanceId is stored in the JOBID column, which HttpListenerEndpointMap also uses
            // with the same length of 40.
            Map(x => x.InstanceId).Column(FIELD_JOB_ID).Not.Nullable().Length(40).Default(string.Empty);
            Map(x => x.WatchType).Column(FIELD_TYPE).Not.Nullable();
            Map(x => x.LogonUser).Column(FIELD_LOGON_USER).Length(60);
            Map(x => x.Password).Column(FIELD_PASSWORD).Length(128);

            // DynamicUpdate makes UPDATE statements write only the columns whose values changed.
            DynamicUpdate();
        }
    }
}
