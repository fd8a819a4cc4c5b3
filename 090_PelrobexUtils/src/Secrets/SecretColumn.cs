using System;

namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// One database column of the manifest that holds a secret: where it is, how it is declared,
    /// the legacy scheme its old values were written under and how many DES layers they carry.
    /// </summary>
    public sealed class SecretColumn
    {
        public SecretColumn(string table, string column, string sqlType, LegacySecretScheme legacyScheme,
                            string owner, string note, int legacyLayers)
        {
            Table = table;
            Column = column;
            SqlType = sqlType;
            LegacyScheme = legacyScheme;
            Owner = owner;
            Note = note;
            LegacyLayers = legacyLayers;
        }

        public string Table { get; }

        public string Column { get; }

        /// <summary>The declared SQL type, e.g. nvarchar(1000) or varbinary(max).</summary>
        public string SqlType { get; }

        public LegacySecretScheme LegacyScheme { get; }

        /// <summary>The mapper or class that writes the column.</summary>
        public string Owner { get; }

        public string Note { get; }

        public int LegacyLayers { get; }

        /// <summary>The key scope the column's values are sealed under.</summary>
        public string Scope => SecretScope.ForColumn(Table, Column);

        /// <summary>TABLE.COLUMN, as reports name the column.</summary>
        public string Key => Table + "." + Column;

        /// <summary>Binary columns hold the envelope as raw bytes rather than its string form.</summary>
        public bool IsBinary => SqlType != null && SqlType.StartsWith("varbinary", StringComparison.OrdinalIgnoreCase);

        public bool Matches(string table, string column)
        {
            return SecretScope.Matches(Table, table) && SecretScope.Matches(Column, column);
        }

        public override string ToString() => Key;
    }

    /// <summary>
    /// A job-file attribute that holds a secret: an IO controller attribute, or a task option of
    /// one task type.
    /// </summary>
    public sealed class SecretFileAttribute
    {
        public SecretFileAttribute(string name, SecretAttributeScope scope, string taskType,
                                   LegacySecretScheme legacyScheme, string writers, string readers)
        {
            Name = name;
            Scope = scope;
            TaskType = taskType;
            LegacyScheme = legacyScheme;
            Writers = writers;
            Readers = readers;
        }

        public string Name { get; }

        public SecretAttributeScope Scope { get; }

        /// <summary>The task type a task option belongs to; null for IO controller attributes.</summary>
        public string TaskType { get; }

        public LegacySecretScheme LegacyScheme { get; }

        public string Writers { get; }

        public string Readers { get; }

        /// <summary>The key scope the attribute's values are sealed under.</summary>
        public string KeyScope => SecretScope.ForFileAttribute(Name);

        public bool Matches(SecretAttributeScope scope, string taskType, string attribute)
        {
            return Scope == scope
                && (TaskType == null || SecretScope.Matches(TaskType, taskType))
                && SecretScope.Matches(Name, attribute);
        }
    }

    /// <summary>
    /// A column holding a serialised dictionary (headers, form body or JSON) whose secret entries
    /// are masked one by one. Escaped says whether the key=value form escapes its separators, as
    /// the header-token entities write it; the OAUTH columns are written unescaped.
    /// </summary>
    public sealed class SecretDictionaryColumn
    {
        public SecretDictionaryColumn(string table, string column, SecretDictionaryKind kind, bool escaped)
        {
            Table = table;
            Column = column;
            Kind = kind;
            Escaped = escaped;
        }

        public string Table { get; }

        public string Column { get; }

        public SecretDictionaryKind Kind { get; }

        public bool Escaped { get; }

        public bool Matches(string table, string column)
        {
            return SecretScope.Matches(Table, table) && SecretScope.Matches(Column, column);
        }
    }

    /// <summary>
    /// A secret column and the column beside it that holds its protected hint.
    /// </summary>
    public sealed class SecretHint
    {
        public SecretHint(string table, string secretColumn, string hintColumn)
        {
            Table = table;
            SecretColumn = secretColumn;
            HintColumn = hintColumn;
        }

        public string Table { get; }

        public string SecretColumn { get; }

        public string HintColumn { get; }

        /// <summary>TABLE.HINTCOLUMN.</summary>
        public string Key => Table + "." + HintColumn;

        /// <summary>TABLE.SECRETCOLUMN.</summary>
        public string SecretKey => Table + "." + SecretColumn;

        public bool MatchesSecret(string table, string secretColumn)
        {
            return SecretScope.Matches(Table, table) && SecretScope.Matches(SecretColumn, secretColumn);
        }

        public bool MatchesHintColumn(string table, string hintColumn)
        {
            return SecretScope.Matches(Table, table) && SecretScope.Matches(HintColumn, hintColumn);
        }
    }

    /// <summary>
    /// Something deliberately left unprotected, and why. The name is TABLE.COLUMN, or a bare
    /// TABLE for every column of it.
    /// </summary>
    public sealed class SecretExclusion
    {
        private const char SEPARATOR = '.';

        public SecretExclusion(string name, string reason)
        {
            Name = name;
            Reason = reason;
        }

        public string Name { get; }

        public string Reason { get; }

        public bool Matches(string table, string column)
        {
            int separator = Name.IndexOf(SEPARATOR);
            if (separator < 0) return SecretScope.Matches(Name, table);

            return SecretScope.Matches(Name.Substring(0, separator), table)
                && SecretScope.Matches(Name.Substring(separator + 1), column);
        }
    }
}
