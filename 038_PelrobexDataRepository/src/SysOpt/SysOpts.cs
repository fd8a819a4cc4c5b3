using System;
using System.Collections.Generic;
using System.Reflection;

using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.SysOpt
{
  /// <summary>
  /// Holds the single system options row; every instance starts with the same fixed key, so there
  /// is one record per database.
  /// </summary>
  [Serializable]
  public class SysOpts : CRUDDomainObject<SysOpts>
  {
    /// <summary>
    /// Every SysOpts is created with this id, which the mapping assigns rather than generates.
    /// </summary>
    const int SYS_OPTS_DUMMY_KEY = 1;

    public SysOpts()
    {
      Initialise();
    }
    public SysOpts(ISessionBuilder sessionBuilder) : base(sessionBuilder)
    {
      Initialise();
    }

    ///<summary>
    /// Maps to: ID - Integer
    ///</summary>
    public virtual int Id
    {
      get;
      set;
    }

    ///<summary>
    /// Maps to: DBVERSION - VARCHAR2(12 Char)
    ///</summary>
    public virtual string DbVersion
    {
      get;
      set;
    }

    ///<summary>
    /// Maps to: PRIVKEY - VARCHAR2(8000)
    ///</summary>
    public virtual string PrivateKey
    {
      get;
      set;
    }

    ///<summary>
    /// Maps to: PUBKEY - VARCHAR2(8000)
    ///</summary>
    public virtual string PublicKey
    {
      get;
      set;
    }

    ///<summary>
    /// Maps to: VERSION - RAW(0)
    ///</summary>
    public virtual byte[] Version
    {
      get;
      set;
    }

    /// <summary>
    /// Maps to: AUTHSIGNINGCERTIFICATE - NCLOB(2147483647)
    /// </summary>
    public virtual byte[] AuthSigningCertificate
    {
      get;
      set;
    }

    /// <summary>
    /// Maps to: AUTHENCRYPTIONCERTIFICATE - NCLOB(2147483647)
    /// </summary>
    public virtual byte[] AuthEncryptionCertificate
    {
      get;
      set;
    }

    /// <summary>
    /// Maps to: APIAUTHCLIENTSECRETS - NCLOB(2147483647)
    /// </summary>
    public virtual string APIClientSecret
    {
      get;
      set;
    }

    ///<summary>
    /// Maps to: TWOFACTORENABLED - NUMBER(0)
    ///</summary>
    public virtual bool TwoFactorEnabled
    {
      get;
      set;
    }

    //Ensure the id is added to the validation error message
    protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
    {
      // Only Id identifies the record in validation messages.
      yield return GetType().GetProperty("Id");
    }

    /// <summary>
    /// Shared by both constructors so a new object has non-null strings for the columns the mapping
    /// marks not-nullable.
    /// </summary>
    private void Initialise()
    {
      Id = SYS_OPTS_DUMMY_KEY;
      DbVersion = string.Empty;
      PrivateKey = string.Empty;
      PublicKey = string.Empty;
      // The certificates start as null, although their columns are mapped not-nullable with an
      // empty default.
      AuthSigningCertificate = null;
      AuthEncryptionCertificate = null;
      APIClientSecret = string.Empty;
      TwoFactorEnabled = false;
    }
  }
}
