/*
 * Creates the IO controller adapter for a transform by looking up a factory delegate keyed by the
 * controller type in the definition. A definition with no IO controller is refused with
 * NotSupportedException before any lookup. A missing registration becomes NotSupportedException,
 * and any other failure becomes IoCLoadException carrying the transform id and the unwrapped
 * message.
 */
namespace Pelrobex.Data.Transform.IOC
{
    using Autofac;
    using Autofac.Core.Registration;
    using Autofac.Features.Indexed;
    using Pelrobex.JobDefinition;
    using Pelrobex.Resources;
    using Pelrobex.Utils;
    using System;

    public class IOControllerFactory
    {
        private readonly IIndex<IOControllerType, Func<TransformDefinition, PropertyHelper, IOControllerAdapter>>
            _factory;

        public IOControllerFactory(
            IIndex<IOControllerType, Func<TransformDefinition, PropertyHelper, IOControllerAdapter>>
                factory)
        {
            _factory = factory;
        }

        public IOControllerAdapter Get(TransformDefinition transformDefinition)
        {
            // This check sits outside the try, so its NotSupportedException, reporting the type as
            // "Undefined", reaches the caller unwrapped.
            ExceptionExtensions.Check<NotSupportedException>(transformDefinition.HasIOController,
                TransformRsrc.IO_CTL_NOT_SUPPORTED,
                transformDefinition.TransformId, "Undefined");

            IOControllerType ioControllerType = transformDefinition.IOController.Type;

            try
            {
                // The index lookup throws ComponentNotRegisteredException when nothing is keyed by
                // this type; the delegate gets the definition and the controller's own options.
                return _factory[ioControllerType].Invoke(transformDefinition, transformDefinition.IOController.Options);
            }
            catch (ComponentNotRegisteredException)
            {
                // Caught before the general handler, so an unregistered type is reported as
                // unsupported rather than as a load failure.
                throw new NotSupportedException(string.Format(TransformRsrc.IO_CTL_NOT_SUPPORTED,
                    transformDefinition.TransformId, ioControllerType));
            }
            catch (Exception e)
            {
                Exception innerE = e.Unwrap();

                throw new IoCLoadException(string.Format(TransformRsrc.IO_CTL_COULD_NOT_LOAD,
                    transformDefinition.TransformId, Environment.NewLine, innerE.Message));
            }
        }
    }
}
