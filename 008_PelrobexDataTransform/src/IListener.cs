/*
 * Contract for listeners: initialise, check the connection, listen for Received events, then
 * disconnect.
 */
namespace Pelrobex.Data.Transform
{
    using Pelrobex.JobDefinition;

    public interface IListener
    {
        void Initialise(string hashId,TransformDefinition tfmDef);
        eConnectionChangeEnum Status { get; }
        void CheckConnection();
        event ListenerEventHandler Received;
		bool Listen();
        void Disconnect();
    }
}
