// Stand-in for Syncfusion.Blazor.DropDowns: SfDropDownList, SfComboBox, SfMultiSelect, SfListBox and SfMention
// as plain <select> lists over their DataSource (or the adaptor of a child SfDataManager), with the field
// settings and event children, ValueChange/OnValueSelect and RefreshDataAsync/GetItemsAsync that the code uses.
using System.Collections;
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Data;

namespace Syncfusion.Blazor.DropDowns
{
    public enum FilterType
    {
        StartsWith,
        EndsWith,
        Contains
    }

    public enum VisualMode
    {
        Default,
        Delimiter,
        Box,
        CheckBox
    }

    public enum SelectionMode
    {
        Single,
        Multiple
    }

    public class ChangeEventArgs<TValue, TItem>
    {
        public TValue Value { get; set; }

        public TValue PreviousValue { get; set; }

        public TItem ItemData { get; set; }

        public TItem PreviousItemData { get; set; }

        public bool IsInteracted { get; set; }

        /// <summary>Set by a handler to keep the previous value.</summary>
        public bool Cancel { get; set; }
    }

    public class SelectEventArgs<TItem>
    {
        public TItem ItemData { get; set; }

        public bool IsInteracted { get; set; }

        public bool Cancel { get; set; }
    }

    public class ListBoxChangeEventArgs<TValue, TItem>
    {
        public TValue Value { get; set; }

        public IEnumerable<TItem> Items { get; set; }
    }

    public class MultiSelectChangeEventArgs<TValue>
    {
        public TValue Value { get; set; }

        public bool IsInteracted { get; set; }
    }

    public class FilteringEventArgs
    {
        public string Text { get; set; }

        public bool Cancel { get; set; }

        public bool PreventDefaultAction { get; set; }
    }

    /// <summary>What the field-settings and event children of a list register with.</summary>
    public interface IDropDownParent
    {
        void SetFields(string text, string value, string groupBy);

        void SetEvents(object events);
    }

    /// <summary>Common part of the list stand-ins: items, the text/value fields and the data manager child.</summary>
    public abstract class DropDownBase<TItem> : SfBaseComponent, IDropDownParent, IDataManagerHost
    {
        private DataManager _dataManager;
        private List<TItem> _loaded;

        [Parameter] public IEnumerable<TItem> DataSource { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        [Parameter] public string Placeholder { get; set; }

        [Parameter] public FloatLabelType FloatLabelType { get; set; }

        [Parameter] public bool Enabled { get; set; } = true;

        [Parameter] public bool Readonly { get; set; }

        [Parameter] public bool ShowClearButton { get; set; }

        /// <summary>
        /// AllowFiltering and FilterType are accepted but never read, so the plain select offers no
        /// filter box. Syncfusion's lists filter their popup items as the user types.
        /// </summary>
        [Parameter] public bool AllowFiltering { get; set; }

        [Parameter] public FilterType FilterType { get; set; }

        [Parameter] public string Width { get; set; }

        [Parameter] public string PopupHeight { get; set; }

        [Parameter] public string PopupWidth { get; set; }

        [Parameter] public int TabIndex { get; set; }

        [Parameter] public Query Query { get; set; }

        /// <summary>
        /// ItemTemplate is never read, so each option shows only its text field, unlike Syncfusion,
        /// which renders every item through the template.
        /// </summary>
        [Parameter] public RenderFragment<TItem> ItemTemplate { get; set; }

        protected string TextField { get; private set; }

        protected string ValueField { get; private set; }

        protected object Events { get; private set; }

        /// <summary>
        /// The groupBy field is dropped here, so items are never grouped under headers as
        /// Syncfusion groups them.
        /// </summary>
        public void SetFields(string text, string value, string groupBy)
        {
            // the fields register after the list's first render: show the items again by them
            var changed = TextField != text || ValueField != value;
            TextField = text;
            ValueField = value;
            if (changed)
            {
                StateHasChanged();
            }
        }

        public void SetEvents(object events)
        {
            Events = events;
        }

        void IDataManagerHost.SetDataManager(DataManager dataManager)
        {
            var changed = _dataManager?.Adaptor != dataManager.Adaptor;
            _dataManager = dataManager;
            if (changed)
            {
                _ = RefreshDataAsync();
            }
        }

        /// <summary>The items shown: the DataSource, or what the data manager's adaptor read.</summary>
        protected IEnumerable<TItem> Items => DataSource ?? (IEnumerable<TItem>)_loaded ?? Array.Empty<TItem>();

        public Task<IEnumerable<TItem>> GetItemsAsync()
        {
            return Task.FromResult(Items);
        }

        /// <summary>Reads the adaptor again (if there is one) and re-renders.</summary>
        public async Task RefreshDataAsync()
        {
            if (_dataManager?.Adaptor != null)
            {
                var request = new DataManagerRequest { Params = Query?.Params };
                var result = await _dataManager.Adaptor.ReadAsync(request);
                var rows = result is DataResult dataResult ? dataResult.Result : result as IEnumerable;
                _loaded = rows?.Cast<TItem>().ToList() ?? new List<TItem>();
            }
            await InvokeAsync(StateHasChanged);
        }

        public Task RefreshDataSourceAsync()
        {
            return RefreshDataAsync();
        }

        /// <summary>
        /// Showing and hiding the popup do nothing in this stub, which has no popup. Syncfusion
        /// opens and closes the list popup.
        /// </summary>
        public Task ShowPopupAsync()
        {
            return Task.CompletedTask;
        }

        public Task HidePopupAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// FocusAsync moves no focus here, unlike Syncfusion, which focuses the component's input.
        /// </summary>
        public ValueTask FocusAsync()
        {
            return ValueTask.CompletedTask;
        }

        protected string TextOf(TItem item)
        {
            return Convert.ToString(TextField == null ? ValueOf(item) : DataOperationsAccess.GetValue(item, TextField), CultureInfo.InvariantCulture);
        }

        protected object ValueOf(TItem item)
        {
            return ValueField == null || item is string || (item != null && item.GetType().IsPrimitive) ? item : DataOperationsAccess.GetValue(item, ValueField);
        }

        protected static string Key(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        protected static T ConvertValue<T>(object value)
        {
            if (value == null)
            {
                return default;
            }
            if (value is T typed)
            {
                return typed;
            }
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return type.IsEnum ? (T)Enum.Parse(type, value.ToString(), true) : (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        protected void RenderChildren(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<IDropDownParent>>(50);
            builder.AddComponentParameter(51, "Value", (IDropDownParent)this);
            builder.AddComponentParameter(52, "IsFixed", true);
            builder.AddComponentParameter(53, "ChildContent", (RenderFragment)(b =>
            {
                b.OpenComponent<CascadingValue<IDataManagerHost>>(0);
                b.AddComponentParameter(1, "Value", (IDataManagerHost)this);
                b.AddComponentParameter(2, "IsFixed", true);
                b.AddComponentParameter(3, "ChildContent", ChildContent);
                b.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    internal static class DataOperationsAccess
    {
        public static object GetValue(object item, string field)
        {
            return DataOperations.GetValue(item, field);
        }
    }

    /// <summary>A single choice list.</summary>
    public class SfDropDownList<TValue, TItem> : DropDownBase<TItem>
    {
        [Parameter] public TValue Value { get; set; }

        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }

        [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }

        [Parameter] public string Text { get; set; }

        /// <summary>
        /// Text and Index are never read, so neither of them selects an item. In Syncfusion, Index
        /// selects the item at that position.
        /// </summary>
        [Parameter] public int? Index { get; set; }

        protected virtual string RootClass => "e-ddl";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "span", "e-input-group " + RootClass);
            RenderChildren(builder);
            builder.OpenElement(5, "select");
            builder.AddAttribute(6, "class", "e-input");
            builder.AddAttribute(7, "disabled", !Enabled || Readonly);
            builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnChangeAsync));
            var current = Key(Value);
            builder.OpenElement(9, "option");
            builder.AddAttribute(10, "value", string.Empty);
            builder.AddContent(11, Placeholder);
            builder.CloseElement();
            foreach (var item in Items)
            {
                var key = Key(ValueOf(item));
                builder.OpenElement(12, "option");
                builder.AddAttribute(13, "value", key);
                builder.AddAttribute(14, "selected", key == current && Value != null);
                builder.AddContent(15, TextOf(item));
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        private async Task OnChangeAsync(Microsoft.AspNetCore.Components.ChangeEventArgs e)
        {
            var key = e.Value?.ToString() ?? string.Empty;
            var item = Items.FirstOrDefault(i => Key(ValueOf(i)) == key);
            var previous = Value;
            var previousItem = Items.FirstOrDefault(i => Key(ValueOf(i)) == Key(previous));
            if (Events is IDropDownListEvents<TValue, TItem> events && events.OnValueSelect.HasDelegate)
            {
                var select = new SelectEventArgs<TItem> { ItemData = item, IsInteracted = true };
                await events.OnValueSelect.InvokeAsync(select);
                if (select.Cancel)
                {
                    StateHasChanged();
                    return;
                }
            }
            Value = item == null ? default : ConvertValue<TValue>(ValueOf(item));
            await ValueChanged.InvokeAsync(Value);
            if (Events is IDropDownListEvents<TValue, TItem> changed)
            {
                var change = new ChangeEventArgs<TValue, TItem>
                {
                    Value = Value,
                    PreviousValue = previous,
                    ItemData = item,
                    PreviousItemData = previousItem,
                    IsInteracted = true
                };
                await changed.ValueChange.InvokeAsync(change);
                if (change.Cancel)
                {
                    Value = previous;
                    await ValueChanged.InvokeAsync(Value);
                    StateHasChanged();
                }
            }
        }
    }

    /// <summary>A list with free text too; here it behaves as the drop-down list.</summary>
    public class SfComboBox<TValue, TItem> : SfDropDownList<TValue, TItem>
    {
        /// <summary>
        /// AllowCustom is ignored, and the value can only come from an item's option. Syncfusion's
        /// combo box, with AllowCustom on, keeps free text the user types.
        /// </summary>
        [Parameter] public bool AllowCustom { get; set; } = true;

        protected override string RootClass => "e-combobox";
    }

    public interface IDropDownListEvents<TValue, TItem>
    {
        EventCallback<ChangeEventArgs<TValue, TItem>> ValueChange { get; }

        EventCallback<SelectEventArgs<TItem>> OnValueSelect { get; }
    }

    public abstract class ListEventsBase : ComponentBase
    {
        [CascadingParameter] protected IDropDownParent Parent { get; set; }

        /// <summary>
        /// Created, DataBound, Opened, Closed and Filtering are never raised by this stub. Only
        /// ValueChange and OnValueSelect are invoked, whereas Syncfusion raises all of these
        /// events.
        /// </summary>
        [Parameter] public EventCallback<object> Created { get; set; }

        [Parameter] public EventCallback<object> DataBound { get; set; }

        [Parameter] public EventCallback<object> Opened { get; set; }

        [Parameter] public EventCallback<object> Closed { get; set; }

        [Parameter] public EventCallback<FilteringEventArgs> Filtering { get; set; }

        protected override void OnParametersSet()
        {
            Parent?.SetEvents(this);
        }
    }

    public class DropDownListEvents<TValue, TItem> : ListEventsBase, IDropDownListEvents<TValue, TItem>
    {
        [Parameter] public EventCallback<ChangeEventArgs<TValue, TItem>> ValueChange { get; set; }

        [Parameter] public EventCallback<SelectEventArgs<TItem>> OnValueSelect { get; set; }
    }

    public class ComboBoxEvents<TValue, TItem> : DropDownListEvents<TValue, TItem>
    {
    }

    public class MultiSelectEvents<TValue, TItem> : ListEventsBase
    {
        [Parameter] public EventCallback<MultiSelectChangeEventArgs<TValue>> ValueChange { get; set; }

        [Parameter] public EventCallback<SelectEventArgs<TItem>> OnValueSelect { get; set; }
    }

    public class ListBoxEvents<TValue, TItem> : ListEventsBase
    {
        [Parameter] public EventCallback<ListBoxChangeEventArgs<TValue, TItem>> ValueChange { get; set; }
    }

    public abstract class FieldSettingsBase : ComponentBase
    {
        [CascadingParameter] protected IDropDownParent Parent { get; set; }

        [Parameter] public string Text { get; set; }

        [Parameter] public string Value { get; set; }

        [Parameter] public string GroupBy { get; set; }

        protected override void OnParametersSet()
        {
            Parent?.SetFields(Text, Value, GroupBy);
        }
    }

    public class DropDownListFieldSettings : FieldSettingsBase
    {
    }

    public class ComboBoxFieldSettings : FieldSettingsBase
    {
    }

    public class MultiSelectFieldSettings : FieldSettingsBase
    {
    }

    public class ListBoxFieldSettings : FieldSettingsBase
    {
    }

    public class MentionFieldSettings : FieldSettingsBase
    {
    }

    /// <summary>A list of several choices; TValue is the array or list of chosen values.</summary>
    public abstract class MultiChoiceBase<TValue, TItem> : DropDownBase<TItem>
    {
        [Parameter] public TValue Value { get; set; }

        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }

        [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }

        protected HashSet<string> Selected()
        {
            return Value is IEnumerable values && Value is not string
                ? new HashSet<string>(values.Cast<object>().Select(Key))
                : new HashSet<string>();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "span", "e-input-group e-multiselect");
            RenderChildren(builder);
            builder.OpenElement(5, "select");
            builder.AddAttribute(6, "multiple", true);
            builder.AddAttribute(7, "class", "e-input");
            builder.AddAttribute(8, "disabled", !Enabled || Readonly);
            builder.AddAttribute(9, "onchange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnChangeAsync));
            var selected = Selected();
            foreach (var item in Items)
            {
                var key = Key(ValueOf(item));
                builder.OpenElement(10, "option");
                builder.AddAttribute(11, "value", key);
                builder.AddAttribute(12, "selected", selected.Contains(key));
                builder.AddContent(13, TextOf(item));
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        private async Task OnChangeAsync(Microsoft.AspNetCore.Components.ChangeEventArgs e)
        {
            var keys = e.Value is IEnumerable<string> many ? many.ToList() : new List<string> { e.Value?.ToString() };
            var items = Items.Where(i => keys.Contains(Key(ValueOf(i)))).ToList();
            Value = Build(items.Select(ValueOf).ToList());
            await ValueChanged.InvokeAsync(Value);
            await OnChangedAsync(items);
        }

        protected abstract Task OnChangedAsync(List<TItem> items);

        /// <summary>Makes a TValue (array, list or single value) of the chosen values.</summary>
        protected static TValue Build(List<object> values)
        {
            var type = typeof(TValue);
            var element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : type;
            var converted = values.Select(v => ConvertTo(v, element)).ToList();
            if (type.IsArray)
            {
                var array = Array.CreateInstance(element, converted.Count);
                for (var i = 0; i < converted.Count; i++)
                {
                    array.SetValue(converted[i], i);
                }
                return (TValue)(object)array;
            }
            if (typeof(IEnumerable).IsAssignableFrom(type) && type != typeof(string))
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var value in converted)
                {
                    list.Add(value);
                }
                return (TValue)list;
            }
            return converted.Count > 0 ? (TValue)converted[0] : default;
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            var target = Nullable.GetUnderlyingType(type) ?? type;
            return target.IsEnum ? Enum.Parse(target, value.ToString(), true) : Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }

    public class SfMultiSelect<TValue, TItem> : MultiChoiceBase<TValue, TItem>
    {
        /// <summary>
        /// Mode and ShowSelectAll are ignored, and choices always show as a native multiple select.
        /// Syncfusion draws boxes, checkboxes or a select-all option according to them.
        /// </summary>
        [Parameter] public VisualMode Mode { get; set; }

        [Parameter] public bool ShowSelectAll { get; set; }

        protected override Task OnChangedAsync(List<TItem> items)
        {
            return Events is MultiSelectEvents<TValue, TItem> events
                ? events.ValueChange.InvokeAsync(new MultiSelectChangeEventArgs<TValue> { Value = Value, IsInteracted = true })
                : Task.CompletedTask;
        }
    }

    public class SfListBox<TValue, TItem> : MultiChoiceBase<TValue, TItem>
    {
        /// <summary>
        /// Scope and Height are never read, so items cannot be dragged between list boxes as
        /// Syncfusion allows through Scope.
        /// </summary>
        [Parameter] public string Scope { get; set; }

        [Parameter] public string Height { get; set; }

        /// <summary>The items the list box holds now.</summary>
        public IEnumerable<TItem> GetDataList()
        {
            return Items.ToList();
        }

        protected override Task OnChangedAsync(List<TItem> items)
        {
            return Events is ListBoxEvents<TValue, TItem> events
                ? events.ValueChange.InvokeAsync(new ListBoxChangeEventArgs<TValue, TItem> { Value = Value, Items = items })
                : Task.CompletedTask;
        }
    }

    /// <summary>
    /// Suggestions for a text box typed after the mention character; the stand-in offers the items as a
    /// datalist that the page can attach, and renders nothing else.
    /// </summary>
    public class SfMention<TValue> : DropDownBase<TValue>
    {
        [Parameter] public string Target { get; set; }

        [Parameter] public char MentionChar { get; set; } = '@';

        [Parameter] public bool ShowMentionChar { get; set; }

        [Parameter] public bool AllowSpaces { get; set; }

        [Parameter] public int SuggestionCount { get; set; } = 25;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            RenderChildren(builder);
            builder.OpenElement(5, "datalist");
            builder.AddAttribute(6, "id", (Target ?? string.Empty).TrimStart('#') + "_mention");
            foreach (var item in Items.Take(SuggestionCount))
            {
                builder.OpenElement(7, "option");
                builder.AddAttribute(8, "value", MentionChar + TextOf(item));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
