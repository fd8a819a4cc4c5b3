/*
 * Wraps the Microsoft Graph drive REST API with synchronous file operations and one asynchronous
 * delta-polling call. Logical paths go through GraphPathMapper into drive-relative addresses, and
 * _context.Url turns those into request URLs. Send or SendAsync then attaches a freshly requested
 * bearer token and turns unexpected statuses into IOException. Responses are parsed into
 * GraphItem, WatcherChange or OneDriveDeltaPage while their JsonDocument is still open. Upload and
 * EnsureFolder create missing folders one segment at a time before writing. Dispose releases the
 * HttpClient only when this instance created or was given ownership of it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Azure.Core;
using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.OneDrive.Internal
{
    /// <summary>
    /// Thin, dependency-light client over the Microsoft Graph drive API.
    /// </summary>
    internal sealed class GraphClient : IDisposable
    {
        /// <summary>
        /// One scope set is shared by every token request, both sync and async, so all calls ask
        /// the credential for the same Graph audience.
        /// </summary>
        private static readonly TokenRequestContext TOKEN_CONTEXT =
            new TokenRequestContext(new[] { "https://graph.microsoft.com/.default" });

        /// <summary>
        /// PATCH is built from its verb string once and reused by Move.
        /// </summary>
        private static readonly HttpMethod HTTP_PATCH = new HttpMethod("PATCH");

        private readonly OneDriveGraphContext _context;
        private readonly GraphPathMapper _mapper;
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Decides whether Dispose disposes _httpClient; it is true for the two-argument
        /// constructor and for callers that pass true.
        /// </summary>
        private readonly bool _ownsHttpClient;

        /// <summary>
        /// Creates a private HttpClient and takes ownership of it, so Dispose will release it.
        /// </summary>
        public GraphClient(OneDriveGraphContext context, GraphPathMapper mapper)
            : this(context, mapper, new HttpClient(), true)
        {
        }

        /// <summary>
        /// An injected client defaults to not owned, so the caller keeps control of its lifetime.
        /// </summary>
        public GraphClient(OneDriveGraphContext context, GraphPathMapper mapper, HttpClient httpClient, bool ownsHttpClient = false)
        {
            _context = context ?? throw new ArgumentNullException("context");
            _mapper = mapper ?? throw new ArgumentNullException("mapper");
            _httpClient = httpClient ?? throw new ArgumentNullException("httpClient");
            _ownsHttpClient = ownsHttpClient;
        }

        public GraphPathMapper Mapper
        {
            get
            {
                return _mapper;
            }
        }

        /// <summary>
        /// A 404 is let through by Send and mapped to null here, while any other failure surfaces
        /// as IOException from Send.
        /// </summary>
        public GraphItem GetItem(string path)
        {
            JsonElement root;
            using (HttpResponseMessage response = Send(HttpMethod.Get, _context.Url(_mapper.ItemAddress(path)), null, true))
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                // ParseItem copies every value into a GraphItem before the document is disposed,
                // because JsonElement values become unusable after disposal.
                using (JsonDocument document = JsonDocument.Parse(ReadBody(response)))
                {
                    root = document.RootElement;
                    return ParseItem(root);
                }
            }
        }

        /// <summary>
        /// This costs a full item GET, and errors other than 404 propagate instead of returning
        /// false.
        /// </summary>
        public bool Exists(string path)
        {
            return GetItem(path) != null;
        }

        /// <summary>
        /// Buffers the whole file into memory, and the caller owns the returned stream; a missing
        /// file throws IOException because 404 is not allowed here.
        /// </summary>
        public MemoryStream Download(string path)
        {
            using (HttpResponseMessage response = Send(HttpMethod.Get, _context.Url(_mapper.ContentAddress(path)), null, false))
            {
                MemoryStream stream = new MemoryStream();
                response.Content.CopyToAsync(stream).GetAwaiter().GetResult();
                // The copy leaves the position at the end, so it is rewound for callers that read
                // from the start.
                stream.Position = 0;
                return stream;
            }
        }

        /// <summary>
        /// Parents are created first so the path-based PUT has a folder to land in, for example
        /// "a/b/c.txt" creates "a", then "a/b", then writes the content.
        /// </summary>
        public void Upload(string path, byte[] content)
        {
            EnsureParentFolders(path);

            // A null array uploads a zero-byte file instead of failing.
            ByteArrayContent body = new ByteArrayContent(content ?? new byte[0]);
            body.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

            using (Send(HttpMethod.Put, _context.Url(_mapper.ContentAddress(path)), body, false))
            {
                // Content updated in place.
            }
        }

        /// <summary>
        /// 404 is tolerated, so deleting an item that is already gone completes without an
        /// exception.
        /// </summary>
        public void Delete(string path)
        {
            using (Send(HttpMethod.Delete, _context.Url(_mapper.ItemAddress(path)), null, true))
            {
                // Deletion has no response body.
            }
        }

        /// <summary>
        /// Renames and, when needed, reparents the source in one PATCH, then returns the item Graph
        /// reports after the move.
        /// </summary>
        public GraphItem Move(string source, string destination)
        {
            string newName = _mapper.GetName(destination);
            // A destination such as "" or "/" has no name, so it is rejected before any request is
            // sent.
            if (newName.Length == 0)
            {
                throw new ArgumentException("A destination name is required.", "destination");
            }

            StringBuilder payload = new StringBuilder();
            // Serialize emits a quoted, escaped JSON string literal, so names containing quotes or
            // backslashes stay valid JSON.
            payload.Append("{\"name\":").Append(JsonSerializer.Serialize(newName));

            string sourceParent = _mapper.GetParent(source);
            string destParent = _mapper.GetParent(destination);
            // The comparison is ordinal, so "Docs" and "docs" count as different parents and
            // trigger a parentReference.
            if (!string.Equals(sourceParent, destParent, StringComparison.Ordinal))
            {
                // For source "Docs/a.txt" and destination "Archive/b.txt" the payload becomes
                // {"name":"b.txt","parentReference":{"path":DriveResourcePath +
                // "/root:/Archive"}}; with the same parent only the name is sent.
                string parentRef = _context.DriveResourcePath + _mapper.ParentReferencePath(destParent);
                payload.Append(",\"parentReference\":{\"path\":").Append(JsonSerializer.Serialize(parentRef)).Append("}");
            }

            payload.Append("}");

            HttpContent body = new StringContent(payload.ToString(), Encoding.UTF8, "application/json");
            JsonElement root;
            using (HttpResponseMessage response = Send(HTTP_PATCH, _context.Url(_mapper.ItemAddress(source)), body, false))
            using (JsonDocument document = JsonDocument.Parse(ReadBody(response)))
            {
                root = document.RootElement;
                return ParseItem(root);
            }
        }

        public IReadOnlyList<GraphItem> ListChildren(string path)
        {
            List<GraphItem> items = new List<GraphItem>();
            string nextUrl = _context.Url(_mapper.ChildrenAddress(path));

            while (!string.IsNullOrEmpty(nextUrl))
            {
                // After the first page, nextUrl holds the absolute link returned by Graph, so it
                // is sent as is without passing through _context.Url.
                using (HttpResponseMessage response = Send(HttpMethod.Get, nextUrl, null, false))
                using (JsonDocument document = JsonDocument.Parse(ReadBody(response)))
                {
                    JsonElement root = document.RootElement;
                    JsonElement value;
                    if (root.TryGetProperty("value", out value) && value.ValueKind == JsonValueKind.Array)
                    {
                        foreach (JsonElement element in value.EnumerateArray())
                        {
                            items.Add(ParseItem(element));
                        }
                    }

                    JsonElement next;
                    nextUrl = root.TryGetProperty("@odata.nextLink", out next) && next.ValueKind == JsonValueKind.String
                        ? next.GetString()
                        : null;
                }
            }

            return items;
        }

        public async Task<OneDriveDeltaPage> GetDeltaPageAsync(string deltaLink, CancellationToken cancellationToken)
        {
            // The first call uses the drive delta endpoint; subsequent calls simply
            // follow the @odata.nextLink (or final @odata.deltaLink) returned by Graph.
            string url = string.IsNullOrEmpty(deltaLink)
                ? _context.Url("/root/delta")
                : deltaLink;

            // Unlike Send, SendAsync tolerates no error status, so an expired or invalid delta
            // link surfaces as IOException.
            using (HttpResponseMessage response = await SendAsync(HttpMethod.Get, url, null, cancellationToken).ConfigureAwait(false))
            using (JsonDocument document = JsonDocument.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false)))
            {
                return ParseDeltaPage(document.RootElement);
            }
        }

        private OneDriveDeltaPage ParseDeltaPage(JsonElement root)
        {
            List<WatcherChange> changes = new List<WatcherChange>();

            JsonElement value;
            if (root.TryGetProperty("value", out value) && value.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement element in value.EnumerateArray())
                {
                    // Entries that MapDeltaItem rejects are dropped, so a page can contain fewer
                    // changes than Graph returned.
                    WatcherChange mapped = MapDeltaItem(element);
                    if (mapped != null)
                    {
                        changes.Add(mapped);
                    }
                }
            }

            string nextLink = GetString(root, "@odata.nextLink");
            if (!string.IsNullOrEmpty(nextLink))
            {
                return new OneDriveDeltaPage(changes, nextLink, true);
            }

            return new OneDriveDeltaPage(changes, GetString(root, "@odata.deltaLink"), false);
        }

        /// <summary>
        /// Returns null for non-objects, root and folder entries, and nameless entries, so only
        /// named file items become changes.
        /// </summary>
        private WatcherChange MapDeltaItem(JsonElement element)
        {
            if (element.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            // The drive root and folders are not reported as change entries.
            JsonElement rootFacet;
            if (element.TryGetProperty("root", out rootFacet) || element.TryGetProperty("folder", out rootFacet))
            {
                return null;
            }

            string name = GetString(element, "name");
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // Without a parentReference the change is reported as sitting at the drive root.
            string parent = string.Empty;
            JsonElement parentRef;
            if (element.TryGetProperty("parentReference", out parentRef) && parentRef.ValueKind == JsonValueKind.Object)
            {
                // A parent path such as "/drive/root:/Documents/Sub" becomes "Documents/Sub", and
                // a missing path string becomes empty.
                parent = _mapper.RelativeParentPath(GetString(parentRef, "path"));
            }

            return new WatcherChange(MapDeltaChangeType(element), parent, name);
        }

        /// <summary>
        /// A deleted facet wins, and otherwise equal created and modified stamps mean Created; a
        /// later modified stamp, or either stamp missing or unparsable, gives Changed.
        /// </summary>
        private static WatcherChangeTypes MapDeltaChangeType(JsonElement element)
        {
            JsonElement deleted;
            if (element.TryGetProperty("deleted", out deleted))
            {
                return WatcherChangeTypes.Deleted;
            }

            DateTimeOffset? created = GetDate(element, "createdDateTime");
            DateTimeOffset? modified = GetDate(element, "lastModifiedDateTime");
            if (created.HasValue && modified.HasValue && created.Value == modified.Value)
            {
                return WatcherChangeTypes.Created;
            }

            return WatcherChangeTypes.Changed;
        }

        /// <summary>
        /// Walks the normalized path from the root, so "a/b/c" posts "a" under the root, "b" under
        /// "a", then "c" under "a/b"; each segment is posted even if it already exists.
        /// </summary>
        public void EnsureFolder(string path)
        {
            string normalized = _mapper.Normalize(path);
            if (normalized.Length == 0)
            {
                return;
            }

            string parent = string.Empty;
            foreach (string segment in normalized.Split('/'))
            {
                CreateFolderIfMissing(parent, segment);
                parent = parent.Length == 0 ? segment : parent + "/" + segment;
            }
        }

        /// <summary>
        /// A file at the drive root has an empty parent, so no folder request is made.
        /// </summary>
        private void EnsureParentFolders(string path)
        {
            string parent = _mapper.GetParent(path);
            if (parent.Length > 0)
            {
                EnsureFolder(parent);
            }
        }

        /// <summary>
        /// With conflictBehavior "fail", Graph answers 409 when the name exists, and Send is told
        /// to accept 409, so an existing folder is not an error.
        /// </summary>
        private void CreateFolderIfMissing(string parentPath, string name)
        {
            string url = _context.Url(_mapper.ChildrenAddress(parentPath));
            string payload = "{\"name\":" + JsonSerializer.Serialize(name) + ",\"folder\":{},\"@microsoft.graph.conflictBehavior\":\"fail\"}";
            HttpContent body = new StringContent(payload, Encoding.UTF8, "application/json");
            using (Send(HttpMethod.Post, url, body, false, true))
            {
            }
        }

        /// <summary>
        /// A token is requested from the credential for every call. The returned response must be
        /// disposed by the caller, while the passed content is disposed along with the request once
        /// the using block ends.
        /// </summary>
        private HttpResponseMessage Send(HttpMethod method, string url, HttpContent content, bool allowNotFound, bool allowConflict = false)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(method, url))
            {
                if (content != null)
                {
                    request.Content = content;
                }

                AccessToken token = _context.Credential.GetToken(TOKEN_CONTEXT, CancellationToken.None);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.Token);

                // Blocks the calling thread until the response completes, which by default
                // includes buffering its body.
                HttpResponseMessage response = _httpClient.SendAsync(request).GetAwaiter().GetResult();
                if (response.IsSuccessStatusCode)
                {
                    return response;
                }

                if (allowNotFound && response.StatusCode == HttpStatusCode.NotFound)
                {
                    return response;
                }

                if (allowConflict && response.StatusCode == HttpStatusCode.Conflict)
                {
                    return response;
                }

                // The error body is read before the response is disposed so the IOException
                // message carries Graph's error text together with status, method and URL.
                string body = ReadBody(response);
                HttpStatusCode status = response.StatusCode;
                response.Dispose();
                throw new IOException(string.Format("Microsoft Graph request failed ({0} {1}) for {2} {3}: {4}", (int)status, status, method, url, body));
            }
        }

        /// <summary>
        /// Mirrors Send without the 404 or 409 allowances and passes the cancellation token to both
        /// the token request and the HTTP call.
        /// </summary>
        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string url, HttpContent content, CancellationToken cancellationToken)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(method, url))
            {
                if (content != null)
                {
                    request.Content = content;
                }

                AccessToken token = await _context.Credential.GetTokenAsync(TOKEN_CONTEXT, cancellationToken).ConfigureAwait(false);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.Token);

                HttpResponseMessage response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    return response;
                }

                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                HttpStatusCode status = response.StatusCode;
                response.Dispose();
                throw new IOException(string.Format("Microsoft Graph request failed ({0} {1}) for {2} {3}: {4}", (int)status, status, method, url, body));
            }
        }

        private static string ReadBody(HttpResponseMessage response)
        {
            return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// IsFolder depends only on whether a folder facet is present; Size stays at its default
        /// unless "size" is a number that fits in Int64.
        /// </summary>
        private static GraphItem ParseItem(JsonElement element)
        {
            GraphItem item = new GraphItem
            {
                Id = GetString(element, "id"),
                Name = GetString(element, "name"),
                IsFolder = element.TryGetProperty("folder", out JsonElement folder)
            };

            JsonElement size;
            if (element.TryGetProperty("size", out size) && size.ValueKind == JsonValueKind.Number)
            {
                long value;
                if (size.TryGetInt64(out value))
                {
                    item.Size = value;
                }
            }

            item.LastModified = GetDate(element, "lastModifiedDateTime");
            item.Created = GetDate(element, "createdDateTime");

            return item;
        }

        /// <summary>
        /// Returns null both when the property is missing and when it holds a non-string value.
        /// </summary>
        private static string GetString(JsonElement element, string name)
        {
            JsonElement value;
            if (!element.TryGetProperty(name, out value) || value.ValueKind != JsonValueKind.String)
            {
                return null;
            }

            return value.GetString();
        }

        /// <summary>
        /// Parses with the invariant culture; a stamp without an offset is taken as UTC, and the
        /// result is adjusted to UTC. A missing or unparsable stamp yields null.
        /// </summary>
        private static DateTimeOffset? GetDate(JsonElement element, string name)
        {
            JsonElement value;
            DateTimeOffset parsed;
            if (element.TryGetProperty(name, out value)
                && value.ValueKind == JsonValueKind.String
                && DateTimeOffset.TryParse(value.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out parsed))
            {
                return parsed;
            }

            return null;
        }

        /// <summary>
        /// An injected, non-owned client is left for its owner to dispose.
        /// </summary>
        public void Dispose()
        {
            if (_ownsHttpClient)
            {
                _httpClient.Dispose();
            }
        }
    }
}
