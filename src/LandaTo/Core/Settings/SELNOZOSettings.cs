/*
 * Sets up and answers questions about a per-user data folder and a fixed catalogue of product
 * sizes. BuildPaths creates a folder tree and an empty import log under the local application data
 * folder; GetFolderPath and CheckFileExist resolve names against the same base. GetStreams turns
 * series and conductive names into the list of stream values offered for that pair. The four size
 * lookups then take a series, conductive and stream and pick the matching row from a table built
 * on every call. Every stream that GetStreams returns has a row in each of the four tables, so
 * adding a stream means adding rows in all of them.
 */
using LandaTo.Core.Helpers;
using LandaTo.Models;
using LandaTo.Models.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LandaTo.Core.Settings
{
    /// <summary>
    /// Only static members: the constants, the shared DistanceTwoOutbox value and the methods keep
    /// no instance state.
    /// </summary>
    public class SELNOZOSettings
    {
        #region Constants

        /// <summary>
        /// A const is copied into each calling assembly when that assembly is compiled, so a new
        /// value only reaches callers that are rebuilt; the same holds for every constant in this
        /// region.
        /// </summary>
        public const string ImageUrl = @"http://images.busbar-drawings.example/Image";
        /// <summary>
        /// AppId Name User or Program defined names
        /// </summary>
        public const string AppIdentity = "SELNOZOApplication";

        /// <summary>
        /// Xrecord Name User or Program defined names
        /// </summary>
        public const string XRecordIdentity = "SELNOZOXrecord";

        /// <summary>
        /// Insert Name 
        /// </summary>
        public const string SELNOZOObjectIdentity = "SELNOZOItem";
        /// <summary>
        /// Name strings used as record keys; code that reads them back must use exactly the same
        /// spelling and case.
        /// </summary>
        public const string SELNOZOProjectRecordId = "SELNOZOProjectId";
        /// <summary>
        /// Kept separate from SELNOZOProjectRecordId so the two records have different keys and do
        /// not overwrite each other.
        /// </summary>
        public const string SELNOZOOrderListId = "SELNOZOOrderListId";

        /// <summary>
        /// this is xdata code for block, bus connection and distance control group
        /// </summary>
        public const int TypeCodeIsSELNOZOObject = 1002;

        /// <summary>
        /// Type codes are plain ints; the three values here are distinct, which lets code that
        /// switches on them tell the groups apart.
        /// </summary>
        public const int TypeCodeGroup = 1005;

        /// <summary>
        /// Unlike the codes above, this has no comment of its own; it is compared the same way, as
        /// a plain int.
        /// </summary>
        public const int TypeCodeData = 1000;

        #endregion Constants

        /// <summary>
        /// A mutable static field rather than a constant: any code in the process can reassign it,
        /// and every reader afterwards sees the new value. It starts at 1000.
        /// </summary>
        public static double DistanceTwoOutbox = 1000d;

        #region Public Methods

        /// <summary>
        /// Creates the application's folder tree and its empty import log under the local
        /// application data folder, doing nothing for parts that already exist, so it can be called
        /// on every start.
        /// </summary>
        public static void BuildPaths()
        {
            // Built by hand with a trailing backslash; GetFolderPath builds the same base the same
            // way, and the two must stay equal or files created here will not be found there.
            var appFolder = $"{Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)}\\LandaTo\\";
            var dataFolder = System.IO.Path.Combine(appFolder, "data");
            var logFolder = System.IO.Path.Combine(dataFolder, "logs");
            var regionFolder = System.IO.Path.Combine(dataFolder, "Regions");
            var imageFolder = System.IO.Path.Combine(dataFolder, "Images");

            // Each series gets its own folder under Regions, named GS and GGD to match the series
            // names used elsewhere in this class.
            var magnetikBarRegion = System.IO.Path.Combine(regionFolder, "GS");
            var distributionRegion = System.IO.Path.Combine(regionFolder, "GGD");

            // Parents are listed before their children. Directory.CreateDirectory also creates
            // missing parent folders, so the order is kept for clarity and does not decide
            // success.
            var folderPaths = new List<string>
            {
                appFolder,
                dataFolder,
                logFolder,
                regionFolder,
                imageFolder,
                magnetikBarRegion,
                distributionRegion
            };

            // A failure here, such as missing permission, throws out of the method, and the log
            // file below is then not created.
            foreach (var path in folderPaths)
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

            // Only one file is created today; adding another name to filePaths gives it the same
            // create-if-missing treatment.
            var importLogFilePath = System.IO.Path.Combine(logFolder, "importlogs.txt");

            var filePaths = new List<string> { importLogFilePath };
            // File.CreateText overwrites an existing file, so the Exists check keeps earlier log
            // content. Dispose closes the handle at once so later writers can open the file.
            foreach (var path in filePaths)
                if (!File.Exists(path))
                    File.CreateText(path).Dispose();
        }

        /// <summary>
        /// Returns the stream values offered for a series and conductive given as strings, in
        /// ascending order. Any unmatched pair, or any exception, ends at the fallback at the
        /// bottom.
        /// </summary>
        public static int[] GetStreams(string serieName, string conductiveName)
        {
            // The catch below is empty, so an exception from parsing is swallowed and the method
            // returns the fallback array instead of throwing.
            try
            {
                // The names go through EnumHelper.Parse, with GS and Copper passed as the third
                // argument, before any table is chosen.
                ProductSeries serie = EnumHelper.Parse<ProductSeries>(serieName, true, ProductSeries.GS);
                ProductConductives conductive = EnumHelper.Parse<ProductConductives>(conductiveName, true, ProductConductives.Copper);

                // Example: ("GGD", "Aluminic") reaches the GGD branch and returns seven values
                // ending at 800.
                switch (serie)
                {
                    case ProductSeries.GS:
                        {
                            switch (conductive)
                            {
                                // GS offers the same thirteen streams for both conductives, from
                                // 400 up to 6300.
                                case ProductConductives.Copper: return new int[] { 400, 500, 630, 800, 1000, 1250, 1600, 2000, 2500, 3200, 4000, 5000, 6300 };
                                // Kept as a separate array, not shared with the Copper line, so a
                                // change to one list cannot alter the other.
                                case ProductConductives.Aluminic: return new int[] { 400, 500, 630, 800, 1000, 1250, 1600, 2000, 2500, 3200, 4000, 5000, 6300 };
                                // A conductive outside Copper and Aluminic breaks out of both
                                // switches and falls to the fallback return.
                                default: break;
                            }
                        }
                        break;

                    case ProductSeries.GGD:
                        {
                            switch (conductive)
                            {
                                // GGD Copper goes up to 1000 while GGD Aluminic stops at 800; the
                                // size tables mirror this, with no GGD Aluminic row for 1000.
                                case ProductConductives.Copper: return new int[] { 160, 250, 315, 400, 500, 630, 800, 1000 };
                                case ProductConductives.Aluminic: return new int[] { 160, 250, 315, 400, 500, 630, 800 };
                                default: break;
                            }
                        }
                        break;

                    // A series other than GS or GGD also reaches the fallback.
                    default: break;
                }
            }
            catch { }

            // The fallback is a one-element array holding 0. Callers see a non-empty list, and
            // passing that 0 to any size lookup below finds no row and returns the default value.
            return new int[1];
        }

        /// <summary>
        /// Resolves a name against the per-user LandaTo folder. Null or empty returns the base
        /// itself, with its trailing backslash; a name such as "data" gives the base plus "data".
        /// </summary>
        public static string GetFolderPath(string subFolderName = "")
        {
            // Must match the base built in BuildPaths, or the folders it creates and the paths
            // built here will differ.
            var baseAppFullPath = $"{Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)}\\LandaTo\\";

            // Path.Combine returns the second argument alone when it is a rooted path, so a name
            // starting with a backslash would escape the base; callers need to pass relative
            // names.
            if (!String.IsNullOrEmpty(subFolderName))
                return System.IO.Path.Combine(baseAppFullPath, subFolderName);
            else
                return baseAppFullPath;
        }

        /// <summary>
        /// Resolves a name against the folder holding the assembly that contains this class, which
        /// need not be the folder of the running program.
        /// </summary>
        public static string GetAppPath(string subFolderName = "\\")
        {
            // CodeBase is a file URI; UriBuilder gives access to its path part.
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            // UnescapeDataString turns escapes such as %20 back into spaces before the path is
            // split. TrimStart removes leading backslashes so Path.Combine does not treat the name
            // as rooted: "\\Images" becomes "Images", and the default "\\" becomes empty, which
            // returns the assembly folder itself.
            return Path.Combine(Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path)), subFolderName.TrimStart('\\'));
        }

        /// <summary>
        /// Looks up a profile row by an exact match on series, conductive and stream; the list is
        /// rebuilt on each call, and no row yields the default value. Example: (GS, Aluminic, 2000)
        /// returns the row with 157 and 185, while (GGD, Aluminic, 1000) matches nothing. Its
        /// second number is 157 in every GS row and 191 in every GGD row.
        /// </summary>
        public static ProductProfileSize GetProfileSize(ProductSeries serie, ProductConductives conductive, int stream)
        {
            return new List<ProductProfileSize>
            {
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 400, 157, 115),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 500, 157, 115),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 630, 157, 115),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 800, 157, 115),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 1000, 157, 130),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 1250, 157, 150),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 1600, 157, 205),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 2000, 157, 255),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 2500, 157, 370),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 3200, 157, 410),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 4000, 157, 510),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 5000, 157, 765),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Copper, 6300, 157, 1020),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 400, 157, 115),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 500, 157, 115),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 630, 157, 115),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 800, 157, 115),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 1000, 157, 115),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 1250, 157, 130),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 1600, 157, 150),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 2000, 157, 185),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 2500, 157, 300),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 3200, 157, 370),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 4000, 157, 410),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 5000, 157, 555),
                new ProductProfileSize(ProductSeries.GS, ProductConductives.Aluminic, 6300, 157, 765),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Copper, 160, 191, 65),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Copper, 250, 191, 65),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Copper, 315, 191, 65),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Copper, 400, 191, 65),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Copper, 500, 191, 94),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Copper, 630, 191, 94),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Copper, 800, 191, 94),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Copper, 1000, 191, 94),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Aluminic, 160, 191, 65),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Aluminic, 250, 191, 65),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Aluminic, 315, 191, 65),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Aluminic, 400, 191, 65),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Aluminic, 500, 191, 65),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Aluminic, 630, 191, 65),
                new ProductProfileSize(ProductSeries.GGD, ProductConductives.Aluminic, 800, 191, 65),
            }.FirstOrDefault(c => c.Serie == serie && c.Conductive == conductive && c.Stream == stream);
        }

        /// <summary>
        /// Same exact-match lookup for panel transformer boxes. In every GS row the middle number
        /// is the profile table's last number plus 80: GS Copper 1000 has 130 there and 210 here.
        /// Changing a profile row without this row breaks that offset. Every GGD row is 350, 170,
        /// 100.
        /// </summary>
        public static ProductBoxSize GetPanelTransformerSize(ProductSeries serie, ProductConductives conductive, int stream)
        {
            // Each call allocates and fills this list before searching it, so calling in a tight
            // loop repeats the work every time.
            return new List<ProductBoxSize>
            {
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 400, 430, 195, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 500, 430, 195, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 630, 430, 195, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 800, 430, 195, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 1000, 430, 210, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 1250, 430, 230, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 1600, 430, 285, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 2000, 430, 335, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 2500, 430, 450, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 3200, 430, 490, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 4000, 430, 590, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 5000, 430, 845, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 6300, 430, 1100, 200),

                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 400, 430, 195, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 500, 430, 195, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 630, 430, 195, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 800, 430, 195, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 1000, 430, 195, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 1250, 430, 210, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 1600, 430, 230, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 2000, 430, 265, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 2500, 430, 380, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 3200, 430, 450, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 4000, 430, 490, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 5000, 430, 635, 200),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 6300, 430, 845, 200),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 160, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 250, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 315, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 400, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 500, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 630, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 800, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 1000, 350, 170, 100),

                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 160, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 250, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 315, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 400, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 500, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 630, 350, 170, 100),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 800, 350, 170, 100),
            }.FirstOrDefault(c => c.Serie == serie && c.Conductive == conductive && c.Stream == stream);
        }

        /// <summary>
        /// Same lookup for feed units. In every GS row the middle number is the profile table's
        /// last number plus 100: GS Aluminic 5000 has 555 there and 655 here. GGD Copper changes at
        /// 500, from 300, 155, 400 to 400, 250, 700, while every GGD Aluminic row keeps 300, 155,
        /// 400.
        /// </summary>
        public static ProductBoxSize GetFeedUnitSizes(ProductSeries serie, ProductConductives conductive, int stream)
        {
            return new List<ProductBoxSize>
            {
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 400, 600, 215, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 500, 600, 215, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 630, 600, 215, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 800, 600, 215, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 1000, 600, 230, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 1250, 600, 250, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 1600, 600, 305, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 2000, 600, 355, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 2500, 600, 470, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 3200, 600, 510, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 4000, 600, 610, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 5000, 600, 865, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 6300, 600, 1120, 500),

                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 400, 600, 215, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 500, 600, 215, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 630, 600, 215, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 800, 600, 215, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 1000, 600, 215, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 1250, 600, 230, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 1600, 600, 250, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 2000, 600, 285, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 2500, 600, 400, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 3200, 600, 470, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 4000, 600, 510, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 5000, 600, 655, 500),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 6300, 600, 865, 500),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 160, 300, 155, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 250, 300, 155, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 315, 300, 155, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 400, 300, 155, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 500, 400, 250, 700),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 630, 400, 250, 700),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 800, 400, 250, 700),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 1000, 400, 250, 700),

                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 160, 300, 155, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 250, 300, 155, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 315, 300, 155, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 400, 300, 155, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 500, 300, 155, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 630, 300, 155, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 800, 300, 155, 400),
            }.FirstOrDefault(c => c.Serie == serie && c.Conductive == conductive && c.Stream == stream);
        }

        /// <summary>
        /// Same lookup for center feed units. GS rows repeat the feed unit values except that the
        /// last number is 560 instead of 500; every GGD row, for either conductive, is 400, 250,
        /// 400.
        /// </summary>
        public static ProductBoxSize GetCenterFeedUnitSizes(ProductSeries serie, ProductConductives conductive, int stream)
        {
            return new List<ProductBoxSize>
            {
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 400, 600, 215, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 500, 600, 215, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 630, 600, 215, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 800, 600, 215, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 1000, 600, 230, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 1250, 600, 250, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 1600, 600, 305, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 2000, 600, 355, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 2500, 600, 470, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 3200, 600, 510, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 4000, 600, 610, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 5000, 600, 865, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Copper, 6300, 600, 1120, 560),

                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 400, 600, 215, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 500, 600, 215, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 630, 600, 215, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 800, 600, 215, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 1000, 600, 215, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 1250, 600, 230, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 1600, 600, 250, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 2000, 600, 285, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 2500, 600, 400, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 3200, 600, 470, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 4000, 600, 510, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 5000, 600, 655, 560),
                new ProductBoxSize(ProductSeries.GS, ProductConductives.Aluminic, 6300, 600, 865, 560),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 160, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 250, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 315, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 400, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 500, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 630, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 800, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Copper, 1000, 400, 250, 400),

                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 160, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 250, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 315, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 400, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 500, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 630, 400, 250, 400),
                new ProductBoxSize(ProductSeries.GGD, ProductConductives.Aluminic, 800, 400, 250, 400),
            }.FirstOrDefault(c => c.Serie == serie && c.Conductive == conductive && c.Stream == stream);
        }

        /// <summary>
        /// Tests a name relative to the per-user LandaTo folder, not the assembly folder. An empty
        /// name resolves to the base folder itself, and File.Exists is false for a directory, so
        /// that call returns false.
        /// </summary>
        public static bool CheckFileExist(string profileFile)
        {
            return File.Exists(GetFolderPath(profileFile));
        }

        #endregion Public Methods
    }
}
