namespace ImanAdminConsole.Presentation;

/// <summary>The four user-editable SQL Server parameters that populate a connection builder.</summary>
public readonly record struct SqlConnectionFields(string DataSource, string InitialCatalog, string UserId, string Password);

/// <summary>Parses a connection string's user-editable fields for showing them on form open.</summary>
public static class SqlConnectionFieldParser
{
   /// <summary>
   /// Only the first '=' in a pair splits key from value, so a password containing '=' keeps
   /// everything after that first '='.
   /// </summary>
   private const char PAIR_DELIMITER = ';';
   private const char VALUE_SEPARATOR = '=';
   private const string DATA_SOURCE_KEY = "Data Source";
   private const string INITIAL_CATALOG_KEY = "Initial Catalog";
   private const string USER_ID_KEY = "User Id";
   private const string PASSWORD_KEY = "Password";

   /// <remarks>
   /// Pairs split on ';' and '=', keys and values trimmed; the last matching pair wins and a missing
   /// key stays empty.
   /// </remarks>
   public static SqlConnectionFields Parse(string connectionString)
   {
      var dataSource = string.Empty;
      var initialCatalog = string.Empty;
      var userId = string.Empty;
      var password = string.Empty;

      if (!string.IsNullOrWhiteSpace(connectionString))
      {
         // A ';' inside a value is not escaped or quoted here, so such a value is cut at the ';'
         // and the rest is dropped as a pair without '='.
         foreach (var part in connectionString.Split(PAIR_DELIMITER))
         {
            var separatorIndex = part.IndexOf(VALUE_SEPARATOR);
            // A part with no '=' (for example the empty piece after a trailing ';') is skipped.
            if (separatorIndex > -1)
            {
               var key = part.Substring(0, separatorIndex).Trim();
               var value = part.Substring(separatorIndex + 1).Trim();

               // Keys match case-sensitively and only in these exact spellings; "data source" or
               // "Server" is ignored and its field stays empty.
               switch (key)
               {
                  case DATA_SOURCE_KEY: dataSource = value; break;
                  case INITIAL_CATALOG_KEY: initialCatalog = value; break;
                  case USER_ID_KEY: userId = value; break;
                  case PASSWORD_KEY: password = value; break;
               }
            }
         }
      }

      return new SqlConnectionFields(dataSource, initialCatalog, userId, password);
   }
}
