namespace Pelrobex.Authorization.Data.Models.Responses;

/// <summary>An error answer: its status code and message.</summary>
public class ResponseBase
{
    public ResponseBase(int statusCode, string message)
    {
        StatusCode = statusCode;
        Message = message;
    }

    public int StatusCode { get; }

    public string Message { get; }
}

/// <summary>A 400 answer with the messages of what was wrong.</summary>
public class BadRequestResponse : ResponseBase
{
    public BadRequestResponse() : this(new List<string>())
    {
    }

    public BadRequestResponse(List<string> errorMessages) : base(400, "The request is not valid.")
    {
        ErrorMessages = errorMessages;
    }

    public List<string> ErrorMessages { get; }
}

/// <summary>A 404 answer.</summary>
public class NotFoundResponse : ResponseBase
{
    public NotFoundResponse(string message) : base(404, message)
    {
    }
}
