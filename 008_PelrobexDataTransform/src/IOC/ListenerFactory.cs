/*
 * Creates a listener for a controller type by invoking the delegate registered under that key with
 * the hash id and transform definition.
 */
namespace Pelrobex.Data.Transform.IOC
{
    using Autofac;
    using Autofac.Core.Registration;
    using Autofac.Features.Indexed;
    using Pelrobex.Data.Transform.Listeners;
    using Pelrobex.JobDefinition;
    using Pelrobex.Resources;
    using Pelrobex.Utils;
    using System;

    public class ListenerFactory : IListenerFactory
    {
        private readonly IIndex<IOControllerType, Func<string, TransformDefinition, IListener>> _factory;

        public ListenerFactory(IIndex<IOControllerType, Func<string, TransformDefinition, IListener>> factory)
        {
            _factory = factory;
        }

        public IListener GetListener(IOControllerType controllerType, string hashId,
            TransformDefinition transformDefinition)
        {
            try
            {
                // The index throws ComponentNotRegisteredException for an unregistered type,
                // handled below as unsupported.
                return _factory[controllerType].Invoke(hashId, transformDefinition);
            }
            catch (ComponentNotRegisteredException)
            {
                // The message names the type through ResourceEnumConverter, not the raw enum
                // value.
                throw new NotSupportedException(string.Format(TransformRsrc.LISTENER_TYPE_NOT_SUPPORTED,
                    ResourceEnumConverter.ConvertToString(controllerType)));
            }
            catch (Exception e)
            {
                Exception innerE = e.Unwrap();

                // Any other failure, such as one raised by the listener's constructor, reuses the
                // IO controller load message with the transform id and unwrapped text.
                throw new IoCLoadException(string.Format(TransformRsrc.IO_CTL_COULD_NOT_LOAD,
                    transformDefinition.TransformId, Environment.NewLine, innerE.Message));
            }
        }
    }
}
