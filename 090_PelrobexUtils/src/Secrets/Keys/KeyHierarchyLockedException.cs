/*
 * Raises a key hierarchy status as an exception whose message is the status's Describe text.
 */
namespace Pelrobex.Utils.Secrets.Keys
{
    public sealed class KeyHierarchyLockedException : SecretProtectionException
    {
        public KeyHierarchyLockedException(KeyHierarchyStatus status)
            : base(status.Describe())
        {
            Status = status;
        }

        public KeyHierarchyStatus Status { get; }
    }
}
