// Stands in for SQL Server: writes the TDS tokens of the stand-in's replies (LOGINACK, ENVCHANGE,
// COLMETADATA, ROW, DONE, ERROR, RETURNSTATUS, RETURNVALUE) and encodes column values the way
// SqlClient reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServer
{
    internal enum TdsType { Int, Bit, Float, Decimal, DateTime, DateTime2, Date, Time, DateTimeOffset, Guid, NVarChar, NChar, VarBinary }

    /// <summary>One result column as the client sees it. Size is bytes for numbers, characters for
    /// text and bytes for binary; 0 for text and binary means max (sent in PLP chunks).</summary>
    internal sealed class TdsColumn
    {
        public string Name;
        public TdsType Type;
        public int Size;
        public byte Precision;
        public byte Scale;
    }

    internal sealed class TdsTokens
    {
        public const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
        public const ushort DoneMore = 1, DoneError = 2, DoneCount = 0x10, DoneAttention = 0x20;
        public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;

        /// <summary>SQL_Latin1_General_CP1_CI_AS, the collation the stand-in reports.</summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);

        private readonly TdsChannel _channel;
        private readonly MemoryStream _buffer = new MemoryStream();

        public TdsTokens(TdsChannel channel)
        {
            _channel = channel;
        }

        public void LoginAck(string program, byte major, byte minor, ushort build)
        {
            Start(0xAD, true);
            Byte(1);
            Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(program);
            Bytes(new[] { major, minor, (byte)(build >> 8), (byte)build });
            Flush(true);
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Start(0xE3, true);
            Byte(type);
            BVarChar(newValue);
            BVarChar(oldValue);
            Flush(true);
        }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            Start(0xE3, true);
            Byte(type);
            Byte((byte)newValue.Length);
            Bytes(newValue);
            Byte((byte)oldValue.Length);
            Bytes(oldValue);
            Flush(true);
        }

        public void Error(int number, byte state, byte severity, string message, bool info = false)
        {
            Start(info ? (byte)0xAB : (byte)0xAA, true);
            Int(number);
            Byte(state);
            Byte(severity);
            UShort((ushort)message.Length);
            Chars(message);
            BVarChar(Environment.MachineName);
            BVarChar("");
            // The line number is always 1 and the procedure name always empty here, where SQL
            // Server reports the procedure and the line that raised the error.
            Int(1);
            Flush(true);
        }

        public void DoneToken(byte token, ushort status, ushort command, long count)
        {
            Start(token, false);
            UShort(status);
            UShort(command);
            Long(count);
            Flush(false);
        }

        public void ReturnStatus(int value)
        {
            Start(0x79, false);
            Int(value);
            Flush(false);
        }

        /// <summary>An int output parameter of an RPC (the handle of sp_prepare/sp_prepexec).</summary>
        public void ReturnValue(ushort ordinal, string name, int value)
        {
            Start(0xAC, false);
            UShort(ordinal);
            BVarChar(name);
            Byte(1);
            Int(0);
            UShort(1);
            Bytes(new byte[] { 0x26, 4, 4 });
            Int(value);
            Flush(false);
        }

        public void ColMetadata(IList<TdsColumn> columns)
        {
            Start(0x81, false);
            UShort((ushort)columns.Count);
            foreach (var c in columns)
            {
                // Every column goes out with user type 0 and flags 1, so clients see every column
                // as nullable whatever the table declares, whereas SQL Server sends each column's
                // real nullability.
                Int(0);
                UShort(1);
                TypeInfo(c);
                BVarChar(c.Name);
            }
            Flush(false);
        }

        public void Row(IList<TdsColumn> columns, object[] values)
        {
            Start(0xD1, false);
            for (int i = 0; i < columns.Count; i++)
            {
                Value(columns[i], values[i]);
                if (_buffer.Length > 65536)
                {
                    _channel.Write(_buffer.GetBuffer(), 0, (int)_buffer.Length);
                    _buffer.SetLength(0);
                }
            }
            Flush(false);
        }

        private void TypeInfo(TdsColumn c)
        {
            switch (c.Type)
            {
                case TdsType.Int: Byte(0x26); Byte((byte)c.Size); break;
                case TdsType.Bit: Byte(0x68); Byte(1); break;
                case TdsType.Float: Byte(0x6D); Byte((byte)c.Size); break;
                case TdsType.Decimal: Byte(0x6A); Byte(DecimalLength(c.Precision)); Byte(c.Precision); Byte(c.Scale); break;
                case TdsType.DateTime: Byte(0x6F); Byte(8); break;
                // datetime2, time and datetimeoffset always carry scale 7 here, whatever precision
                // the column was declared with, unlike SQL Server, which sends the declared scale.
                case TdsType.DateTime2: Byte(0x2A); Byte(7); break;
                case TdsType.Date: Byte(0x28); break;
                case TdsType.Time: Byte(0x29); Byte(7); break;
                case TdsType.DateTimeOffset: Byte(0x2B); Byte(7); break;
                case TdsType.Guid: Byte(0x24); Byte(16); break;
                case TdsType.NVarChar:
                case TdsType.NChar:
                    Byte(c.Type == TdsType.NChar ? (byte)0xEF : (byte)0xE7);
                    UShort(c.Size == 0 ? (ushort)0xFFFF : (ushort)(c.Size * 2));
                    Bytes(Collation);
                    break;
                case TdsType.VarBinary: Byte(0xA5); UShort(c.Size == 0 ? (ushort)0xFFFF : (ushort)c.Size); break;
            }
        }

        private void Value(TdsColumn c, object v)
        {
            bool isNull = v == null || v is DBNull;
            switch (c.Type)
            {
                case TdsType.Int:
                    if (isNull) { Byte(0); break; }
                    long n = Convert.ToInt64(v);
                    Byte((byte)c.Size);
                    for (int i = 0; i < c.Size; i++) Byte((byte)(n >> (8 * i)));
                    break;
                case TdsType.Bit:
                    if (isNull) { Byte(0); break; }
                    Byte(1);
                    Byte(Convert.ToBoolean(v) ? (byte)1 : (byte)0);
                    break;
                case TdsType.Float:
                    if (isNull) { Byte(0); break; }
                    Byte((byte)c.Size);
                    Bytes(c.Size == 4 ? BitConverter.GetBytes(Convert.ToSingle(v)) : BitConverter.GetBytes(Convert.ToDouble(v)));
                    break;
                case TdsType.Decimal:
                    if (isNull) { Byte(0); break; }
                    WriteDecimal(Convert.ToDecimal(v), c.Precision, c.Scale);
                    break;
                case TdsType.DateTime:
                    if (isNull) { Byte(0); break; }
                    var dt = (DateTime)v;
                    int days = (dt.Date - SqlEpoch).Days;
                    long ticks300 = (long)Math.Round(dt.TimeOfDay.Ticks * 3 / 100000.0);
                    if (ticks300 >= 25920000) { days++; ticks300 = 0; }
                    Byte(8);
                    Int(days);
                    Int((int)ticks300);
                    break;
                case TdsType.DateTime2:
                    if (isNull) { Byte(0); break; }
                    Byte(8);
                    Time(((DateTime)v).TimeOfDay);
                    Date((DateTime)v);
                    break;
                case TdsType.Date:
                    if (isNull) { Byte(0); break; }
                    Byte(3);
                    Date(v is DateOnly d ? d.ToDateTime(TimeOnly.MinValue) : (DateTime)v);
                    break;
                case TdsType.Time:
                    if (isNull) { Byte(0); break; }
                    Byte(5);
                    Time(v is TimeOnly t ? t.ToTimeSpan() : (TimeSpan)v);
                    break;
                case TdsType.DateTimeOffset:
                    if (isNull) { Byte(0); break; }
                    var dto = v is DateTimeOffset o ? o : new DateTimeOffset(DateTime.SpecifyKind((DateTime)v, DateTimeKind.Utc));
                    Byte(10);
                    Time(dto.UtcDateTime.TimeOfDay);
                    Date(dto.UtcDateTime);
                    UShort((ushort)(short)dto.Offset.TotalMinutes);
                    break;
                case TdsType.Guid:
                    if (isNull) { Byte(0); break; }
                    Byte(16);
                    Bytes(((Guid)v).ToByteArray());
                    break;
                case TdsType.NVarChar:
                case TdsType.NChar:
                case TdsType.VarBinary:
                    byte[] data = isNull ? null : c.Type == TdsType.VarBinary ? (byte[])v : Encoding.Unicode.GetBytes(v as string ?? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                    if (c.Size != 0)
                    {
                        UShort(isNull ? (ushort)0xFFFF : (ushort)data.Length);
                        if (!isNull) Bytes(data);
                    }
                    else if (isNull)
                    {
                        Long(-1);
                    }
                    else
                    {
                        Long(data.Length);
                        if (data.Length > 0)
                        {
                            Int(data.Length);
                            Bytes(data);
                        }
                        Int(0);
                    }
                    break;
            }
        }

        public static byte DecimalLength(byte precision) => precision <= 9 ? (byte)5 : precision <= 19 ? (byte)9 : precision <= 28 ? (byte)13 : (byte)17;

        private void WriteDecimal(decimal value, byte precision, byte scale)
        {
            int[] bits = decimal.GetBits(value);
            var mantissa = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
            int valueScale = (bits[3] >> 16) & 0xFF;
            if (valueScale < scale)
            {
                mantissa *= BigInteger.Pow(10, scale - valueScale);
            }
            else if (valueScale > scale)
            {
                var divisor = BigInteger.Pow(10, valueScale - scale);
                mantissa = (mantissa + divisor / 2) / divisor;
            }
            byte length = DecimalLength(precision);
            Byte(length);
            Byte(bits[3] < 0 && !mantissa.IsZero ? (byte)0 : (byte)1);
            var magnitude = mantissa.ToByteArray();
            for (int i = 0; i < length - 1; i++) Byte(i < magnitude.Length ? magnitude[i] : (byte)0);
        }

        private void Time(TimeSpan time)
        {
            long ticks = time.Ticks;
            for (int i = 0; i < 5; i++) Byte((byte)(ticks >> (8 * i)));
        }

        private void Date(DateTime date)
        {
            int days = (int)(date.Date.Ticks / TimeSpan.TicksPerDay);
            Byte((byte)days);
            Byte((byte)(days >> 8));
            Byte((byte)(days >> 16));
        }

        private void Start(byte token, bool withLength)
        {
            _buffer.SetLength(0);
            _buffer.WriteByte(token);
            if (withLength)
            {
                UShort(0);
            }
        }

        private void Flush(bool withLength)
        {
            var bytes = _buffer.GetBuffer();
            if (withLength)
            {
                int length = (int)_buffer.Length - 3;
                bytes[1] = (byte)length;
                bytes[2] = (byte)(length >> 8);
            }
            _channel.Write(bytes, 0, (int)_buffer.Length);
            _buffer.SetLength(0);
        }

        private void Byte(byte b) => _buffer.WriteByte(b);
        private void Bytes(byte[] b) => _buffer.Write(b, 0, b.Length);
        private void UShort(ushort v) { Byte((byte)v); Byte((byte)(v >> 8)); }
        private void Int(int v) => Bytes(BitConverter.GetBytes(v));
        private void Long(long v) => Bytes(BitConverter.GetBytes(v));
        private void Chars(string s) => Bytes(Encoding.Unicode.GetBytes(s));

        private void BVarChar(string s)
        {
            s = s ?? "";
            Byte((byte)s.Length);
            Chars(s);
        }
    }
}
