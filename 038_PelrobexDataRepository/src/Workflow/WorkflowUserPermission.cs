using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Data.Repository.Membership;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Workflow
{
    /// <summary>
    /// Repository object representing a user specific set of permissions that a given user has on a given resource in the system - like a <see cref="WorkflowDefinition"/> for example.
    /// </summary>
    /// <remarks>This set of user permissions are considered <i>additionally</i> to the more role-based security permissions 
    /// defined on either static <i>or</i> dynamic <see cref="Role" />s, and overide them.</remarks>
    public class WorkflowUserPermission : CRUDDomainObject<WorkflowUserPermission>
    {
        #region Construction and Initialisation
        /// <summary>
        /// Parameterless constructor, used when NHibernate materialises the entity.
        /// </summary>
        public WorkflowUserPermission()
        {
            Initialise();
        }

        /// <summary>
        /// Constructor used when the entity needs a session builder for its own CRUD operations.
        /// </summary>
        public WorkflowUserPermission(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }
        #endregion

        #region Primitive Model Properties
        /// <summary>
        /// The database table primary key
        /// </summary>
        public virtual int Id { get; protected set; }

        /// <summary>
        /// Concurrency tokenRepresents the number of times the object has been written to the database
        /// </summary>
        public virtual byte[] Version { get; set; }
        #endregion

        #region Object relationship Properties
        /// <summary>
        /// Gets and sets the (repository domain) user having these permissions on the repository.
        /// </summary>
        public virtual User User { get; set; }

        /// <summary>
        /// Gets and sets the workflow definition to which this permission applies.
        /// </summary>
        public virtual WorkflowDefinition Definition { get; set; }

        /// <summary>
        /// Gets and sets the permission that determines who can approve a request for access to the workflow definition.
        /// </summary>
        public virtual WorkflowPermission Permission { get; set; }

        /// <summary>
        /// Gets and sets the instance of the workflow for which these authorisation permissions exist, when they are not applicable to all the workflow instances
        /// running at any time on a given <see cref="WorkflowRule">rule</see>.
        /// </summary>
        /// <remarks>This identifies status of running workflow instance they can be applied to - there will often be only one (or maybe more) "wait to approve" status's.
        /// If it is not set then the user has the authority to approve the workflow whatever its status.</remarks>
        public virtual WorkflowRule WorkflowRule { get; set; }
        #endregion
        
        /// <summary>
        /// Equality rests on Id alone. Two transient instances that still share the default Id
        /// therefore compare by that value.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // This looks the property up by name, so renaming Id without updating this string
            // breaks equality.
            return new [] { GetType().GetProperty("Id") };
        }

        /// <summary>
        /// No defaults are set yet. Both constructors call this, so any defaults added here apply
        /// in both cases.
        /// </summary>
        private void Initialise()
        {
        }
    }
}
