// What the proxy's own pages rest on: the Content-Security-Policy header that Program sets on them, and the choice
// between the published static-assets manifest and plain framework files at start.
using Pelrobex.ReverseProxy.Yarp.Helpers;
using Xunit;

namespace ReverseProxy.Tests
{
    /// <summary>
    /// Checks two helpers directly, with no host: the policy text that BlazorContentSecurityPolicy
    /// builds and the manifest that BlazorStaticAssets picks.
    /// </summary>
    public class BlazorHostingTests
    {
        [Fact]
        public void PolicyAdmitsTheNoncedScriptsAndFormsToTheAuthorizationServerOnly()
        {
            // The authorization URI carries a port and a path; the form-action directive below
            // expects only its scheme, host and port, so the path /api/connect is dropped.
            string policy = BlazorContentSecurityPolicy.Build(new Uri("https://auth.example.test:44390/api/connect"), "n0nce");

            Assert.Contains("script-src 'self' 'wasm-unsafe-eval' 'nonce-n0nce';", policy);
            Assert.Contains("form-action 'self' https://auth.example.test:44390;", policy);
            // An empty nonce is refused with an ArgumentException rather than yielding a 'nonce-'
            // source with nothing after it.
            Assert.Throws<ArgumentException>(() => BlazorContentSecurityPolicy.Build(new Uri("https://auth.example.test"), ""));
        }

        [Theory]
        [InlineData("Publish", true)]
        [InlineData("Build", false)]
        public void OnlyAPublishManifestBesideTheWebRootIsUsed(string manifestType, bool used)
        {
            // Each case gets a fresh temporary content root, with wwwroot inside it as the web
            // root.
            string contentRoot = Directory.CreateTempSubdirectory("yarp-manifest").FullName;
            string webRoot = Path.Combine(contentRoot, "wwwroot");
            Directory.CreateDirectory(webRoot);
            string manifest = Path.Combine(contentRoot, BlazorStaticAssets.MANIFEST_FILE_NAME);
            // The manifest sits in the content root, the parent of the web root; the two cases
            // differ only in ManifestType.
            File.WriteAllText(manifest, "{\"Version\":1,\"ManifestType\":\"" + manifestType + "\",\"Endpoints\":[]}");

            // The web root is passed with a trailing separator, and the manifest is still found in
            // its parent. A Publish manifest gives its path; a Build manifest gives null.
            Assert.Equal(used ? manifest : null, BlazorStaticAssets.FindPublishManifest(webRoot + Path.DirectorySeparatorChar));
        }
    }
}
