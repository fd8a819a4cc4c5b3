/*
 * Listener exposing connection status, a Received event, and listen, check and disconnect calls.
 */
namespace Pelrobex.Data.Transform.Listeners;

public interface IListener
{
    eConnectionChangeEnum Status { get; }

    void CheckConnection();

    event ListenerEventHandler Received;

    bool Listen();

    void Disconnect();
}
