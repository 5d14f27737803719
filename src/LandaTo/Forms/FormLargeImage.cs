/*
 * Shows one image in an 800 by 600 resizable window on a white background, scaled to fit while
 * keeping its proportions.
 */
using LandaTo.Core.UserControls;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LandaTo.Forms
{
    public class FormLargeImage : DraggableForm
    {
        private PictureBox picImage;

        public FormLargeImage(Image image)
        {
            InitializeComponent();
            picImage.Image = image;
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormLargeImage));
            ClientSize = new Size(800, 600);
            picImage = new PictureBox { Name = "picImage", Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.White };
            Controls.Add(picImage);
            StartPosition = FormStartPosition.CenterScreen;
            resources.ApplyResources(this, "$this");
        }
    }
}
