namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Chat;

using System.Linq;
using Pelrobex.IManWebUI.Blazor.Model;

/// <summary>
/// The chat panel's stream handling (the updates 086 sends: text, toolStart, toolResult, routerResult, done,
/// error), the run's stop and a new conversation, and the labels the turns show.
/// </summary>
public partial class ChatPanel
{
    /// <summary>Applies one streamed update to the live assistant turn.</summary>
    private void HandleStreamUpdate(ChatStreamUpdate update, ChatTurn liveTurn)
    {
        switch (update.Type)
        {
            case STREAM_TYPE_TEXT:
                liveTurn.Content += update.Text;
                // Text arrives in small deltas; rendering is throttled so the page stays responsive.
                if ((DateTime.UtcNow - _lastTextRenderUtc).TotalMilliseconds < TEXT_RENDER_THROTTLE_MS)
                    return;
                _lastTextRenderUtc = DateTime.UtcNow;
                break;
            case STREAM_TYPE_TOOL_START:
                liveTurn.Invocations.Add(new LiveToolInvocation
                {
                    ToolName = update.ToolName, ArgumentsJson = update.ArgumentsJson, IsPending = true
                });
                break;
            case STREAM_TYPE_TOOL_RESULT:
                LiveToolInvocation? invocation = liveTurn.Invocations.LastOrDefault(i => i.IsPending && i.ToolName == update.ToolName)
                                                 ?? liveTurn.Invocations.LastOrDefault(i => i.IsPending);
                if (invocation is null)
                {
                    invocation = new LiveToolInvocation { ToolName = update.ToolName };
                    liveTurn.Invocations.Add(invocation);
                }
                invocation.ResultJson = update.ResultJson;
                invocation.IsError = update.IsError == true;
                invocation.ErrorMessage = update.ErrorMessage;
                invocation.IsPending = false;
                break;
            case STREAM_TYPE_ROUTER_RESULT:
                liveTurn.Mode = update.Mode;
                break;
            case STREAM_TYPE_DONE:
                if (!string.IsNullOrEmpty(update.AssistantText))
                    liveTurn.Content = update.AssistantText;
                if (!string.IsNullOrEmpty(update.ConversationId))
                    _conversationId = update.ConversationId;
                DispatchPostToolActions(update.ToolInvocations);
                break;
            case STREAM_TYPE_ERROR:
                liveTurn.ErrorMessage = string.IsNullOrEmpty(update.Message) ? GENERIC_ERROR_MESSAGE : update.Message;
                liveTurn.Retryable = update.Retryable == true;
                if (liveTurn.Retryable && update.RetryAfterSeconds is > 0)
                    _ = RetryWithCountdown(liveTurn, update.RetryAfterSeconds.Value);
                break;
            default:
                // Unknown update types are tolerated.
                return;
        }

        StateHasChanged();
    }

    /// <summary>The mode the router gave the latest assistant turn, handed back with the next message.</summary>
    private string? LastKnownMode() =>
        _turns.LastOrDefault(t => t.Role == ChatAuthorRole.Assistant && !string.IsNullOrEmpty(t.Mode))?.Mode;

    /// <summary>Leaves the history view with an empty conversation under a new id.</summary>
    private void StartNewConversation()
    {
        if (_isSending)
            return;
        _turns.Clear();
        _conversationId = Guid.NewGuid().ToString();
        _errorMessage = null;
        _showHistory = false;
    }

    /// <summary>Stops the running send; the stream ends as cancelled.</summary>
    private void StopRun() => _cts?.Cancel();

    private static string ToolRunSummary(ChatTurn turn)
    {
        int done = turn.Invocations.Count(i => !i.IsPending);
        int failed = turn.Invocations.Count(i => i.IsError);
        string summary = $"{done} of {turn.Invocations.Count} tool call{(turn.Invocations.Count == 1 ? "" : "s")} complete";
        return failed > 0 ? $"{summary}, {failed} failed" : summary;
    }

    private static string WorkingLabel(ChatTurn turn)
    {
        LiveToolInvocation? running = turn.Invocations.LastOrDefault(i => i.IsPending);
        return running is null ? "Working…" : $"Running {running.ToolName}…";
    }

    private static string RatingTooltip(int rating) => rating switch
    {
        1 => "Poor",
        2 => "Fair",
        3 => "Good",
        4 => "Very good",
        _ => "Excellent",
    };
}
