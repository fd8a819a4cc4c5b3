/*
 * Reads file systems like its base class but keeps only those for which the inherited IsEditable
 * returns true.
 */
using System.Net.Http;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.Data.Model.Project;
using Pelrobex.IManWebUI.Blazor.Data;
using Syncfusion.Blazor.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    public class FileSystemSetupDataManager : FileSystemDataManager
    {
        public FileSystemSetupDataManager(IHttpClientFactory httpClientFactory, Fluxor.IDispatcher dispatcher)
            : base(httpClientFactory, dispatcher)
        {
        }

        public async override Task<IEnumerable<FileSystemDto>> BeforeProcessDataReadingAsync(string method, string additionalParam = "")
        {
            var data = await base.BeforeProcessDataReadingAsync(method, additionalParam);
            // Where is lazy, so IsEditable runs for each item only when the caller enumerates the
            // result.
            return data.Where(IsEditable);
        }
    }
}
