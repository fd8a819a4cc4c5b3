// Stand-in for Anthropic.SDK's RateLimitsExceeded: the exception a rate-limited call raises, with the
// delay the API asks for before a retry.
namespace Anthropic.SDK;

public class RateLimitsExceeded : Exception
{
    public RateLimitsExceeded(string message, RateLimits rateLimits) : base(message)
    {
        RateLimits = rateLimits;
    }

    public RateLimits RateLimits { get; }
}

public class RateLimits
{
    public TimeSpan? RetryAfter { get; set; }
}
