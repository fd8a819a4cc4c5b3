namespace Pelrobex.Data.Repository.WebBehaviours
{
    using MediatR;
    using Pelrobex.Data.Model.WebBehaviours;
    
    /// <summary>
    ///     Defines the <see cref="GetWebBehaviourByIdRequest" />
    /// </summary>
    [System.Serializable]
    public class GetWebBehaviourByIdRequest : IRequest<WebBehaviourDto>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="GetWebBehaviourByIdRequest" /> class.
        /// </summary>
        /// <param name="webserviceBehaviourId">The webserviceBehaviourId<see cref="string" /></param>
        /// <param name="options">The options<see cref="GetWebBehaviourOptions" /></param>
        public GetWebBehaviourByIdRequest(string webserviceBehaviourId, GetWebBehaviourOptions options = GetWebBehaviourOptions.None)
        {
            // Stored as given; a null or empty id is not rejected here.
            WebserviceBehaviourId = webserviceBehaviourId;
            // Defaults to None when the caller omits it.
            Options = options;
        }

        /// <summary>
        ///     Gets the WebserviceBehaviourId.
        /// </summary>
        public string WebserviceBehaviourId { get; }
        
        /// <summary>
        ///     Gets the Options.
        /// </summary>
        public GetWebBehaviourOptions Options { get; }
    }
}
