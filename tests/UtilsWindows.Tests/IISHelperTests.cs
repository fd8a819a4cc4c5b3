using System;
using System.IO;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Xunit;

namespace UtilsWindows.Tests
{
    // The admin console recycles the IMan app pool and sets its 32-bit flag and idle timeout (IISManager -> IISHelper).
    public class IISHelperTests
    {
        private const string CONFIG =
            "<configuration><system.applicationHost>" +
            "<applicationPools><add name='IManPool' state='Stopped' /></applicationPools>" +
            "<sites><site name='Default Web Site'><application path='/IMan' applicationPool='IManPool' /></site></sites>" +
            "</system.applicationHost></configuration>";

        [Fact]
        public void AppPoolIsFoundThroughItsApplicationAndChangesAreKept()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "inetsrv", "applicationHost.config");
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, CONFIG);
            try
            {
                IISHelper helper = new IISHelper("IMan");
                Assert.Equal(IISState.Stop, helper.GetIManAppPoolState());

                // A recycle request on a stopped pool starts it.
                helper.RecycleIManAppPool();
                Assert.Equal(IISState.Start, IISHelper.GetAppPoolState("IManPool"));

                helper.IManAppPoolIdleTimeOut = 12.9;
                helper.IsIManAppPool32Bit = true;
                Assert.Equal(12, new IISHelper("IMan").IManAppPoolIdleTimeOut);
                Assert.True(new IISHelper("IMan").IsIManAppPool32Bit);
                Assert.Equal(IISState.Unknown, new IISHelper("Missing").GetIManAppPoolState());
                // The console's IIS settings on a machine without the application: it says so.
                var missing = Assert.Throws<InvalidOperationException>(() => new IISHelper("Missing").IManAppPoolIdleTimeOut);
                Assert.Equal("No IIS site holds the application /Missing", missing.Message);
                // Saving the IIS settings there says the same, for the timeout and the pool's identity.
                missing = Assert.Throws<InvalidOperationException>(() => new IISHelper("Missing").IManAppPoolIdleTimeOut = 5);
                Assert.Equal("No IIS site holds the application /Missing", missing.Message);
                missing = Assert.Throws<InvalidOperationException>(() => new IISHelper("Missing").ChangeIManAppPoolIdentity("user", "secret"));
                Assert.Equal("No IIS site holds the application /Missing", missing.Message);
            }
            finally
            {
                if (saved == null) File.Delete(path); else File.WriteAllText(path, saved);
            }
        }
    }
}
