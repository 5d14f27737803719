/*
 * An AutoCAD extension application that loads settings and licence state when it starts, builds a
 * catalog palette, and registers the commands that draw, insert, copy, inspect and export busbar
 * items whose data lives in SELNOZOItem XRecords on drawing entities. Static fields hold the state
 * shared between Initialize and the command handlers: settings, licence, the catalog form, the
 * palette and selnozoInstance, whose ArxManager and Manager do the drawing-level work. Most
 * commands call CheckIsPluginRunnable first; it caches a runnable flag for the session and charges
 * one use against usage-restricted licences. The insert and copy paths first find a start point
 * and box, either from a picked point or from a connection point on an existing item, and then
 * pass them to Manager.DrawItem. The export path reads every item from the drawing, offers joint
 * sets that match series, conductive and stream, numbers parts per line, applies prices and shows
 * the project form.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using LandaTo.BLL;
using LandaTo.Core;
using LandaTo.Core.Extensions;
using LandaTo.Core.Helpers;
using LandaTo.Core.Models;
using LandaTo.Core.Settings;
using LandaTo.Core.UserControls;
using LandaTo.Forms;
using LandaTo.Models;
using LandaTo.Models.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace LandaTo
{
    /// <summary>
    /// AutoCAD calls Initialize when the assembly loads. The command methods read the static fields
    /// set up there, so they work whichever instance AutoCAD uses to run them.
    /// </summary>
    public class SELNOZOPlugin: IExtensionApplication
    {
        #region Private Parameters
        /// <summary>
        /// Supplies the localized prompt and message texts passed to the editor.
        /// ResourceManager.GetString returns null for a key it does not know.
        /// </summary>
        private ResourceManager rm = Properties.Resources.ResourceManager;
        #endregion

        #region Public Parameters
        /// <summary>
        /// Set true when the palette is shown and reset by the palette's StateChanged handler on
        /// Hide; while it is true, ShowSELNOZOPanel returns at once.
        /// </summary>
        public static Boolean IsPaletteVisible = false;
        /// <summary>
        /// Set true only inside CheckIsPluginRunnable, when a restricted licence still has uses
        /// left or a date-limited licence has not yet expired.
        /// </summary>
        public static Boolean IsPluginLicenced = false;
        /// <summary>
        /// Once true it stays true for the life of the process, so the licence is read and charged
        /// only on the first check. It becomes true for any licence whose ResultType is Valid.
        /// </summary>
        public static Boolean IsPluginRunnable = false;
        public static Boolean IsCUILoaded = false;
        /// <summary>
        /// Built in Initialize. InsertSELNOZOItemEx reads its SelectedItem, IsStartupItem,
        /// InsertToEnd and ZoomAll to decide what to insert and how.
        /// </summary>
        public static FrmCatalog CatalogForm;
        /// <summary>
        /// Shared holder of the product catalog, the current ProjectId and the ArxManager and
        /// Manager helpers used by every command.
        /// </summary>
        public static SELNOZOInstance selnozoInstance = new SELNOZOInstance();
        /// <summary>
        /// Filled by LoadSettings; it stays null until Initialize has run.
        /// </summary>
        public static Models.PluginSetting pluginSettings;
        /// <summary>
        /// Loaded in LoadSettings, then updated in place by the background thread in
        /// UpdateCustomerLicenceData, so readers may see either the local or the remote values.
        /// </summary>
        public static CustomerLicence customerLicence;
        public static SettingsManager settingsManager = new SettingsManager();
        /// <summary>
        /// Created lazily on the first ShowSELNOZOPanel call and reused afterwards, which keeps one
        /// palette holding CatalogForm.
        /// </summary>
        public static PaletteSet appPaletteSet;
        #endregion

        #region Plugin Methods
        /// <summary>
        /// Settings and licence must be loaded first: UpdateCustomerLicenceData reads
        /// customerLicence.LicenceCode and RestoreUCS reads pluginSettings.CoordinateSystem.
        /// </summary>
        public void LoadSettings() {
            SELNOZOPlugin.pluginSettings = SELNOZOPlugin.settingsManager.GetPluginSettings();
            SELNOZOPlugin.customerLicence = SELNOZOPlugin.settingsManager.GetCustomerLicence();

            //Girilen lisans numarasını uzak web servise göndererek lisans numarasının sistemdeki haliyle eşleştirilmesini sağlıyorum.
            this.UpdateCustomerLicenceData();

            //Görünüm ve Nokta hizalanmasını yapıyorum.
            SELNOZOPlugin.selnozoInstance.ArxManager.ChangeViewPort();
            // The view and UCS are applied to whatever document is active during Initialize.
            SELNOZOPlugin.selnozoInstance.ArxManager.RestoreUCS(SELNOZOPlugin.pluginSettings.CoordinateSystem);
        }

        /// <summary>
        /// Reads the licence from settingsManager rather than from the static copy. For a
        /// usage-restricted licence it charges one use and saves the new count. For example,
        /// UsageLimit 1 becomes 0 and the plugin is licensed; 0 becomes -1 and it is not. Other
        /// licence types are licensed while ExpireDate lies in the future. In both cases a Valid
        /// result makes the plugin runnable.
        /// </summary>
        public Boolean CheckIsPluginRunnable()
        {
            if (SELNOZOPlugin.IsPluginRunnable == false)
            {
                //Lisans ile ilgili kontrolleri yapıyorum.
                var customerLicence = SELNOZOPlugin.settingsManager.GetCustomerLicence();
                if(customerLicence.ResultType == CustomerLicenceResultTypes.Valid)
                {
                    if(customerLicence.LicenceType == CustomerLicenceTypes.UsageRestricted)
                    {
                        customerLicence.UsageLimit = customerLicence.UsageLimit - 1;
                        if (customerLicence.UsageLimit > -1)
                        {
                            SELNOZOPlugin.IsPluginLicenced = true;
                        }
                    }else if(customerLicence.ExpireDate.Value > DateTime.Now)
                    {
                        SELNOZOPlugin.IsPluginLicenced = true;
                    }

                    SELNOZOPlugin.settingsManager.SetCustomerLicence(customerLicence);

                    // Runnable depends only on ResultType being Valid, not on IsPluginLicenced.
                    SELNOZOPlugin.IsPluginRunnable = true;
                }
            }

            //If Settings valid or user auth successful Run Plugin
            if (SELNOZOPlugin.IsPluginRunnable == false)
            {
                // Shown on every check while the licence is not Valid. Callers stop their command
                // when this method returns false.
                SELNOZOPlugin.selnozoInstance.ArxManager.WriteMessage("Dramedor Busbar Drawing Plug-In is not registred. If you want to use this software please active before from settings application");
            }

            return SELNOZOPlugin.IsPluginRunnable;
        }

        /// <summary>
        /// The remote check runs on a new thread, so LoadSettings returns at once and later
        /// commands may read customerLicence before the service answers.
        /// </summary>
        private void UpdateCustomerLicenceData()
        {
            try
            {
                new Thread(() =>
                {
                    //Sistemde bulunan müşteri lisans bilgisinde analiz yapıyorum. Lisans türü, kullanım limiti ve kullanım tarih aralığını güncelliyorum.
                    //Bu işlem için uzak web üzerinden kullanıcı bilgisini çekiyorum.
                    string actionName = "customers/checklicence";
                    ServiceHelper sh = new ServiceHelper(null,null,null);
                    // Sends an anonymous object with the single property LicenceCode to the
                    // "customers/checklicence" action.
                    OperationResult or = sh.PostToService(actionName, new { SELNOZOPlugin.customerLicence.LicenceCode });

                    if (or.IsSuccess)
                    {
                        // The service result's string form is parsed as JSON into a
                        // CustomerLicence. A JSON null gives null and leaves the local licence
                        // untouched.
                        var remoteCustomerLicence = JsonConvert.DeserializeObject<CustomerLicence>(or.ReturnObject.ToString());
                        if (remoteCustomerLicence != null)
                        {
                            //Lisans türünü güncelliyorum
                            SELNOZOPlugin.customerLicence.LicenceType = remoteCustomerLicence.LicenceType;

                            //Lisans süresi aşımını güncelliyorum
                            SELNOZOPlugin.customerLicence.ExpireDate = remoteCustomerLicence.ExpireDate;

                            //Lisans Kullanım miktarını güncelliyorum
                            SELNOZOPlugin.customerLicence.UsageLimit = remoteCustomerLicence.UsageLimit;

                            //Kullanıcı fiyat görme yetkisini güncelliyorum
                            SELNOZOPlugin.customerLicence.UserCanShowPrices = remoteCustomerLicence.UserCanShowPrices;

                            // Only the four copied fields change; ResultType, LicenceCode and the
                            // other local fields are kept. The merged object is then saved through
                            // settingsManager.
                            SELNOZOPlugin.settingsManager.SetCustomerLicence(SELNOZOPlugin.customerLicence);
                        }
                    }

                }).Start();
            }
            catch { }
        }
        #endregion

        #region IExtensionApplication Methods
        //Plug-In Yüklendiği zaman çalışan method
        public void Initialize()
        {
            // An exception at any step is written to the command line, and every later step is
            // skipped. For example, if LoadSettings throws, CatalogForm is never created.
            try
            {
                Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;

                //Build Require Paths
                SELNOZOSettings.BuildPaths();

                //Load Settings
                this.LoadSettings();

                //Global değişkenleri ayarlayacak, Cad şablonu açılmadan önce kör noktasının olmaması için değişlenlerin boş olmaması gerekir..
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentActivated += (s, e) =>
                {
                    // Runs on each document activation, so ProjectId always reflects the
                    // named-object value stored in the document the user switches to.
                    SELNOZOPlugin.selnozoInstance.ProjectId = SELNOZOPlugin.selnozoInstance.ArxManager.GetNamedObjectValue(SELNOZOSettings.SELNOZOProjectRecordId);
                };

                // Loads the partial menu during startup, the same as running the LoadGBDCUI
                // command by hand.
                this.LoadGBDCUI();
                //Load SELNOZO Produc List
                CatalogForm = new FrmCatalog(SELNOZOPlugin.selnozoInstance.Products);
                // Both flags are copied from the settings once, here. Later commands read them
                // from CatalogForm, not from pluginSettings.
                CatalogForm.InsertToEnd = SELNOZOPlugin.pluginSettings.ReAddLastAddedItem;
                CatalogForm.ZoomAll = SELNOZOPlugin.pluginSettings.ZoomAfterInsertItem;

                //Geleneksel ekleme
                CatalogForm.OnUserControlButtonClicked += (sender, e) =>
                {
                    // A catalog button click inserts the selected product, attaching to the
                    // existing line when InsertToEnd is set.
                    this.InsertSELNOZOItemEx(CatalogForm.InsertToEnd);
                };

                CatalogForm.OnExportButtonClicked += (sender, e) =>
                {
                    // The export button runs the same routine as the SELNOZOExportToProject
                    // command, including its licence check.
                    this.SELNOZOExportToProject();
                };
            }
            catch (System.Exception ex)
            {
                SELNOZOPlugin.selnozoInstance.ArxManager.WriteMessage(ex.Message);
            }
        }

        public void Terminate()
        {
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the drawing's items as project products, with confirmed joint sets added, parts
        /// numbered per line and prices applied. It returns null when the plugin is not runnable or
        /// the drawing holds no items. SELNOZOExportToProject runs the same steps and then shows
        /// the project form.
        /// </summary>
        private List<ProjectProduct> GetProductListFromProject()
        {
            var projectProductList = new List<ProjectProduct>();

            if (!CheckIsPluginRunnable())
                return null;

            var selnozoList = selnozoInstance.ArxManager.GetAllSELNOZOBlockRecords(true);

            // Entities without a SELNOZOItem XRecord give null and are left out of the list.
            foreach(ObjectId g in selnozoList)
            {
                var selnozoItem = g.GetXRecord<SELNOZOItem>();

                if(selnozoItem!=null)
                    projectProductList.Add(selnozoItem.ToProjectProduct(selnozoItem.GetLineOrder()));
            }

            projectProductList.Reverse();

            //Serideki hiç bir eleman varsa ilgilendiğimiz elemanlar likstesini aktar.
            if (projectProductList.Count <=0)
            {
                selnozoInstance.ArxManager.WriteMessage("\nThere is no SELNOZO items in your project");
                return null;
            }

            // Items of these types never produce a joint set.
            var excludeJointElements = new List<ProductTypes>()
            {
                ProductTypes.FlexibleBars,
                ProductTypes.PluginTapOffBox,
                ProductTypes.BoltOnTapOffBox,
                ProductTypes.FireBarrier
            };

            var jointElementAvailableItems = new List<ProjectProduct>();

            // For each JointSet catalog product, a drawing item matches when it is not excluded
            // and shares that product's series and conductive, and the joint set has a variation
            // with the item's stream. Each match yields one joint entry, built from the first
            // variation with that stream.
            foreach (var jointPart in  selnozoInstance.Products.Where(c=>c.Type==ProductTypes.JointSet))
            {
                var jPartItemList = projectProductList.Where(c=> !excludeJointElements.Any(d=>d==c.Type) && c.Serie == jointPart.Serie && c.Conductive == jointPart.Conductive && jointPart.Variations.Any(d=>d.Stream == c.Stream));

                foreach(var jPart in jPartItemList)
                {
                    var v = jointPart.Variations.FirstOrDefault(c=>c.Stream == jPart.Stream);

                    if (v != null)
                    {
                        var jointElementProduct = new ProjectProduct()
                        {
                            Conductive = jPart.Conductive,
                            Connection = jPart.Connection,
                            Direction = jPart.Direction,
                            LineName = jPart.LineName,
                            Name = jointPart.Name,
                            OrderCode = v.OrderCode,
                            StockCode = v.StockCode,
                            Unit = jointPart.Unit,
                            PriceUnit = v.PriceUnit,
                            Price = v.Price,
                            Type = jointPart.Type,
                            Quantity = (jPart.Type==ProductTypes.HorizontalT || jPart.Type == ProductTypes.VerticalT) ? 2 : 1,
                            Stream = v.Stream,
                            Serie = jPart.Serie,
                            Size = v.DefaultSize,
                            Weight = v.Weight,
                            Status = ProductStatuses.Available,
                            Rotation = jointPart.Rotation,
                            Position = jPart.Position,
                            OrderNo = -1,
                            Box = jPart.Box,
                            Angle = 0
                        };

                        jointElementAvailableItems.Add(jointElementProduct);
                    }
                }
            }

            if (jointElementAvailableItems.Count > 0)
            {
                var additionalProducts = new List<ProjectProduct>();
                // Distinct line names, in the order they first appear among the joint entries.
                var lineNames = jointElementAvailableItems.Select(c=>c.LineName).GroupBy(c => c).Select(c=>c.Key).ToList();

                foreach (var lineName in lineNames)
                {
                    var lineProducts = jointElementAvailableItems.Where(c => c.LineName == lineName).OrderBy(c => c.OrderNo).ToList();

                    foreach (var lineProduct in lineProducts)
                    {
                        bool addInReport = true;
                        // Equal entries, by ProjectProduct.Equals, are merged by summing quantity
                        // and price. additionalProducts is not reset per line, so entries from
                        // different lines can merge too. For example, two equal entries of
                        // quantity 1 and 2 become one entry of quantity 3.
                        var targetProduct = additionalProducts.FirstOrDefault(c => c.Equals(lineProduct));

                        if(targetProduct!=null)
                        {
                            addInReport = false;
                            targetProduct.Quantity += lineProduct.Quantity;
                            targetProduct.Price += lineProduct.Price;
                        }

                        if (addInReport)
                            additionalProducts.Add(lineProduct);
                    }
                }

                if(additionalProducts.Count>0)
                {
                    // The user confirms the proposed joint sets, and prices are shown according to
                    // the licence flag. Only OK adds them; otherwise the list continues without
                    // joints.
                    var frm = new FormAdditionalProducts(additionalProducts,customerLicence.UserCanShowPrices);
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        projectProductList.AddRange(additionalProducts);
                    }
                }
            }

            // Parts are numbered within each line, with one number per distinct Code in
            // first-appearance order. For example, codes X, Y, X on one line give both X items
            // OrderNo 1 and the Y item OrderNo 2.
            var groups = projectProductList.GroupBy(c => c.LineName).Select(c => c.ToList()).ToList();
            foreach(var group in groups)
            {
                var partListJoint = group.GroupBy(c => c.Code).Select(c => c.ToList()).ToList();
                var refNo = 1;

                foreach (var item in partListJoint)
                {
                    item.ForEach(c =>
                    {
                        c.OrderNo = refNo;
                    }); refNo++;
                }
            }

            // Each product takes the first price entry whose OrderCode or StockCode matches. Its
            // quantity is recomputed, its price becomes unit price × quantity (or 0 when
            // ShowSpecialPrice is false) and its weight comes from the entry. Products with no
            // match keep their earlier values, such as the summed variation price of a joint
            // entry.
            var priceManager = new ProductPriceManager(SELNOZOPlugin.customerLicence.LicenceCode);
            projectProductList.ForEach(c => {
                var price = priceManager.Context.FirstOrDefault(d => d.OrderCode == c.OrderCode || d.StockCode == c.StockCode);

                if(price!=null)
                {
                    c.Quantity = c.GetQuantity();
                    c.Price = (c.ShowSpecialPrice(selnozoInstance.Products) ? price.Price : 0) * c.Quantity;

                    c.Weight = price.Weight;
                }
            });

            return projectProductList;
        }

        /// <summary>
        /// Inserts the catalog's selected product. With addToLastItem it attaches to the first item
        /// returned by GetAllSELNOZOBlockRecords(false); otherwise the user picks a point or an
        /// existing item. The product's line, order, rotation and start point are resolved before
        /// Manager.DrawItem draws it.
        /// </summary>
        private void InsertSELNOZOItemEx(Boolean addToLastItem = false)
        {
            if (CatalogForm.SelectedItem == null)
                return;

            var selectedLineItems = selnozoInstance.ArxManager.GetAllSELNOZOBlockRecords(false);
            // Whether any item exists decides both the startup-item rule and whether add-to-last
            // can work.
            Boolean isLineExists = selectedLineItems.Count > 0;

            // With ForceStartupItem on, an empty drawing must begin with a startup item.
            if(SELNOZOPlugin.pluginSettings.ForceStartupItem && !CatalogForm.IsStartupItem && !isLineExists)
            {
                selnozoInstance.ArxManager.WriteMessage(rm.GetString("pleaseBeforeAddStartupSELNOZOProduct"));
                return;
            }

            // Add-to-last needs an existing line. When none exists, a startup item falls back to
            // normal placement and any other product is refused.
            if (addToLastItem && !isLineExists && !CatalogForm.IsStartupItem)
            {
                selnozoInstance.ArxManager.WriteMessage(rm.GetString("pleaseBeforeAddSELNOZOProduct"));
                return;
            }else if (addToLastItem && !isLineExists && CatalogForm.IsStartupItem)
            {
                addToLastItem = false;
            }

            //Seçilen product odjesi selnozo nesnesine çevirilir.
            var productToBeInserted = CatalogForm.SelectedItem.GetSELNOZOItem();
            // Defaults used when no parent is chosen: the world origin, an empty box and no
            // connected item.
            var startPoint = Point3d.Origin;
            var productToBeInsertedBox = new SELNOZOBox();
            SELNOZOItem connectedProductInfo = null;
            var isConnectableParent = false;
            var selectedItemId = ObjectId.Null;

            //Get Active Document and Editor
            var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            //Catalog And Visible Busbar
            if (CatalogForm.SelectedItem.Product.Type == ProductTypes.PluginTapOffBox 
                || CatalogForm.SelectedItem.Product.Type == ProductTypes.BoltOnTapOffBox)
            {
                // Tap-off boxes are drawn straight away at the origin with no parent. The prompts
                // and the zoom below are skipped for them.
                selnozoInstance.Manager.DrawItem(productToBeInserted, productToBeInsertedBox, startPoint, connectedProductInfo,false);
                return;
            }

            if (!addToLastItem)
            {
                var selectionModeOpt = new PromptKeywordOptions(rm.GetString("selectionMode"), "Point Item");
                selectionModeOpt.Keywords.Default = "Point";

                var selectionModeResult = ed.GetKeywords(selectionModeOpt);

                if (selectionModeResult.Status != PromptStatus.OK)
                    return;


                if (selectionModeResult.StringResult == "Point")
                {
                    var pointResult = ed.GetPoint(rm.GetString("selectPoint"));

                    if (pointResult.Status == PromptStatus.OK)
                        startPoint = selnozoInstance.ArxManager.UcsToWcs(pointResult.Value);
                    else
                        return;
                }
                else
                {
                    selectedItemId = selnozoInstance.ArxManager.SelectItem("");
                    // Item mode means the new product connects to the chosen entity, so line data
                    // and the start point come from it below.
                    isConnectableParent = true;
                }
            }
            else
            {
                if (selectedLineItems.Count < 1)
                {
                    selnozoInstance.ArxManager.WriteMessage(rm.GetString("pleaseBeforeInsertSELNOZOProduct"));
                    return;
                }
                else
                {
                    // Uses the first item returned by the manager as the parent for add-to-last
                    // insertion.
                    selectedItemId = selectedLineItems[0];
                    isConnectableParent = true;
                }
            }

            // A startup item placed at a free point begins a new line. The user names it, and the
            // root neutral-side rotation starts from the item's own value.
            if(!isConnectableParent && CatalogForm.IsStartupItem)
            {
                PromptResult prStringResult = ed.GetString(rm.GetString("pleaseEnterLineName"));
                if (prStringResult.Status == PromptStatus.OK)
                {
                    productToBeInserted.LineName = prStringResult.StringResult;
                    productToBeInserted.RootNeutralSideRotation = productToBeInserted.NeutralSideRotation;
                }
                else
                {
                    return;
                }
            }

            // With a parent, a non-startup product inherits its Connection and root rotation. A
            // startup product with the same Connection as the parent is refused. Line name, next
            // line order and neutral-side rotation are always taken from the parent.
            if (selectedItemId != ObjectId.Null)
            {
                var selnozoItem = selectedItemId.GetXRecord<SELNOZOItem>();
                connectedProductInfo = selnozoItem;

                if (selnozoItem != null)
                {
                    if (!CatalogForm.IsStartupItem)
                    {
                        productToBeInserted.Connection = selnozoItem.Connection;
                        productToBeInserted.RootNeutralSideRotation = selnozoItem.RootNeutralSideRotation;
                    }
                    else if(isConnectableParent && productToBeInserted.Connection == selnozoItem.Connection)
                    {
                        selnozoInstance.ArxManager.WriteMessage(rm.GetString("youCannotAddThisProduct"));
                        return;
                    }

                    productToBeInserted.LineName = selnozoItem.LineName;
                    productToBeInserted.LineOrder = selnozoItem.GetNextLineOrder();
                    productToBeInserted.NeutralSideRotation = selnozoItem.NeutralSideRotation;

                    var points = selnozoInstance.ArxManager.GetPointAndBoxInfoFromEntity(selectedItemId);
                    // With exactly two connection points the first is used without asking; with
                    // any other count the user chooses in a dialog, and cancelling ends the
                    // insert.
                    if (points.Count == 2)
                    {
                        startPoint = points[0].Point;
                        productToBeInsertedBox = points[0].Box;
                    }
                    else
                    {
                        using (var selectConnectionPointForm = new FrmSelectConnectionPoint(points))
                        {
                            if (Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(null, selectConnectionPointForm, false) == DialogResult.OK)
                            {
                                startPoint = selectConnectionPointForm.SelectedItem.Point;
                                productToBeInsertedBox = selectConnectionPointForm.SelectedItem.Box;
                            }
                            else
                                return;
                        }
                    }
                }
            }

            var globalReverseProductTypes = new List<ProductTypes>()
            {
                ProductTypes.HorizontalElbow,
                ProductTypes.VerticalElbow,
                ProductTypes.HorizontalOffset,
                ProductTypes.VerticalOffset,
                ProductTypes.HorizontalPanelTransformer,
                ProductTypes.VerticalPanelTransformer
            };

            // For these types with Connection false, size A and B are swapped. For example, A=100,
            // B=200, C=50 becomes A=200, B=100, C=50.
            if (globalReverseProductTypes.Contains(productToBeInserted.Type) && productToBeInserted.Connection == false)
            {
                productToBeInserted.Size = new SELNOZOSize(productToBeInserted.Size.B, productToBeInserted.Size.A, productToBeInserted.Size.C);
            }

            // isConnectableParent tells DrawItem whether the new item is attached to
            // connectedProductInfo or placed freely.
            selnozoInstance.Manager.DrawItem(productToBeInserted, productToBeInsertedBox, startPoint, connectedProductInfo, isConnectableParent);

            if (CatalogForm.ZoomAll)
                selnozoInstance.ArxManager.ZoomAll();
        }
        #endregion

        #region Autocad Commands
        /// <summary>
        /// Lays out every variation of every non-tap-off product in one series and conductive as a
        /// grid, with no licence check. Each product starts a new row 1000 units lower, and each
        /// variation moves 1000 units right. For example, the first product's variations go to
        /// (1000,-1000) and (2000,-1000), and the next product starts at (1000,-2000).
        /// </summary>
        [CommandMethod("SELNOZODrawAll")]
        public void DrawAllItems()
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // These defaults are always replaced by the prompt results, since a failed prompt
            // returns before they are used.
            var productSerie = "GGD";
            var productConductive = "AL";

            var serieSelectOptions = new PromptKeywordOptions(rm.GetString("selectProductSerie"), "GS GGD");
            serieSelectOptions.Keywords.Default = "GS";

            var serieResult = ed.GetKeywords(serieSelectOptions);

            if (serieResult.Status != PromptStatus.OK)
                return;

            productSerie = serieResult.StringResult;

            var conductiveSelectOptions = new PromptKeywordOptions(rm.GetString("selectConductive"), "AL CU");
            conductiveSelectOptions.Keywords.Default = "AL";

            var conductiveResult = ed.GetKeywords(conductiveSelectOptions);

            if (conductiveResult.Status != PromptStatus.OK)
                return;

            productConductive = conductiveResult.StringResult;

            var startPoint = Point3d.Origin;


            // Any answer other than "GS" maps to GGD, and any answer other than "AL" maps to
            // copper.
            var sSerie = productSerie == "GS" ? ProductSeries.GS : ProductSeries.GGD;
            var sConductive = productConductive == "AL" ? ProductConductives.Aluminic : ProductConductives.Copper;

            var products = selnozoInstance.Products.Where(c => c.Type != ProductTypes.PluginTapOffBox && c.Type != ProductTypes.BoltOnTapOffBox && c.Serie == sSerie && c.Conductive == sConductive).ToList();

            foreach (var productItem in products)
            {
                startPoint = new Point3d(0, startPoint.Y - 1000, 0);
                foreach (var variation in productItem.Variations)
                {
                    startPoint = new Point3d(startPoint.X + 1000, startPoint.Y, 0);
                    try
                    {
                        // A standalone item with empty line data and origin points, sized to the
                        // variation's default size and drawn with no parent.
                        var productToBeInserted = new SELNOZOItem
                        {
                            Angle = 90,
                            Conductive = productItem.Conductive,
                            Connection = productItem.Connection,
                            Direction = productItem.Direction,
                            EndPoint = Point3d.Origin,
                            EndPointFromOrigin = Point3d.Origin,
                            LineName = "",
                            LineOrder = "0",
                            Max = variation.MaxSize.ToSELNOZOSize(),
                            Min = variation.MinSize.ToSELNOZOSize(),
                            Name = productItem.Name,
                            NeutralSideRotation = 0,
                            Note = "",
                            ObjectBox = new SELNOZOBox(),
                            OrderCode = variation.OrderCode,
                            OrderId = "",
                            Points = new List<SELNOZOPoint3d>(),
                            PointsFromOrigins = new List<SELNOZOPoint3d>(),
                            Price = variation.Price,
                            Rotation = productItem.Rotation,
                            Serie = productItem.Serie,
                            Size = variation.DefaultSize.ToSELNOZOSize(),
                            StartPoint = Point3d.Origin,
                            StockCode = variation.StockCode,
                            Stream = variation.Stream,
                            Type = productItem.Type,
                            Unit = "",
                            Version = "",
                            Weight = 0m
                        };

                        selnozoInstance.Manager.DrawItem(productToBeInserted, new SELNOZOBox(), startPoint, null, false);
                    }
                    catch(System.Exception ex)
                    {
                        // A failing variation is reported with its series, conductive, type and
                        // stream, and the loop goes on with the rest.
                        selnozoInstance.ArxManager.WriteMessage($"{productItem.Serie}-{productItem.Conductive}-{productItem.Type}-{variation.Stream}-{ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Only shows the catalog palette; the actual insertion runs when the palette's button is
        /// clicked.
        /// </summary>
        [CommandMethod("InsertSELNOZOItem")]
        public void InsertSELNOZOItem()
        {
            if (!CheckIsPluginRunnable())
                return;

            this.ShowSELNOZOPanel();
        }

        [CommandMethod("ReInsertSELNOZOItem")]
        public void ReInsertSELNOZOItem()
        {
            if (!CheckIsPluginRunnable())
                return;

            // Inserts the selected catalog product attached to the existing line, without asking
            // for a point.
            this.InsertSELNOZOItemEx(true);
        }

        /// <summary>
        /// Starts an interactive 3D polyline from a connection point of a picked item. The picked
        /// item, its id and its point are stored on Manager, and Manager.PLineCommandEnded is
        /// hooked to CommandEnded so the polyline can be turned into connected items when the
        /// command ends.
        /// </summary>
        [CommandMethod("DrawSELNOZOLine")]
        public void DrawSELNOZOLine()
        {
            if (!CheckIsPluginRunnable())
                return;

            //Get Active Document and Editor
            var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            var selectedItemId = selnozoInstance.ArxManager.SelectItem("");

            if (selectedItemId != ObjectId.Null)
            {
                var selnozoItem = selectedItemId.GetXRecord<SELNOZOItem>();

                if (selnozoItem != null)
                {
                    var pointAndBox = new SELNOZOSinglePointAndBox();

                    var points = selnozoInstance.ArxManager.GetPointAndBoxInfoFromEntity(selectedItemId);
                    if (points.Count == 2)
                    {
                        pointAndBox = points[0];
                    }
                    else
                    {
                        using (var selectConnectionPointForm = new FrmSelectConnectionPoint(points))
                        {
                            if (Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(null, selectConnectionPointForm, false) == DialogResult.OK)
                            {
                                pointAndBox = selectConnectionPointForm.SelectedItem;
                            }
                            else
                                return;
                        }
                    }

                    selnozoInstance.Manager.AutoDrawingConnectedItem = selnozoItem;
                    selnozoInstance.Manager.AutoDrawingConnectedItemId = selectedItemId;
                    selnozoInstance.Manager.AutoDrawingConnectedItemPointAndBox = pointAndBox;
                    // The shared state must be set before the 3DPOLY command is queued, because
                    // the CommandEnded handler reads it.
                    selnozoInstance.Manager.AutoDrawingCommandStarted = true;
                    doc.CommandEnded += selnozoInstance.Manager.PLineCommandEnded;
                    // SendStringToExecute queues input that runs after this command returns. The
                    // trailing space acts as Enter, first to start _3DPOLY and then to submit the
                    // first vertex.
                    doc.SendStringToExecute("_3DPOLY ", false, false, false);
                    // Invariant formatting keeps the decimal separator a point, because a comma
                    // here would be read as the coordinate separator.
                    doc.SendStringToExecute(FormattableString.Invariant($"{pointAndBox.Point.X},{pointAndBox.Point.Y},{pointAndBox.Point.Z} "), false, false, false);
                }
            }

            // Runs whether or not an item was picked, and before the queued polyline input is
            // processed.
            selnozoInstance.ArxManager.ZoomAll();
        }

        /// <summary>
        /// Loads the plugin's partial CUIX menu from the "cui" folder resolved by SELNOZOSettings.
        /// </summary>
        [CommandMethod("LoadGBDCUI")]
        public void LoadGBDCUI()
        {
            //Load Menu
            Autodesk.AutoCAD.ApplicationServices.Application.LoadPartialMenu(SELNOZOSettings.GetFolderPath( @"cui\selnozo.cuix"));
        }

        [CommandMethod("UnloadGBDCUI")]
        public void UnloadGBDCUI()
        {
            // Unloads the same partial menu file that LoadGBDCUI loads.
            Autodesk.AutoCAD.ApplicationServices.Application.UnloadPartialMenu(SELNOZOSettings.GetFolderPath( @"cui\selnozo.cuix"));
        }

        /// <summary>
        /// Collects the drawing's items, offers matching joint sets, numbers and prices the parts,
        /// then opens the project form. The Modal flag runs it as a modal command, so it cannot
        /// start while another command is active.
        /// </summary>
        [CommandMethod("SELNOZOExportToProject", CommandFlags.Modal)]
        public void SELNOZOExportToProject()
        {
            if (!CheckIsPluginRunnable())
                return;

            var projectProductList = new List<ProjectProduct>();

            var selnozoList = selnozoInstance.ArxManager.GetAllSELNOZOBlockRecords(true);

            foreach (ObjectId g in selnozoList)
            {
                var selnozoItem = g.GetXRecord<SELNOZOItem>();

                if (selnozoItem != null)
                    projectProductList.Add(selnozoItem.ToProjectProduct(selnozoItem.GetLineOrder()));
            }

            // Reversed in place before further processing, the same as in
            // GetProductListFromProject.
            projectProductList.Reverse();

            //Serideki hiç bir eleman varsa ilgilendiğimiz elemanlar likstesini aktar.
            if (projectProductList.Count <= 0)
            {
                selnozoInstance.ArxManager.WriteMessage("\nThere is no SELNOZO items in your project");
                return;
            }

            var excludeJointElements = new List<ProductTypes>()
            {
                ProductTypes.FlexibleBars,
                ProductTypes.PluginTapOffBox,
                ProductTypes.BoltOnTapOffBox,
                ProductTypes.FireBarrier
            };

            var jointElementAvailableItems = new List<ProjectProduct>();

            foreach (var jointPart in selnozoInstance.Products.Where(c => c.Type == ProductTypes.JointSet))
            {
                // An item matches a joint set when it is not an excluded type and shares the joint
                // set's series and conductive, and the joint set has a variation for its stream.
                var jPartItemList = projectProductList.Where(c => !excludeJointElements.Any(d => d == c.Type) && c.Serie == jointPart.Serie && c.Conductive == jointPart.Conductive && jointPart.Variations.Any(d => d.Stream == c.Stream));

                foreach (var jPart in jPartItemList)
                {
                    var v = jointPart.Variations.FirstOrDefault(c => c.Stream == jPart.Stream);

                    if (v != null)
                    {
                        var jointElementProduct = new ProjectProduct()
                        {
                            Conductive = jPart.Conductive,
                            Connection = jPart.Connection,
                            Direction = jPart.Direction,
                            LineName = jPart.LineName,
                            Name = jointPart.Name,
                            OrderCode = v.OrderCode,
                            StockCode = v.StockCode,
                            Unit = jointPart.Unit,
                            PriceUnit = v.PriceUnit,
                            Price = v.Price,
                            Type = jointPart.Type,
                            Quantity = (jPart.Type == ProductTypes.HorizontalT || jPart.Type == ProductTypes.VerticalT) ? 2 : 1,
                            Stream = v.Stream,
                            Serie = jPart.Serie,
                            Size = v.DefaultSize,
                            Weight = v.Weight,
                            Status = ProductStatuses.Available,
                            Rotation = jointPart.Rotation,
                            Position = jPart.Position,
                            OrderNo = -1,
                            Box = jPart.Box,
                            Angle = 0
                        };

                        jointElementAvailableItems.Add(jointElementProduct);
                    }
                }
            }

            if (jointElementAvailableItems.Count > 0)
            {
                var additionalProducts = new List<ProjectProduct>();
                var lineNames = jointElementAvailableItems.Select(c => c.LineName).GroupBy(c => c).Select(c => c.Key).ToList();

                foreach (var lineName in lineNames)
                {
                    var lineProducts = jointElementAvailableItems.Where(c => c.LineName == lineName).OrderBy(c => c.OrderNo).ToList();

                    foreach (var lineProduct in lineProducts)
                    {
                        bool addInReport = true;
                        // Equal joint entries are merged across all lines by adding their
                        // quantities and prices.
                        var targetProduct = additionalProducts.FirstOrDefault(c => c.Equals(lineProduct));

                        if (targetProduct != null)
                        {
                            addInReport = false;
                            targetProduct.Quantity += lineProduct.Quantity;
                            targetProduct.Price += lineProduct.Price;
                        }

                        if (addInReport)
                            additionalProducts.Add(lineProduct);
                    }
                }

                if (additionalProducts.Count > 0)
                {
                    // Joint sets are added only when the user accepts them with OK; otherwise the
                    // export continues without them.
                    var frm = new FormAdditionalProducts(additionalProducts,customerLicence.UserCanShowPrices);
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        projectProductList.AddRange(additionalProducts);
                    }
                }
            }

            var groups = projectProductList.GroupBy(c => c.LineName).Select(c => c.ToList()).ToList();
            foreach (var group in groups)
            {
                // Each distinct Code within a line gets the next number from 1, and items sharing
                // a code share it.
                var partListJoint = group.GroupBy(c => c.Code).Select(c => c.ToList()).ToList();
                var refNo = 1;

                foreach (var item in partListJoint)
                {
                    item.ForEach(c =>
                    {
                        c.OrderNo = refNo;
                    });
                    refNo++;
                }
            }

            // The unqualified customerLicence here is the static field, so any values already
            // written by the background licence update are used.
            var priceManager = new ProductPriceManager(customerLicence.LicenceCode);
            projectProductList.ForEach(c => {
                var price = priceManager.Context.FirstOrDefault(d => d.OrderCode == c.OrderCode || d.StockCode == c.StockCode);

                if (price != null)
                {
                    // Matched products get quantity from GetQuantity and price as unit price ×
                    // quantity, or 0 when ShowSpecialPrice is false. Unmatched products keep their
                    // earlier values.
                    c.Quantity = c.GetQuantity();
                    c.Price = (c.ShowSpecialPrice(selnozoInstance.Products) ? price.Price : 0) * c.Quantity;

                    c.Weight = price.Weight;
                }
            });

            // The project owner's contact details come from the plugin settings, and the products
            // are the priced list built above.
            var frmProject = new FrmProject(new Project()
            {
                Owner = new ProjectOwner()
                {
                    Name = pluginSettings.Fullname,
                    Email = pluginSettings.Email,
                    Phone = pluginSettings.Phone
                },
                Products = projectProductList
            },customerLicence.UserCanShowPrices);

            frmProject.StartPosition = FormStartPosition.CenterScreen;
            frmProject.WindowState = FormWindowState.Maximized;

            // Shown modally with AutoCAD's main window as its owner, so the drawing cannot be
            // edited until the form closes.
            Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle, frmProject, false);
        }

        [CommandMethod("SELNOZOSettings")]
        public void SELNOZOSettingsXt()
        {
            // Launches the separate settings executable with the argument "settings". A missing
            // file or a failed start is reported as a command-line message.
            string path = SELNOZOSettings.GetAppPath("SELNOZOSettings.exe");
            Process myProcess = new Process();
            try
            {
                myProcess.StartInfo.FileName = path;
                myProcess.StartInfo.Arguments = "settings";
                myProcess.Start();
            }
            catch (System.Exception exception)
            {
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(exception.Message);
            }
        }

        [CommandMethod("SELNOZOHelp")]
        public void SELNOZOHelp()
        {
            try
            {
                // Opens the help page for the current language with the system's default handler.
                // Any failure is swallowed silently.
                Process.Start($"http://help.example/dev/BusbarDrawingAddIn/v2/help/{SELNOZOPlugin.pluginSettings.CurrentLanguage}/");
            }
            catch { }
        }

        [CommandMethod("GetSELNOZOItem")]
        public void GetSELNOZOItem()
        {
            if (!CheckIsPluginRunnable())
                return;

            var selectedEntity = selnozoInstance.ArxManager.SelectItem("");
            // Reads the item data only to check that the picked entity carries a SELNOZOItem. The
            // inspector form receives the entity id itself.
            var itemProperties = selectedEntity.GetXRecord<SELNOZOItem>();

            if (itemProperties != null)
            {
                var frm = new FormObjectInspector(selectedEntity);
                frm.ShowDialog();
            }
        }

        [CommandMethod("ShowSELNOZOPanel")]
        public void ShowSELNOZOPanel()
        {
            // Keeps a second call from re-showing or rebuilding the palette while it is visible.
            if (SELNOZOPlugin.IsPaletteVisible) return;

            //Method Setting
            Database db = HostApplicationServices.WorkingDatabase;
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;

            //Show Method
            try
            {
                using (var Tmgr = db.TransactionManager.StartTransaction())
                {
                    if (appPaletteSet == null)
                    {
                        // The palette is built only once; later calls just make the existing one
                        // visible again.
                        appPaletteSet = new PaletteSet("Dramedor Busbar Drawing", new Guid());

                        if (appPaletteSet.Count > 0)
                        {
                            // Removes any palette already held by the set before adding
                            // CatalogForm, so the set ends up with the catalog as its palette.
                            for (int i = 0; i < appPaletteSet.Count; i++)
                            {
                                appPaletteSet[i].PaletteSet.Remove(0);
                            }
                        }
                        appPaletteSet.Add("Drawing", CatalogForm);
                        // Fixed at 280×700 with the same minimum size and docked on the left.
                        appPaletteSet.Size = new System.Drawing.Size(280, 700);
                        appPaletteSet.MinimumSize = new System.Drawing.Size(280, 700);
                        appPaletteSet.Dock = DockSides.Left;
                        appPaletteSet.StateChanged += (s, e) =>
                        {
                            // Only a Hide state clears the flag, so closing the palette lets
                            // ShowSELNOZOPanel open it again.
                            if (e.NewState == StateEventIndex.Hide)
                            {
                                SELNOZOPlugin.IsPaletteVisible = false;
                            }
                        };
                    }
                    appPaletteSet.Visible = true;
                    SELNOZOPlugin.IsPaletteVisible = true;
                }
            }
            catch (System.Exception ex)
            {
                ed.WriteMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Copies the selected items as a chain. Each copy is drawn attached to the copy drawn just
        /// before it, starting either at a picked point or at a picked existing item, with an
        /// optional new line name.
        /// </summary>
        [CommandMethod("SELNOZOCopyItems")]
        public void SELNOZOCopyItems()
        {
            if (!CheckIsPluginRunnable())
                return;

            //Get Active Document and Editor
            var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            var startPoint = new Point3d();
            var startPointBox = new SELNOZOBox();
            var parentItem = ObjectId.Null;
            SELNOZOItem parentItemProperties = null;
            Boolean isConnectableParent = false;
            List<SELNOZOItem> selectedItems = new List<SELNOZOItem>();

            ObjectIdCollection objIdCol = selnozoInstance.ArxManager.SelectItems("");
            foreach (ObjectId objId in objIdCol)
            {
                var itemProperties = objId.GetXRecord<SELNOZOItem>();
                if (itemProperties != null)
                {
                    // Only these properties are copied. Size is rebuilt as a new SELNOZOSize, so
                    // changing a copy's size never touches the original item's object.
                    selectedItems.Add(new SELNOZOItem()
                    {
                        Angle = itemProperties.Angle,
                        Size = new SELNOZOSize(itemProperties.Size.A, itemProperties.Size.B, itemProperties.Size.C),
                        Type = itemProperties.Type,
                        Rotation = itemProperties.Rotation,
                        Direction = itemProperties.Direction,
                        Name = itemProperties.Name,
                        OrderCode = itemProperties.OrderCode,
                        LineName = itemProperties.LineName,
                        LineOrder = itemProperties.LineOrder,
                        StockCode = itemProperties.StockCode,
                        Stream = itemProperties.Stream,
                        Serie = itemProperties.Serie,
                        Conductive = itemProperties.Conductive,
                        Connection = itemProperties.Connection
                    });
                }
            }
            // Reverses the order in which the selection returned the items before they are drawn.
            selectedItems.Reverse();

            if (selectedItems.Count <= 0)
            {
                selnozoInstance.ArxManager.WriteMessage(rm.GetString("youMustFirstSelectSELNOZOItems"));
                return;
            }

            var newLineSelect = new PromptKeywordOptions(rm.GetString("doYouWantToCreateANewline"), "No Yes");
            newLineSelect.Keywords.Default = "No";

            var newLineSelectResult = ed.GetKeywords(newLineSelect);

            if (newLineSelectResult.Status != PromptStatus.OK)
                return;

            if (newLineSelectResult.StringResult == "Yes")
            {

                PromptResult prResult = ed.GetString(rm.GetString("pleaseEnterNewLineName"));

                if (prResult.Status == PromptStatus.OK)
                {

                    foreach (var item in selectedItems)
                    {
                        // Every copy gets the new line name and order "1". From the second copy
                        // on, the order is replaced by the parent's GetNextLineOrder.
                        item.LineName = prResult.StringResult;
                        item.LineOrder = "1";
                    }
                }
                else
                {
                    return;
                }
            }

            var selectionModeOpt = new PromptKeywordOptions(rm.GetString("selectionMode"), "Point Item");
            selectionModeOpt.Keywords.Default = "Point";

            var selectionModeResult = ed.GetKeywords(selectionModeOpt);

            if (selectionModeResult.Status != PromptStatus.OK)
                return;

            if (selectionModeResult.StringResult == "Point")
            {
                var pointResult = ed.GetPoint(rm.GetString("selectPoint"));

                if (pointResult.Status == PromptStatus.OK)
                    startPoint = selnozoInstance.ArxManager.UcsToWcs(pointResult.Value);
                else
                    return;
            }
            else
            {
                // In item mode the picked entity is the first parent; in point mode the first copy
                // has no parent and is drawn at the picked point with an empty box.
                parentItem = selnozoInstance.ArxManager.SelectItem("");
            }

            foreach (var selectedItem in selectedItems)
            {
                if (parentItem != ObjectId.Null)
                {
                    var points = selnozoInstance.ArxManager.GetPointAndBoxInfoFromEntity(parentItem);
                    // The first connection point of the current parent becomes the start point. If
                    // the parent has none, the previous start point and box stay.
                    if (points.Count >= 1)
                    {
                        startPoint = points[0].Point;
                        startPointBox = points[0].Box;
                    }
                    parentItemProperties = parentItem.GetXRecord<SELNOZOItem>();

                    selectedItem.LineOrder = parentItemProperties.GetNextLineOrder();
                    isConnectableParent = true;
                }
                // The id returned by DrawItem becomes the parent for the next copy, which chains
                // the copies one after another.
                parentItem = selnozoInstance.Manager.DrawItem(selectedItem, startPointBox, startPoint, parentItemProperties, isConnectableParent);
            }
        }
        #endregion
    }
}
