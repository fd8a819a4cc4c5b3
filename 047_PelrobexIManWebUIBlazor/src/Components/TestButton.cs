/*
 * Runs a test action behind a Syncfusion progress button, tracking in-progress, success and
 * failure states, the error text and the visibility style of a status image. A click starts a
 * timer sized by TimeOutSeconds, awaits the OnClick callback and records the outcome. For ordinary
 * actions the progress ends at once. For long-running ones the button stays in progress until
 * EndProgress is called again, which stops and disposes the timer, ends the spinner and
 * re-renders.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor;
using Syncfusion.Blazor.SplitButtons;
using System;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class TestButton : ComponentBase, IDisposable
{
    private const string DEFAULT_BUTTON_TEXT = "Test";
    private const int DEFAULT_TIMEOUT_SECONDS = 60;
    private const string IMAGE_SHOWN_STYLE = "display:block";
    private const string IMAGE_HIDDEN_STYLE = "display:none";

    private string _exceptionMessage;
    private string _imageStyle;
    private System.Timers.Timer _timer;
    /// <summary>
    /// State that EndProgress restores when the button is still marked in progress as it finishes.
    /// </summary>
    private TestButtonState _suppliedButtonState;
    protected SfProgressButton _progressButton;


    [Parameter]
    public EventCallback OnClick { get; set; }

    [Parameter]
    public bool HandleExceptions { get; set; }

    [Parameter]
    public bool IsLongRunning { get; set; }

    [Parameter]
    public string ButtonText { get; set; } = DEFAULT_BUTTON_TEXT;

    [Parameter]
    public TestButtonState ButtonState { get; set; }

    [Parameter]
    public int TimeOutSeconds { get; set; } = DEFAULT_TIMEOUT_SECONDS;

    [Parameter]
    public bool Enabled { get; set; } = true;

    [Parameter]
    public bool ScrollableErrors { get; set; }

    [Parameter]
    public bool ShowInlineError { get; set; }

    protected async Task OnClickAsync()
    {
        _imageStyle = IMAGE_HIDDEN_STYLE;
        ButtonState = TestButtonState.InProgress;
        _exceptionMessage = string.Empty;
        // TimeSpan normalises the seconds, so 90 gives a 1 minute 30 second interval.
        _timer = new System.Timers.Timer(new TimeSpan(0, 0, TimeOutSeconds));
        _timer.Elapsed += new System.Timers.ElapsedEventHandler(TimerElapsed);
        _timer.Start();

        try
        {
            await OnClick.InvokeAsync();
            // A long-running action keeps the InProgress state after the callback returns, so a
            // later EndProgress call decides the final state.
            if (!IsLongRunning)
            {
                ButtonState = TestButtonState.Success;
            }
        }
        catch (Exception exception)
        {
            _imageStyle = IMAGE_SHOWN_STYLE;
            ButtonState = TestButtonState.Failure;
            // The exception is swallowed either way. It only sets Failure, and when exceptions are
            // handled its message is kept for display.
            if (!HandleExceptions)
            {
                StateHasChanged();
            }
            else
            {
                _exceptionMessage = exception.Message;
            }
        }
        finally
        {
            // Long-running actions skip this, so their timer and spinner stay active until
            // EndProgress is called separately.
            if (!IsLongRunning)
            {
                await EndProgress();
            }
        }
    }

    internal async Task EndProgress()
    {
        // Success and Failure set above are kept; only an unfinished state is replaced.
        if (ButtonState == TestButtonState.InProgress)
        {
            ButtonState = _suppliedButtonState;
        }

        _imageStyle = IMAGE_SHOWN_STYLE;
        _timer?.Stop();
        _timer?.Dispose();
        await _progressButton.EndProgressAsync();
        // InvokeAsync moves the re-render onto the renderer's dispatcher, so callers off that
        // context can use this method.
        await InvokeAsync(StateHasChanged);
    }
}
