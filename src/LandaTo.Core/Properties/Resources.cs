using System.Drawing;

namespace LandaTo.Core.Properties
{
    internal class Resources
    {
        // Blank placeholder icon, embedded as a file so that it loads under mono.
        internal static Bitmap Icon32x32
        {
            // Each read builds a new Bitmap. The name must match the manifest resource name, or
            // the stream is null and construction throws.
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("LandaTo.Core.Properties.Icon32x32.png")); }
        }
    }
}
