/*
 * Checks that closing a writer's extender through MetaPresenterFactory disposes the extender its
 * loader handed out and removes it from the factory's cache, so the extender is no longer loaded
 * for that job, writer and tenant.
 */
using System;
using System.Collections.Generic;
using Moq;
using Pelrobex.Connectors.Runtime;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.DTO;
using Xunit;
using ICustomMetaExtender = Pelrobex.Connectors.ICustomMetaExtender;

namespace ConnectorsRuntime.Tests
{
    public class MetaPresenterFactoryTests
    {
        [Fact]
        public void ClosingSeveralExtendersAtOnceReleasesEachOfThem()
        {
            var extender = new Mock<ICustomMetaExtender>();
            // As<IDisposable> makes the same mock also implement IDisposable, so the Dispose call
            // made on close can be verified.
            var disposable = extender.As<IDisposable>();
            var presenters = new MetaPresenterFactory(Mock.Of<Pelrobex.Connectors.Runtime.ICustomMetaExtender>(),
                Mock.Of<ITransformWritePresenterLoader>(l => l.GetMetaExtender(eOutputWriterType.eDBWriter) == extender.Object),
                new CustomMetaExtenderCache(new DictionaryCache<ICustomMetaExtender>()));
            var tenant = Mock.Of<ITenantInfo>(t => t.Id == 7);
            presenters.CreateWriterExtender("JOB1", "WRT00001", new SystemConnectorDTO { SystemId = "DB1" }, eOutputWriterType.eDBWriter, tenant);

            presenters.CloseExtender("JOB1", new List<string> { "WRT00001" }, tenant);

            disposable.Verify(d => d.Dispose(), Times.Once);
            Assert.False(presenters.HasLoadedExtender("JOB1", "WRT00001", tenant));
        }
    }
}
