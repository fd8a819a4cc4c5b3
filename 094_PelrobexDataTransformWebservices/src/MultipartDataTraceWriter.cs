/*
 * Turns a raw multipart/form-data request body into readable trace text for TraceHandler.
 * IsMultipart is a quick check on the Content-Type header. GetMultipartData then parses that
 * header, extracts and length-checks the boundary through TryGetBoundary, and walks each section
 * with a MultipartReader over a MemoryStream on the body. Sections that IsTextualType judges to be
 * text are written out in full, and other sections get a placeholder. If the header or boundary
 * cannot be parsed, a one-line message is returned instead of an exception.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;
using Microsoft.Net.Http.Headers;

namespace Pelrobex.Data.Transform.Webservices
{
    internal class MultipartDataTraceWriter
    {
        private const string MULTIPART_CONTENT_HEADER = "multipart/form-data";

        private static readonly string[] TEXT_TYPES =
        {
            "application/EDI-X12",
            "application/EDIFACT",
            "application/javascript",
            "application/xhtml+xml",
            "application/json",
            "application/ld+json",
            "application/xml"
        };

        public static bool IsMultipart(WebHeaderCollection headers)
        {
            // This is a substring match, so "multipart/form-data; boundary=x" passes. The match is
            // case-sensitive, unlike the OrdinalIgnoreCase check in GetMultipartData.
            return headers != null && (headers[HttpRequestHeader.ContentType] != null && headers[HttpRequestHeader.ContentType].Contains(MULTIPART_CONTENT_HEADER));
        }

        public static async Task<string> GetMultipartData(byte[] body, WebHeaderCollection headers)
        {
            var sb = new StringBuilder();

            if (!MediaTypeHeaderValue.TryParse(headers[HttpRequestHeader.ContentType], out var mediaTypeHeader)
                || !mediaTypeHeader.MediaType.Equals(MULTIPART_CONTENT_HEADER, StringComparison.OrdinalIgnoreCase) )
            {
                return "Multipart Form Data - Could not parse Content-Type header.";
            }

            // 70 is the maximum boundary length allowed by RFC 2046.
            if (!TryGetBoundary(mediaTypeHeader, 70, out var boundary))
            {
                return "Multipart Form Data - Invalid boundary in content type";
            }

            var reader = new MultipartReader(boundary, new MemoryStream(body));

            while (true)
            {
                var section = await reader.ReadNextSectionAsync(CancellationToken.None );
                // A null section means the closing boundary has been reached.
                if( section == null )
                    break;

                sb.AppendLine("Content-Disposition: " + section.ContentDisposition);
                sb.AppendLine("Content-Type:" + section.ContentType );
                sb.AppendLine(); sb.AppendLine();

                // A section with no Content-Type header, or one that will not parse, takes the
                // else branch and gets an "Invalid content type" line with no body.
                if( MediaTypeHeaderValue.TryParse( section.ContentType, out var sectionMedia  ) )
                {
                    if( IsTextualType( sectionMedia.MediaType) )
                        sb.AppendLine( await new StreamReader(section.Body).ReadToEndAsync() ) ;
                    else if( sectionMedia.MediaType.Equals("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase) )
                        sb.AppendLine( await section.ReadAsStringAsync() ) ;
                    else
                        sb.AppendLine( "{ Binary Data }" );

                    // The boundary line separates sections in the trace output. It is written only
                    // after sections whose type parsed.
                    sb.AppendLine( boundary );
                }
                else
                    sb.AppendLine( $"Invalid content type in section {section.ContentType}") ;
            }

            return sb.ToString();
        }

        private static bool TryGetBoundary(MediaTypeHeaderValue contentType, int lengthLimit, out string result)
        {
            // RemoveQuotes strips surrounding double quotes, so boundary="abc" yields abc.
            var boundary = HeaderUtilities.RemoveQuotes(contentType.Boundary);
            if (StringSegment.IsNullOrEmpty(boundary))
            {
                // On failure, result holds an explanatory message instead of a boundary.
                result = "Missing content-type boundary.";
                return false;
            }

            if (boundary.Length > lengthLimit)
            {
                result = $"Multipart boundary length limit {lengthLimit} exceeded."; ;
                return false;
            }

            result = boundary.ToString();
            return true;
        }

        private static bool IsTextualType(StringSegment s ) 
        {
            return  s.StartsWith("text/", StringComparison.Ordinal ) 
                    || Array.IndexOf( TEXT_TYPES, s.Value) >= 0 ;
        }
    }
}
