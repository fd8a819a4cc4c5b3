/*
 * Builds one company environment on disk and wires it in through process environment variables.
 * The library is copied under a folder named by CommonProgramFiles(x86), a version value is
 * written into a file-based registry under MONO_REGISTRY_PATH, and view definitions are written
 * under ACCPAC_STORE_ROOT. A collection fixture shares that environment for the whole run, and the
 * collection runs its tests one at a time. Each test opens a session through AccpacInterface,
 * inserts through view operations, reads back through Functions, or checks the exact exception
 * messages.
 */
using System;
using System.IO;
using Pelrobex.Connectors45.Sage300;
using Pelrobex.Utils.DTO;
using Xunit;

namespace Sage300.Tests
{
    /// <summary>
    /// A Sage 300 company in the stand-in's store, the library in its install folder and its version in the registry.
    /// </summary>
    public class Sage300Company : IDisposable
    {
        /// <summary>
        /// A GUID keeps each run's tree apart, and Dispose deletes the whole tree, including
        /// companies that tests add under it.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "sage300-tests-" + Guid.NewGuid().ToString("N"));

        public Sage300Company()
        {
            string install = Path.Combine(Root, "programs", "Sage", "Sage 300 ERP");
            Directory.CreateDirectory(install);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "ACCPAC.Advantage.dll"), Path.Combine(install, "ACCPAC.Advantage.dll"));
            Environment.SetEnvironmentVariable("CommonProgramFiles(x86)", Path.Combine(Root, "programs"));

            // values.xml is how a key's values are stored in the file-based registry found through
            // MONO_REGISTRY_PATH; here it holds A4WNET with the value 6.5.
            string key = Path.Combine(Root, "registry", "LocalMachine", "software", "accpac international, inc.", "accpac", "web");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"A4WNET\" type=\"string\">6.5</value></values>");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));

            // The company folders are named in upper case, while System names the company in lower
            // case ("samltd"); the tests expect the session to find the folder anyway.
            string company = Path.Combine(Root, "store", "SAMLTD");
            Directory.CreateDirectory(company);
            // CS0011 is given key fields LOCATION and OPTFIELD. The NOOPTFLD company created later
            // lacks this file, and that test expects its session to open regardless.
            File.WriteAllText(Path.Combine(company, "CS0011.xml"),
                "<view id=\"CS0011\" description=\"Optional Field Values\" keys=\"LOCATION,OPTFIELD\"><field name=\"LOCATION\" /><field name=\"OPTFIELD\" /><field name=\"FDESC\" /></view>");
            File.WriteAllText(Path.Combine(company, "AR0024.xml"),
                "<view id=\"AR0024\" description=\"Customers\" keys=\"IDCUST\"><field name=\"IDCUST\" description=\"Customer Number\" /><field name=\"NAMECUST\" description=\"Customer Name\" /></view>");
            Environment.SetEnvironmentVariable("ACCPAC_STORE_ROOT", Path.Combine(Root, "store"));
        }

        /// <summary>
        /// A new DTO is built on every access, so a test that changes Company does not affect the
        /// others.
        /// </summary>
        public SystemConnectorDTO System => new SystemConnectorDTO { SystemId = "S300", UserId = "admin", Password = "admin", Company = "samltd" };

        public void Dispose() => Directory.Delete(Root, true);
    }

    /// <summary>One company for the whole run: the settings that find it are the process's environment.</summary>
    [CollectionDefinition("Sage300")]
    public class Sage300Collection : ICollectionFixture<Sage300Company> { }

    [Collection("Sage300")]
    public class AccpacInterfaceTests
    {
        private readonly Sage300Company _company;

        public AccpacInterfaceTests(Sage300Company company) { _company = company; }

        /// <summary>
        /// The steps run in the order eInit, the two Puts, then eInsert. A second insert with the
        /// same IDCUST throws AccpacInterfaceException, as the duplicate tests show.
        /// </summary>
        private void InsertCustomer(AccpacInterface accpac, string id, string name)
        {
            accpac.SimpleOperation("AR0024", AccpacOperation.eInit);
            accpac.Put("AR0024", "IDCUST", id);
            accpac.Put("AR0024", "NAMECUST", name);
            accpac.SimpleOperation("AR0024", AccpacOperation.eInsert);
        }

        [Fact]
        public void RecordInsertedIntoViewIsReadBackByLookupFunctions()
        {
            // The session that inserts is disposed before Functions reads, so the lookup has to
            // find the record in the store rather than in that session.
            using (var accpac = new AccpacInterface())
            {
                accpac.OpenSession(_company.System);
                accpac.OpenView("AR0024", "AR0024");
                InsertCustomer(accpac, "C100", "Acme Ltd");
            }

            using (var functions = new Functions())
            {
                functions.Initialise(_company.System);
                Assert.True(functions.AccpacRecordExists(0, "AR0024", "IDCUST", "C100"));
                Assert.Equal("Acme Ltd", functions.AccpacERPLookup(0, "AR0024", "IDCUST", "C100", "NAMECUST"));
                // A key that is not present gives null instead of throwing.
                Assert.Null(functions.AccpacERPLookup(0, "AR0024", "IDCUST", "C999", "NAMECUST"));
            }
        }

        [Fact]
        public void ViewErrorSurfacesAsInterfaceExceptionWithTheSessionErrors()
        {
            using (var accpac = new AccpacInterface())
            {
                accpac.OpenSession(_company.System);
                accpac.OpenView("AR0024", "AR0024");
                InsertCustomer(accpac, "C200", "First");

                var duplicate = Assert.Throws<AccpacInterfaceException>(() => InsertCustomer(accpac, "C200", "Second"));
                // The message names the view and the key, for example IDCUST=C200.
                Assert.Equal("Record already exists in view AR0024 (IDCUST=C200).", duplicate.Message);

                // Only part of the message is checked here, with Contains rather than an exact
                // match.
                var unknownField = Assert.Throws<AccpacInterfaceException>(() => accpac.GetValue("AR0024", "NOSUCH"));
                Assert.Contains("Field NOSUCH is not in view AR0024.", unknownField.Message);
            }
        }

        [Fact]
        public void CompanyWithoutOptionalFieldsOpensAndItsViewsWork()
        {
            // The new company is created inside the fixture's store, so the fixture's cleanup
            // removes it.
            string company = Directory.CreateDirectory(Path.Combine(_company.Root, "store", "NOOPTFLD")).FullName;
            File.WriteAllText(Path.Combine(company, "AR0024.xml"),
                "<view id=\"AR0024\" description=\"Customers\" keys=\"IDCUST\"><field name=\"IDCUST\" /><field name=\"NAMECUST\" /></view>");
            var system = _company.System;
            system.Company = "nooptfld";

            using (var accpac = new AccpacInterface())
            {
                accpac.OpenSession(system);
                accpac.OpenView("AR0024", "AR0024");
                InsertCustomer(accpac, "C300", "Plain Ltd");

                var duplicate = Assert.Throws<AccpacInterfaceException>(() => InsertCustomer(accpac, "C300", "Again"));
                Assert.Equal("Record already exists in view AR0024 (IDCUST=C300).", duplicate.Message);
            }
        }

        [Fact]
        public void UnknownCompanyFailsToOpenWithTheSessionError()
        {
            var system = _company.System;
            system.Company = "NOCO";
            // Opening a session for a company that has no folder in the store throws, with the
            // exact message checked below.
            var ex = Assert.Throws<AccpacInterfaceException>(() => new AccpacInterface().OpenSession(system));
            Assert.Equal("Company NOCO does not exist.", ex.Message);
        }
    }
}
