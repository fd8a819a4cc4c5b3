/*
 * Fluent NHibernate mapping of UserOpts to table USEROPTS, keyed by the pair USERID and TENANTID.
 */
using System;
using System.Linq.Expressions;
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.UserOptions
{
    public class UserOptsMap : ClassMap<UserOpts>
    {
        public const string TABLE_ID = "USEROPTS";

        public const string FIELD_USERID = "USERID";
        public const string FIELD_TENANTID = "TENANTID";
        public const string FIELD_OPTIONS = "OPTIONS";

        public UserOptsMap()
        {
            Table(TABLE_ID);

            // TenantId is not declared on UserOpts, so it comes from DomainObject; the key allows
            // one options row per user per tenant.
            CompositeId()
                .KeyProperty(x => x.UserId, FIELD_USERID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            // The column is NOT NULL, and nvarchar(max) holds the validator's 65536-char limit.
            Map(x => x.Options).Column(FIELD_OPTIONS).Not.Nullable().CustomSqlType("nvarchar(max)");
        }
    }
}
