/*
 * Mixed variant. The body is text encoded into the shared buffer with a named encoding, while the
 * response body is kept as bytes in a ByteResponse. Reading the body back decodes the whole buffer
 * from the start without byte-order-mark detection.
 */
using System.IO;
using System.Net;
using System.Text;

namespace Pelrobex.Utils.Net
{
    public class ResettableStringRequestByteReturnHttpRequest : ResettableHttpRequest<string,byte[]>
    {
        private readonly Encoding _encoding;

        public ResettableStringRequestByteReturnHttpRequest(string url, string encoding)
            : base(url)
        {
            _encoding = Encoding.GetEncoding(encoding);
        }

        public override string GetRequestData()
        {
            EventableMemoryStream inputStream = GetRequestStream();
            inputStream.Position = 0;

            using (StreamReader reader = new StreamReader(inputStream, _encoding, false, 1024, true))
            {
                return reader.ReadToEnd();
            }

        }

        public override IResponse<byte[]> GetResponse()
        {
            // Flushing copies the buffered text into the live request before it is sent.
            GetRequestStream().Flush();

            using (HttpWebResponse response = GetWebResponse())
            {
                var r = new ByteResponse(response);

                response.Close();

                return r;
            }
        }

        public override void WriteContentToRequest(string data)
        {
            // Each call appends the encoded bytes of data to the shared buffer.
            var bytes = _encoding.GetBytes(data);
            GetRequestStream().Write(bytes,0,bytes.Length); ;


        }

    }
}
