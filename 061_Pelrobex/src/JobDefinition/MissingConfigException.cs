using System;
using System.Runtime.Serialization;

namespace Pelrobex.JobDefinition
{
  /// <summary>
  /// Custom exception to indicate that the username or password or any other configuration is missing.
  /// </summary>
  [Serializable]
  public class MissingConfigException : Exception, ISerializable
  {
    #region Private Constants

    /// <summary>
    /// These keys must match between GetObjectData and the serialization constructor, or the values
    /// are lost on a round trip.
    /// </summary>
    private const string SERIALIZE_CONFIG_KEY = "config";
    private const string SERIALIZE_TFMID_KEY = "tfmId";

    #endregion Private Constants

    #region Private Readonly Fields

    /// <summary>
    /// Both values are kept apart from the base message because Message is built from them on each
    /// read.
    /// </summary>
    private readonly string _config;
    private readonly string _tfmId;

    #endregion Private Readonly Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MissingConfigException"/> class.
    /// </summary>
    ///
    /// <param name="config">The configuration entry that was missing.</param>
    /// <param name="transformId">The transform configuration ID.</param>
    public MissingConfigException(string config, string transformId)
    {
      _config = config;
      _tfmId = transformId;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MissingConfigException"/> class.
    /// </summary>
    ///
    /// <param name="config">The configuration entry that was missing.</param>
    /// <param name="transformId">The transform configuration ID.</param>
    /// <param name="inner">Inner exception, or null.</param>
    public MissingConfigException(string config, string transformId, Exception inner) : base(string.Empty, inner)
    {
      _config = config;
      _tfmId = transformId;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MissingConfigException"/> class.
    /// </summary>
    /// <param name="info">The info container.</param>
    /// <param name="context">The context of the serialization.</param>
    /// <exception cref="ArgumentNullException">If the info container is null.</exception>
    protected MissingConfigException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      _config = info.GetString(SERIALIZE_CONFIG_KEY);
      _tfmId = info.GetString(SERIALIZE_TFMID_KEY);
    }

    #endregion Constructors

    #region Overrides of Exception

    /// <summary>
    /// Gets a message that describes the current exception.
    /// </summary>
    ///
    /// <value>
    /// The error message that explains the reason for the exception, or an empty string(""). 
    /// </value>
    public override string Message =>
      string.Format(JobDefinitionRsrc.MISSING_EMPTY_CONFIG_VALUE, _config, _tfmId);

    /// <summary>
    /// Information about how to serialize/deserialize the object.
    /// </summary>
    /// <param name="info">The info container.</param>
    /// <param name="context">The context of the serialization.</param>
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue(SERIALIZE_CONFIG_KEY, _config);
      info.AddValue(SERIALIZE_TFMID_KEY, _tfmId);
    }

    #endregion Overrides of Exception
  }
}
