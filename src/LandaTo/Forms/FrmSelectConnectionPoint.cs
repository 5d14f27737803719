/*
 * Lists candidate connection points with coordinates rounded to two decimals. The user picks one
 * with OK, Enter or a double click on a cell. Each row's Tag holds its SELNOZOSinglePointAndBox,
 * which becomes SelectedItem when the dialog closes with OK; otherwise SelectedItem stays null.
 */
using LandaTo.Core.Models;
using LandaTo.Core.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LandaTo.Forms
{
    public class FrmSelectConnectionPoint : DraggableForm
    {
        private readonly List<SELNOZOSinglePointAndBox> points;
        private Label lblInfo;
        private DataGridView dgvPoints;
        private Button btnOK;

        public SELNOZOSinglePointAndBox SelectedItem { get; private set; }

        public FrmSelectConnectionPoint(List<SELNOZOSinglePointAndBox> points)
        {
            // A null list is treated as empty, which gives an empty grid in which OK does nothing.
            this.points = points ?? new List<SELNOZOSinglePointAndBox>();
            InitializeComponent();

            foreach (var item in this.points)
            {
                // Rows.Add returns the index of the new row, which is then used to attach the
                // source item as that row's Tag.
                dgvPoints.Rows[dgvPoints.Rows.Add(item.Point.X.ToString("0.##"), item.Point.Y.ToString("0.##"), item.Point.Z.ToString("0.##"))].Tag = item;
            }
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FrmSelectConnectionPoint));
            ClientSize = new Size(360, 251);
            lblInfo = new Label { Name = "lblInfo", Location = new Point(12, 9), Size = new Size(336, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            dgvPoints = FormsHelper.CreateGrid("dgvPoints", new Point(12, 32), new Size(336, 170), "colX", "colY", "colZ");
            btnOK = new Button { Name = "btnOK", Location = new Point(273, 212), Size = new Size(75, 27), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnOK.Click += btnOK_Click;
            dgvPoints.CellDoubleClick += btnOK_Click;

            Controls.AddRange(new Control[] { lblInfo, dgvPoints, btnOK });
            StartPosition = FormStartPosition.CenterScreen;
            AcceptButton = btnOK;
            FormsHelper.ApplyResources(resources, this);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no current row, such as when the list is empty, the click is ignored. The index
            // check rejects any row past the end of the list.
            if (dgvPoints.CurrentRow == null || dgvPoints.CurrentRow.Index >= points.Count)
                return;

            SelectedItem = (SELNOZOSinglePointAndBox)dgvPoints.CurrentRow.Tag;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
