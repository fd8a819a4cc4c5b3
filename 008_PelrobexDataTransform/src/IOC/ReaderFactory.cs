/*
 * Creates the input reader for a read transform, chosen by the transform's sub-type through a
 * keyed delegate index. Non-read transforms are refused, an unregistered reader type gives
 * NotSupportedException, and any other failure gives IoCLoadException.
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
    using IBaseReader = Pelrobex.Connectors.IBaseReader;

    public class ReaderFactory : IReaderFactory
    {
        private readonly IIndex<eInputReaderType, Func<TransformDefinition, IOControllerAdapter, bool, IBaseReader>>
            _factory;

        public ReaderFactory(
            IIndex<eInputReaderType, Func<TransformDefinition, IOControllerAdapter, bool, IBaseReader>> readerFactory)
        {
            _factory = readerFactory;
        }

        public IBaseReader Get(TransformDefinition transformDefinition, IOControllerAdapter ioController,
            bool designMode)
        {
            // This check is outside the try, so a non-read transform gets its
            // NotSupportedException directly with the transform type in the message.
            ExceptionExtensions.Check<NotSupportedException>(transformDefinition.TransformType == TransformTypes.eRead,
                TransformRsrc.READ_NOT_SUPPORTED, transformDefinition.TransformType);

            // The sub-type is converted to the reader enum key; a failed conversion is thrown
            // here, outside the try block below.
            eInputReaderType ioReaderType = Converter.ConvertTo<eInputReaderType>(transformDefinition.TransformSubType);

            try
            {
                // The delegate receives the IO controller and the design-mode flag unchanged.
                return _factory[ioReaderType].Invoke(transformDefinition, ioController, designMode);
            }
            catch (ComponentNotRegisteredException)
            {
                throw new NotSupportedException(string.Format(TransformRsrc.RDR_NOT_SUPPORTED,
                    transformDefinition.TransformId, ioReaderType));
            }
            catch (Exception e)
            {
                // Errors raised while the reader is being built land here, reported with the
                // transform id and the unwrapped message.
                Exception innerE = e.Unwrap();

                throw new IoCLoadException(string.Format(TransformRsrc.RDR_COULD_NOT_LOAD,
                    transformDefinition.TransformId, Environment.NewLine, innerE.Message));
            }
        }
    }
}
