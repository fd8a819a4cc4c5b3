/*
 * Defines the persistent listener endpoint entity and its Fluent NHibernate mapping to the
 * endpoints table. The entity's properties are virtual, which NHibernate needs in order to proxy
 * them. Both constructors call Initialise, so a new instance starts with empty strings, POST, no
 * throttling, a timeout of 60 and an empty user list. The map keys each row by endpoint id plus
 * tenant id and links one custom property set through a foreign key. Web users are tied through a
 * join table whose columns carry the composite keys of both sides.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FluentNHibernate;
using FluentNHibernate.Mapping;
using Pelrobex.Data.Repository.CustomPropertySets;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  [Serializable]
  public class HttpListenerEndpoint : CRUDDomainObject<HttpListenerEndpoint>
  {
    /// <summary>
    /// Parameterless constructor, used by the mapper when it builds new instances with an object
    /// initializer.
    /// </summary>
    public HttpListenerEndpoint()
    {
      Initialise();
    }

    /// <summary>
    /// Passes the session builder to the base class and applies the same defaults.
    /// </summary>
    public HttpListenerEndpoint(ISessionBuilder sessionBuilder)
      : base(sessionBuilder)
    {
      Initialise();
    }

    public virtual string HttpListenerEndpointId { get; set; }
    public virtual string Description { get; set; }
    public virtual HttpMethod HttpMethod { get; set; }
    public virtual string Route { get; set; }
    public virtual string SecondRoute { get; set; }
    public virtual string ErrorMessagePath { get; set; }
    public virtual HttpThrottle HttpThrottleType { get; set; }
    public virtual int? RequestPerSecond { get; set; }
    public virtual int? ResultHttpStatusCode { get; set; }
    public virtual int RequestTimeout { get; set; }
    public virtual bool Trace { get; set; }
    public virtual DateTimeOffset DateCreated { get; set; }
    public virtual DateTimeOffset DateUpdated { get; set; }
    public virtual DateTimeOffset DateDeleted { get; set; }
    public virtual bool AllowAnonymous { get; set; }
    public virtual CustomPropertySet CustomPropertySet { get; set; }
    /// <summary>
    /// Only this class and its subclasses can replace the list, so other code changes membership by
    /// editing the list itself.
    /// </summary>
    public virtual IList<WebUser> WebUsers { get; protected set; }
    public virtual string JobId { get; set; }

    /// <summary>
    /// Looks up the endpoint id and tenant id properties by name, the same pair that forms the
    /// composite key below. If either property is renamed without updating these strings,
    /// GetProperty returns null for it.
    /// </summary>
    protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
    {
      return new[] {GetType().GetProperty("HttpListenerEndpointId"), GetType().GetProperty("TenantId")};
    }

    /// <summary>
    /// Sets the string and nullable fields so a fresh entity fits the not-null columns in the map.
    /// The dates, AllowAnonymous and CustomPropertySet keep their type defaults.
    /// </summary>
    private void Initialise()
    {
      Description    = string.Empty;
      HttpMethod     = HttpMethod.Post;
      Route          = string.Empty;
      SecondRoute    = string.Empty;
      HttpThrottleType = HttpThrottle.eNone;
      RequestPerSecond = null;
      ErrorMessagePath = string.Empty;
      Trace            = false;
      ResultHttpStatusCode = null;
      RequestTimeout = 60;
      JobId = string.Empty;
      // Starting with an empty list lets BuildWithUsers project the users of a new entity without
      // a null check.
      WebUsers       = new List<WebUser>();
    }
  }

  /// <summary>
  /// Maps HttpListenerEndpoint onto the endpoints table; the column names, lengths and key layout
  /// here must match the database schema.
  /// </summary>
  public sealed class HttpListenerEndpointMap : ClassMap<HttpListenerEndpoint>
  {
    /// <summary>
    /// Column sets for the property set reference and for the two sides of the user join table; the
    /// constructor fills them before any mapping call uses them.
    /// </summary>
    private string[] FOREIGN_KEYS;
    private string[] PARENT_FOREIGN_KEYS;
    private string[] CHILD_FOREIGN_KEYS;

    private const string TABLE_NAME                   = "HTTPLISTENERENDPOINTS";
    private const string FIELD_HTTP_LISTENER_ENDPOINT_ID     = "HTTPLISTENERENDPOINTID";
    private const string FIELD_DESCRIPTION            = "DESCRIPTION";
    private const string FIELD_HTTP_METHOD            = "HTTPMETHOD";
    private const string FIELD_ROUTE                  = "ROUTE";
    private const string FIELD_SECONDROUTE            = "SECONDROUTE";
    private const string FIELD_ERROR_MESSAGE_PATH     = "ERRORMESSAGEPATH";
    private const string FIELD_HTTP_THROTTLE_TYPE     = "HTTPTHROTTLETYPE";
    private const string FIELD_REQUEST_PER_SECOND     = "REQUESTPERSECOND";
    private const string FIELD_RESULT_HTTP_STATUS_CODE = "RESULTHTTPSTATUSCODE";
    private const string FIELD_REQUEST_TIMEOUT        = "REQUESTTIMEOUT";
    private const string FIELD_ALLOW_ANONYMOUS        = "ALLOWANONYMOUS";
    private const string FIELD_TRACE                  = "TRACE";
    private const string FIELD_DATECREATED            = "DATECREATED";
    private const string FIELD_DATEUPDATED            = "DATEUPDATED";
    private const string FIELD_DATEDELETED            = "DATEDELETED";
    private const string FIELD_CUSTOM_PROPERTY_SET_ID = "CUSTOMPROPERTYSETID";
    private const string FIELD_JOB_ID                 = "JOBID";
    /// <summary>
    /// These three column names are public, unlike the other constants, so code outside this map
    /// can refer to them.
    /// </summary>
    public const string FIELD_TENANTID                = "ENDPOINTTENANTID";
    public const string FIELD_WEB_TENANTID            = "WEBTENANTID";
    private const string JOINT_TABLE_NAME             = "HTTPLISTENERENDPOINTSWEBUSERS";
    public const string FIELD_WEB_USERID              = "WEBUSERID";

    public HttpListenerEndpointMap()
    {
      FOREIGN_KEYS        = new[] { FIELD_CUSTOM_PROPERTY_SET_ID };
      PARENT_FOREIGN_KEYS = new[] { FIELD_HTTP_LISTENER_ENDPOINT_ID, FIELD_TENANTID };
      CHILD_FOREIGN_KEYS = new[] { FIELD_WEB_USERID, FIELD_WEB_TENANTID };

      Table(TABLE_NAME);

      // In this composite key the same endpoint id can appear once per tenant; the entity's
      // signature properties use the same pair.
      CompositeId()
        .KeyProperty(x => x.HttpListenerEndpointId, FIELD_HTTP_LISTENER_ENDPOINT_ID)
        .KeyProperty(x => x.TenantId, FIELD_TENANTID);
      
      // Not-null string columns default to an empty string, matching Initialise. Description
      // allows 60 characters, the two routes 300 each and the error message path 1000.
      Map(x => x.Description).Column(FIELD_DESCRIPTION).Not.Nullable().Length(60).Default(string.Empty);
      Map(x => x.HttpMethod).Column(FIELD_HTTP_METHOD).Not.Nullable();
      Map(x => x.Route).Column(FIELD_ROUTE).Not.Nullable().Length(300).Default(string.Empty);
      Map(x => x.SecondRoute).Column(FIELD_SECONDROUTE).Not.Nullable().Length(300).Default(string.Empty);
      Map(x => x.ErrorMessagePath).Column(FIELD_ERROR_MESSAGE_PATH).Not.Nullable().Length(1000).Default(string.Empty);
      Map(x => x.HttpThrottleType).Column(FIELD_HTTP_THROTTLE_TYPE).Not.Nullable();
      // The nullable ints map to nullable columns, so a null in the entity is stored as NULL.
      Map(x => x.RequestPerSecond).Column(FIELD_REQUEST_PER_SECOND).Nullable();
      Map(x => x.ResultHttpStatusCode).Column(FIELD_RESULT_HTTP_STATUS_CODE).Nullable();
      Map(x => x.RequestTimeout).Column(FIELD_REQUEST_TIMEOUT).Not.Nullable();
      Map(x => x.AllowAnonymous).Column(FIELD_ALLOW_ANONYMOUS);
      Map(x => x.Trace).Column(FIELD_TRACE);
      Map(x => x.DateCreated).Column(FIELD_DATECREATED);
      Map(x => x.DateUpdated).Column(FIELD_DATEUPDATED);
      Map(x => x.DateDeleted).Column(FIELD_DATEDELETED).Nullable();
      // JobId is the only nullable string column in this map, and it is limited to 40 characters.
      Map(x => x.JobId).Column(FIELD_JOB_ID).Length(40).Nullable().Default(string.Empty);
      // Cascade.None means saving an endpoint never saves or updates the referenced property set,
      // so that set is persisted separately.
      References(x => x.CustomPropertySet).Columns(FOREIGN_KEYS).Cascade.None();

      // Saving or updating an endpoint cascades to its web users. Each join row stores the
      // endpoint id and tenant together with the user id and the user's tenant.
      HasManyToMany(x => x.WebUsers)
        .Cascade.SaveUpdate()
        .ParentKeyColumns.Add(PARENT_FOREIGN_KEYS)
        .ChildKeyColumns.Add(CHILD_FOREIGN_KEYS)
        .Table(JOINT_TABLE_NAME);
      // Only changed columns are written, and concurrent edits of them are detected by comparing
      // their loaded values.
      DynamicUpdate();
      OptimisticLock.Dirty();
    }
  }
}
