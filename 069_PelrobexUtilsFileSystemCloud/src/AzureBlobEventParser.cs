/*
 * Converts the text of a storage event notification into WatcherChange records for blob creations
 * and deletions. Parse accepts raw JSON, or base64 text that wraps JSON, holding either one event
 * object or an array of them. Each element goes through AddIfBlobEvent, which maps the event type
 * and takes the container and blob name from the subject or, failing that, from data.url. Elements
 * that are not objects, carry another event type or yield no container and blob are dropped.
 * Unparsable input is dropped the same way, so callers get an empty list rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    public static class AzureBlobEventParser
    {
        /// <summary>
        /// Only these two event type strings produce changes, compared without regard to case.
        /// Every other type is skipped.
        /// </summary>
        private const string BLOB_CREATED = "Microsoft.Storage.BlobCreated";
        private const string BLOB_DELETED = "Microsoft.Storage.BlobDeleted";
        private const string CONTAINERS_TOKEN = "/containers/";
        private const string BLOBS_TOKEN = "/blobs/";

        public static IReadOnlyList<WatcherChange> Parse(string payload)
        {
            var changes = new List<WatcherChange>();
            if (string.IsNullOrWhiteSpace(payload))
            {
                return changes;
            }

            JsonDocument document;
            try
            {
                // A payload that is neither JSON nor valid base64 reaches JsonDocument.Parse
                // unchanged and lands in the catch below.
                document = JsonDocument.Parse(DecodeIfBase64(payload));
            }
            catch (JsonException)
            {
                return changes;
            }

            // The document is disposed only after every element has been read into WatcherChange
            // values, because JsonElement reads from the document's buffers.
            using (document)
            {
                JsonElement root = document.RootElement;
                if (root.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement element in root.EnumerateArray())
                    {
                        AddIfBlobEvent(element, changes);
                    }
                }
                else
                {
                    AddIfBlobEvent(root, changes);
                }
            }

            return changes;
        }

        private static void AddIfBlobEvent(JsonElement element, List<WatcherChange> changes)
        {
            if (element.ValueKind != JsonValueKind.Object)
            {
                return;
            }

            // eventType is tried first, and type only when eventType is missing or not a string.
            WatcherChangeTypes? type = MapChangeType(GetString(element, "eventType") ?? GetString(element, "type"));
            if (!type.HasValue)
            {
                return;
            }

            string subject = GetString(element, "subject");
            string url = null;
            JsonElement data;
            if (element.TryGetProperty("data", out data) && data.ValueKind == JsonValueKind.Object)
            {
                url = GetString(data, "url");
            }

            string container;
            string name;
            if (TryGetContainerAndBlob(subject, url, out container, out name))
            {
                changes.Add(new WatcherChange(type.Value, container, name));
            }
        }

        private static WatcherChangeTypes? MapChangeType(string eventType)
        {
            if (string.Equals(eventType, BLOB_CREATED, StringComparison.OrdinalIgnoreCase))
            {
                return WatcherChangeTypes.Created;
            }

            if (string.Equals(eventType, BLOB_DELETED, StringComparison.OrdinalIgnoreCase))
            {
                return WatcherChangeTypes.Deleted;
            }

            return null;
        }

        private static bool TryGetContainerAndBlob(string subject, string url, out string container, out string blob)
        {
            container = null;
            blob = null;

            if (!string.IsNullOrEmpty(subject))
            {
                // Example: subject "/blobServices/default/containers/photos/blobs/a/b.jpg" gives
                // container "photos" and blob "a/b.jpg". The blob part is kept as written, slashes
                // included. Requiring bi > ci makes a subject with the tokens out of order fall
                // through to the url.
                int ci = subject.IndexOf(CONTAINERS_TOKEN, StringComparison.OrdinalIgnoreCase);
                int bi = subject.IndexOf(BLOBS_TOKEN, StringComparison.OrdinalIgnoreCase);
                if (ci >= 0 && bi > ci)
                {
                    int containerStart = ci + CONTAINERS_TOKEN.Length;
                    container = subject.Substring(containerStart, bi - containerStart);
                    blob = subject.Substring(bi + BLOBS_TOKEN.Length);
                    if (!string.IsNullOrEmpty(container) && !string.IsNullOrEmpty(blob))
                    {
                        return true;
                    }
                }
            }

            if (!string.IsNullOrEmpty(url))
            {
                Uri uri;
                if (Uri.TryCreate(url, UriKind.Absolute, out uri))
                {
                    string path = uri.AbsolutePath.TrimStart('/');
                    int slash = path.IndexOf('/');
                    if (slash > 0 && slash < path.Length - 1)
                    {
                        container = path.Substring(0, slash);
                        blob = Uri.UnescapeDataString(path.Substring(slash + 1));
                        return true;
                    }
                }
            }

            return false;
        }

        private static string DecodeIfBase64(string payload)
        {
            string trimmed = payload.Trim();
            // Text starting with { or [ is taken as JSON. Anything else is tried as base64 and
            // decoded as UTF-8, falling back to the trimmed text when it is not base64.
            if (trimmed.StartsWith("{", StringComparison.Ordinal) || trimmed.StartsWith("[", StringComparison.Ordinal))
            {
                return trimmed;
            }

            try
            {
                byte[] bytes = Convert.FromBase64String(trimmed);
                return Encoding.UTF8.GetString(bytes);
            }
            catch (FormatException)
            {
                return trimmed;
            }
        }

        private static string GetString(JsonElement element, string name)
        {
            JsonElement value;
            // Missing properties and non-string values both give null, which the callers treat as
            // absent.
            if (!element.TryGetProperty(name, out value) || value.ValueKind != JsonValueKind.String)
            {
                return null;
            }

            return value.GetString();
        }
    }
}
