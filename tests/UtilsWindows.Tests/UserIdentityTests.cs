using System;
using Pelrobex.Utils.Security;
using Xunit;

namespace UtilsWindows.Tests
{
    // The scheduler and engine launch jobs as the configured logon user, split by UserIdentity.Parse;
    // the security changer compares accounts with Equals.
    public class UserIdentityTests
    {
        [Fact]
        public void ParseSplitsDomainAccountsAndKeepsLocalAndUpnForms()
        {
            UserIdentity domain = UserIdentity.Parse(@"CORP\svc");
            Assert.Equal("CORP", domain.Domain);
            Assert.Equal("svc", domain.UserName);
            Assert.Equal(@"CORP\svc", domain.QualifiedLogin);

            UserIdentity local = UserIdentity.Parse("svc");
            Assert.True(local.LocalDomain);
            // A bare name is local: its qualified login uses the machine name, while the NT logon
            // form uses ".".
            Assert.Equal(Environment.MachineName + @"\svc", local.QualifiedLogin);
            Assert.Equal(@".\svc", local.GetNTLogon());

            UserIdentity upn = UserIdentity.Parse("svc@corp.example");
            Assert.True(upn.IsUPN);
            Assert.Equal("svc@corp.example", upn.QualifiedLogin);
        }

        [Fact]
        public void LocalDomainFormsAreTheSameAccount()
        {
            // For Equals, ".\" and the machine name are the same domain; a named domain is not.
            Assert.True(UserIdentity.Parse(@".\svc").Equals(UserIdentity.Parse(Environment.MachineName + @"\svc")));
            Assert.False(UserIdentity.Parse(@"CORP\svc").Equals(UserIdentity.Parse(@".\svc")));
        }
    }
}
