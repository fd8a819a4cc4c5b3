using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Numerics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using Amazon.Runtime;

namespace Pelrobex.Utils.FileSystem.Aws
{
    /// <summary>
    /// Temporary credentials from IAM Roles Anywhere: a CreateSession request signed with the
    /// client certificate of the options (AWS4-X509 signing), renewed by the SDK before expiry.
    /// </summary>
    public class RolesAnywhereCredentials : RefreshingAWSCredentials
    {
        private const string SERVICE = "rolesanywhere";
        private const string SIGNED_HEADERS = "content-type;host;x-amz-date;x-amz-x509";
        private static readonly HttpClient Http = new HttpClient();
        private readonly AwsS3Options _options;

        public RolesAnywhereCredentials(AwsS3Options options)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
            if (options.Certificate == null)
                throw new ArgumentException("A certificate is required when AuthMode is RolesAnywhere.", nameof(options));
            if (string.IsNullOrWhiteSpace(options.Region))
                throw new ArgumentException("Region is required when AuthMode is RolesAnywhere.", nameof(options));
        }

        protected override CredentialsRefreshState GenerateNewCredentials()
        {
            using var cert = _options.Certificate.Load();
            string endpoint = string.IsNullOrWhiteSpace(_options.RolesAnywhereEndpoint)
                ? $"https://{SERVICE}.{_options.Region}.amazonaws.com"
                : _options.RolesAnywhereEndpoint.TrimEnd('/');
            var uri = new Uri(endpoint + "/sessions");
            string body = JsonSerializer.Serialize(new
            {
                durationSeconds = _options.DurationSeconds,
                profileArn = _options.ProfileArn,
                roleArn = _options.RoleArn,
                trustAnchorArn = _options.TrustAnchorArn
            });

            DateTime now = DateTime.UtcNow;
            string amzDate = now.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
            string scope = $"{now:yyyyMMdd}/{_options.Region}/{SERVICE}/aws4_request";
            string x509 = Convert.ToBase64String(cert.RawData);
            string canonicalRequest = "POST\n" + uri.AbsolutePath + "\n\n"
                + "content-type:application/json\n" + "host:" + uri.Authority + "\n"
                + "x-amz-date:" + amzDate + "\n" + "x-amz-x509:" + x509 + "\n\n"
                + SIGNED_HEADERS + "\n" + Hex(Sha256(body));

            string algorithm;
            byte[] signature;
            byte[] toSign(string alg) => Encoding.UTF8.GetBytes(alg + "\n" + amzDate + "\n" + scope + "\n" + Hex(Sha256(canonicalRequest)));
            using (RSA rsa = cert.GetRSAPrivateKey())
            {
                if (rsa != null)
                {
                    algorithm = "AWS4-X509-RSA-SHA256";
                    signature = rsa.SignData(toSign(algorithm), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                }
                else
                {
                    algorithm = "AWS4-X509-ECDSA-SHA256";
                    signature = SignEcdsa(cert, toSign(algorithm));
                }
            }

            // The credential is the certificate's serial number in decimal.
            string serial = BigInteger.Parse("0" + cert.SerialNumber, NumberStyles.HexNumber).ToString(CultureInfo.InvariantCulture);
            var request = new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Content = new StringContent(body, Encoding.UTF8, "application/json")
            };
            request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            request.Headers.TryAddWithoutValidation("X-Amz-Date", amzDate);
            request.Headers.TryAddWithoutValidation("X-Amz-X509", x509);
            request.Headers.TryAddWithoutValidation("Authorization",
                $"{algorithm} Credential={serial}/{scope}, SignedHeaders={SIGNED_HEADERS}, Signature={Hex(signature)}");

            using var response = Http.SendAsync(request).GetAwaiter().GetResult();
            string json = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            if (!response.IsSuccessStatusCode)
                throw new AmazonClientException($"IAM Roles Anywhere CreateSession failed ({(int)response.StatusCode}): {json}");

            using var doc = JsonDocument.Parse(json);
            var credentials = doc.RootElement.GetProperty("credentialSet")[0].GetProperty("credentials");
            return new CredentialsRefreshState(
                new ImmutableCredentials(
                    credentials.GetProperty("accessKeyId").GetString(),
                    credentials.GetProperty("secretAccessKey").GetString(),
                    credentials.GetProperty("sessionToken").GetString()),
                DateTime.Parse(credentials.GetProperty("expiration").GetString(), CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal));
        }

        /// <summary>
        /// Roles Anywhere expects a DER-encoded ECDSA signature.
        /// </summary>
        private static byte[] SignEcdsa(X509Certificate2 cert, byte[] data)
        {
            using ECDsa ecdsa = cert.GetECDsaPrivateKey()
                ?? throw new InvalidOperationException("The certificate has neither an RSA nor an ECDSA private key.");
#if NET
            return ecdsa.SignData(data, HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence);
#else
            byte[] p1363 = ecdsa.SignData(data, HashAlgorithmName.SHA256);
            int half = p1363.Length / 2;
            byte[] r = DerInteger(p1363.Take(half)), s = DerInteger(p1363.Skip(half));
            return new byte[] { 0x30, (byte)(r.Length + s.Length) }.Concat(r).Concat(s).ToArray();
#endif
        }

#if !NET
        private static byte[] DerInteger(System.Collections.Generic.IEnumerable<byte> value)
        {
            var bytes = value.SkipWhile(b => b == 0).ToList();
            if (bytes.Count == 0 || bytes[0] >= 0x80) bytes.Insert(0, 0);
            bytes.InsertRange(0, new byte[] { 0x02, (byte)bytes.Count });
            return bytes.ToArray();
        }
#endif

        private static byte[] Sha256(string text)
        {
            using var sha = SHA256.Create();
            return sha.ComputeHash(Encoding.UTF8.GetBytes(text));
        }

        private static string Hex(byte[] bytes) => string.Concat(bytes.Select(b => b.ToString("x2")));
    }
}
