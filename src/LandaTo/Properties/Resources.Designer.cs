using System.Drawing;
using System.Globalization;
using System.Resources;

namespace LandaTo.Properties
{
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("LandaTo.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string OrderCode
        {
            get { return ResourceManager.GetString("OrderCode", Culture); }
        }

        internal static string SizeA
        {
            get { return ResourceManager.GetString("SizeA", Culture); }
        }

        internal static string SizeB
        {
            get { return ResourceManager.GetString("SizeB", Culture); }
        }

        internal static string SizeC
        {
            get { return ResourceManager.GetString("SizeC", Culture); }
        }

        internal static string Angle
        {
            get { return ResourceManager.GetString("Angle", Culture); }
        }

        // Blank placeholder picture, embedded as a file so that it loads under mono.
        internal static Bitmap no_img
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("LandaTo.Properties.no_img.png")); }
        }
    }
}
