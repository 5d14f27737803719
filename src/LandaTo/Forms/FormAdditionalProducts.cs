/*
 * Lists the given products in a read-only grid, one row per product. Quantity is shown with at
 * most two decimals and price with two decimals and its unit, so 2.5 and 12.5 show as "2.5" and
 * "12.50" plus the unit. The price column is hidden unless showPrices is true. OK and Cancel close
 * the dialog with the matching DialogResult.
 */
using LandaTo.Core.UserControls;
using LandaTo.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LandaTo.Forms
{
    /// <summary>
    /// Offers the joint sets that the export found; OK adds them to the project.
    /// </summary>
    public class FormAdditionalProducts : DraggableForm
    {
        private Label lblInfo;
        private DataGridView dgvProducts;
        private Button btnOK;
        private Button btnCancel;

        public FormAdditionalProducts(List<ProjectProduct> products, bool showPrices)
        {
            InitializeComponent();

            dgvProducts.Columns["colPrice"].Visible = showPrices;
            foreach (var product in products)
            {
                // Cell values follow the column order set up in InitializeComponent: code, name,
                // line, quantity, price.
                dgvProducts.Rows.Add(product.OrderCode, product.Name, product.LineName, product.Quantity.ToString("0.##"), string.Format("{0:N2} {1}", product.Price, product.PriceUnit));
            }
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormAdditionalProducts));
            ClientSize = new Size(620, 381);
            lblInfo = new Label { Name = "lblInfo", Location = new Point(12, 9), Size = new Size(596, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            dgvProducts = FormsHelper.CreateGrid("dgvProducts", new Point(12, 32), new Size(596, 300), "colCode", "colName", "colLine", "colQuantity", "colPrice");
            dgvProducts.Columns["colName"].FillWeight = 250;
            btnOK = new Button { Name = "btnOK", Location = new Point(452, 342), Size = new Size(75, 27), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.OK };
            btnCancel = new Button { Name = "btnCancel", Location = new Point(533, 342), Size = new Size(75, 27), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { lblInfo, dgvProducts, btnOK, btnCancel });
            StartPosition = FormStartPosition.CenterScreen;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FormsHelper.ApplyResources(resources, this);
        }
    }
}
