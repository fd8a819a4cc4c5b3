/*
 * Backs a test page at /test-lookup-field that holds a lookup entry, its table definition and a
 * read-only flag, and only writes entry changes to the console.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;
using System;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    [Route("/test-lookup-field")]
    public partial class TestLookupFieldPage
    {
        private LookupEntryDto TestEntry;
        private LookupTableDto TestTableDefinition;
        private bool isReadOnly;

        async Task HandleEntryChanged(LookupEntryDto entry) => Console.WriteLine($"Entry changed: {entry.LookupKey}");
    }
}
