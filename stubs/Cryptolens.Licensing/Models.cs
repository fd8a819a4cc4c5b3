// Stand-in for the request and result models of SKM.V3.Models (Cryptolens.Licensing, not served), as the
// licence calls of SKM.V3.Methods.Key take and return them.
namespace SKM.V3.Models
{
    public enum ResultType
    {
        Success,
        Error
    }

    public class BasicResult
    {
        public ResultType Result { get; set; }
        public string Message { get; set; }
    }

    public class KeyInfoResult : BasicResult
    {
        public LicenseKey LicenseKey { get; set; }
    }

    public class CreateKeyResult : BasicResult
    {
        public string Key { get; set; }
    }

    public class ActivateModel
    {
        public int ProductId { get; set; }
        public string Key { get; set; }
        public bool Sign { get; set; }
        public string MachineCode { get; set; }
        public bool Metadata { get; set; }
        public string FriendlyName { get; set; }
    }

    public class CreateTrialKeyModel
    {
        public int ProductId { get; set; }
        public string MachineCode { get; set; }
        public string FriendlyName { get; set; }
    }

    public class DeactivateModel
    {
        public int ProductId { get; set; }
        public string Key { get; set; }
        public string MachineCode { get; set; }
    }
}
