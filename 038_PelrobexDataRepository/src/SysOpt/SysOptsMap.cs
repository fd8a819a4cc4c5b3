/*
 * Maps the SysOpts entity onto the SYSOPTS table with Fluent NHibernate and converts between
 * SysOpts and SysOptsDto. The map takes the key from code, lets the database generate a timestamp
 * version, and enables optimistic locking with dynamic updates. SysOptsMapper builds a DTO from an
 * entity, builds a new entity from a DTO, or copies a DTO in place onto a loaded entity.
 */
using Pelrobex.Data.Model.SysOpt;

using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.SysOpt
{
  public class SysOptsMap : ClassMap<SysOpts>
  {
    public const string TABLE_ID = "SYSOPTS";

    public const string FIELD_ID = "ID";
    public const string FIELD_DBVERSION = "DBVERSION";
    public const string FIELD_PUBKEY = "PUBKEY";
    public const string FIELD_PRIVKEY = "PRIVKEY";
    public const string FIELD_VERSION = "VERSION";
    public const string FIELD_AUTHSIGNINGCERTIFICATE = "AUTHSIGNINGCERTIFICATE";
    public const string FIELD_AUTHENCRYPTIONCERTIFICATE = "AUTHENCRYPTIONCERTIFICATE";
    public const string FIELD_APIAUTHCLIENTSECRETS = "APIAUTHCLIENTSECRETS";
    public const string FIELD_TWOFACTOR_ENABLED = "TWOFACTORENABLED";

    public SysOptsMap()
    {
      Table(TABLE_ID);

      // Assigned means NHibernate uses the Id already on the object; the SysOpts constructors
      // preset it to 1.
      Id(x => x.Id).Column(FIELD_ID).Unique().GeneratedBy.Assigned();

      Map(x => x.DbVersion).Column(FIELD_DBVERSION).Not.Nullable().Length(12).Default(string.Empty);
      Map(x => x.PrivateKey).Column(FIELD_PRIVKEY).Not.Nullable().Length(8000).Default(string.Empty);
      Map(x => x.PublicKey).Column(FIELD_PUBKEY).Not.Nullable().Length(8000).Default(string.Empty);
      // The database fills Version on every insert and update, and with UnsavedValue(null) an
      // entity whose Version is null is treated as not yet saved.
      Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
      Map(x => x.AuthSigningCertificate).Column(FIELD_AUTHSIGNINGCERTIFICATE).Not.Nullable().Length(int.MaxValue).Default(string.Empty);
      Map(x => x.AuthEncryptionCertificate).Column(FIELD_AUTHENCRYPTIONCERTIFICATE).Not.Nullable().Length(int.MaxValue).Default(string.Empty);
      Map(x => x.APIClientSecret).Column(FIELD_APIAUTHCLIENTSECRETS).Not.Nullable().Length(int.MaxValue).Default(string.Empty);
      Map(x => x.TwoFactorEnabled).Column(FIELD_TWOFACTOR_ENABLED).Not.Nullable();

      // DynamicUpdate limits UPDATE statements to changed columns, and the version check makes an
      // update of a stale row fail instead of overwriting it.
      DynamicUpdate();
      OptimisticLock.Version();
    }
  }

  public static class SysOptsMapper
  {
    public static SysOptsDto Build(SysOpts sysOPts)
    {
      // Version is not copied into the DTO.
      return new SysOptsDto()
      {
        Id = sysOPts.Id,
        DbVersion = sysOPts.DbVersion,
        PrivateKey = sysOPts.PrivateKey,
        PublicKey = sysOPts.PublicKey,
        AuthSigningCertificate = sysOPts.AuthSigningCertificate,
        AuthEncryptionCertificate = sysOPts.AuthEncryptionCertificate,
        APIClientSecret = sysOPts.APIClientSecret,
        TwoFactorEnabled = sysOPts.TwoFactorEnabled,
      };
    }

    public static SysOpts Build(SysOptsDto sysOptsDto)
    {
      // The new entity's constructor sets defaults first, and the initializer then overwrites
      // them; Version stays null.
      return new SysOpts()
      {
        Id = sysOptsDto.Id,
        DbVersion = sysOptsDto.DbVersion,
        PrivateKey = sysOptsDto.PrivateKey,
        PublicKey = sysOptsDto.PublicKey,
        AuthSigningCertificate = sysOptsDto.AuthSigningCertificate,
        AuthEncryptionCertificate = sysOptsDto.AuthEncryptionCertificate,
        APIClientSecret = sysOptsDto.APIClientSecret,
        TwoFactorEnabled = sysOptsDto.TwoFactorEnabled,
      };
    }

    /// <summary>
    /// Copies the DTO onto an existing entity and returns that same instance, leaving its loaded
    /// Version in place for the optimistic check.
    /// </summary>
    public static SysOpts Build(this SysOpts sysOPts, SysOptsDto sysOptsDto)
    {
      sysOPts.Id = sysOptsDto.Id;
      sysOPts.DbVersion = sysOptsDto.DbVersion;
      sysOPts.PrivateKey = sysOptsDto.PrivateKey;
      sysOPts.PublicKey = sysOptsDto.PublicKey;
      sysOPts.AuthSigningCertificate = sysOptsDto.AuthSigningCertificate;
      sysOPts.AuthEncryptionCertificate = sysOptsDto.AuthEncryptionCertificate;
      sysOPts.APIClientSecret = sysOptsDto.APIClientSecret;
      sysOPts.TwoFactorEnabled = sysOptsDto.TwoFactorEnabled;
      return sysOPts;
    }
  }
}
