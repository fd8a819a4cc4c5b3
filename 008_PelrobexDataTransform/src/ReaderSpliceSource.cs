using System;
using System.Collections.Generic;
using System.Linq;

using Pelrobex.Connectors;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// The runtime <see cref="ISpliceSource"/> - reads each key through a reader created for the satellite
    /// transform and flattens its first source record. A webservice timeout is a <see cref="SpliceOutcome.Warning"/>,
    /// NotFound / Gone is <see cref="SpliceOutcome.NoData"/>, and any other webservice error escapes as a
    /// <see cref="FieldSpliceException"/> to abort the transform.
    /// </summary>
    public class ReaderSpliceSource : ISpliceSource
    {
        /// <summary>
        /// 422 Unprocessable Entity has no named HttpStatusCode member in .NET Standard 2.0, so it
        /// is cast from the number.
        /// </summary>
        private const System.Net.HttpStatusCode HTTP_UNPROCESSABLE_ENTITY = (System.Net.HttpStatusCode)422;

        private readonly TransformDefinition _satelliteTfmDef;

        private readonly TransformRecordDefinition _view;

        private readonly List<SpliceRowFilter> _filters;

        private readonly Func<TransformDefinition, SpliceKey, IBaseReader> _createReader;

        /// <summary>
        /// Builds a source for one splice over the satellite transform. The caller supplies
        /// <paramref name="createReader"/>, which yields the reader for a key; this object does not open it beyond
        /// calling <c>MoveNextSource</c>.
        /// </summary>
        public ReaderSpliceSource(TransformDefinition satelliteTfmDef, IEnumerable<SpliceFilter> filters, Func<string, string> optionValue, Func<TransformDefinition, SpliceKey, IBaseReader> createReader)
        {
            _satelliteTfmDef = satelliteTfmDef;
            _view = satelliteTfmDef.TopRecordDefinition;
            _filters = SpliceRowFilter.Build(filters ?? Enumerable.Empty<SpliceFilter>(), _view.RecordId, optionValue);
            _createReader = createReader;
        }

        /// <summary>Serial per-key fetch; one keyed result per distinct key.</summary>
        public IDictionary<SpliceKey, SpliceResult> Fetch(SpliceKey[] keys, string[] fieldIds)
        {
            Dictionary<SpliceKey, SpliceResult> results = new Dictionary<SpliceKey, SpliceResult>();
            // Duplicate keys in one request are fetched once and share a single result.
            foreach (SpliceKey key in keys)
            {
                if (!results.ContainsKey(key))
                    results[key] = FetchSingle(key);
            }

            return results;
        }

        /// <summary>
        /// Builds an in-memory shadow <see cref="TransformDefinition"/> from the system import: a new transform of a
        /// job keyed by the import id, with the import transposed into it, the import id set as its transaction type
        /// option and its type set to reader.
        /// </summary>
        public static TransformDefinition CreateImportTransform(SystemImport import, string transformId)
        {
            JobDefinition.JobDefinition jobDef = new JobDefinition.JobDefinition { JobId = import.Id };
            TransformDefinition tfmDef = jobDef.CreateTransform(null, new CustomConnectorTransformSetup());
            tfmDef.TransformId = transformId;

            tfmDef.TransposeSystemImport(import, TranspositionOptions.TransposeCopyAll);
            tfmDef.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, import.Id, false);
            tfmDef.TransformType = TransformTypes.eRead;

            return tfmDef;
        }

        /// <summary>
        /// Reads one key through the reader the caller-supplied factory creates, consuming its first source record
        /// and flattening it with the splice's row filters. Webservice failures are classified by <see cref="Classify"/>.
        /// </summary>
        private SpliceResult FetchSingle(SpliceKey key)
        {
            try
            {
                IBaseReader reader = _createReader(_satelliteTfmDef, key);
                // Only the first source record is read; any later records for the key are ignored.
                reader.MoveNextSource();

                return SpliceResult.Success(SpliceFlattener.Flatten(reader, _view, _filters));
            }
            catch (TooManyRequestsException  ex)
            {
                throw Fatal(key, ex);   // never retried or warned - terminates the run
            }
            catch (Exception ex) when (ex is IWebserviceException webEx)
            {
                return Classify(webEx, ex, key);
            }
        }

        /// <summary>
        /// Maps a fetch failure to an outcome: <c>NotFound</c>/<c>Gone</c> are NoData; Unprocessable Entity, a request
        /// timeout or a connection timeout with no status are a Warning; anything else escapes as a
        /// <see cref="FieldSpliceException"/> to abort the transform.
        /// </summary>
        private SpliceResult Classify(IWebserviceException webEx, Exception ex, SpliceKey key)
        {
            System.Net.HttpStatusCode? statusCode = webEx.ResponseStatusCode;
            if (statusCode == System.Net.HttpStatusCode.NotFound || statusCode == System.Net.HttpStatusCode.Gone)
                return SpliceResult.NoData();

            else if (statusCode == HTTP_UNPROCESSABLE_ENTITY ||
                statusCode == System.Net.HttpStatusCode.RequestTimeout ||
                (statusCode == null && webEx.WebStatus == System.Net.WebExceptionStatus.Timeout))
                return SpliceResult.Warning(ex.Message, ex);

            throw Fatal(key, ex);   // fatal - terminates the run
        }

        /// <summary>Wraps a fatal fetch failure so the transform aborts.</summary>
        private FieldSpliceException Fatal(SpliceKey key, Exception ex)
        {
            return new FieldSpliceException(string.Format(TransformRsrc.SPLICE_FETCH_FATAL, _view.RecordId, key, ex.Message), ex);
        }
    }
}
