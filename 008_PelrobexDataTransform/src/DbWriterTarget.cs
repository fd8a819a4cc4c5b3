using System.Collections.Generic;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// A resolved DbWriter target - one distinct set of parameter values and the connection string they
    /// produce. Created by <see cref="DbWriterTargetSelector"/>.
    /// </summary>
    public class DbWriterTarget
    {
        /// <summary>The resolved parameter values, in parameter declaration order.</summary>
        public List<string> Values { get; set; }

        /// <summary>The target's resolved connection string. Empty when <see cref="RejectionReason"/> is set.</summary>
        public string ConnectionString { get; set; }

        /// <summary>The reason this target was rejected - a parameter's value was missing - or empty when valid.</summary>
        public string RejectionReason { get; set; }
        /// <summary>
        /// Derived from RejectionReason alone, so a target with a reason is rejected whatever its
        /// Values or ConnectionString hold. Null and empty both count as valid.
        /// </summary>
        public bool IsRejected => !string.IsNullOrEmpty(RejectionReason);
    }
}
