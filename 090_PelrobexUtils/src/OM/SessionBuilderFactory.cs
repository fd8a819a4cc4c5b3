/*
 * Keeps one instance of each session builder kind in static fields and records which one is
 * current. GetBuilder picks a builder by type and makes it current, and the two HTTP kinds also
 * store it in application state, where CurrentBuilder reads it during a web request. ReInitialise
 * replaces every instance, and CloseBuilderFactory clears them all.
 */
using System;
using System.Web;

namespace Pelrobex.Utils.OM
{
    public static class SessionBuilderFactory
    {
        private static ISessionBuilder commonBuilder = new CommonSessionBuilder();
        private static ISessionBuilder contextualBuilder = new ContextualSessionBuilder();
        private static ISessionBuilder nonHttpBuilder = new NonHttpSessionBuilder();
        private static ISessionBuilder wcfContextualBuilder = new WcfContextualSessionBuilder();
        private static ISessionBuilder threadStaticBuilder = new ThreadStaticSessionBuilder();
        private static ISessionBuilder _currentBuilder;

        public static ISessionBuilder CurrentBuilder
        {
            get
            {
                // Outside a request, the static field is returned. Inside one, only the
                // application-state entry is read, and GetBuilder writes that entry only for the
                // two HTTP kinds.
                if (HttpContext.Current == null)
                {
                    return _currentBuilder;
                }
                else
                {
                    return HttpContext.Current.Application["SessionBuilder"] as ISessionBuilder;
                }
            }
        }

        public static ISessionBuilder GetBuilder(SessionBuilderType builderType)
        {
            switch (builderType)
            {
                // The HTTP kinds dereference HttpContext.Current, so calling them outside a
                // request throws a NullReferenceException.
                case SessionBuilderType.HttpContextual:
                    HttpContext.Current.Application["SessionBuilder"] = contextualBuilder;
                    _currentBuilder = contextualBuilder;
                    return contextualBuilder;
                case SessionBuilderType.HttpNonContextual:
                    HttpContext.Current.Application["SessionBuilder"] = commonBuilder;
                    _currentBuilder = commonBuilder;
                    return commonBuilder;
                case SessionBuilderType.NonHttp:
                    _currentBuilder = nonHttpBuilder;
                    return nonHttpBuilder;
                case SessionBuilderType.WcfContextual:
                    _currentBuilder = wcfContextualBuilder;
                    return wcfContextualBuilder;
                case SessionBuilderType.ThreadStatic:
                    _currentBuilder = threadStaticBuilder;
                    return threadStaticBuilder;
                // An unknown type returns null and leaves the current builder as it was.
                default:
                    return null;
            }
        }

        public static void ReInitialise()
        { 
            _currentBuilder = null;
            commonBuilder = new CommonSessionBuilder();
            contextualBuilder = new ContextualSessionBuilder();
            nonHttpBuilder = new NonHttpSessionBuilder();
            wcfContextualBuilder = new WcfContextualSessionBuilder();
            threadStaticBuilder = new ThreadStaticSessionBuilder();
        }

        /// <summary>
        /// After this runs, every case of GetBuilder returns null and sets the current builder to
        /// null until ReInitialise runs.
        /// </summary>
        public static void CloseBuilderFactory()
        {
            _currentBuilder = null;
            commonBuilder = null;
            contextualBuilder = null;
            nonHttpBuilder = null;
            wcfContextualBuilder = null;
            threadStaticBuilder = null;
        }
    }
}
