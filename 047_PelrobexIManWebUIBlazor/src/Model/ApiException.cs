using System;
using System.Runtime.Serialization;

namespace Pelrobex.IManWebUI.Blazor.Model;

using System.Collections.Generic;

// Contains the properties of a ProblemDetails object plus those returned by ASP.NET Core validation.

/// <summary>Application exception with HTTP status code and problem-details fields
/// for ASP.NET Core ProblemDetails/validation responses.</summary>
[Serializable]
public class ApiException : Exception, ISerializable
{
    /// <summary>
    /// These key names are declared for serialization of the problem-details fields below; they
    /// must stay in step with the property names.
    /// </summary>
    private const string TITLE_PROP = "Title";
    private const string STATUS_PROP = "Status";
    private const string DETAIL_PROP = "Detail";
    private const string ERRORS_PROP = "Errors";

    /// <summary>
    /// Title, Status, Detail and Errors mirror the ASP.NET Core ProblemDetails and validation
    /// response shape.
    /// </summary>
    public string Title { get; set; }
    public int Status { get; set; }
    public string Detail { get; set; }
    public IReadOnlyDictionary<string, string[]> Errors { get; set; }

    public ApiException()
    {
    }

    public ApiException(string message)
        : base(message)
    {
    }

    public ApiException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
