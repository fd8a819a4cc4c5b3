/*
 * Creates the transform controller for a transform type by invoking the delegate registered under
 * that key with the definition, transaction factory and design-mode flag. Lookup and construction
 * failures become NotSupportedException or IoCLoadException.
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

    public class TransformControllerFactory : ITransformControllerFactory
    {
        private readonly
            IIndex<TransformTypes, Func<TransformDefinition, TransactionFactory, bool, ITransformController>>
            _factory;

        public TransformControllerFactory(
            IIndex<TransformTypes, Func<TransformDefinition, TransactionFactory, bool, ITransformController>> factory)
        {
            _factory = factory;
        }

        public ITransformController Get(TransformTypes transformType, TransformDefinition inputDefinition,
            TransactionFactory transactionFactory, bool designMode)
        {
            try
            {
                // The index throws ComponentNotRegisteredException when no controller is keyed by
                // this transform type.
                return _factory[transformType].Invoke(inputDefinition, transactionFactory, designMode);
            }
            catch (ComponentNotRegisteredException)
            {
                // Both error messages take the transform id from the transaction factory's
                // definition, not from the inputDefinition argument.
                throw new NotSupportedException(string.Format(TransformRsrc.TFM_CTL_NOT_SUPPORTED,
                    transactionFactory.TransformDefinition.TransformId, transformType));
            }
            catch (Exception e)
            {
                Exception innerE = e.Unwrap();

                throw new IoCLoadException(string.Format(TransformRsrc.TFM_CTL_COULD_NOT_LOAD,
                    transactionFactory.TransformDefinition.TransformId, Environment.NewLine, innerE.Message));
            }
        }
    }
}
