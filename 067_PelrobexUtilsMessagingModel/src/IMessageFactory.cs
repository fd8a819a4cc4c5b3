/*
 * Declares how typed messages are built, either empty or around a given body, with optional JSON
 * serializer settings.
 */
#nullable enable
using System.Text.Json;

namespace Pelrobex.Utils.Messaging.Model
{
    public interface IMessageFactory : IMessageSystemEntity
    {
        IMessage<T> Create<T>(JsonSerializerOptions? jsonSerializerOptions = null);
        IMessage<T> Create<T>(T body, JsonSerializerOptions? jsonSerializerOptions = null);
    }
}
