namespace Pelrobex.Data.Model.Lookups
{
    /// <summary>
    /// What a batch entry does with its key; anything but Delete adds or updates it.
    /// </summary>
    public enum LookupKeyBatchUpdateEntryType
    {
        AddUpdate = 0,
        Delete = 1
    }
}
