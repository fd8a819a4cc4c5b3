/*
 * Contract for a loader that fills a connector factory instance or returns an assembly connector
 * model. It also supplies a connector's meta extender, a reader and a transform write process for
 * a transform definition and connector record, and a connector Type chosen by a type argument.
 */
using Pelrobex.Connectors;
using Pelrobex.Connectors.Runtime;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Runtime
{
  public interface IConnectorByRuntimeLoader
  {
    void LoadAddin(ConnectorFactoryInstance factoryInstance);

    AssemblyConnectorModel LoadAddin(bool loadMetaData);

    Pelrobex.Connectors.ICustomMetaExtender GetExtender(ConnectorModel connectorModel);

    IConnectorReader LoadConnectorReader(
      TransformDefinition tfmDef,
      SystemConnectorDTO systemConnectorDTO,
      bool designMode);

    ITransformProcess LoadTransformProcess(
      TransformDefinition tfmDef,
      SystemConnectorDTO systemConnectorDTO,
      bool designMode,
      eTransformErrorAction errorAction,
      eERPUpdateOperation updateOperation);

    Type GetConnectorType<T>();
  }
}
