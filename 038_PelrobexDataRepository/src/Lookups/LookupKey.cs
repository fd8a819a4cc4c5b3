using Pelrobex.Data.Model;
using Pelrobex.Data.Repository.OM;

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
    public class LookupKey : CRUDDomainObject<LookupKey>
	{
		public LookupKey()
		{
		}

		public LookupKey(ISessionBuilder sessionBuilder) : base(sessionBuilder)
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
		/// Gets or sets the key1 minimum.
		/// </summary>
		/// <value>
		/// The key1 minimum.
		/// </value>
		public virtual VariantObject Key1Min { get; set; } = string.Empty;

		/// <summary>
		/// Gets or sets the key1 maximum.
		/// </summary>
		/// <value>
		/// The key1 maximum.
		/// </value>
		public virtual VariantObject Key1Max { get; set; } = string.Empty;

		/// <summary>
		/// Gets or sets the key2 minimum.
		/// </summary>
		/// <value>
		/// The key2 minimum.
		/// </value>
		public virtual VariantObject Key2Min { get; set; } = string.Empty;

		/// <summary>
		/// Gets or sets the key2 maximum.
		/// </summary>
		/// <value>
		/// The key2 maximum.
		/// </value>
		public virtual VariantObject Key2Max { get; set; } = string.Empty;

		/// <summary>
		/// Gets or sets the key3 minimum.
		/// </summary>
		/// <value>
		/// The key3 minimum.
		/// </value>
		public virtual VariantObject Key3Min { get; set; } = string.Empty;

		/// <summary>
		/// Gets or sets the key3 maximum.
		/// </summary>
		/// <value>
		/// The key3 maximum.
		/// </value>
		public virtual VariantObject Key3Max { get; set; } = string.Empty;

		/// <summary>
		/// Gets or sets the key4 minimum.
		/// </summary>
		/// <value>
		/// The key4 minimum.
		/// </value>
		public virtual VariantObject Key4Min { get; set; } = string.Empty;

		/// <summary>
		/// Gets or sets the key4 maximum.
		/// </summary>
		/// <value>
		/// The key4 maximum.
		/// </value>
		public virtual VariantObject Key4Max { get; set; } = string.Empty;

		/// <summary>
		/// Gets or sets the key5 minimum.
		/// </summary>
		/// <value>
		/// The key5 minimum.
		/// </value>
		public virtual VariantObject Key5Min { get; set; } = string.Empty;

		/// <summary>
		/// Gets or sets the key5 maximum.
		/// </summary>
		/// <value>
		/// The key5 maximum.
		/// </value>
		public virtual VariantObject Key5Max { get; set; } = string.Empty;

		/// <summary>
		/// Gets or sets the key6 minimum.
		/// </summary>
		/// <value>
		/// The key6 minimum.
		/// </value>
		public virtual VariantObject Key6Min { get; set; } = string.Empty;

		/// <summary>
		/// Gets or sets the key6 maximum.
		/// </summary>
		/// <value>
		/// The key6 maximum.
		/// </value>
		public virtual VariantObject Key6Max { get; set; } = string.Empty;


		/// <summary>
		/// Each tier has a range given by its min and max, plus this related multi-key, for six
		/// tiers in all.
		/// </summary>
		public virtual LookupMultiKey Key1MultiKey { get; set; }

		public virtual LookupMultiKey Key2MultiKey { get; set; }

		public virtual LookupMultiKey Key3MultiKey { get; set; }

		public virtual LookupMultiKey Key4MultiKey { get; set; }

		public virtual LookupMultiKey Key5MultiKey { get; set; }

		public virtual LookupMultiKey Key6MultiKey { get; set; }

		/// <summary>
		/// Gets or sets the result value.
		/// </summary>
		/// <value>
		/// The result value.
		/// </value>
		public virtual VariantObject ResultValue { get; set; } = string.Empty;

		/// <summary>
		/// Gets or sets the result identifier.
		/// </summary>
		/// <remarks>This is populated during a look on a the leaf item of lookup</remarks>
		public virtual int ResultId { get; set; }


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
			// Equality and the hash code depend only on Id, so unsaved keys that all have Id 0
			// compare as equal.
			return new PropertyInfo[]
			{
				(this.GetType().GetProperty("Id"))
			};

		}
	}
}
