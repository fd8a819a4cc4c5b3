/*
 * Configures MVC's Newtonsoft JSON: camel-cased property names, and a maximum depth of 256, past
 * which Json.NET throws while reading.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Serialization;

namespace Pelrobex.InternalServices.Integration;

public static class NewtonsoftSerialization
{
    private const int MAX_JSON_DEPTH = 256;
    public static void Configure(MvcNewtonsoftJsonOptions options)
    {
        options.SerializerSettings.ContractResolver =
            new CamelCasePropertyNamesContractResolver();
        options.SerializerSettings.MaxDepth = MAX_JSON_DEPTH;
    }
}
