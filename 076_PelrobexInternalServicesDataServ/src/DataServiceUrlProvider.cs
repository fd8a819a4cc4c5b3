/*
 * Holds the data service base URL and rejects null, empty or whitespace-only values when it is
 * constructed.
 */
using System;

namespace Pelrobex.InternalServices.DataService.Client;

public class DataServiceUrlProvider
{
    public string BaseUrl { get; }

    public DataServiceUrlProvider(string baseUrl)
    {
        if (string.IsNullOrWhiteSpace(baseUrl))
        {
            throw new ArgumentException("Base URL cannot be null or empty.", nameof(baseUrl));
        }

        BaseUrl = baseUrl;
    }
}
