/*
 * Shows the project's owner details, name and note in editable boxes, and its products in a
 * read-only grid sorted by line name, then by order number. The price column and the total are
 * shown only when prices are enabled. Save copies the edited fields back into the project, gives
 * it a new id, a creation time and a time-stamp code, and adds it through ProjectManager. The id
 * is written to the drawing's named-object record and the dialog closes with OK only when saving
 * succeeds. On failure the error is shown and the form stays open.
 */
using LandaTo.BLL;
using LandaTo.Core;
using LandaTo.Core.Settings;
using LandaTo.Core.UserControls;
using LandaTo.Models;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LandaTo.Forms
{
    /// <summary>
    /// Shows the exported project; Save stores it and points the drawing at it.
    /// </summary>
    public class FrmProject : DraggableForm
    {
        private readonly Project project;
        private Label lblOwnerName, lblEmail, lblPhone, lblProjectName, lblNote, lblTotal, lblTotalValue;
        private TextBox txtOwnerName, txtEmail, txtPhone, txtProjectName, txtNote;
        private DataGridView dgvProducts;
        private Button btnSave;

        public FrmProject(Project project, bool showPrices)
        {
            this.project = project;
            InitializeComponent();

            // When the project has no owner, the three owner boxes start empty; btnSave_Click
            // creates the owner.
            txtOwnerName.Text = project.Owner?.Name;
            txtEmail.Text = project.Owner?.Email;
            txtPhone.Text = project.Owner?.Phone;
            txtProjectName.Text = project.Name;
            txtNote.Text = project.ProjectNote;

            dgvProducts.Columns["colPrice"].Visible = showPrices;
            // The total label and its value are hidden together with the price column.
            lblTotal.Visible = lblTotalValue.Visible = showPrices;

            foreach (var p in project.Products.OrderBy(c => c.LineName).ThenBy(c => c.OrderNo))
            {
                dgvProducts.Rows.Add(p.OrderNo, p.OrderCode, p.Name, p.LineName, p.Quantity.ToString("0.##"), p.Unit, p.Weight.ToString("0.##"), string.Format("{0:N2} {1}", p.Price, p.PriceUnit));
            }
            // Sums every product's Price and shows the first product's unit. An empty product list
            // gives "0.00" with no unit.
            lblTotalValue.Text = string.Format("{0:N2} {1}", project.Products.Sum(c => c.Price), project.Products.Select(c => c.PriceUnit).FirstOrDefault());
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FrmProject));
            ClientSize = new Size(900, 600);
            var top = AnchorStyles.Top | AnchorStyles.Left;
            lblOwnerName = NewLabel("lblOwnerName", 12, 12, 100, top);
            txtOwnerName = NewTextBox("txtOwnerName", 115, 12, 200, top);
            lblEmail = NewLabel("lblEmail", 330, 12, 60, top);
            txtEmail = NewTextBox("txtEmail", 393, 12, 220, top);
            lblPhone = NewLabel("lblPhone", 628, 12, 60, top);
            txtPhone = NewTextBox("txtPhone", 691, 12, 197, top);
            lblProjectName = NewLabel("lblProjectName", 12, 41, 100, top);
            txtProjectName = NewTextBox("txtProjectName", 115, 41, 773, top | AnchorStyles.Right);
            lblNote = NewLabel("lblNote", 12, 70, 100, top);
            txtNote = NewTextBox("txtNote", 115, 70, 773, top | AnchorStyles.Right);
            txtNote.Multiline = true;
            txtNote.Height = 46;
            dgvProducts = FormsHelper.CreateGrid("dgvProducts", new Point(12, 124), new Size(876, 426),
                "colOrderNo", "colCode", "colName", "colLine", "colQuantity", "colUnit", "colWeight", "colPrice");
            dgvProducts.Columns["colName"].FillWeight = 250;
            lblTotal = NewLabel("lblTotal", 12, 560, 60, AnchorStyles.Bottom | AnchorStyles.Left);
            lblTotalValue = NewLabel("lblTotalValue", 75, 560, 300, AnchorStyles.Bottom | AnchorStyles.Left);
            btnSave = new Button { Name = "btnSave", Location = new Point(813, 560), Size = new Size(75, 27), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnSave.Click += btnSave_Click;

            Controls.AddRange(new Control[] { lblOwnerName, txtOwnerName, lblEmail, txtEmail, lblPhone, txtPhone, lblProjectName, txtProjectName,
                lblNote, txtNote, dgvProducts, lblTotal, lblTotalValue, btnSave });
            FormsHelper.ApplyResources(resources, this);
        }

        /// <summary>
        /// Labels are 20 pixels high and text boxes 23, so each pair fits the 29-pixel row steps
        /// used above (12, 41, 70).
        /// </summary>
        private static Label NewLabel(string name, int x, int y, int width, AnchorStyles anchor)
        {
            return new Label { Name = name, Location = new Point(x, y), Size = new Size(width, 20), TextAlign = ContentAlignment.MiddleLeft, Anchor = anchor };
        }

        private static TextBox NewTextBox(string name, int x, int y, int width, AnchorStyles anchor)
        {
            return new TextBox { Name = name, Location = new Point(x, y), Size = new Size(width, 23), Anchor = anchor };
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Creates an owner only when none exists, so an existing owner object is updated in
            // place.
            project.Owner = project.Owner ?? new ProjectOwner();
            project.Owner.Name = txtOwnerName.Text;
            project.Owner.Email = txtEmail.Text;
            project.Owner.Phone = txtPhone.Text;
            project.Name = txtProjectName.Text;
            project.ProjectNote = txtNote.Text;
            // Each click makes a new Id, so saving the same project object twice records it under
            // two different ids.
            project.Id = Guid.NewGuid().ToString();
            project.CreateDate = DateTime.Now;
            // The code is the creation time down to the second in yyyyMMddHHmmss form; for
            // example, a save at 14:05:09 gives a code ending in 140509.
            project.Code = project.CreateDate.ToString("yyyyMMddHHmmss");

            var projectManager = new ProjectManager();
            projectManager.Context.Add(project);
            var result = projectManager.SaveChanges();
            if (!result.IsSuccess)
            {
                MessageBox.Show(result.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // This runs only after SaveChanges succeeded, so the drawing is pointed only at a
            // project id that was stored.
            new SELNOZOArxManager().SetNamedObjectValue(SELNOZOSettings.SELNOZOProjectRecordId, project.Id);

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
