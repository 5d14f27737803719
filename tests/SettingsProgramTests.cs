/*
 * Drives the FrmSettings form directly. Saving must write settings that SettingsManager reads
 * back, and activating a code the service refuses must leave the settings file and the stored
 * licence as they were. The constructor calls TestEnvironment.Use, and xunit builds a new instance
 * before each test.
 */
using LandaTo.BLL;
using LandaTo.Core.Helpers;
using LandaTo.Models;
using LandaTo.Models.Enums;
using LandaTo.SettingsProgram;
using System.IO;
using System.Linq;
using Xunit;

namespace LandaTo.Tests
{
    public class SettingsProgramTests
    {
        public SettingsProgramTests()
        {
            TestEnvironment.Use();
        }

        [Fact]
        public void S1_SaveStoresTheSettingsThePluginReadsBack()
        {
            using (var form = new FrmSettings())
            {
                // The language is picked from the combo box's own PluginLanguage items, as a user
                // would, so SaveSettings has to carry the selection into CurrentLanguage.
                form.cmbLanguage.SelectedItem = form.cmbLanguage.Items.Cast<PluginLanguage>().First(l => l.Code == "de-DE");
                form.Settings.CustomerName = "Test Customer";
                form.Settings.TextSize = 40;
                form.SaveSettings();
            }

            var settings = new SettingsManager().GetPluginSettings();
            Assert.Equal("de-DE", settings.CurrentLanguage);
            Assert.Equal("Test Customer", settings.CustomerName);
            Assert.Equal(40, settings.TextSize);
        }

        [Fact]
        public void S2_ActivateIsRefusedAndTheStoredLicenceStays()
        {
            var path = FileHelper.GetFilePath("settings");
            // A snapshot of the file, or null when none exists yet, so the check below also fails
            // if a refused activation creates the file.
            var before = File.Exists(path) ? File.ReadAllText(path) : null;

            using (var form = new FrmSettings())
            {
                form.txtLicenceCode.Text = "TEST-CODE-123";
                var licence = form.ActivateLicence();

                Assert.Equal(CustomerLicenceResultTypes.Invalid, licence.ResultType);
                Assert.Contains("not valid", form.lblMessage.Text);
            }

            Assert.Equal(before, File.Exists(path) ? File.ReadAllText(path) : null);
            Assert.NotEqual("TEST-CODE-123", new SettingsManager().GetCustomerLicence().LicenceCode);
        }
    }
}
