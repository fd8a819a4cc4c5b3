/*
 * Loads InlineFunctions through InlineFunctionLoader, with a mocked configuration that points the
 * assembly load directory at the test output folder. The tests then check title casing, the last
 * day of a month, and the value registry keyed by object arrays.
 */
using System;
using System.Globalization;
using Moq;
using Pelrobex.Functions;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Xunit;

namespace Functions.Tests
{
    /// <summary>
    /// The inline functions that field maps call, loaded by name through the script engine's loader as a job loads them.
    /// </summary>
    public class InlineFunctionsTests
    {
        private static InlineFunctions Load()
        {
            // Mock.Of with this predicate makes AssemblyLoadDirectory return
            // AppContext.BaseDirectory, the folder the test assemblies run from.
            var configuration = Mock.Of<IConfigurationProvider>(c => c.AssemblyLoadDirectory == AppContext.BaseDirectory);
            var services = new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), configuration);
            // The loader is given only the configuration services; every other dependency is null.
            var loader = new InlineFunctionLoader(null, null, null, null, null, services, null);
            return Assert.IsType<InlineFunctions>(loader.FunctionObject);
        }

        [Fact]
        public void TitleCase_LowersCapitalWordsFirst()
        {
            Assert.Equal("New York", Load().TitleCase("NEW YORK"));
        }

        [Fact]
        public void LastDayInMonth_TakesDayZeroOfTheNextMonth()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            InlineFunctions functions = Load();

            // February 2024 is a leap month, so the result is 29; December 2023 gives 31, which is
            // day zero of January 2024.
            Assert.Equal(29, functions.LastDayInMonth(2, 2024));
            Assert.Equal(31, functions.LastDayInMonth(12, 2023));
            // A negative year is refused with ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => functions.LastDayInMonth(1, -1));
        }

        [Fact]
        public void RegisteredValues_AreKeyedByTheKeyPartsInOrder()
        {
            InlineFunctions functions = Load();
            functions.RegisterValue(new object[] { "a", "b" }, 5);

            Assert.Equal(5, functions.GetRegisteredValue(new object[] { "a", "b" }));
            // The same parts in reverse order form a different key, and a missing key returns an
            // empty string, not null.
            Assert.Equal(string.Empty, functions.GetRegisteredValue(new object[] { "b", "a" }));
        }
    }
}
