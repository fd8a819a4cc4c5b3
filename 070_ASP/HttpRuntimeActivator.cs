// The generated ASP.* classes create their controls through System.Web.HttpRuntime.WebObjectActivator (.NET 4.7.2),
// which Mono's System.Web lacks. This source-declared HttpRuntime wins over the imported one inside this assembly only
// (warning CS0436): no activator, so the controls are created with `new`, as the generated code does without one.
namespace System.Web
{
    static class HttpRuntime
    {
        public static IServiceProvider WebObjectActivator => null;
    }
}
