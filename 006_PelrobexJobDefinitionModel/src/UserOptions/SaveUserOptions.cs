// Missing types (named by 012's api/useroptions/save controller, declared nowhere): its request and response.
namespace Pelrobex.JobDefinition.Model.UserOptions
{
    public class SaveUserOptionsRequest
    {
    }

    public class SaveUserOptionsResponse
    {
        public bool Success { get; set; }

        public string Message { get; set; }
    }
}
