/*
 * Exercises SettingsManager from an empty data folder: the defaults come back first, then changed
 * plug-in settings and a licence are written and read back by a new manager. The results are
 * compared as JSON strings, so every serialized property must match, not only the ones changed
 * here.
 */
using LandaTo.BLL;
using LandaTo.Core.Helpers;
using LandaTo.Models;
using LandaTo.Models.Enums;
using Newtonsoft.Json;
using System;
using System.IO;
using Xunit;

namespace LandaTo.Tests
{
    public class SettingsManagerTests
    {
        [Fact]
        public void SettingsHaveDefaultsAndPluginSettingsAndLicenceAreStoredAndReadBack()
        {
            TestEnvironment.Use();
            // Removing the settings file forces the defaults checked below; the data folder lives
            // for the whole run, so settings saved by another test would otherwise show through.
            File.Delete(FileHelper.GetFilePath("settings"));
            var manager = new SettingsManager();

            var settings = manager.GetPluginSettings();
            Assert.Equal(("en-US", "UCS", "Both", 25, true), (settings.CurrentLanguage, settings.CoordinateSystem, settings.TextPosition, settings.TextSize, settings.ForceStartupItem));
            // An unknown key yields the fallback passed in, here 7.
            Assert.Equal(7, manager.GetValue("No.Such.Key", 7));
            var licence = manager.GetCustomerLicence();
            Assert.Equal(("", CustomerLicenceResultTypes.Valid, CustomerLicenceTypes.UsageRestricted, false), (licence.LicenceCode, licence.ResultType, licence.LicenceType, licence.UserCanShowPrices));

            settings.CurrentLanguage = "tr-TR";
            settings.TextSize = 40;
            settings.ForceStartupItem = false;
            settings.CustomerName = "Dramedor";
            manager.SetPluginSettings(settings);
            licence = new CustomerLicence { LicenceCode = "TRY-1", ResultType = CustomerLicenceResultTypes.Expired, LicenceType = CustomerLicenceTypes.TimeRestricted, ExpireDate = new DateTime(2030, 1, 2, 3, 4, 5), UsageLimit = 5, UserCanShowPrices = true };
            manager.SetCustomerLicence(licence);

            // A separate instance reads the settings again, so equality shows that the first
            // manager's writes carry over to it.
            var stored = new SettingsManager();
            Assert.Equal(JsonConvert.SerializeObject(settings), JsonConvert.SerializeObject(stored.GetPluginSettings()));
            Assert.Equal(JsonConvert.SerializeObject(licence), JsonConvert.SerializeObject(stored.GetCustomerLicence()));
        }
    }
}
