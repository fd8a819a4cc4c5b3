// Stands in for SQL Server: the TDS packet layer of the stand-in. It reads a client's messages
// packet by packet, cuts outgoing messages into packets of the negotiated size, and wraps the
// TLS handshake in PRELOGIN packets when the client asks for encryption.
using System;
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

        public TdsChannel(Stream network)
        {
            _network = network;
            _stream = network;
        }

        public int PacketSize { get; set; } = 4096;

        /// <summary>Reads one whole message; false when the client has closed the connection.</summary>
        public bool Read(out byte type, out byte status, out byte[] payload)
        {
            type = 0;
            status = 0;
            payload = null;
            var message = new MemoryStream();
            bool first = true;
            while (true)
            {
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
            var header = new byte[] { _outType, (byte)(last ? StatusEndOfMessage : 0), (byte)(length >> 8), (byte)length, 0, 0, _packetId++, 0 };
            _stream.Write(header, 0, 8);
            _stream.Write(_out.GetBuffer(), 0, (int)_out.Length);
            _out.SetLength(0);
        }

        /// <summary>Runs the server side of TLS; the handshake travels inside PRELOGIN packets, all
        /// that follows goes through the TLS stream.</summary>
        public void StartTls()
        {
            var wrapper = new PreLoginWrapper(_network);
            var ssl = new SslStream(wrapper, true);
            ssl.AuthenticateAsServer(Certificate.Value, false, SslProtocols.None, false);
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
                    if (!ReadExactly(_inner, header, 8))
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
