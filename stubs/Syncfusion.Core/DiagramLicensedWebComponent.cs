// Stand-in for the Syncfusion core library's component licence check that web controls make when they are
// created. No licence can be validated here, so the check always refuses, as a licence server stand-in does.
using System;
using System.ComponentModel;

namespace Syncfusion.Core.Licensing
{
    public class LicensedWebComponent
    {
        /// <summary>Checks the licence of the component type; throws LicenseException because none can be validated.</summary>
        public LicensedWebComponent(Type componentType)
        {
            throw new LicenseException(componentType, null, "No licence for " + componentType + " can be validated: the component licence check refuses.");
        }
    }
}
