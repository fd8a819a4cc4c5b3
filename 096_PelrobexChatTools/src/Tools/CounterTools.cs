/*
 * Creates numbered counters for the AI tool layer through the persistence client. CreateCounter
 * validates the id, description, numeric ranges and affix lengths. It then asks the client whether
 * the id exists, upserts only when it does not, and returns the settings the server saved as JSON.
 * Validation failures and client exceptions come back as returned strings rather than thrown
 * exceptions.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Chat.Tools.Tools;
using Pelrobex.Data.Model.Counters;

namespace Pelrobex.Chat.Tools.Tools;

public class CounterTools
{
    /// <summary>
    /// Limits prefix and suffix length: a 13-character prefix is refused, while a null or empty
    /// affix passes.
    /// </summary>
    private const int MAX_AFFIX_LENGTH = 12;

    private readonly IEntityPersistenceCountersClient _client;

    public CounterTools(IEntityPersistenceCountersClient client)
    {
        _client = client;
    }

    // Creates a new counter after validating its settings; an id that already
    // exists is refused rather than overwritten.
    public async Task<string> CreateCounter(
        string counterId,
        string description,
        int startingValue = 1,
        string? prefix = null,
        string? suffix = null,
        int counterLength = 8,
        int step = 1)
    {
        if (string.IsNullOrWhiteSpace(counterId))
        {
            return ToolError.Json("counterId must be non-empty.");
        }

        // The trimmed id is used for the policy check, the existence probe and the saved record,
        // so ' inv ' and 'inv' address the same counter.
        string trimmedId = counterId.Trim();

        // CheckDescription runs only when the id check returns null, so at most one problem comes
        // back, the id's first.
        string? idProblem = SetupIdPolicy.Check(trimmedId, "counterId")
            ?? SetupIdPolicy.CheckDescription(description);
        if (idProblem is not null)
        {
            return idProblem;
        }

        if (startingValue < 1)
        {
            return ToolError.Json("startingValue must be at least 1.");
        }

        // Both counterLength and step are later cast to byte, so this range keeps the cast
        // lossless; 256 would otherwise wrap to 0.
        if (counterLength is < 1 or > 255)
        {
            return ToolError.Json("counterLength must be between 1 and 255.");
        }

        if (step is < 1 or > 255)
        {
            return ToolError.Json("step must be between 1 and 255.");
        }

        if (prefix is not null && prefix.Length > MAX_AFFIX_LENGTH)
        {
            return ToolError.Json($"prefix allows at most {MAX_AFFIX_LENGTH} characters.");
        }

        if (suffix is not null && suffix.Length > MAX_AFFIX_LENGTH)
        {
            return ToolError.Json($"suffix allows at most {MAX_AFFIX_LENGTH} characters.");
        }

        try
        {
            // The client upserts, so adding would silently overwrite an existing
            // counter. Probe first.
            if (await _client.GetAsync(trimmedId) is not null)
            {
                return ToolError.Json(
                    $"Counter '{trimmedId}' already exists. The server upserts, so creating over it would overwrite; pick another id.");
            }

            // Null prefix, suffix and description are saved as empty strings.
            CounterDto? created = await _client.AddOrUpdateAsync(new CounterDto
            {
                CounterId = trimmedId,
                Description = description ?? string.Empty,
                Prefix = prefix ?? string.Empty,
                Suffix = suffix ?? string.Empty,
                StartingValue = startingValue,
                CounterLength = (byte)counterLength,
                Step = (byte)step,
            });

            // A null reply from the client counts as a failure even though no exception was
            // thrown.
            if (created is null)
            {
                return ToolError.Json($"The server did not confirm the counter '{trimmedId}'.");
            }

            // Echoes what the server stored, not the inputs, plus a usage snippet built from the
            // stored id and a flag saying the counter cannot be used in ForEach body rows.
            return JsonSerializer.Serialize(new
            {
                counterId = created.CounterId,
                description = created.Description,
                prefix = created.Prefix,
                suffix = created.Suffix,
                startingValue = created.StartingValue,
                counterLength = created.CounterLength,
                step = created.Step,
                repositoryUseSnippet = $"GetCounterSequence(\"{created.CounterId}\") in a Map field expression",
                cannotBeUsedInForEachBodyRows = true,
            });
        }
        catch (Exception ex)
        {
            // Covers exceptions from both the existence probe and the upsert.
            return ToolError.Json(ex.Message);
        }
    }
}
