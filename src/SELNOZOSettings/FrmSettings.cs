/*
 * Shows the stored plug-in settings for editing in a fixed-size dialog. A language drop-down and a
 * property grid both work on one PluginSetting object, which is read from SettingsManager at
 * start-up. Edits change that object in place, and nothing is written back until Save passes it to
 * SetPluginSettings. A second row takes a licence code, sends it through SettingsManager for
 * checking and shows the outcome in the message label.
 */
using LandaTo.BLL;
using LandaTo.Core.UserControls;
using LandaTo.Models;
using LandaTo.Models.Enums;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LandaTo.SettingsProgram
{
    public class FrmSettings : DraggableForm
    {
        internal PluginSetting Settings;
        internal ComboBox cmbLanguage = new ComboBox { Name = "cmbLanguage", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        internal PropertyGrid grdSettings = new PropertyGrid { Name = "grdSettings", ToolbarVisible = false };
        internal TextBox txtLicenceCode = new TextBox { Name = "txtLicenceCode" };
        internal Label lblMessage = new Label { Name = "lblMessage", AutoEllipsis = true };

        public FrmSettings()
        {
            Text = "SELNOZO Settings";
            ClientSize = new Size(480, 560);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            var btnSave = new Button { Name = "btnSave", Text = "Save" };
            var btnActivate = new Button { Name = "btnActivate", Text = "Activate" };
            Place(new Label { Name = "lblLanguage", Text = "Language:" }, 12, 15, 85, 20);
            Place(cmbLanguage, 100, 12, 368, 24);
            Place(grdSettings, 12, 45, 456, 380);
            Place(btnSave, 368, 433, 100, 28);
            Place(new Label { Name = "lblLicenceCode", Text = "Licence code:" }, 12, 483, 85, 20);
            Place(txtLicenceCode, 100, 480, 262, 24);
            Place(btnActivate, 368, 478, 100, 28);
            Place(lblMessage, 12, 520, 456, 30);

            Settings = new SettingsManager().GetPluginSettings();
            var languages = PluginLanguage.GetLanguages();
            cmbLanguage.Items.AddRange(languages.ToArray());
            // When no language has the stored code, FirstOrDefault gives null and the list starts
            // with nothing selected.
            cmbLanguage.SelectedItem = languages.FirstOrDefault(l => l.Code == Settings.CurrentLanguage);
            cmbLanguage.SelectedIndexChanged += (s, e) =>
            {
                Settings.CurrentLanguage = ((PluginLanguage)cmbLanguage.SelectedItem).Code;
                // Makes the grid re-read its properties, because CurrentLanguage was changed
                // outside it.
                grdSettings.Refresh();
            };
            grdSettings.SelectedObject = Settings;

            // Pre-fills the box with the stored licence code; ActivateLicence reads the box, so
            // the user can change the code first.
            txtLicenceCode.Text = new SettingsManager().GetCustomerLicence().LicenceCode;

            btnSave.Click += (s, e) => SaveSettings();
            btnActivate.Click += (s, e) => ActivateLicence();
        }

        /// <summary>
        /// Uses absolute pixel bounds, so the coordinates in the constructor are laid out for the
        /// 480 x 560 client area.
        /// </summary>
        private void Place(Control control, int x, int y, int width, int height)
        {
            control.SetBounds(x, y, width, height);
            Controls.Add(control);
        }

        internal void SaveSettings()
        {
            new SettingsManager().SetPluginSettings(Settings);
            lblMessage.Text = "Settings saved.";
        }

        /// <summary>
        /// Asks the drawing service; only the service's answer is stored (by the BLL).
        /// </summary>
        internal CustomerLicence ActivateLicence()
        {
            // The typed code is trimmed of surrounding whitespace, and the result shown comes from
            // the licence this call returns, not the one built here.
            var licence = new SettingsManager().CheckLicenceFromService(new CustomerLicence { LicenceCode = txtLicenceCode.Text.Trim() });
            var description = licence.ResultType.GetDescription();
            // Only Valid counts as activated; any other result type is shown with its description
            // after the not-valid text.
            lblMessage.Text = licence.ResultType == CustomerLicenceResultTypes.Valid
                ? "Licence activated: " + description
                : "The licence code is not valid: " + description;
            return licence;
        }
    }
}
