/*
 * Declares the shared connector contracts. It covers how an auth parameter is shown, which
 * three-legged OAuth2 flow a connector uses, and the interfaces through which a connector gives
 * localised version text, its authorisation settings and its license group.
 */
using Pelrobex.Connectors.Exceptions;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Entities;
using System.Collections.Generic;

namespace Pelrobex.Connectors
{
  public enum AuthParameterState
  {
    Visible,
    ReadOnly,
    Hidden,
  }

  public enum ConnectorAuthType
  {
    /// <summary>
    /// The explicit values start at 1, so the enum's default value of zero matches neither flow.
    /// </summary>
    ThreeLeggedOAuth2WithPersistentToken = 1,
    ThreeLeggedOAuth2ProxiedRequest = 2
  }

  public interface IConnectorVersion
  {
    string Description(string language);
    string Comment(string language);
  }

  public interface IConnectorAuthorise
  {
    string AuthoriseId { get; }
    ConnectorAuthType ConnectorAuthType { get; }
    bool AllowUserDefinedScopes { get; }
    bool SupportsRevoke { get; }
    List<ConnectorAuthScope> Scopes { get; }
    List<ConnectorAuthParameter> AdditionalParameters { get; }
  }

  public interface IConnectorLicenseGroup
  {
    string LicenseGroup { get; }
  }
}
