// Stands in for SQL Server: reads what SqlClient sends to the stand-in (LOGIN7 fields, the
// ALL_HEADERS block, RPC names and typed parameter values) out of one request message.
using System;
using System.IO;
using System.Numerics;
using System.Text;
using NpgsqlTypes;

namespace SqlServer
{
    /// <summary>One RPC parameter, already in the type PostgreSQL is given.</summary>
    internal sealed class RpcParameter
    {
        public string Name;
        public bool Output;
        public object Value;
        public NpgsqlDbType DbType;
    }

    internal sealed class TdsReader
    {
        private static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);
        private readonly byte[] _data;

        public TdsReader(byte[] data)
        {
            _data = data;
        }

        public int Position { get; set; }
        public bool AtEnd => Position >= _data.Length;

        public byte Byte() => _data[Position++];
        public ushort UShort() { var v = BitConverter.ToUInt16(_data, Position); Position += 2; return v; }
        public int Int() { var v = BitConverter.ToInt32(_data, Position); Position += 4; return v; }
        public long Long() { var v = BitConverter.ToInt64(_data, Position); Position += 8; return v; }

        public byte[] Bytes(int count)
        {
            var b = new byte[count];
            Array.Copy(_data, Position, b, 0, count);
            Position += count;
            return b;
        }

        public string Chars(int count)
        {
            var s = Encoding.Unicode.GetString(_data, Position, count * 2);
            Position += count * 2;
            return s;
        }

        public string BVarChar() => Chars(Byte());

        /// <summary>A LOGIN7 string field: offset and length in characters at <paramref name="at"/>.</summary>
        public string LoginField(int at)
        {
            int offset = BitConverter.ToUInt16(_data, at);
            int length = BitConverter.ToUInt16(_data, at + 2);
            return Encoding.Unicode.GetString(_data, offset, length * 2);
        }

        /// <summary>Skips ALL_HEADERS and returns the transaction descriptor it names (0 for none).</summary>
        public long AllHeaders()
        {
            long descriptor = 0;
            int start = Position;
            int total = Int();
            while (Position < start + total)
            {
                int headerStart = Position;
                int length = Int();
                // Only the transaction descriptor header (type 2) is used; any other header, such
                // as the query notification header (type 1), is skipped with no effect, whereas
                // SQL Server acts on it.
                if (UShort() == 2)
                {
                    descriptor = Long();
                }
                Position = headerStart + length;
            }
            Position = start + total;
            return descriptor;
        }

        public RpcParameter Parameter()
        {
            var p = new RpcParameter { Name = BVarChar() };
            p.Output = (Byte() & 1) != 0;
            byte type = Byte();
            switch (type)
            {
                case 0x1F: Set(p, NpgsqlDbType.Unknown, null); break;
                case 0x30: Set(p, NpgsqlDbType.Smallint, (short)Byte()); break;
                case 0x32: Set(p, NpgsqlDbType.Boolean, Byte() != 0); break;
                case 0x34: Set(p, NpgsqlDbType.Smallint, (short)UShort()); break;
                case 0x38: Set(p, NpgsqlDbType.Integer, Int()); break;
                case 0x7F: Set(p, NpgsqlDbType.Bigint, Long()); break;
                case 0x3B: Set(p, NpgsqlDbType.Real, BitConverter.Int32BitsToSingle(Int())); break;
                case 0x3E: Set(p, NpgsqlDbType.Double, BitConverter.Int64BitsToDouble(Long())); break;
                case 0x3C: Set(p, NpgsqlDbType.Numeric, Money(8)); break;
                case 0x7A: Set(p, NpgsqlDbType.Numeric, Money(4)); break;
                case 0x3D: Set(p, NpgsqlDbType.Timestamp, LegacyDateTime(8)); break;
                case 0x3A: Set(p, NpgsqlDbType.Timestamp, LegacyDateTime(4)); break;
                case 0x26: // INTN
                {
                    byte size = Byte();
                    byte length = Byte();
                    var dbType = size == 8 ? NpgsqlDbType.Bigint : size == 4 ? NpgsqlDbType.Integer : NpgsqlDbType.Smallint;
                    object value = length == 0 ? null : length == 1 ? (object)(short)Byte() : length == 2 ? (short)UShort() : length == 4 ? Int() : (object)Long();
                    Set(p, dbType, value);
                    break;
                }
                case 0x68: Byte(); Set(p, NpgsqlDbType.Boolean, Byte() == 0 ? null : (object)(Byte() != 0)); break;
                case 0x6D:
                {
                    byte size = Byte();
                    byte length = Byte();
                    Set(p, size == 4 ? NpgsqlDbType.Real : NpgsqlDbType.Double,
                        length == 0 ? null : length == 4 ? BitConverter.Int32BitsToSingle(Int()) : (object)BitConverter.Int64BitsToDouble(Long()));
                    break;
                }
                case 0x6E: Byte(); { byte length = Byte(); Set(p, NpgsqlDbType.Numeric, length == 0 ? null : (object)Money(length)); } break;
                case 0x6F: Byte(); { byte length = Byte(); Set(p, NpgsqlDbType.Timestamp, length == 0 ? null : (object)LegacyDateTime(length)); } break;
                case 0x24: Byte(); { byte length = Byte(); Set(p, NpgsqlDbType.Uuid, length == 0 ? null : (object)new Guid(Bytes(16))); } break;
                case 0x6A:
                case 0x6C:
                {
                    Byte();
                    Byte();
                    byte scale = Byte();
                    byte length = Byte();
                    object value = null;
                    if (length > 0)
                    {
                        bool positive = Byte() == 1;
                        var magnitude = new BigInteger(Bytes(length - 1), true);
                        decimal d = (decimal)magnitude / (decimal)BigInteger.Pow(10, scale);
                        value = positive ? d : -d;
                    }
                    Set(p, NpgsqlDbType.Numeric, value);
                    break;
                }
                case 0x28: { byte length = Byte(); Set(p, NpgsqlDbType.Date, length == 0 ? null : (object)Date()); break; }
                case 0x29:
                {
                    byte scale = Byte();
                    byte length = Byte();
                    Set(p, NpgsqlDbType.Time, length == 0 ? null : (object)new TimeSpan(Time(length, scale)));
                    break;
                }
                case 0x2A:
                {
                    byte scale = Byte();
                    byte length = Byte();
                    object value = null;
                    if (length > 0)
                    {
                        long time = Time(length - 3, scale);
                        value = Date().AddTicks(time);
                    }
                    Set(p, NpgsqlDbType.Timestamp, value);
                    break;
                }
                case 0x2B:
                {
                    byte scale = Byte();
                    byte length = Byte();
                    object value = null;
                    if (length > 0)
                    {
                        long time = Time(length - 5, scale);
                        var utc = DateTime.SpecifyKind(Date().AddTicks(time), DateTimeKind.Utc);
                        // The offset in minutes is read and dropped: TDS sends the date and time
                        // of a datetimeoffset in UTC, so the instant survives, but unlike SQL
                        // Server, which keeps the offset with the value, the parameter loses it.
                        UShort();
                        value = utc;
                    }
                    Set(p, NpgsqlDbType.TimestampTz, value);
                    break;
                }
                case 0xA5:
                case 0xAD:
                {
                    ushort size = UShort();
                    Set(p, NpgsqlDbType.Bytea, size == 0xFFFF ? Plp() : ShortLength());
                    break;
                }
                case 0xA7:
                case 0xAF:
                case 0xE7:
                case 0xEF:
                {
                    ushort size = UShort();
                    Bytes(5);
                    byte[] raw = size == 0xFFFF ? Plp() : ShortLength();
                    // Non-Unicode strings are always decoded as Latin-1, whatever collation the
                    // five bytes skipped above name, whereas SQL Server uses the code page of that
                    // collation.
                    Set(p, NpgsqlDbType.Unknown, raw == null ? null : type >= 0xE7 ? Encoding.Unicode.GetString(raw) : Encoding.Latin1.GetString(raw));
                    break;
                }
                case 0x22:
                case 0x23:
                case 0x63:
                {
                    Int();
                    if (type != 0x22) Bytes(5);
                    int length = Int();
                    byte[] raw = length < 0 ? null : Bytes(length);
                    object value = raw == null || type == 0x22 ? raw : type == 0x63 ? Encoding.Unicode.GetString(raw) : (object)Encoding.Latin1.GetString(raw);
                    Set(p, type == 0x22 ? NpgsqlDbType.Bytea : NpgsqlDbType.Unknown, value);
                    break;
                }
                case 0xF1:
                {
                    if (Byte() == 1)
                    {
                        // The XML schema collection named here is read past and ignored, so typed
                        // XML is not validated, as SQL Server would validate it against that
                        // collection.
                        BVarChar();
                        BVarChar();
                        Chars(UShort());
                    }
                    byte[] raw = Plp();
                    Set(p, NpgsqlDbType.Unknown, raw == null ? null : Encoding.Unicode.GetString(raw).TrimStart('\uFEFF'));
                    break;
                }
                default:
                    // Types not listed, such as sql_variant, table-valued and CLR user-defined
                    // parameters, fail here, while SQL Server accepts them.
                    throw new NotSupportedException("The SQL Server stand-in does not take parameters of TDS type 0x" + type.ToString("X2") + ".");
            }
            return p;
        }

        private static void Set(RpcParameter p, NpgsqlDbType type, object value)
        {
            p.DbType = type;
            p.Value = value ?? DBNull.Value;
        }

        private byte[] ShortLength()
        {
            ushort length = UShort();
            return length == 0xFFFF ? null : Bytes(length);
        }

        private byte[] Plp()
        {
            long total = Long();
            if (total == -1)
            {
                return null;
            }
            var data = new MemoryStream();
            while (true)
            {
                int chunk = Int();
                if (chunk == 0)
                {
                    return data.ToArray();
                }
                data.Write(_data, Position, chunk);
                Position += chunk;
            }
        }

        private decimal Money(int length)
        {
            long value = length == 4 ? Int() : ((long)Int() << 32) | (uint)Int();
            return value / 10000m;
        }

        private DateTime LegacyDateTime(int length)
        {
            if (length == 4)
            {
                int days4 = UShort();
                return SqlEpoch.AddDays(days4).AddMinutes(UShort());
            }
            int days = Int();
            uint ticks300 = (uint)Int();
            return SqlEpoch.AddDays(days).AddTicks(ticks300 * 100000L / 3);
        }

        private DateTime Date()
        {
            int days = _data[Position] | (_data[Position + 1] << 8) | (_data[Position + 2] << 16);
            Position += 3;
            return new DateTime(days * TimeSpan.TicksPerDay);
        }

        private long Time(int length, byte scale)
        {
            long value = 0;
            for (int i = 0; i < length; i++) value |= (long)_data[Position + i] << (8 * i);
            Position += length;
            for (int i = scale; i < 7; i++) value *= 10;
            return value;
        }
    }
}
