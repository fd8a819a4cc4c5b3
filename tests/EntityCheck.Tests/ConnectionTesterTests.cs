/*
 * Posts settings that have not been saved to the connection tester endpoints of the service that
 * the shared EntityCheckFixture hosts, then checks each reply's success flag and message. The
 * database and lookup checks expand placeholders in a connection string from the request's
 * parameters to reach the fixture's SQL port. The FTP check uses the FTP server that the class
 * fixture starts. The script check first runs a valid function with a parameter, then sends one
 * that does not parse. Every call, including those whose check fails, must return HTTP 200,
 * because Send asserts that status.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.Resources;
using Xunit;

namespace EntityCheck.Tests
{
    /// <summary>EC1: settings tested before they are saved, through ConnectionTesterController.</summary>
    [Collection(nameof(EntityCheckFixture))]
    public sealed class ConnectionTesterTests : IClassFixture<Ftp.Tests.FtpServerFixture>
    {
        private readonly EntityCheckFixture _fixture;
        private readonly Ftp.Tests.FtpServerFixture _ftp;

        public ConnectionTesterTests(EntityCheckFixture fixture, Ftp.Tests.FtpServerFixture ftp)
        {
            _fixture = fixture;
            _ftp = ftp;
        }

        /// <summary>
        /// The port comes in as a parameter, so the same template serves both a reachable port and
        /// a refused one; %[Port] is replaced by the Port parameter's value.
        /// </summary>
        private DbConnectionCheckRequest DatabaseRequest(string port) => new DbConnectionCheckRequest
        {
            ConnectionString = "Driver={FreeTDS};Server=127.0.0.1;Port=%[Port];Database=" + EntityCheckFixture.ProductDatabase + ";Uid=sa;Pwd=unused;TDS_Version=7.4;",
            Parameters = new List<ExpandoStringParameter> { new ExpandoStringParameter { Name = "Port", Value = port } }
        };

        [Fact]
        public async Task DatabaseCheckConnectsWithTheExpandedConnectionString()
        {
            TestResult result = await _fixture.Send<TestResult>("POST", "/entityCheck-api/ConnectionTester/DatabaseCheck", DatabaseRequest(_fixture.SqlPort.ToString()));
            Assert.True(result.Ok, result.ExceptionMessage);

            // Nothing listens on port 1, so the check fails; the endpoint still answers 200, with
            // Ok false and the error text in ExceptionMessage.
            TestResult refused = await _fixture.Send<TestResult>("POST", "/entityCheck-api/ConnectionTester/DatabaseCheck", DatabaseRequest("1"));
            Assert.False(refused.Ok);
            Assert.NotEmpty(refused.ExceptionMessage);
        }

        [Fact]
        public async Task LookupCheckOpensTheDatabaseItsConnectionParametersName()
        {
            // The query and the connection string take their values from separate lists:
            // Parameters serves the SQL parts, and ConnectionParameters holds an entry named 1
            // that carries the port for %1 in the connection string.
            var request = new LookupCheckRequest
            {
                Lookup = new Pelrobex.Data.Model.Lookups.LookupDto
                {
                    Id = "CONTEXTUAL", SqlSelect = "DBVERSION", SqlFrom = "SYSOPTS", SqlWhere = "ID = %1",
                    ConnectionString = "Driver={FreeTDS};Server=127.0.0.1;Port=%1;Database=" + EntityCheckFixture.ProductDatabase + ";Uid=sa;Pwd=unused;TDS_Version=7.4;"
                },
                Parameters = new List<ExpandoStringParameter> { new ExpandoStringParameter { Name = "ID", Value = "1" } },
                ConnectionParameters = new List<ExpandoStringParameter> { new ExpandoStringParameter { Name = "1", Value = _fixture.SqlPort.ToString() } }
            };
            LookupCheckResult result = await _fixture.Send<LookupCheckResult>("POST", "/entityCheck-api/ConnectionTester/LookupCheck", request);
            Assert.True(result.Ok, result.ExceptionMessage);
            // Exactly one row is expected, and its first column is the DBVERSION that the schema
            // script stores in SYSOPTS.
            Assert.Equal("6.07", Assert.Single(result.Rows)[0].ToString());
        }

        [Fact]
        public async Task FtpServerCheckConnectsToTheServer()
        {
            // An anonymous login in passive mode to the FTP fixture's port on the loopback
            // address.
            var ftp = new FtpDto { Address = "127.0.0.1", Port = _ftp.Port, UserName = "anonymous", ConnectionType = FTPConnectionType.Passive };
            TestResult result = await _fixture.Send<TestResult>("POST", "/entityCheck-api/ConnectionTester/FTPServerCheck", ftp);
            Assert.True(result.Ok, result.ExceptionMessage);
        }

        [Fact]
        public async Task CustomScriptCheckRunsTheFunctionOrReportsItsSyntax()
        {
            var script = new CustomScriptCheckRequest
            {
                Function = "Function Greet(name)\r\n  Greet = \"Hello \" & name\r\nEnd Function",
                Parameters = new List<ExpandoStringParameter> { new ExpandoStringParameter { Name = "name", Value = "World" } }
            };
            // The parameter name is set to World, so the function returns "Hello World"; both
            // SyntaxOk and CheckOk must be true.
            CustomScriptCheckResult result = await _fixture.Send<CustomScriptCheckResult>("POST", "/entityCheck-api/ConnectionTester/CustomScriptCheck", script);
            Assert.True(result.SyntaxOk && result.CheckOk, result.ExceptionMessage);
            Assert.Equal("Hello World", result.Result);

            // The same request is sent again, now with a parenthesis left open on the function's
            // second line.
            script.Function = "Function Broken(name)\r\n  Broken = (name & \r\nEnd Function";
            CustomScriptCheckResult broken = await _fixture.Send<CustomScriptCheckResult>("POST", "/entityCheck-api/ConnectionTester/CustomScriptCheck", script);
            // The translated VBScript engine refuses a function that does not translate when it is added: a syntax error,
            // with its position.
            Assert.False(broken.SyntaxOk);
            Assert.Contains("Expected expression (line 2", broken.ExceptionMessage);
        }
    }
}
