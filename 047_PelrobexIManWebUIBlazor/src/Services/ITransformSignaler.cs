namespace Pelrobex.IManWebUI.Blazor.Services;

public interface ITransformSignaler : IAsyncDisposable
{
    /// <summary>
    /// Broadcasts a transform hash change so the browser can pick up newly fetched or created transform data
    /// </summary>
    /// <param name="transformHash">Transform hash of the data being broadcast</param>
    /// <param name="transformId">Transform Id of the data being broadcast</param>
    Task SignalTransformIdChangedAsync(string transformHash, string transformId);
    
    /// <summary>
    /// Every signal carries the transform hash so receivers can match the affected transform.
    /// </summary>
    Task SignalTransformCommentChangedAsync(string transformHash, string transformComment);

    /// <summary>
    /// Asks whoever shows this transform to close its tab.
    /// </summary>
    Task SignalCloseTabAsync(string transformHash);
}
