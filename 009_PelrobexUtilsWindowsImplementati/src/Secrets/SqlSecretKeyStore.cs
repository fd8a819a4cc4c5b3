using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Pelrobex.Utils.Secrets.Keys;

namespace Pelrobex.Utils.Windows.Implementation.Secrets
{
  /// <summary>
  /// ADO-backed tenant secret-key store over the SECRETKEYS table. Each method opens and disposes
  /// its own connection.
  /// </summary>
  public sealed class SqlSecretKeyStore : ISecretKeyStore
  {
    /// <summary>Projection shared by every read; the column order matches Map.</summary>
    private const string SELECT_COLUMNS =
        "SELECT KEYREF, TENANTID, SCOPE, GENERATION, WRAPPEDDEK, KEKLOCATOR, ALGORITHM, STATE, "
      + "CANARY, CREATEDUTC, RETIREDUTC FROM dbo.SECRETKEYS";

    /// <summary>The active generation of one (tenant, scope) cell.</summary>
    private const string SELECT_ACTIVE =
        SELECT_COLUMNS + " WHERE TENANTID = @tenantId AND SCOPE = @scope AND STATE = @active";

    /// <summary>Every active generation for a tenant.</summary>
    private const string SELECT_ACTIVE_ALL =
        SELECT_COLUMNS + " WHERE TENANTID = @tenantId AND STATE = @active ORDER BY KEYREF";

    /// <summary>A pinned KeyRef, however retired.</summary>
    private const string SELECT_BY_REF = SELECT_COLUMNS + " WHERE KEYREF = @keyRef";

    /// <summary>Every row.</summary>
    private const string SELECT_ALL = SELECT_COLUMNS + " ORDER BY KEYREF";

    /// <summary>
    /// The store owns KeyRef: the identity value (int) is read back and widened to uint.
    /// </summary>
    private const string INSERT =
        "INSERT INTO dbo.SECRETKEYS (TENANTID, SCOPE, GENERATION, WRAPPEDDEK, KEKLOCATOR, ALGORITHM, "
      + "STATE, CANARY, CREATEDUTC, RETIREDUTC) VALUES (@tenantId, @scope, @generation, @wrappedDek, "
      + "@kekLocator, @algorithm, @state, @canary, @createdUtc, @retiredUtc); SELECT CAST(SCOPE_IDENTITY() AS int)";

    /// <summary>Every column but KEYREF, which the record's KeyRef names.</summary>
    private const string UPDATE =
        "UPDATE dbo.SECRETKEYS SET TENANTID = @tenantId, SCOPE = @scope, GENERATION = @generation, "
      + "WRAPPEDDEK = @wrappedDek, KEKLOCATOR = @kekLocator, ALGORITHM = @algorithm, STATE = @state, "
      + "CANARY = @canary, CREATEDUTC = @createdUtc, RETIREDUTC = @retiredUtc WHERE KEYREF = @keyRef";

    /// <summary>The connection string source.</summary>
    private readonly Func<string> _connectionString;

    /// <param name="connectionString">Returns the SQL Server connection string.</param>
    public SqlSecretKeyStore(Func<string> connectionString)
    {
      _connectionString = connectionString ?? throw new ArgumentNullException(nameof(connectionString));
    }

    /// <inheritdoc />
    public SecretKeyRecord GetActive(int tenantId, string scope)
    {
      using var connection = Open();
      using var command = new SqlCommand(SELECT_ACTIVE, connection);
      command.Parameters.AddWithValue("@tenantId", tenantId);
      // The scope is bound as NVARCHAR(200) with an explicit size, matching the length check in
      // RequireScope, so a longer value fails here before reaching the server.
      command.Parameters.Add("@scope", SqlDbType.NVarChar, 200).Value = RequireScope(scope);
      // State is compared as its integer value, the same form AddParameters writes and Map reads
      // back.
      command.Parameters.AddWithValue("@active", (int)SecretKeyState.Active);
      return ReadSingle(command);
    }

    /// <inheritdoc />
    public IReadOnlyList<SecretKeyRecord> GetActiveAll(int tenantId)
    {
      using var connection = Open();
      using var command = new SqlCommand(SELECT_ACTIVE_ALL, connection);
      command.Parameters.AddWithValue("@tenantId", tenantId);
      command.Parameters.AddWithValue("@active", (int)SecretKeyState.Active);
      return ReadMany(command);
    }

    /// <inheritdoc />
    public SecretKeyRecord GetByRef(uint keyRef)
    {
      using var connection = Open();
      using var command = new SqlCommand(SELECT_BY_REF, connection);
      // KEYREF is stored as int, so the uint is reinterpreted as int; Map reverses this with the
      // same unchecked cast.
      command.Parameters.AddWithValue("@keyRef", (int)keyRef);
      return ReadSingle(command);
    }

    /// <inheritdoc />
    public IReadOnlyList<SecretKeyRecord> GetAll()
    {
      using var connection = Open();
      using var command = new SqlCommand(SELECT_ALL, connection);
      return ReadMany(command);
    }

    /// <inheritdoc />
    public uint Add(SecretKeyRecord record)
    {
      using var connection = Open();
      using var command = new SqlCommand(INSERT, connection);
      AddParameters(command, record);
      // The identity comes back as int, so a value above int.MaxValue cannot occur; the cast to
      // int first, then to uint, keeps the bit pattern and sets KeyRef on the caller's record as
      // well as returning it.
      record.KeyRef = (uint)(int)command.ExecuteScalar();
      return record.KeyRef;
    }

    /// <inheritdoc />
    public void Update(SecretKeyRecord record)
    {
      using var connection = Open();
      using var command = new SqlCommand(UPDATE, connection);
      AddParameters(command, record);
      command.Parameters.AddWithValue("@keyRef", (int)record.KeyRef);

      // Zero rows means the KeyRef names no row; the error is raised after the statement ran, and
      // nothing was changed.
      if (command.ExecuteNonQuery() != 1)
        throw new InvalidOperationException($"No SECRETKEYS row with KEYREF {record.KeyRef}.");
    }

    /// <summary>Opens a connection the caller's using disposes.</summary>
    private SqlConnection Open()
    {
      // The delegate is invoked on every call, so a changed connection string takes effect on the
      // next operation.
      var connection = new SqlConnection(_connectionString());
      connection.Open();
      return connection;
    }

    /// <summary>Rejects a blank scope or one longer than the column holds.</summary>
    private static string RequireScope(string scope)
    {
      if (string.IsNullOrWhiteSpace(scope))
        throw new ArgumentException("A key row must name its scope.", nameof(scope));
      // The 200 here must stay equal to the parameter size used for @scope.
      if (scope.Length > 200)
        throw new ArgumentException($"Scope '{scope}' exceeds {200} characters.", nameof(scope));
      return scope;
    }

    /// <summary>The single row the query produced, or null when it produced none.</summary>
    private static SecretKeyRecord ReadSingle(SqlCommand command)
    {
      using var reader = command.ExecuteReader();
      // Only the first row is read; if the active query matched more than one row for a (tenant,
      // scope) cell, the rest are ignored silently.
      return reader.Read() ? Map(reader) : null;
    }

    /// <summary>Every row the query produced.</summary>
    private static IReadOnlyList<SecretKeyRecord> ReadMany(SqlCommand command)
    {
      var records = new List<SecretKeyRecord>();
      using var reader = command.ExecuteReader();
      while (reader.Read())
        records.Add(Map(reader));
      return records;
    }

    /// <summary>Binds every column but KEYREF, which the caller binds (@keyRef) or the identity assigns.</summary>
    private static void AddParameters(SqlCommand command, SecretKeyRecord record)
    {
      command.Parameters.AddWithValue("@tenantId", record.TenantId);
      command.Parameters.Add("@scope", SqlDbType.NVarChar, 200).Value = RequireScope(record.Scope);
      command.Parameters.AddWithValue("@generation", record.Generation);
      // Size -1 binds VARBINARY(MAX), so a wrapped key of any length is sent without truncation.
      command.Parameters.Add("@wrappedDek", SqlDbType.VarBinary, -1).Value = record.WrappedDek;
      command.Parameters.AddWithValue("@kekLocator", record.KekLocator);
      command.Parameters.AddWithValue("@algorithm", record.Algorithm);
      command.Parameters.AddWithValue("@state", (int)record.State);
      // A null canary is stored as SQL NULL, which Map turns back into null.
      command.Parameters.Add("@canary", SqlDbType.VarBinary, -1).Value = (object)record.Canary ?? DBNull.Value;
      command.Parameters.Add("@createdUtc", SqlDbType.DateTime2).Value = record.CreatedUtc;
      // A record that is not retired has no RetiredUtc and is written as SQL NULL.
      command.Parameters.Add("@retiredUtc", SqlDbType.DateTime2).Value = (object)record.RetiredUtc ?? DBNull.Value;
    }

    /// <summary>Materialises one SECRETKEYS row; the reader is positioned on it by the caller.</summary>
    private static SecretKeyRecord Map(IDataRecord reader)
    {
      return new SecretKeyRecord
      {
        KeyRef = (uint)reader.GetInt32(0),
        TenantId = reader.GetInt32(1),
        Scope = reader.GetString(2),
        Generation = reader.GetInt32(3),
        WrappedDek = (byte[])reader.GetValue(4),
        KekLocator = reader.GetString(5),
        Algorithm = reader.GetString(6),
        State = (SecretKeyState)reader.GetInt32(7),
        Canary = reader.IsDBNull(8) ? null : (byte[])reader.GetValue(8),
        CreatedUtc = reader.GetDateTime(9),
        RetiredUtc = reader.IsDBNull(10) ? (DateTime?)null : reader.GetDateTime(10)
      };
    }
  }
}
