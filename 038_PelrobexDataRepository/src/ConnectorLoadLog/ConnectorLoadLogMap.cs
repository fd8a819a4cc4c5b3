/*
 * Maps ConnectorLoadLog onto the CONNECTORLOADLOG table. It uses a database identity key and a
 * TenantId column inherited from the entity's base type, with a not-null Error column and a
 * nullable 60-character Assembly.
 */
using FluentNHibernate.Mapping;
using System;

namespace Pelrobex.Data.Repository.ConnectorLoadLog {
    public class ConnectorLoadLogMap : ClassMap<ConnectorLoadLog> {

        public const string TABLE_ID =  "CONNECTORLOADLOG";
        public const string FIELD_ID = "ID";
        public const string FIELD_ASSEMBLY = "ASSEMBLY";
        public const string FIELD_ERROR = "ERROR";
        public const string FIELD_TIMESTAMP = "TIMESTAMP";
        public const string FIELD_TENANTID = "TENANTID";
        public ConnectorLoadLogMap() {
            Table(TABLE_ID);
            Id(x => x.Id).Column(FIELD_ID).Not.Nullable().GeneratedBy.Identity();
            Map(x => x.TenantId).Column(FIELD_TENANTID).Not.Nullable();
            // A length of int.MaxValue asks NHibernate for the largest possible column length, so
            // long error texts fit.
            Map(x => x.Error).Column(FIELD_ERROR).Not.Nullable().Length(int.MaxValue);
            Map(x => x.Timestamp).Column(FIELD_TIMESTAMP).Not.Nullable();
            Map(x => x.Assembly).Column(FIELD_ASSEMBLY).Length(60);
        }
    }
}
