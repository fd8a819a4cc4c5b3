// Stands in for SQL Server: the TDS packet layer of the stand-in. It reads a client's messages
// packet by packet, cuts outgoing messages into packets of the negotiated size, and wraps the
// TLS handshake in PRELOGIN packets when the client asks for encryption. With MARS the packets
// travel in the sessions of the Session Multiplex Protocol (SMP), each with its own flow control.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SqlServer
{
    internal sealed class TdsChannel
    {
        public const byte SqlBatch = 1, Rpc = 3, Reply = 4, Attention = 6, TransactionManager = 14, Login7 = 16, PreLogin = 18;
        public const byte StatusEndOfMessage = 1, StatusResetConnection = 8, StatusResetConnectionSkipTran = 16;

        private static readonly Lazy<X509Certificate2> Certificate = new Lazy<X509Certificate2>(CreateCertificate);

        private readonly Stream _network;
        private Stream _stream;
        private readonly byte[] _header = new byte[8];
        private readonly MemoryStream _out = new MemoryStream();
        private byte _outType;
        private byte _packetId;
        private readonly Dictionary<ushort, SmpSession> _sessions = new Dictionary<ushort, SmpSession>();
        private SmpSession _current;

        public TdsChannel(Stream network)
        {
            _network = network;
            _stream = network;
        }

        public int PacketSize { get; set; } = 4096;

        /// <summary>Set once PRELOGIN agreed on MARS and the login is done: from then on, everything goes through SMP.</summary>
        public bool Mars { get; set; }

        /// <summary>Reads one whole message; false when the client has closed the connection. With
        /// MARS, replies go to the SMP session the message came from.</summary>
        public bool Read(out byte type, out byte status, out byte[] payload)
        {
            type = 0;
            status = 0;
            payload = null;
            var message = new MemoryStream();
            bool first = true;
            while (true)
            {
                if (Mars)
                {
                    var input = _current?.Input;
                    if (input == null || input.Length < 8 || input.Length < ((input.GetBuffer()[2] << 8) | input.GetBuffer()[3]))
                    {
                        if (!ReadSmp())
                        {
                            return false;
                        }
                        continue;
                    }
                    var buffer = input.GetBuffer();
                    int packetLength = (buffer[2] << 8) | buffer[3];
                    Array.Copy(buffer, _header, 8);
                    _current.Message.Write(buffer, 8, packetLength - 8);
                    var rest = new MemoryStream();
                    rest.Write(buffer, packetLength, (int)input.Length - packetLength);
                    _current.Input = rest;
                    if (_current.Message.Length == packetLength - 8)
                    {
                        _current.Type = _header[0];
                        _current.Status = _header[1];
                    }
                    if ((_header[1] & StatusEndOfMessage) != 0)
                    {
                        type = _current.Type;
                        status = _current.Status;
                        payload = _current.Message.ToArray();
                        _current.Message = new MemoryStream();
                        return true;
                    }
                    continue;
                }
                if (!ReadExactly(_stream, _header, 8))
                {
                    return false;
                }
                int length = (_header[2] << 8) | _header[3];
                if (first)
                {
                    type = _header[0];
                    status = _header[1];
                    first = false;
                }
                var body = new byte[length - 8];
                if (!ReadExactly(_stream, body, body.Length))
                {
                    return false;
                }
                message.Write(body, 0, body.Length);
                if ((_header[1] & StatusEndOfMessage) != 0)
                {
                    payload = message.ToArray();
                    return true;
                }
            }
        }

        /// <summary>Reads SMP packets until a DATA packet arrives; SYN opens a session, ACK widens
        /// its send window, FIN closes it (answered with FIN).</summary>
        private bool ReadSmp()
        {
            var header = new byte[16];
            while (true)
            {
                if (!ReadExactly(_stream, header, 16))
                {
                    return false;
                }
                byte flags = header[1];
                ushort id = BitConverter.ToUInt16(header, 2);
                int length = BitConverter.ToInt32(header, 4);
                uint sequence = BitConverter.ToUInt32(header, 8);
                uint window = BitConverter.ToUInt32(header, 12);
                var data = new byte[length - 16];
                if (!ReadExactly(_stream, data, data.Length))
                {
                    return false;
                }
                if (flags == 1)
                {
                    _sessions[id] = new SmpSession { Id = id, HighWaterForSend = window };
                    continue;
                }
                if (!_sessions.TryGetValue(id, out var session))
                {
                    return false;
                }
                session.HighWaterForSend = window;
                SendQueued(session);
                if (flags == 4)
                {
                    SendSmp(session, 4, null, 0);
                    _sessions.Remove(id);
                    continue;
                }
                if (flags != 8)
                {
                    continue;
                }
                session.SequenceForReceive = sequence;
                session.HighWaterForReceive = sequence + 4;
                SendSmp(session, 2, null, 0);
                session.Input.Write(data, 0, data.Length);
                _current = session;
                return true;
            }
        }

        private void SendQueued(SmpSession session)
        {
            while (session.Queue.Count > 0 && session.SequenceForSend != session.HighWaterForSend)
            {
                var packet = session.Queue.Dequeue();
                session.SequenceForSend++;
                SendSmp(session, 8, packet, packet.Length);
            }
            _stream.Flush();
        }

        private void SendSmp(SmpSession session, byte flags, byte[] data, int count)
        {
            var header = new byte[16];
            header[0] = 0x53;
            header[1] = flags;
            BitConverter.GetBytes(session.Id).CopyTo(header, 2);
            BitConverter.GetBytes(16 + count).CopyTo(header, 4);
            BitConverter.GetBytes(session.SequenceForSend).CopyTo(header, 8);
            BitConverter.GetBytes(session.HighWaterForReceive).CopyTo(header, 12);
            _stream.Write(header, 0, 16);
            if (count > 0)
            {
                _stream.Write(data, 0, count);
            }
        }

        public void Begin(byte type)
        {
            _outType = type;
            _packetId = 1;
            _out.SetLength(0);
        }

        public void Write(byte[] data, int offset, int count)
        {
            while (count > 0)
            {
                int room = PacketSize - 8 - (int)_out.Length;
                if (room == 0)
                {
                    SendPacket(false);
                    continue;
                }
                int n = Math.Min(room, count);
                _out.Write(data, offset, n);
                offset += n;
                count -= n;
            }
        }

        public void WriteByte(byte value)
        {
            if (_out.Length == PacketSize - 8)
            {
                SendPacket(false);
            }
            _out.WriteByte(value);
        }

        public void End()
        {
            SendPacket(true);
            _stream.Flush();
        }

        private void SendPacket(bool last)
        {
            int length = (int)_out.Length + 8;
            var packet = new byte[length];
            packet[0] = _outType;
            packet[1] = (byte)(last ? StatusEndOfMessage : 0);
            packet[2] = (byte)(length >> 8);
            packet[3] = (byte)length;
            // Bytes 4 and 5 of the packet header, the SPID, are left zero here and in the PRELOGIN
            // wrapper, whereas SQL Server puts the server process id of the connection there.
            packet[6] = _packetId++;
            Array.Copy(_out.GetBuffer(), 0, packet, 8, (int)_out.Length);
            _out.SetLength(0);
            if (Mars)
            {
                // Packets past the client's window wait for its ACK, so that a reader the client
                // leaves open does not stop the other sessions.
                _current.Queue.Enqueue(packet);
                SendQueued(_current);
            }
            else
            {
                _stream.Write(packet, 0, length);
            }
        }

        /// <summary>Runs the server side of TLS; the handshake travels inside PRELOGIN packets, all
        /// that follows goes through the TLS stream.</summary>
        public void StartTls()
        {
            var wrapper = new PreLoginWrapper(_network);
            var ssl = new SslStream(wrapper, true);
            // TLS 1.2 as SQL Server uses it with TDS 7.x: 1.3 would send session tickets after the handshake,
            // which the client no longer expects inside PRELOGIN packets.
            ssl.AuthenticateAsServer(Certificate.Value, false, SslProtocols.Tls12, false);
            wrapper.Wrapping = false;
            _stream = ssl;
        }

        private static X509Certificate2 CreateCertificate()
        {
            using (var rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using (var cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5)))
                {
                    return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
                }
            }
        }

        private static bool ReadExactly(Stream stream, byte[] buffer, int count)
        {
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0)
                {
                    return false;
                }
                done += n;
            }
            return true;
        }

        private sealed class SmpSession
        {
            public ushort Id;
            public uint SequenceForSend;
            public uint HighWaterForSend;
            public uint SequenceForReceive;
            public uint HighWaterForReceive = 4;
            public MemoryStream Input = new MemoryStream();
            public MemoryStream Message = new MemoryStream();
            public byte Type;
            public byte Status;
            public readonly Queue<byte[]> Queue = new Queue<byte[]>();
        }

        /// <summary>Carries the TLS handshake records in PRELOGIN packets, as SqlClient expects.</summary>
        private sealed class PreLoginWrapper : Stream
        {
            private readonly Stream _inner;
            private int _remaining;

            public PreLoginWrapper(Stream inner)
            {
                _inner = inner;
            }

            public bool Wrapping { get; set; } = true;

            public override int Read(byte[] buffer, int offset, int count)
            {
                if (!Wrapping)
                {
                    return _inner.Read(buffer, offset, count);
                }
                if (_remaining == 0)
                {
                    var header = new byte[8];
                    if (!TdsChannel.ReadExactly(_inner, header, 8))
                    {
                        return 0;
                    }
                    _remaining = ((header[2] << 8) | header[3]) - 8;
                }
                int n = _inner.Read(buffer, offset, Math.Min(count, _remaining));
                _remaining -= Math.Max(n, 0);
                return n;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                if (!Wrapping)
                {
                    _inner.Write(buffer, offset, count);
                    return;
                }
                while (count > 0)
                {
                    int n = Math.Min(count, 4096 - 8);
                    int length = n + 8;
                    _inner.Write(new byte[] { PreLogin, StatusEndOfMessage, (byte)(length >> 8), (byte)length, 0, 0, 0, 0 }, 0, 8);
                    _inner.Write(buffer, offset, n);
                    offset += n;
                    count -= n;
                }
            }

            public override void Flush() => _inner.Flush();
            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
