/*
 * Builds the one JsonSerializerOptions instance used to write and read control queue messages. A
 * type-info modifier ties the interface IHttpListenerUpdatableRequest to five command types, so a
 * body sent as one of them can be read back through the interface by ControlQueueReceiver.
 * ControlQueueSender writes with these same options.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange.Control
{
    using System.Text.Json;
    using System.Text.Json.Serialization.Metadata;
    using Pelrobex.Data.Repository.Converters;
    using Pelrobex.Data.Repository.Integration;

    public static class ControlCommandJsonSerializerOptions
    {
        private static JsonSerializerOptions _options;
        /// <summary>
        /// _options is still null when this initializer runs, so CreateOptions always runs once
        /// during type initialization and stores the same instance in both fields.
        /// </summary>
        public static JsonSerializerOptions Default = _options ?? CreateOptions();

        private static JsonSerializerOptions CreateOptions()
        {
            _options = new JsonSerializerOptions
            {
                TypeInfoResolver = new DefaultJsonTypeInfoResolver
                {
                    Modifiers =
                    {
                        JsonSerializerExtensions.AddDerivedTypes(
                            typeof(IHttpListenerUpdatableRequest),
                            new[] 
                            { 
                                typeof(Data.Repository.HttpListenerEndpoints.AddUpdateCommand),
                                typeof(Data.Repository.HttpListenerEndpoints.DeleteCommand),
                                typeof(Data.Repository.HttpListenerEndpoints.AssociateJobCommand),
                                typeof(Data.Repository.HttpListenerEndpoints.DisassociateJobCommand),
                                typeof(Data.Repository.Integration.AddUpdateCommand)
                            }
                        )
                    }
                }
            };

            return _options;
        }
    }
}
