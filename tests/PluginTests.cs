/*
 * Drives the plug-in end to end through a scripted command line. Each test queues answers for a
 * command's prompts, runs the command, and reads what it printed from a shared StringWriter that
 * Console output is redirected to. The plug-in is loaded once per process, while each test starts
 * on a new document, so the catalog form, palette and stored settings carry over between tests but
 * drawn items do not. Palette choices are made by setting combo box indexes from top to bottom,
 * insertions by clicking OK and then executing the lines that click queued, and modal dialogs are
 * answered by a timer polling the open forms.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using LandaTo.BLL;
using LandaTo.Core.Extensions;
using LandaTo.Core.Models;
using LandaTo.Core.Settings;
using LandaTo.Forms;
using LandaTo.Models;
using LandaTo.Models.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LandaTo.Tests
{
    /// <summary>The plug-in's jobs, run through SELNOZOPlugin as the AutoCAD host joins it.</summary>
    public class PluginTests : IDisposable
    {
        /// <summary>
        /// Static because the plug-in is loaded only once and prints into it; the constructor, Run
        /// and Insert clear it, so each check sees only the latest command's output.
        /// </summary>
        static readonly StringWriter output = new StringWriter();
        /// <summary>
        /// The console writer from before any redirection, which Dispose puts back after each test.
        /// </summary>
        static readonly TextWriter console = Console.Out;

        /// <summary>
        /// xunit makes a new instance for every test, so this flag has to be static to load the
        /// plug-in once for all of them.
        /// </summary>
        static bool loaded;

        public PluginTests()
        {
            TestEnvironment.Use();
            if (!loaded)
            {
                // The plug-in starts from the code's own settings, not from what other tests stored.
                File.Delete(Path.Combine(TestEnvironment.DataFolder, "settings.json"));
                // Redirected before loading, so whatever Load prints lands in the shared writer
                // and not on the real console.
                Console.SetOut(output);
                Load();
                loaded = true;
            }
            // Each test starts on a new document, so Items() begins empty. Redirecting again
            // undoes the Dispose of the previous test, and clearing drops the earlier output.
            CommandLine.NewDocument();
            Console.SetOut(output);
            output.GetStringBuilder().Clear();
        }

        // Kept apart from Use(): mono may initialise SELNOZOPlugin's statics when it compiles a method that names it.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void Load()
        {
            CommandLine.Load(typeof(SELNOZOPlugin).Assembly.Location);
        }

        public void Dispose()
        {
            // Restores the console writer saved when the type was initialised.
            Console.SetOut(console);
        }

        // Runs a command, the given lines answering its prompts; returns what it printed.
        static string Run(string command, params string[] answers)
        {
            // Each answer becomes one full line, ending with a newline. For example, Run("X", "a",
            // "") feeds "a\n\n", so an empty answer reaches the command as an empty line.
            CommandLine.In = new StringReader(string.Join("\n", answers) + "\n");
            output.GetStringBuilder().Clear();
            CommandLine.Execute(command);
            return output.ToString();
        }

        /// <summary>
        /// Searches the catalog's child controls at any depth, by default in the plug-in's own
        /// catalog form; an unknown name throws, because the found array is empty.
        /// </summary>
        static T Control<T>(string name, FrmCatalog catalog = null) where T : Control => (T)(catalog ?? SELNOZOPlugin.CatalogForm).Controls.Find(name, true)[0];

        static void Pick(string combo, Func<object, bool> match, FrmCatalog catalog = null)
        {
            var box = Control<ComboBox>(combo, catalog);
            // FindIndex gives -1 when no item matches, and setting SelectedIndex to -1 clears the
            // selection instead of throwing.
            box.SelectedIndex = box.Items.Cast<object>().ToList().FindIndex(i => match(i));
        }

        // Chooses a product in the palette, as a user does from top to bottom.
        static void Choose(ProductTypes type, ProductRotation rotation = ProductRotation.Flat, int stream = 1000)
        {
            Run("ShowSELNOZOPanel");
            Pick("cmbSerie", i => (ProductSeries)i == ProductSeries.GS);
            Pick("cmbConductive", i => ((KeyValuePair<string, ProductConductives>)i).Value == ProductConductives.Copper);
            // The stream box holds display strings, so a stream of 1000 is matched as "1000 A";
            // the other boxes are matched by their enum values.
            Pick("cmbStream", i => (string)i == stream + " A");
            Pick("cmbTypes", i => ((KeyValuePair<string, ProductTypes>)i).Value == type);
            Pick("cmbProduct", i => ((SELNOZOListViewItem)i).Product.Rotation == rotation);
        }

        static string Insert(bool toEnd, params string[] answers)
        {
            // The tests pass true to continue the current line at its end and false when the
            // answers say where the item goes.
            SELNOZOPlugin.CatalogForm.InsertToEnd = toEnd;
            CommandLine.In = new StringReader(string.Join("\n", answers) + "\n");
            output.GetStringBuilder().Clear();
            Control<Button>("btnOK").PerformClick();
            // What the click sent to the command line runs once the command line is free, as in the host.
            CommandLine.In = new StringReader("");
            for (string line; (line = CommandLine.ReadLine()) != null;)
                CommandLine.Execute(line);
            return output.ToString();
        }

        // The drawn items, oldest first.
        static List<ObjectId> Items() => SELNOZOPlugin.selnozoInstance.ArxManager.GetAllSELNOZOBlockRecords(true).Cast<ObjectId>().Reverse().ToList();

        static BlockReference Block(ObjectId id)
        {
            using (var tr = id.Database.TransactionManager.StartTransaction())
                return (BlockReference)tr.GetObject(id, OpenMode.ForRead);
        }

        /// <summary>
        /// The first connection point the plug-in reports for the item; P3 checks that the next
        /// item drawn on a line sits exactly there.
        /// </summary>
        static SELNOZOSinglePointAndBox FreeEnd(ObjectId id) => SELNOZOPlugin.selnozoInstance.ArxManager.GetPointAndBoxInfoFromEntity(id)[0];

        /// <summary>
        /// The answers place a feed unit at the given point on layer lineName (P3 finds it at the
        /// origin on L1). The new item is the newest one, the last in Items().
        /// </summary>
        static ObjectId StartLine(string lineName = "L1", string point = "0,0,0")
        {
            Choose(ProductTypes.FeedUnit);
            Insert(false, "Point", point, lineName);
            return Items().Last();
        }

        // Answers the modal dialogs of a command from the UI thread while it runs.
        static void Answer(Func<Form, bool> answer)
        {
            // A WinForms timer ticks on the UI thread, so it still fires while a command shows a
            // modal dialog. It stops only when answer returns true, which lets one handler skip
            // forms it doesn't want. OpenForms is copied with ToList because answering can close a
            // form during the loop.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                    if (form.Modal && answer(form))
                        timer.Stop();
            };
            timer.Start();
        }

        [Fact]
        public void P1_LoadBuildsTheCatalogFromTheServedProducts()
        {
            // The constructor of the first test already loaded the plug-in, so its data folder and
            // served products must be there.
            Assert.True(Directory.Exists(SELNOZOSettings.GetFolderPath("data")));
            Assert.NotEmpty(SELNOZOPlugin.selnozoInstance.Products);
            Assert.NotNull(SELNOZOPlugin.CatalogForm);

            // a data folder that cannot be made (a file stands in its place): loading says why
            var dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // Moves the plug-in's folder under a new folder; the empty file written at that
            // folder's path below keeps the plug-in from creating a folder there.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", TestEnvironment.NewFolder("blocked"));
            try
            {
                File.WriteAllText(SELNOZOSettings.GetFolderPath(), "");
                new SELNOZOPlugin().Initialize();
                // Initialize's message reaches the shared writer and must name the folder it could
                // not create.
                Assert.Contains(SELNOZOSettings.GetFolderPath(), output.ToString());
            }
            finally
            {
                // Restored in finally, so later tests use the normal folder even when an assertion
                // failed.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            }
        }

        [Fact]
        public void P2_PaletteCascadesAndShowsTheSizesOfTheType()
        {
            Choose(ProductTypes.HorizontalOffset, ProductRotation.Left);

            Assert.True(SELNOZOPlugin.appPaletteSet.Visible);
            var item = SELNOZOPlugin.CatalogForm.SelectedItem;
            Assert.Equal(ProductTypes.HorizontalOffset, item.Product.Type);
            Assert.Equal(1000, item.Variation.Stream);
            // The sizes shown depend on the type: a horizontal offset lists three sizes and an
            // angle after the order code, and a standard length lists only SizeA.
            Assert.Equal(new[] { "OrderCode", "SizeA", "SizeB", "SizeC", "Angle" }, item.Values.Select(v => v.Key));
            Assert.NotNull(Control<PictureBox>("picReal").Image);
            // Showing the product also stores its technical picture under data/Images as
            // t_<id>.jpg.
            Assert.True(File.Exists(Path.Combine(SELNOZOSettings.GetFolderPath("data/Images"), "t_" + item.Product.Id + ".jpg")));

            Choose(ProductTypes.StandardLength);
            Assert.Equal(new[] { "OrderCode", "SizeA" }, SELNOZOPlugin.CatalogForm.SelectedItem.Values.Select(v => v.Key));

            // With the picture server down the sizes of the type still show.
            using (TestEnvironment.ServiceDown())
            {
                // With the stored pictures deleted, the picture for VerticalT could only come from
                // the server, which is down here.
                foreach (var image in Directory.GetFiles(SELNOZOSettings.GetFolderPath("data/Images")))
                    File.Delete(image);
                Choose(ProductTypes.VerticalT);
            }
            Assert.Equal(new[] { "OrderCode", "SizeA", "SizeB" }, SELNOZOPlugin.CatalogForm.SelectedItem.Values.Select(v => v.Key));

            // A stream that no product of the type comes in offers no product.
            var products = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Product>>(Newtonsoft.Json.JsonConvert.SerializeObject(SELNOZOPlugin.selnozoInstance.Products));
            products.Where(p => p.Type == ProductTypes.VerticalT).ToList().ForEach(p => p.Variations.RemoveAll(v => v.Stream == 1000));
            using (var form = new Form())
            {
                // A separate catalog on a host form of its own, so the plug-in's palette keeps its
                // state for later tests.
                var catalog = new FrmCatalog(products);
                form.Controls.Add(catalog);
                form.Show();
                Pick("cmbSerie", i => (ProductSeries)i == ProductSeries.GS, catalog);
                Pick("cmbConductive", i => ((KeyValuePair<string, ProductConductives>)i).Value == ProductConductives.Copper, catalog);
                Pick("cmbStream", i => (string)i == "1000 A", catalog);
                Pick("cmbTypes", i => ((KeyValuePair<string, ProductTypes>)i).Value == ProductTypes.VerticalT, catalog);
                // cmbProduct is never picked here; with no 1000 A variation of VerticalT left,
                // there is nothing selected.
                Assert.Null(catalog.SelectedItem);
            }
        }

        [Fact]
        public void P3_ItemsAreDrawnAtTheFreeConnectionPointOfTheLine()
        {
            Choose(ProductTypes.StandardLength);
            // Before any feed unit there is no line to attach to. The command prints the resource
            // text pleaseBeforeAddStartupSELNOZOProduct and draws nothing.
            Assert.Contains(new System.Resources.ResourceManager("LandaTo.Properties.Resources", typeof(SELNOZOPlugin).Assembly).GetString("pleaseBeforeAddStartupSELNOZOProduct").Trim(), Insert(false));
            Assert.Empty(Items());

            var feedUnit = StartLine();
            Assert.Equal(Point3d.Origin, Block(feedUnit).Position);

            Choose(ProductTypes.StandardLength);
            Insert(true);
            Choose(ProductTypes.HorizontalElbow, ProductRotation.Left);
            Insert(true);

            var items = Items();
            Assert.Equal(3, items.Count);
            Assert.All(items, id => Assert.Equal("L1", Block(id).Layer));
            // LineOrder counts the items along the line from 1, stored as strings.
            Assert.Equal(new[] { "1", "2", "3" }, items.Select(id => id.GetXRecord<SELNOZOItem>().LineOrder));
            Assert.Equal(FreeEnd(items[0]).Point, Block(items[1]).Position);

            Choose(ProductTypes.PluginTapOffBox);
            // The answer names the standard length's object id followed by 1; the tap-off box must
            // then be the newest item.
            Insert(false, items[1] + " 1");
            Assert.Equal(ProductTypes.PluginTapOffBox, Items().Last().GetXRecord<SELNOZOItem>().Type);
        }

        [Fact]
        public void P3_WithMoreFreePointsTheUserChoosesWhereTheNextItemGoes()
        {
            StartLine();
            Choose(ProductTypes.HorizontalT);
            Insert(true);
            var t = Items().Last();
            var points = SELNOZOPlugin.selnozoInstance.ArxManager.GetPointAndBoxInfoFromEntity(t);

            // the user closes the dialog without choosing: nothing is drawn, no line drawing starts
            Func<Form, bool> close = form =>
            {
                if (!(form is FrmSelectConnectionPoint))
                    return false;
                form.Close();
                return true;
            };
            Answer(close);
            Choose(ProductTypes.StandardLength);
            Insert(true);
            Assert.Equal(t, Items().Last());
            // Each Answer stops after the first dialog it handles, so the second command needs a
            // second one.
            Answer(close);
            Run("DrawSELNOZOLine", t.ToString());
            Assert.False(SELNOZOPlugin.selnozoInstance.Manager.AutoDrawingCommandStarted);

            string chosen = null;
            Answer(form =>
            {
                var grid = form.Controls.OfType<DataGridView>().SingleOrDefault();
                if (!(form is FrmSelectConnectionPoint) || grid == null)
                    return false;
                // the user sorts the points by a column header before choosing
                grid.Sort(grid.Columns[2], System.ComponentModel.ListSortDirection.Descending);
                chosen = string.Join(",", grid.Rows[1].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                grid.CurrentCell = grid.Rows[1].Cells[0];
                form.AcceptButton.PerformClick();
                return true;
            });

            Choose(ProductTypes.StandardLength);
            Insert(true);

            // More than two connection points on the T are what make the plug-in ask where the
            // item goes.
            Assert.True(points.Count > 2);
            var position = Block(Items().Last()).Position;
            Assert.Contains(points, p => p.Point == position);
            // The chosen row's cell values, joined with commas, must equal the new position
            // written with at most two decimals. For example, a position of (1500, 0, 250.5) reads
            // "1500,0,250.5".
            Assert.Equal(chosen, $"{position.X:0.##},{position.Y:0.##},{position.Z:0.##}");
        }

        [Fact]
        public void P4_ReInsertDrawsTheSelectedProductAfterTheLastItem()
        {
            var feedUnit = StartLine();
            Choose(ProductTypes.NonStandardLength);

            // Needs no answers: the command draws the product already selected in the palette at
            // the feed unit's free end.
            Run("ReInsertSELNOZOItem");

            var items = Items();
            Assert.Equal(2, items.Count);
            Assert.Equal(ProductTypes.NonStandardLength, items[1].GetXRecord<SELNOZOItem>().Type);
            Assert.Equal(FreeEnd(feedUnit).Point, Block(items[1]).Position);
        }

        [Fact]
        public void P5_DrawAllDrawsEveryVariationAndReportsTheOnesThatNeedAConnection()
        {
            // The answers choose the series GGD and the conductor CU; the results are compared
            // with the catalog's GGD copper products, tap-off boxes left out.
            var text = Run("SELNOZODrawAll", "GGD", "CU");

            var products = SELNOZOPlugin.selnozoInstance.Products.Where(p => p.Serie == ProductSeries.GGD && p.Conductive == ProductConductives.Copper
                && p.Type != ProductTypes.PluginTapOffBox && p.Type != ProductTypes.BoltOnTapOffBox).ToList();
            // A reduction needs the item it is connected to; flexible bars and joint sets have no drawing.
            var drawn = products.Where(p => p.Type != ProductTypes.Reduction && p.Type != ProductTypes.FlexibleBars && p.Type != ProductTypes.JointSet);
            // Each reduction variation is printed as one line starting with GGD-Copper-Reduction-,
            // so 3 variations give 3 lines. Each other drawable variation becomes exactly one
            // item.
            Assert.Equal(products.Single(p => p.Type == ProductTypes.Reduction).Variations.Count, text.Split('\n').Count(l => l.StartsWith("GGD-Copper-Reduction-")));
            Assert.Equal(drawn.Sum(p => p.Variations.Count), Items().Count);
        }

        [Fact]
        public void P6_DrawLineFollowsThePolylineWithStraightPiecesAndAnElbow()
        {
            // Placed at x=0.5, so the route's coordinates carry a decimal, which the de-DE culture
            // below would write with a comma.
            var feedUnit = StartLine(point: "0.5,0,0");
            var end = FreeEnd(feedUnit);

            // 3DPOLY ends without a polyline, the last entity is the feed unit: the line drawing stops waiting
            Run("DrawSELNOZOLine", feedUnit.ToString(), "");
            var document = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // OnCommandEnded is non-public, so reflection raises the end of 3DPOLY as the host
            // does.
            typeof(Document).GetMethod("OnCommandEnded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(document, new object[] { "3DPOLY" });
            Assert.False(SELNOZOPlugin.selnozoInstance.Manager.AutoDrawingCommandStarted);

            // The route runs 5000 along the feed unit's Z axis, then 4000 along its X axis. For
            // example, with the free end at (0.5,0,1000), as LIST shows below, the corner is
            // (0.5,0,6000).
            var corner = end.Point.AddPointTo(end.Box.ZAxis.ToPoint3d(5000));
            var bend = corner.AddPointTo(end.Box.XAxis.ToPoint3d(4000));
            // a second turn of 135 degrees that needs the same elbow as the first
            var last = bend.AddPointTo(end.Box.XAxis.ToPoint3d(3000)).AddPointTo(end.Box.ZAxis.ToPoint3d(-3000));
            // Written invariantly with dots, so while the thread culture is de-DE the command must
            // still read them as points.
            var answers = new[] { corner, bend, last }.Select(p => FormattableString.Invariant($"{p.X},{p.Y},{p.Z}")).ToArray();

            // a user whose decimal separator is a comma
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Run("DrawSELNOZOLine", new[] { feedUnit.ToString() }.Concat(answers).Concat(new[] { "" }).ToArray());
            }
            finally
            {
                // Restored in finally, so a failure doesn't leave de-DE for later tests.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            var types = Items().Skip(1).Select(id => id.GetXRecord<SELNOZOItem>()).ToList();
            // Exactly two elbows are drawn, in the order of the turns.
            Assert.Equal(new[] { 90.0, 135.0 }, types.Where(i => i.Type == ProductTypes.HorizontalElbow || i.Type == ProductTypes.VerticalElbow).Select(i => i.Angle));
            Assert.Contains(types, i => i.Type == ProductTypes.StandardLength || i.Type == ProductTypes.NonStandardLength);
            Assert.All(types, i => Assert.Equal("L1", i.LineName));
            var list = Run("LIST");
            // LIST shows the route's polyline with colour 130 and its first segment, from the feed
            // unit's end up to the corner.
            Assert.Contains("color 130", list);
            Assert.Contains("points (0.5,0,1000) (0.5,0,6000)", list);
        }

        [Fact]
        public void P7_CopyDrawsThePickedItemsAgainInANewLine()
        {
            var feedUnit = StartLine();
            Choose(ProductTypes.StandardLength);
            Insert(true);
            var items = Items();

            // the point is picked in a user coordinate system raised by 500
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem = Matrix3d.Displacement(new Vector3d(0, 0, 500));
            // The answers pick both items, confirm with Yes, name the new line L2 and place it at
            // 0,10000,0 in the raised coordinate system. The first copy therefore lands at z=500
            // in world coordinates.
            Run("SELNOZOCopyItems", string.Join(" ", items), "Yes", "L2", "Point", "0,10000,0");

            var copies = Items().Skip(2).ToList();
            Assert.Equal(2, copies.Count);
            Assert.All(copies, id => Assert.Equal("L2", Block(id).Layer));
            Assert.Equal(new Point3d(0, 10000, 500), Block(copies[0]).Position);
        }

        [Fact]
        public void P8_InspectorShowsTheStoredItem()
        {
            var feedUnit = StartLine();
            string shown = null;
            Answer(form =>
            {
                if (!(form is FormObjectInspector))
                    return false;
                // Collects the second cell of every row in the inspector's grids, then closes the
                // form so the command can return.
                shown = string.Join(" ", form.Controls.OfType<DataGridView>().SelectMany(g => g.Rows.Cast<DataGridViewRow>()).Select(r => r.Cells[1].Value));
                form.Close();
                return true;
            });

            Run("GetSELNOZOItem", feedUnit.ToString());

            Assert.Contains(feedUnit.GetXRecord<SELNOZOItem>().OrderCode, shown);
        }

        [Fact]
        public void P9_ExportOffersJointSetsAndSavesTheProject()
        {
            StartLine();
            Choose(ProductTypes.HorizontalT);
            Insert(true);
            bool offered = false;
            Answer(form =>
            {
                if (form is FormAdditionalProducts)
                {
                    offered = true;
                    // Setting DialogResult closes the modal form with OK. Returning false keeps
                    // the timer polling for the project form that comes next.
                    form.DialogResult = DialogResult.OK;
                }
                else if (form is FrmProject)
                {
                    // No visible price column may be offered in the project form.
                    Assert.DoesNotContain(form.Controls.OfType<DataGridView>().SelectMany(g => g.Columns.Cast<DataGridViewColumn>()), c => c.Visible && c.Name == "colPrice");
                    form.Controls.Find("btnSave", true).OfType<Button>().Single().PerformClick();
                    return true;
                }
                return false;
            });

            Run("SELNOZOExportToProject");

            Assert.True(offered);
            // The drawing keeps the project's id as a named object, and it leads to the project
            // that was saved.
            var id = SELNOZOPlugin.selnozoInstance.ArxManager.GetNamedObjectValue("SELNOZOProjectId");
            var project = new ProjectManager().Context.Single(p => p.Id == id);
            // the feed unit's joint set and the T's two make one row of three
            Assert.Equal(3, project.Products.Single(p => p.Type == ProductTypes.JointSet).Quantity);
            // Every row gets an order number from 1 up; weight is checked only for rows that are
            // not joint sets.
            Assert.All(project.Products, p => Assert.True(p.OrderNo >= 1));
            Assert.All(project.Products.Where(p => p.Type != ProductTypes.JointSet), p => Assert.True(p.Weight > 0));
        }

        [Fact]
        public void P10_SettingsCommandStartsTheSettingsProgram()
        {
            Run("SELNOZOSettings");

            var started = DateTime.Now;
            string process = null;
            // Polls /proc for up to 20 seconds for a process started with SELNOZOSettings.exe and
            // the argument settings. Each cmdline file separates its arguments with NUL, hence the
            // \0.
            while (process == null && DateTime.Now - started < TimeSpan.FromSeconds(20))
                process = Directory.GetDirectories("/proc").FirstOrDefault(p =>
                {
                    // Returns false when the file can't be read, for example when a process exits
                    // between the listing and the read.
                    try { return File.ReadAllText(Path.Combine(p, "cmdline")).Contains("SELNOZOSettings.exe\0settings"); }
                    catch { return false; }
                });
            Assert.NotNull(process);
            // The /proc folder's name is the process id; the program is killed so it doesn't
            // outlive the test.
            System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(process))).Kill();
        }

        [Fact]
        public void P12_MenuIsHandedToTheHost()
        {
            var menu = SELNOZOSettings.GetFolderPath(@"cui\selnozo.cuix");
            // Unloading first means the load below starts from a menu that is not loaded.
            Run("UnloadGBDCUI");
            Assert.DoesNotContain(menu, CommandLine.LoadedMenus);
            Assert.Contains("loaded successfully: " + menu, Run("LoadGBDCUI"));
            Assert.Contains(menu, CommandLine.LoadedMenus);
        }

        [Fact]
        public void P13_AnInvalidLicenceStopsTheCommands()
        {
            StartLine();
            var settings = SELNOZOPlugin.settingsManager;
            // The stored licence is Invalid with an empty code and IsPluginRunnable is false. Each
            // command below must then print "not registred" and draw nothing, so only the feed
            // unit remains.
            settings.SetCustomerLicence(new CustomerLicence { ResultType = CustomerLicenceResultTypes.Invalid, LicenceCode = "" });
            SELNOZOPlugin.IsPluginRunnable = false;
            try
            {
                Choose(ProductTypes.StandardLength);
                foreach (var command in new[] { "ReInsertSELNOZOItem", "DrawSELNOZOLine", "SELNOZOCopyItems", "GetSELNOZOItem", "SELNOZOExportToProject" })
                    Assert.Contains("not registred", Run(command));
                Assert.Single(Items());
                Assert.Equal(CustomerLicenceResultTypes.Invalid, settings.GetCustomerLicence().ResultType);
            }
            finally
            {
                // Drops every Licence. setting and saves, so later tests don't read the invalid
                // licence from the stored settings.
                settings.Context.RemoveAll(s => s.Key.StartsWith("Licence."));
                settings.SaveChanges();
            }
        }
    }
}
