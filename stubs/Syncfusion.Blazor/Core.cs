// Stand-in for Syncfusion.Blazor (core): SfBaseComponent, FloatLabelType, DataManagerRequest, DataAdaptor
// and DataManager, as used by 047's components and grid data managers.
using System.Collections;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Data;

namespace Syncfusion.Blazor
{
    /// <summary>Base of the stand-in components: an id, a css class and the attributes no parameter takes.</summary>
    public abstract class SfBaseComponent : ComponentBase
    {
        [Parameter] public string ID { get; set; }

        [Parameter] public string CssClass { get; set; }

        /// <summary>Unknown attributes (the real library's many options, @onclick...) land on the root element.</summary>
        [Parameter(CaptureUnmatchedValues = true)] public IDictionary<string, object> HtmlAttributes { get; set; }

        protected void OpenRoot(RenderTreeBuilder builder, string element, string cssClass)
        {
            builder.OpenElement(0, element);
            builder.AddMultipleAttributes(1, HtmlAttributes);
            if (!string.IsNullOrEmpty(ID))
            {
                builder.AddAttribute(2, "id", ID);
            }
            builder.AddAttribute(3, "class", string.Join(" ", new[] { cssClass, CssClass }.Where(c => !string.IsNullOrEmpty(c))));
        }

        /// <summary>Re-renders the component.</summary>
        public Task RefreshAsync()
        {
            return InvokeAsync(StateHasChanged);
        }
    }

    public enum FloatLabelType
    {
        Never,
        Always,
        Auto
    }

    public enum Adaptors
    {
        JsonAdaptor,
        ODataAdaptor,
        ODataV4Adaptor,
        UrlAdaptor,
        WebApiAdaptor,
        RemoteSaveAdaptor,
        CustomAdaptor,
        BlazorAdaptor
    }

    public enum SortOrder
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>What a grid or list asks its data source for: search, filter, sort and page.</summary>
    public class DataManagerRequest
    {
        public int Skip { get; set; }

        public int Take { get; set; }

        public bool RequiresCounts { get; set; }

        public List<SearchFilter> Search { get; set; }

        public List<WhereFilter> Where { get; set; }

        public List<Sort> Sorted { get; set; }

        public List<string> Group { get; set; }

        public string Table { get; set; }

        public IDictionary<string, object> Params { get; set; }
    }

    /// <summary>The data manager a grid hands to its adaptor.</summary>
    public class DataManager
    {
        public DataAdaptor Adaptor { get; set; }

        public object Json { get; set; }

        public string Url { get; set; }
    }

    /// <summary>
    /// A custom data source of a grid: reads run through Read/ReadAsync, edits through InsertAsync/UpdateAsync/
    /// RemoveAsync (the grid stand-in calls only these).
    /// </summary>
    public abstract class DataAdaptor
    {
        public virtual object Read(DataManagerRequest dataManagerRequest, string additionalParam = null)
        {
            return ReadAsync(dataManagerRequest, additionalParam).GetAwaiter().GetResult();
        }

        public virtual Task<object> ReadAsync(DataManagerRequest dataManagerRequest, string additionalParam = null)
        {
            return Task.FromResult<object>(Array.Empty<object>());
        }

        public virtual Task<object> InsertAsync(DataManager dataManager, object data, string additionalParam = null)
        {
            return Task.FromResult(data);
        }

        public virtual Task<object> UpdateAsync(DataManager dataManager, object data, string keyField, string key = null)
        {
            return Task.FromResult(data);
        }

        public virtual Task<object> RemoveAsync(DataManager dataManager, object data, string keyField = null, string key = null)
        {
            return Task.FromResult(data);
        }

        public virtual async Task<object> BatchUpdateAsync(DataManager dataManager, object changed, object added, object deleted, string keyField, string key, int? dropIndex)
        {
            foreach (var record in AsList(added))
            {
                await InsertAsync(dataManager, record, key);
            }
            foreach (var record in AsList(changed))
            {
                await UpdateAsync(dataManager, record, keyField, key);
            }
            foreach (var record in AsList(deleted))
            {
                await RemoveAsync(dataManager, record, keyField, key);
            }
            return changed;
        }

        private static IEnumerable<object> AsList(object records)
        {
            return records is IEnumerable list && records is not string ? list.Cast<object>() : Enumerable.Empty<object>();
        }
    }
}
