// Stand-in for System.Web.Optimization (NuGet package Microsoft.AspNet.Web.Optimization), which is
// not served here. Only the members the program calls: the bundle table keeps each bundle with its
// virtual path and its files; nothing is combined, minified or served.
using System.Collections.Generic;

namespace System.Web.Optimization
{
    public class Bundle
    {
        public Bundle(string virtualPath)
        {
            Path = virtualPath;
            Files = new List<string>();
        }

        public string Path { get; private set; }

        public IList<string> Files { get; private set; }

        public Bundle Include(params string[] virtualPaths)
        {
            foreach (var v_ruta in virtualPaths)
            {
                Files.Add(v_ruta);
            }
            return this;
        }
    }

    public class ScriptBundle : Bundle
    {
        public ScriptBundle(string virtualPath) : base(virtualPath) { }
    }

    public class StyleBundle : Bundle
    {
        public StyleBundle(string virtualPath) : base(virtualPath) { }
    }

    public class BundleCollection : List<Bundle>
    {
    }

    public static class BundleTable
    {
        private static readonly BundleCollection bundles = new BundleCollection();

        public static BundleCollection Bundles
        {
            get { return bundles; }
        }
    }
}
