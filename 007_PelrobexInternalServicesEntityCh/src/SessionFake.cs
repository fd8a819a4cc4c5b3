/*
 * Implements ISession with fixed values: design mode on, instance and max instances 1, and a last
 * success date of DateTime.MinValue. JobDefinition throws NotImplementedException, and Dispose and
 * LogJobSuccess do nothing.
 */
using System;
using Pelrobex.Data.Transform;

namespace Pelrobex.InternalServices.EntityCheck
{
    public class SessionFake : ISession
    {
        public bool DesignMode => true;

        public long Instance => 1;

        public int MaxInstances => 1;

        public DateTime LastSuccessRundate => DateTime.MinValue;

        public JobDefinition.JobDefinition JobDefinition => throw new NotImplementedException();



        public void Dispose()
        {

        }

        public void LogJobSuccess()
        {

        }
    }
}
