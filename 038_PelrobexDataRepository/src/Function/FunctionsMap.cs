/*
 * Fluent NHibernate mapping of the function entity onto the FUNCTIONS table. It has a database
 * identity Id, a required TenantId, a 64-character name and a very long body, and writes only
 * changed columns on update.
 */
using System;
using FluentNHibernate.Mapping;
using NHibernate;
using NHibernate.Type;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Function
{
    internal class FunctionsMap : ClassMap<Functions>
    {
        /// <summary>
        /// This value equals int.MaxValue and is used as the Body length.
        /// </summary>
        private const int NVARCHAR_MAX_FIELD = 2147483647;
        private const string TABLE_ID = "FUNCTIONS";
        private const string ID = "ID";
        private const string NAME = "NAME";
        private const string BODY = "BODY";
        public const string FIELD_TENANTID = "TENANTID";

        public FunctionsMap()
        {
            Table(TABLE_ID);
            Id(x => x.Id)
                .Column(ID)
               .Not.Nullable()
               .GeneratedBy.Identity();
            Map(x => x.TenantId).Column(FIELD_TENANTID).Not.Nullable();
            Map(x => x.Name).Column(NAME).Length(64);
            Map(x => x.Body).Column(BODY).Length(NVARCHAR_MAX_FIELD);
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
