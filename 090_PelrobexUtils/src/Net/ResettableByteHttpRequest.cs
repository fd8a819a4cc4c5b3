/*
 * Byte-array variant of the resettable request. The body is written as raw bytes into the shared
 * buffer, and the response is wrapped in a ByteResponse. GetRequestData rewinds the buffer and
 * reads all of it back.
 */
using System.Net;

namespace Pelrobex.Utils.Net
{
    public class ResettableByteHttpRequest : ResettableHttpRequest<byte[], byte[]>
    {
        public ResettableByteHttpRequest(string url) : base(url)
        {
        }

        public override byte[] GetRequestData()
        {

            EventableMemoryStream inputStream = GetRequestStream();
            inputStream.Position = 0;

            return StreamUtil.ReadAllBytes(inputStream);



        }

        public override IResponse<byte[]> GetResponse()
        {
            // The base class listens for this Flush and copies the buffered body into the live web
            // request, so the flush has to come before GetWebResponse sends it.
            GetRequestStream().Flush();

            using (HttpWebResponse response = GetWebResponse())
            {
                ByteResponse r = new ByteResponse(response);

                response.Close();

                return r;
            }
        }

        public override void WriteContentToRequest(byte[] data)
        {
            if (data == null)
                return;

            GetRequestStream().Write(data, 0, data.Length);


        }

    }
}
