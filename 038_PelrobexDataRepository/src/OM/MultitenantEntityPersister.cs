using System.Linq;
using FluentNHibernate.Utils;
using NHibernate.Engine;
using NHibernate.Mapping;
using NHibernate.Persister.Entity;
using NHibernate.SqlCommand;
using NHibernate.Cache;
using NHibernate.Type;

namespace Pelrobex.Data.Repository.OM
{
	/// <summary>
	/// Single-table persister that appends a TenantId condition to the generated UPDATE, so an
	/// update cannot touch another tenant's row.
	/// </summary>
	public class MultitenantEntityPersister : SingleTableEntityPersister
	{
		public MultitenantEntityPersister(PersistentClass persistentClass, ICacheConcurrencyStrategy cache, ISessionFactoryImplementor factory, IMapping mapping) : base(persistentClass, cache, factory, mapping)
		{
		}

		protected override SqlCommandInfo GenerateUpdateString(bool[] includeProperty, int j, bool useRowId)
		{
			// This code finds the index of the TenantId parameter in the parameter collection NHibernate has generated for the
			// update command it will be sending to the database. We need to add a parameter to the command that will set the
			// value of {tenantIdIndex}, so we need to know what that index is BEFORE we do so.
			var tenantIdIndex = this.GetPropertyIndex("TenantId");

			// Because the contents of includeProperty contains flags marking which parameters will be included in the
			// update statement, any index values returned from GetPropertyIndex will be off if some portion of the
			// parameters are missing. We must use includeProperty to find how many slots were skipped and
			// subtract the difference from tenantIdIndex.
			foreach (var flag in includeProperty.Take(tenantIdIndex))
			{
				if (!flag) 
					tenantIdIndex--;
			}

			// The base statement is built first, and the condition is then appended to its text.
			var cmdInfo = base.GenerateUpdateString(includeProperty, j, useRowId);

			var sqlBuilder = new SqlStringBuilder();
			// The parameter types are kept unchanged, so the condition reuses the existing
			// TenantId parameter slot. For example, TenantId at property index 5 with two excluded
			// properties gives parameter index 3.
			sqlBuilder.Add(" AND ").Add("TenantId").Add(" = ").Add(Parameter.WithIndex(tenantIdIndex));

			cmdInfo =
				new SqlCommandInfo(
					cmdInfo.Text.Append(sqlBuilder.ToSqlString()),
					cmdInfo.ParameterTypes);
            return cmdInfo;
		}

		public override SqlString GetSelectByUniqueKeyString(string[] suppliedPropertyNames, out IType[] parameterTypes)
		{
			return base.GetSelectByUniqueKeyString(suppliedPropertyNames, out parameterTypes);
		}
	}
}
