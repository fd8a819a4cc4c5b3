/*
 * String variant of the resettable request. Text bodies are encoded into the shared buffer with an
 * encoding named by the caller, and responses are read into a StringResponse with the same
 * encoding. Encoding.GetEncoding in the constructor throws for an unknown name.
 */
using System.IO;
using System.Net;
using System.Text;

namespace Pelrobex.Utils.Net
{
    public class ResettableStringHttpRequest : ResettableHttpRequest<string,string>
    {
        private readonly Encoding _encoding;

        public ResettableStringHttpRequest(string url, string encoding)
            : base(url)
        {
            _encoding = Encoding.GetEncoding(encoding);
        }

        public override string GetRequestData()
        {
            EventableMemoryStream inputStream = GetRequestStream();
            inputStream.Position = 0;

            // The last argument leaves the shared buffer open after the reader is disposed.
            // Closing it would leave nothing usable for later writes or for the flush in
            // GetResponse.
            using (StreamReader reader = new StreamReader(inputStream, _encoding, false, 1024, true))
            {
                return reader.ReadToEnd();
            }

        }

        public override IResponse<string> GetResponse()
        {
            GetRequestStream().Flush();

            using (HttpWebResponse response = GetWebResponse())
            {
                StringResponse r = new StringResponse(response,_encoding);

                response.Close();

                return r;
            }
        }

        public override void WriteContentToRequest(string data)
        {
            // Null data writes nothing. Repeated calls append their encoded bytes after what is
            // already buffered.
            if (data == null)
                return;

            EventableMemoryStream inputStream = GetRequestStream();
            
            var bytes = _encoding.GetBytes(data);
            inputStream.Write(bytes, 0, bytes.Length); ;


        }

    }
}
