/*
 * A base form that moves its window when the left button is pressed on its surface, records any
 * edit to input controls in IsDataChanged, and reapplies localized resources when the language
 * changes. On Load it first hooks change events on the controls and then applies the current
 * Language. Ctrl+L can later prompt for a new culture code.
 */
using LandaTo.Core.Properties;
using System;
using System.Windows.Forms;

namespace LandaTo.Core.UserControls
{
    public class DraggableForm : Form
    {
        /// <summary>
        /// Set by any hooked change event; nothing in this class resets it to false.
        /// </summary>
        public bool IsDataChanged = false;
        public Form Opener { get; set; }

        /// <summary>
        /// A culture name that Load applies; it is replaced only after a Ctrl+L change succeeds.
        /// </summary>
        public string Language = "en-US";

        // One icon for every form: an icon made from a handle does not own it, so a handle made per form would never be freed.
        private static readonly System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(Resources.Icon32x32.GetHicon());

        public DraggableForm()
        {
            this.Icon = icon;

            this.MouseDown += DraggableForm_MouseDown;

            this.Load += DraggableForm_Load;
            // Without KeyPreview, the Ctrl+L handler would not see keys typed while a child
            // control has focus.
            this.KeyPreview = true;
            this.KeyDown += DraggableForm_KeyDown;
        }

        private void DraggableForm_Load(object sender, EventArgs e)
        {
            foreach (Control c in this.Controls)
            {
                AttachDataChangedToControl(c);
            }

            ChangeLanguage(Language);
        }

        private void DraggableForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Crtl-L to change the language
            if (e.Control && e.KeyCode == Keys.L)
            {
                var language = PromptBox.ShowDialog("Language Code", "Change Language");
                try
                {
                    // a cancelled prompt or an unknown code keeps the language
                    if (language != "")
                    {
                        ChangeLanguage(language);
                        // This is assigned after ChangeLanguage, so a CultureNotFoundException
                        // from the CultureInfo constructor skips it and Language keeps its old
                        // value.
                        Language = language;
                    }
                }
                catch (System.Globalization.CultureNotFoundException) { }
            }
        }

        /// <summary>
        /// The branch order matters: specific input types are matched first. TabControl pages and
        /// any Panel subclass, such as FlowLayoutPanel, are walked recursively, and every other
        /// control falls through to its own TextChanged.
        /// </summary>
        private void AttachDataChangedToControl(Control c)
        {
            if (c is TextBox)
                ((TextBox)c).TextChanged += DraggableForm_DataChanged;
            else if (c is ComboBox)
                ((ComboBox)c).SelectedIndexChanged += DraggableForm_DataChanged;
            else if (c is CheckedListBox)
                ((CheckedListBox)c).ItemCheck += DraggableForm_DataChanged;
            else if (c is CheckBox)
                ((CheckBox)c).CheckedChanged += DraggableForm_DataChanged;
            else if (c is RadioButton)
                ((RadioButton)c).CheckedChanged += DraggableForm_DataChanged;
            else if (c is TabControl)
            {
                foreach (TabPage tp in ((TabControl)c).TabPages)
                {
                    foreach (Control tpc in tp.Controls)
                        AttachDataChangedToControl(tpc);
                }
            }
            else if (c is Panel)
            {
                foreach (Control pc in ((Panel)c).Controls)
                    AttachDataChangedToControl(pc);
            }
            else
                c.TextChanged += DraggableForm_DataChanged;
        }

        private void DraggableForm_DataChanged(object sender, EventArgs e)
        {
            IsDataChanged = true;
        }

        public void ChangeLanguage(string lang)
        {
            // Only the explicit culture passed to ApplyResources on the form's own controls
            // bypasses the thread's UI culture. Grid columns and tab pages below are given no
            // culture, so they rely on this assignment.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lang);

            // Apply resources to main form
            foreach (System.Windows.Forms.Control c in this.Controls)
            {
                // Resources are looked up by the concrete derived form type and keyed by control
                // name, so each subclass's own resources are used. Only direct children of the
                // form are localized here; controls nested in panels are not.
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(this.GetType());
                resources.ApplyResources(c, c.Name, new System.Globalization.CultureInfo(lang));

                // Apply resources to grids
                if (c.GetType() == typeof(System.Windows.Forms.DataGridView))
                {
                    // The exact type comparison means that subclasses of DataGridView or
                    // TabControl skip this step.
                    foreach (System.Windows.Forms.DataGridViewColumn col in ((System.Windows.Forms.DataGridView)c).Columns)
                        resources.ApplyResources(col, col.Name);
                }

                // Apply resources to tabcontrol
                if (c.GetType() == typeof(System.Windows.Forms.TabControl))
                {
                    foreach (System.Windows.Forms.TabPage tp in ((System.Windows.Forms.TabControl)c).TabPages)
                        resources.ApplyResources(tp, tp.Name);
                }
            }
        }

        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        private void DraggableForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                // Releasing the mouse capture and then posting a non-client button press on the
                // caption makes Windows start its normal window-move loop, so a press anywhere
                // drags the form.
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        [System.Runtime.InteropServices.DllImportAttribute("user32.dll")]

        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [System.Runtime.InteropServices.DllImportAttribute("user32.dll")]

        public static extern bool ReleaseCapture();

        protected override CreateParams CreateParams
        {
            get
            {
                OperatingSystem osInfo = Environment.OSVersion;
                // Below major version 6 one extra class style bit is OR-ed in; newer versions get
                // the base parameters unchanged.
                if (osInfo.Version.Major < 6)
                {
                    CreateParams para = base.CreateParams;
                    para.ClassStyle |= 0x20000;
                    return para;
                }
                else
                    return base.CreateParams;
            }
        }
    }
}
