/*
 * Supplies Autofac registrations on demand for connector services, meaning the four interfaces in
 * _connectorTypes and any subtype of them, whose implementation type is found at run time from an
 * assembly name. For a matching service, RegistrationsFor builds a registration whose activator
 * runs LoadDelegate when the service is resolved. That delegate asks the connector loader factory
 * for the concrete type and fills its first declared constructor through ResolveParameter. It then
 * creates the object with ObjectLoaderProvider. Resolve parameters must be NamedParameters, one of
 * them named "assemblyName".
 */
namespace Pelrobex.Data.Transform.IOC
{
    using Autofac;
    using Autofac.Core;
    using Autofac.Core.Activators.Delegate;
    using Autofac.Core.Lifetime;
    using Autofac.Core.Registration;
    using Pelrobex.Connectors;
    using Pelrobex.Connectors.Runtime;
    using Pelrobex.JobDefinition;
    using Pelrobex.Resources;
    using Pelrobex.Utils;
    using Pelrobex.Utils.Reflection;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public class ConnectorRegistrationSource : IRegistrationSource
    {
        /// <summary>
        /// The reflection lookup of the generic GetConnectorType method runs once, on first use,
        /// and is shared by every load.
        /// </summary>
        private static readonly Lazy<MethodInfo> _loadMethodInfo =
            new Lazy<MethodInfo>(GetConnectorTypeMethod);

        /// <summary>
        /// A requested type matches when it is one of these interfaces or derives from one, because
        /// the check is t.IsAssignableFrom(service type).
        /// </summary>
        private static readonly Type[] _connectorTypes =
            {typeof(IOControllerAdapter), typeof(IConnectorReader), typeof(Pelrobex.Connectors.ITransformProcess), typeof(ICustomLookup)};

        public IEnumerable<IComponentRegistration> RegistrationsFor(
            Service service, Func<Service, IEnumerable<ServiceRegistration>> registrationAccessor)
        {
            // Any other service, a keyed one included, gets an empty result, so Autofac falls back to its normal
            // registrations.
            if (!(service is TypedService swt) || !_connectorTypes.Any(t => t.IsAssignableFrom(swt.ServiceType)))
                return Enumerable.Empty<IComponentRegistration>();

            // Each call gets a new id; with InstanceSharing.None every resolve creates a new
            // object, and OwnedByLifetimeScope makes the current scope dispose it.
            ComponentRegistration rz =
                new ComponentRegistration(
                    Guid.NewGuid(),
                    new DelegateActivator(swt.ServiceType, LoadDelegate(swt)),
                    new CurrentScopeLifetime(),
                    InstanceSharing.None,
                    InstanceOwnership.OwnedByLifetimeScope,
                    new[] {service},
                    new Dictionary<string, object>());

            return new IComponentRegistration[] {rz};
        }

        private static Func<IComponentContext, IEnumerable<Parameter>, object> LoadDelegate(IServiceWithType swt)
        {
            return (context, parameters) =>
            {
                IConnectorByRuntimeLoaderFactory connectorLoaderFactory =
                    context.Resolve<IConnectorByRuntimeLoaderFactory>();

                if (connectorLoaderFactory == null)
                {
                    throw new CustomConnectorLoadException(
                        "Error whilst loading connector. Cannot resolve [IConnectorByRuntimeLoaderFactory].");
                }

                NamedParameter nameParameter = GetNamedParameter(parameters, "assemblyName");
                string name = nameParameter.Value?.ToString();
                // GetConnectorType is closed over the requested service type and invoked on the
                // resolved factory by reflection, so that factory must be a
                // ConnectorByRuntimeLoaderFactory for Invoke to succeed.
                MethodInfo methodInfo = _loadMethodInfo.Value.MakeGenericMethod(swt.ServiceType);
                Type t = (Type) methodInfo.Invoke(connectorLoaderFactory, new[] {nameParameter.Value});

                // Only the first declared constructor is used; a type with several gets no choice
                // between them.
                ConstructorInfo constructor = t.GetDeclaredConstructors().FirstOrDefault();

                if (constructor == null)
                    throw new CustomConnectorLoadException(
                        string.Format(TransformRsrc.IOC_CONNECT_NO_CONSTRUCTOR, nameParameter.Value));

                // Parameters resolve in the constructor's declared order, so the array lines up
                // with the constructor signature.
                object[] constructorParams =
                    (from constructorParam in constructor.GetParameters()
                        select ResolveParameter(context, parameters, constructorParam, name)).ToArray();

                return context.Resolve<ObjectLoaderProvider>().LoadObject<object>(
                    t.Assembly,
                    t.FullName,
                    constructorParams);
            };
        }

        private static object ResolveParameter(IComponentContext context, IEnumerable<Parameter> resolveParameters,
            ParameterInfo parameterInfo, string assemblyName)
        {
            try
            {
                // These two enum types come from the TransformDefinition among the resolve
                // parameters rather than from a parameter or the container: the audit error action
                // and an update-operation option.
                if (parameterInfo.ParameterType == typeof(eTransformErrorAction))
                {
                    return (GetParameterByType(resolveParameters, typeof(TransformDefinition)).Value as
                        TransformDefinition).AuditDefinition.ErrorAction;
                }

                if (parameterInfo.ParameterType == typeof(eERPUpdateOperation))
                {
                    return (GetParameterByType(resolveParameters, typeof(TransformDefinition)).Value as
                            TransformDefinition)
                        .Options
                        .GetProperty<eERPUpdateOperation>(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT);
                }

                // Matching is on exact runtime type, so a parameter whose value is a subclass of
                // the required type is not picked and the container is asked instead.
                NamedParameter parameter = GetParameterByType(resolveParameters, parameterInfo.ParameterType);

                if (parameter != null)
                    return parameter.Value;
                return context.Resolve(parameterInfo.ParameterType, resolveParameters);
            }
            catch (Exception e)
            {
                // Every failure, including a missing TransformDefinition, is reported with the
                // assembly name, the constructor parameter name and the unwrapped inner message.
                Exception innerE = e.Unwrap();

                throw new CustomConnectorLoadException(
                    string.Format(TransformRsrc.IOC_CONNECT_PARAMETER_BIND_EXCEPTION, assemblyName,
                        parameterInfo.Name, Environment.NewLine, innerE.Message));
            }
        }

        private static NamedParameter GetParameterByType(IEnumerable<Parameter> parameters, Type parameterType)
        {
            // Each parameter is cast straight to NamedParameter, so a parameter of any other kind
            // makes this throw; a null value never matches.
            return parameters.FirstOrDefault(npr => ((NamedParameter) npr).Value?.GetType() == parameterType) as
                NamedParameter;
        }

        private static NamedParameter GetNamedParameter(IEnumerable<Parameter> parameters, string parameterName)
        {
            return parameters.FirstOrDefault(npr => ((NamedParameter) npr).Name == parameterName) as NamedParameter;
        }

        private static MethodInfo GetConnectorTypeMethod()
        {
            return typeof(ConnectorByRuntimeLoaderFactory).GetMethod("GetConnectorType");
        }

        /// <summary>
        /// The property has no setter and is never assigned, so Autofac reads false.
        /// </summary>
        public bool IsAdapterForIndividualComponents { get; }
    }
}
