/*
 * A catalog picker control: the user narrows the product list through a chain of combo boxes
 * (series, then conductive, then stream, then type, then product), where each SelectedIndexChanged
 * handler fills the next combo and selects its first entry, which runs that combo's handler in
 * turn. Choosing a product loads its real and technical pictures, downloading them into a local
 * folder if they are missing. It also builds a ucProperty editor in pnlProperties holding the
 * order code plus the sizes and angle that suit the product type. The hosting code reads
 * SelectedItem, InsertToEnd, ZoomAll and IsStartupItem, and listens for the OK and export events.
 */
using LandaTo.Core.Extensions;
using LandaTo.Core.Models;
using LandaTo.Core.Settings;
using LandaTo.Forms.UserControls;
using LandaTo.Models.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace LandaTo.Forms
{
    public partial class FrmCatalog : UserControl
    {
        private List<Models.Product> products;
        /// <summary>
        /// Local cache folder for product pictures, named r_{Id}.jpg and t_{Id}.jpg by
        /// cmbProduct_SelectedIndexChanged.
        /// </summary>
        private string ImageFolder = SELNOZOSettings.GetFolderPath("data/Images");
        /// <summary>
        /// Types left out of the type list built in the constructor, so they can never be chosen in
        /// cmbTypes.
        /// </summary>
        private List<ProductTypes> excludedProductTypes = new List<ProductTypes> { ProductTypes.JointSet };

        /// <summary>
        /// The UI culture must be set before InitializeComponent because
        /// ComponentResourceManager.ApplyResources reads CurrentUICulture to pick the localized
        /// texts and layout.
        /// </summary>
        public FrmCatalog(List<Models.Product> _products)
        {

            products = _products;

            //set language before initialize component
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(SELNOZOPlugin.pluginSettings.CurrentLanguage);

            // This call is required by the designer.
            InitializeComponent();

            // Add any initialization after the InitializeComponent() call.
            ProductTypes[] productTypesList = (ProductTypes[])Enum.GetValues(typeof(ProductTypes));

            // Builds the type list once: every ProductTypes value except the excluded ones, sorted
            // by the OrderNo of its LocalizedDescriptionAttribute and paired with that attribute's
            // Description as the display key. Each included enum member must carry the attribute,
            // or the cast result is null and the lookup throws.
            productTypes = productTypesList.Where(c => !excludedProductTypes.Any(d => d == c)).OrderBy(c => ((Models.LocalizedDescriptionAttribute)Attribute.GetCustomAttribute(c.GetType().GetField(c.ToString()), typeof(Models.LocalizedDescriptionAttribute))).OrderNo)
                .Select(c => new KeyValuePair<string, ProductTypes>(((Models.LocalizedDescriptionAttribute)Attribute.GetCustomAttribute(c.GetType().GetField(c.ToString()), typeof(Models.LocalizedDescriptionAttribute))).Description, c)).ToList();

            // Selecting the first series starts the handler cascade down to cmbProduct, so
            // productTypes must already be filled at this point.
            cmbSerie.DataSource = (ProductSeries[])Enum.GetValues(typeof(ProductSeries));
            cmbSerie.SelectedIndex = 0;

            //change language after initialize component
            this.ChangeLanguage(SELNOZOPlugin.pluginSettings.CurrentLanguage);
        }

        /// <summary>
        /// Display text and type pairs in catalog order; cmbStream_SelectedIndexChanged filters
        /// this list and never rebuilds it.
        /// </summary>
        private List<KeyValuePair<string, ProductTypes>> productTypes;

        /// <summary>
        /// Offers every ProductConductives value whatever series is chosen, showing the localized
        /// description; SelectedValue is the enum value itself.
        /// </summary>
        private void cmbSerie_SelectedIndexChanged(object sender, EventArgs e)
        {
            var conductives = Enum.GetValues(typeof(ProductConductives));

            cmbConductive.DataSource = ((ProductConductives[])conductives).Select(c => new KeyValuePair<string, ProductConductives>(((Models.LocalizedDescriptionAttribute)Attribute.GetCustomAttribute(c.GetType().GetField(c.ToString()), typeof(Models.LocalizedDescriptionAttribute))).Description, c)).ToList();

            cmbConductive.DisplayMember = "Key";
            cmbConductive.ValueMember = "Value";

            cmbConductive.SelectedIndex = 0;
        }

        private void cmbConductive_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Asks the settings for the streams of the chosen series and conductive, passing both
            // as enum names, and shows each as text, e.g. 630 becomes "630 A".
            // cmbTypes_SelectedIndexChanged parses this text back into a number.
            cmbStream.DataSource = SELNOZOSettings.GetStreams(cmbSerie.SelectedValue.ToString(), cmbConductive.SelectedValue.ToString()).Select(c => string.Format("{0} A", c)).ToList();
            cmbStream.SelectedIndex = 0;
        }

        private void cmbStream_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedSerie = (ProductSeries)(cmbSerie.SelectedValue);
            var selectedConductive = ((KeyValuePair<string, ProductConductives>)cmbConductive.SelectedItem).Value;

            // Keeps only the types that at least one product of this series and conductive has;
            // the stream is not checked here but later, per variation, in
            // cmbTypes_SelectedIndexChanged.
            var sTypes = products.Where(c => c.Serie == selectedSerie && c.Conductive == selectedConductive).Select(c => c.Type).Distinct().ToList();
            // Filtering the ordered productTypes list, rather than sTypes, keeps the catalog order
            // and the localized labels.
            var _productTypes = productTypes.Where(c => sTypes.Contains(c.Value)).ToList();

            cmbTypes.DataSource = _productTypes;
            cmbTypes.DisplayMember = "Key";
            cmbTypes.ValueMember = "Value";
            cmbTypes.SelectedIndex = 0;
        }
        private void cmbTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedSerie = (ProductSeries)cmbSerie.SelectedValue;
            var selectedConductive = ((KeyValuePair<string, ProductConductives>)cmbConductive.SelectedItem).Value;
            // Reverses the stream label: "630 A" minus "A" is "630 ", which trims and parses to
            // 630.
            var selectedStream = int.Parse(cmbStream.SelectedValue.ToString().Replace("A", "").Trim());
            var selectedProductType = ((KeyValuePair<string, ProductTypes>)cmbTypes.SelectedItem).Value;

            var productList = new List<SELNOZOListViewItem>();

            // Tap-off boxes and reductions list every variation of each matching product whatever
            // stream is chosen, with the stream in the label; every other type lists only the
            // variation whose Stream equals the chosen one.
            if (selectedProductType != ProductTypes.PluginTapOffBox && selectedProductType != ProductTypes.BoltOnTapOffBox && selectedProductType != ProductTypes.Reduction)
            {

                var typeProducts = products.Where(c => c.Serie == selectedSerie && c.Conductive == selectedConductive && c.Type == selectedProductType).OrderByDescending(c => c.Name).ToList();
                foreach (var product in typeProducts)
                {
                    // Products with no variation for the chosen stream are left out of the list.
                    var variation = product.Variations.FirstOrDefault(c => c.Stream == selectedStream);
                    if (variation != null)
                    {
                        productList.Add(new SELNOZOListViewItem
                        {
                            Name = variation.OrderCode,
                            Product = product,
                            Variation = variation
                        });
                    }
                }
            }
            else
            {
                var typeProducts = products.Where(c => c.Serie == selectedSerie && c.Conductive == selectedConductive && c.Type == selectedProductType).OrderByDescending(c => c.Name).ToList();
                foreach (Models.Product _product in typeProducts)
                {
                    // Label example: order code X with stream 630 shows as "X [630A]".
                    productList.AddRange(_product.Variations.Select(c => new SELNOZOListViewItem
                    {
                        Name = string.Format("{0} [{1}A]", c.OrderCode, c.Stream),
                        Product = _product,
                        Variation = c
                    }).ToList());
                }
            }

            cmbProduct.DataSource = productList;
            cmbProduct.DisplayMember = "Name";
            // With an empty list no index can be selected, so the product handler is called
            // directly; it then clears the property panel and leaves _selectedItem null.
            if (productList.Count > 0)
                cmbProduct.SelectedIndex = 0;
            else
                cmbProduct_SelectedIndexChanged(cmbProduct, e);
        }

        /// <summary>
        /// Raised by btnOK and btnExport with this control as sender; the host reads the selection
        /// in its handler.
        /// </summary>
        public event ButtonClickedEventHandler OnUserControlButtonClicked;
        public delegate void ButtonClickedEventHandler(object sender, EventArgs e);
        public event ExportButtonClickEventHandler OnExportButtonClicked;
        public delegate void ExportButtonClickEventHandler(object sender, EventArgs e);


        /// <summary>
        /// Passes straight through to the checkbox, which the designer sets to checked at start.
        /// </summary>
        public bool InsertToEnd
        {
            get { return chkInsertToEnd.Checked; }
            set { chkInsertToEnd.Checked = value; }
        }

        public bool ZoomAll
        {
            get { return chkZoomAll.Checked; }
            set { chkZoomAll.Checked = value; }
        }

        /// <summary>
        /// True only while a product is selected and its type is in the list below. It reads the
        /// backing field, so, unlike SelectedItem, it does not refresh the edited values.
        /// </summary>
        public bool IsStartupItem
        {
            get
            {
                if (_selectedItem == null)
                {
                    return false;
                }

                var startupList = new List<ProductTypes> { ProductTypes.FlexibleBars, ProductTypes.FeedUnit, ProductTypes.CenterFeedUnit, ProductTypes.FlexibleBars, ProductTypes.CastResinTransformer, ProductTypes.PanelTransformer };
                return startupList.Contains(_selectedItem.Product.Type);
            }
        }

        /// <summary>
        /// Set only by cmbProduct_SelectedIndexChanged; null when the product list is empty.
        /// </summary>
        SELNOZOListViewItem _selectedItem { get; set; }
        /// <summary>
        /// This getter has side effects: it copies the current editor values from the ucProperty in
        /// pnlProperties into the item's Values, and it clears the selection when the panel holds
        /// no editor.
        /// </summary>
        public SELNOZOListViewItem SelectedItem
        {
            get
            {
                if (_selectedItem != null)
                {
                    if (pnlProperties.Controls.Count > 0)
                    {
                        // Relies on pnlProperties holding exactly the one ucProperty that
                        // cmbProduct_SelectedIndexChanged adds.
                        var ucProperty = (ucProperty)pnlProperties.Controls[0];
                        _selectedItem.Values = ucProperty.GetItemsWithValue();
                    }
                    else
                    {
                        _selectedItem = null;
                    }
                }

                return _selectedItem;
            }
        }

        /// <summary>
        /// Widens the drop-down list to fit the widest item text measured in the combo's font,
        /// adding the scroll bar width when there are more items than MaxDropDownItems. It never
        /// narrows the list: with a current width of 200, items measuring 180 and 240 and a scroll
        /// bar of 17, the width becomes 257.
        /// </summary>
        private void AdjustWidthComboBox_DropDown(object sender, EventArgs e)
        {
            ComboBox senderComboBox = (ComboBox)sender;
            int width = senderComboBox.DropDownWidth;
            Graphics g = senderComboBox.CreateGraphics();
            Font font = senderComboBox.Font;
            int vertScrollBarWidth =
                (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems)
                ? SystemInformation.VerticalScrollBarWidth : 0;

            int newWidth;
            foreach (object s in senderComboBox.Items)
            {
                newWidth = (int)g.MeasureString(s.ToString(), font).Width
                    + vertScrollBarWidth;
                if (width < newWidth)
                {
                    width = newWidth;
                }
            }
            // The Graphics object from CreateGraphics is disposed here once all items are
            // measured.
            g.Dispose();
            senderComboBox.DropDownWidth = width;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (OnUserControlButtonClicked != null)
            {
                OnUserControlButtonClicked(this, e);
            }
        }

        private void picReal_Click(object sender, EventArgs e)
        {
            // Shows the current picture enlarged in a modal dialog, which is disposed when it
            // closes.
            using (FormLargeImage _form = new FormLargeImage(picReal.Image))
                _form.ShowDialog();
        }

        private void picTechnical_Click(object sender, EventArgs e)
        {
            using (FormLargeImage _form = new FormLargeImage(picTechnical.Image))
                _form.ShowDialog();
        }

        private void cmbProduct_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Null when the data source is empty; the property panel is then emptied so that
            // SelectedItem reports no selection.
            _selectedItem = (SELNOZOListViewItem)cmbProduct.SelectedItem;
            if (_selectedItem == null)
            {
                pnlProperties.Controls.Clear();
                return;
            }
            var product = _selectedItem.Product;
            var productVariation = _selectedItem.Variation;

            var properties = new List<SELNOZOPropertyItem>();

            // The order code is shown in every editor but cannot be edited.
            var orderCode = new SELNOZOPropertyItem
            {
                Name = "OrderCode",
                DisplayName = Properties.Resources.OrderCode,
                Type = SELNOZOPropertyTypes.Text,
                TextValue = productVariation.OrderCode,
                Enabled = false
            };
            properties.Add(orderCode);

            // Cache paths are keyed by product Id, so all variations of one product share the same
            // two pictures.
            string fullImagePath = string.Format("{0}/r_{1}.jpg", ImageFolder, _selectedItem.Product.Id);
            string techImagePath = string.Format("{0}/t_{1}.jpg", ImageFolder, _selectedItem.Product.Id);

            // Downloads only when the file is not cached yet, from {ImageUrl}/RealImage/{Id},
            // using the ImageUrl app setting or the built-in base URL. Only a WebException is
            // caught, so a failed download simply leaves no file.
            if (!File.Exists(fullImagePath))
            {
                using (WebClient webClient = new WebClient())
                {
                    try
                    {
                        webClient.DownloadFile(new Uri(String.Format("{0}/{1}/{2}", System.Configuration.ConfigurationManager.AppSettings["ImageUrl"] ?? "http://catalog.example/Image", "RealImage", _selectedItem.Product.Id)), fullImagePath);
                    }
                    catch (WebException)
                    {
                    }
                }
            }

            if (!File.Exists(techImagePath))
            {
                using (WebClient webClient = new WebClient())
                {
                    try
                    {
                        webClient.DownloadFile(new Uri(String.Format("{0}/{1}/{2}", System.Configuration.ConfigurationManager.AppSettings["ImageUrl"] ?? "http://catalog.example/Image", "TechnicalImage", _selectedItem.Product.Id)), techImagePath);
                    }
                    catch (WebException)
                    {
                    }
                }
            }

            // A picture is pointed at its file only when the file exists after the download
            // attempt.
            picReal.ImageLocation = File.Exists(fullImagePath) ? fullImagePath : null;
            picTechnical.ImageLocation = File.Exists(techImagePath) ? techImagePath : null;

            // All three size items are built for every product, so each variation's DefaultSize,
            // MinSize and MaxSize need at least three entries even when fewer sizes are shown.
            var sizeA = new SELNOZOPropertyItem
            {
                Name = "SizeA",
                DisplayName = Properties.Resources.SizeA,
                Type = SELNOZOPropertyTypes.Numeric,
                DefaultSize = productVariation.DefaultSize[0],
                MinimumSize = productVariation.MinSize[0],
                MaximumSize = productVariation.MaxSize[0]

            };

            var sizeB = new SELNOZOPropertyItem
            {
                Name = "SizeB",
                DisplayName = Properties.Resources.SizeB,
                Type = SELNOZOPropertyTypes.Numeric,
                DefaultSize = productVariation.DefaultSize[1],
                MinimumSize = productVariation.MinSize[1],
                MaximumSize = productVariation.MaxSize[1]
            };

            var sizeC = new SELNOZOPropertyItem
            {
                Name = "SizeC",
                DisplayName = Properties.Resources.SizeC,
                Type = SELNOZOPropertyTypes.Numeric,
                DefaultSize = productVariation.DefaultSize[2],
                MinimumSize = productVariation.MinSize[2],
                MaximumSize = productVariation.MaxSize[2]
            };

            // The angle is a decimal value from 90 to 179 with a default of 90, the same for every
            // product.
            var angle = new SELNOZOPropertyItem
            {
                Name = "Angle",
                DisplayName = Properties.Resources.Angle,
                Type = SELNOZOPropertyTypes.NumericDouble,
                DefaultSize = 90,
                MinimumSize = 90,
                MaximumSize = 179
            };

            // The product type decides which editors appear after the order code and which are
            // read-only; a type with no case here shows only the order code.
            switch (product.Type)
            {
                case ProductTypes.StandardLength:
                case ProductTypes.StandardLengthBoltOn:
                    // Standard lengths show size A with their default value but do not allow it to
                    // be changed.
                    sizeA.Enabled = false;
                    properties.Add(sizeA);
                    break;
                case ProductTypes.NonStandardLength:
                case ProductTypes.NonStandardLengthBoltOn:

                    properties.Add(sizeA);
                    break;
                case ProductTypes.HorizontalElbow:
                case ProductTypes.VerticalElbow:
                    properties.Add(sizeA);
                    properties.Add(sizeB);
                    properties.Add(angle);
                    break;
                case ProductTypes.HorizontalOffset:
                case ProductTypes.VerticalOffset:
                    properties.Add(sizeA);
                    properties.Add(sizeB);
                    properties.Add(sizeC);
                    properties.Add(angle);
                    break;
                case ProductTypes.HorizontalT:
                case ProductTypes.VerticalT:

                    properties.Add(sizeA);
                    properties.Add(sizeB);
                    break;

                case ProductTypes.FlexibleBars:
                case ProductTypes.CastResinTransformer:
                case ProductTypes.PluginTapOffBox:
                    sizeA.Enabled = false;
                    properties.Add(sizeA);
                    break;

                case ProductTypes.FeedUnit:
                    sizeA.Enabled = false;
                    properties.Add(sizeA);

                    break;
                case ProductTypes.CenterFeedUnit:
                    sizeA.Enabled = false;
                    properties.Add(sizeA);

                    break;

                case ProductTypes.PanelTransformer:
                    properties.Add(sizeA);
                    break;

                case ProductTypes.HorizontalPanelTransformer:
                    properties.Add(sizeA);
                    properties.Add(sizeB);
                    properties.Add(angle);
                    break;

                case ProductTypes.VerticalPanelTransformer:
                    properties.Add(sizeA);
                    properties.Add(sizeB);
                    properties.Add(angle);
                    break;

                case ProductTypes.BoltOnTapOffBox:
                    properties.Add(sizeA);
                    break;

                case ProductTypes.Reduction:
                    properties.Add(sizeA);
                    properties.Add(sizeB);
                    break;
            }

            // The old editor is removed first, so the SelectedItem getter always finds the current
            // editor at Controls[0].
            pnlProperties.Controls.Clear();

            // The editor is given the panel width minus 30 pixels.
            var ucProperty = new ucProperty(properties, pnlProperties.Width - 30);
            ucProperty.Location = new Point(0, 0);
            ucProperty.Dock = DockStyle.Fill;
            pnlProperties.Controls.Add(ucProperty);
        }

        /// <summary>
        /// Passes the LinkLabel's click arguments on to subscribers as plain EventArgs.
        /// </summary>
        private void btnExport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (OnExportButtonClicked != null)
            {
                OnExportButtonClicked(this, e);
            }
        }
    }
}
