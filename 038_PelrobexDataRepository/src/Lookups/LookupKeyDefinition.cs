using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Resources;

#pragma warning disable 1591
namespace Pelrobex.Data.Repository.Lookups
{
	using System.Collections.Generic;
	using System.Reflection;
	using System;

	/// <summary>
	/// Defines a key definition that determines how a lookup is performed
	/// </summary>
	[Serializable]
    public class LookupKeyDefinition : CRUDDomainObject<LookupKeyDefinition>
	{
		public LookupKeyDefinition()
		{
		}

		public LookupKeyDefinition(ISessionBuilder sessionBuilder) : base(sessionBuilder)
		{
		}

		/// <summary>
		/// Gets or sets the line ID
		/// </summary>
		/// <value>The identifier.</value>
		public virtual int Id { get; protected internal set; }

		/// <summary>
		/// Gets or sets the lookup identifier.
		/// </summary>
		/// <value>
		/// The lookup identifier.
		/// </value>
		public virtual string LookupId { get; set; }

		/// <summary>
		/// Obtains a lazy load proxy of the parent definition
		/// </summary>
		/// <value>
		/// The lookup key template.
		/// </value>
		public virtual LookupKeyTemplate LookupKeyTemplate { get; set; }


		/// <summary>
		/// Returns whether key has sub keys
		/// </summary>
		/// <value>
		///   <c>true</c> if [has further tier]; otherwise, <c>false</c>.
		/// </value>
		public virtual bool HasFurtherTier { get; set; }

		/// <summary>
		/// Gets or sets the parent id.
		/// </summary>
		/// <value>
		/// The parent id.
		/// </value>
		public virtual LookupKeyDefinition Parent { get; set; }

		/// <summary>
		/// Gets or sets the type of the lookup key.
		/// </summary>
		/// <value>
		/// The type of the lookup key.
		/// </value>
		public virtual LookupKeyType LookupKeyType { get; set; } = LookupKeyType.Value;

		/// <summary>
		/// Gets or sets the type of the lookup key.
		/// </summary>
		/// <value>
		/// The type of the lookup key.
		/// </value>
		public virtual IntManFieldTypeEnum LookupKeyValueType { get; set; } = IntManFieldTypeEnum.eString;

		/// <summary>
		/// Gets or sets the name of the lookup key.
		/// </summary>
		/// <value>
		/// The name of the lookup key.
		/// </value>
		public virtual string KeyName { get; set; } = string.Empty;

		/// <summary>
		/// Obtains type of match to carry out on key
		/// </summary>
		/// <value>
		/// The type of the match.
		/// </value>
		public virtual LookupKeyMatchType MatchType { get; set; } = LookupKeyMatchType.Exact;

		/// <summary>
		/// Determines if a value lookup is performed on key
		/// </summary>
		/// <remarks>
		/// This will relate to an extended version of the lookup keywhich
		/// will impose limited validation only (i.e. this value lookup will
		/// not have scenarios assigned to it)</remarks>
		public virtual bool ValueBasedLookup { get; set; }

		/// <summary>
		/// Gets or sets the lookup value.
		/// </summary>
		/// <value>
		/// The lookup value.
		/// </value>
		public virtual VariantObject LookupValue { get; set; }

		/// <summary>
		/// Determines if catch all key is allowed
		/// </summary>
		/// <value>
		///   <c>true</c> if [allow catch all]; otherwise, <c>false</c>.
		/// </value>
		public virtual bool AllowCatchAll { get; set; }

		/// <summary>
		/// Gets or sets the version.
		/// This key is used for optimisting locking for updates
		/// </summary>
		/// <value>The version.</value>
		public virtual byte[] Version { get; set; }

		/// <summary>
		/// Gets the type-specific signature of the object, to be used in the calculation of hash code.
		/// </summary>
		/// <returns>An enumeration of properties which will be used to generate the hash code.</returns>
		protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
		{
			// Equality and the hash code use only Id, so two unsaved definitions that both have Id
			// 0 compare as equal.
			return new PropertyInfo[]
			{
				(GetType().GetProperty(nameof(Id)))
			};

		}
	}
}
