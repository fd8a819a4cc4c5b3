/*
 * Checks that AuditControllerInterop maps an event name to an AuditEventType and asks the engine
 * for the count under the transform id it was built with.
 */
using System;
using Moq;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Interop;
using Xunit;

namespace ConnectorsRuntime.Tests
{
    public class AuditControllerInteropTests
    {
        [Fact]
        public void EventCountIsAskedOfTheEngineUnderTheControllersTransformForAnExactEventName()
        {
            var engine = new Mock<ITransformAuditController>();
            engine.Setup(e => e.GetEventCount("CON00001", "ORDER", AuditEventType.eEventWarning)).Returns(3);
            engine.Setup(e => e.GetEventCount("CON00001", "ORDER", AuditEventType.eEventOnDelete)).Returns(1);
            var audit = new AuditControllerInterop("CON00001", engine.Object);

            // The transform id passed in, other, is ignored; the engine is asked under CON00001
            // from the constructor.
            Assert.Equal(3, audit.GetEventCount("other", "ORDER", "WARNINGS"));
            Assert.Equal(1, audit.GetEventCount("other", "ORDER", "DELETED"));
            // Names are matched exactly, so lowercase warnings is not recognised and throws
            // NotImplementedException.
            Assert.Throws<NotImplementedException>(() => audit.GetEventCount("CON00001", "ORDER", "warnings"));
        }
    }
}
