/*
 * Stores application settings as key/value string pairs in the "settings" collection and maps them
 * to and from typed objects. Typed reads go through the string GetValue, which falls back to a
 * default when a key is missing or empty, and then parse the text. Writes go through AddOrUpdate,
 * which only changes the in-memory list; SaveChanges is called at the end of each Set method.
 * Licence data can also be refreshed from the remote service, which stores what the service
 * returns.
 */
using LandaTo.Core;
using LandaTo.Core.Helpers;
using LandaTo.Models;
using LandaTo.Models.Enums;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace LandaTo.BLL
{
    public class SettingsManager : BaseManager<Setting>
    {
        public SettingsManager()
            : base("settings")
        { }

        /// <summary>
        /// Looks up the key ignoring case; a missing entry, a null or empty value, or any exception
        /// thrown during the search (for example a stored setting with a null Key) yields
        /// defaultValue.
        /// </summary>
        public string GetValue(string key, string defaultValue)
        {
            try
            {
                var result = FirstOrDefault(c => c.Key.ToLower() == key.ToLower());
                if (result != null && !String.IsNullOrEmpty(result.Value))
                {
                    return result.Value;
                }
            }
            catch { }
            return defaultValue;
        }

        public bool GetValue(string key, bool defaultValue)
        {
            // The default is passed along as text, so a missing key parses straight back to it;
            // bool.TryParse accepts "True" or "False" in any letter case, and any other stored
            // text falls back to defaultValue.
            if (bool.TryParse(GetValue(key, defaultValue.ToString()), out bool result))
            {
                return result;
            }
            return defaultValue;
        }

        public int GetValue(string key, int defaultValue)
        {
            // For example, a stored "25" returns 25, while "abc" or a number beyond int range
            // fails to parse and returns defaultValue.
            if (int.TryParse(GetValue(key, defaultValue.ToString()), out int result))
            {
                return result;
            }
            return defaultValue;
        }

        public DateTime GetValue(string key, DateTime defaultValue)
        {
            // The default goes through ToString and back with the current culture, so a missing
            // key returns the default without its fractional seconds, which the general date
            // format drops.
            if (DateTime.TryParse(GetValue(key, defaultValue.ToString()), out DateTime result))
            {
                return result;
            }
            return defaultValue;
        }

        /// <summary>
        /// Matches keys exactly, unlike the case-insensitive GetValue, so a key differing only in
        /// case adds a second entry, and GetValue then returns whichever comes first in the list.
        /// Nothing is saved here; callers must call SaveChanges.
        /// </summary>
        public void AddOrUpdate(Setting _setting)
        {
            var setting = Context.FirstOrDefault(c => c.Key == _setting.Key);
            if (setting != null)
            {
                // The existing Setting object is updated in place rather than replaced.
                setting.Value = _setting.Value;
                return;
            }
            // New keys are appended, so list order follows first insertion.
            Context.Add(_setting);
        }

        public CustomerLicence GetCustomerLicence()
        {
            // Without stored values the expiry date is one day before now, the code is empty, both
            // type values are 1, the usage limit is 0 and UserCanShowPrices is false.
            var expireDate = GetValue("Licence.ExpireDate", DateTime.Now.AddDays(-1));
            var licenceCode = GetValue("Licence.LicenceCode", String.Empty);
            var licenceType = GetValue("Licence.LicenceType", 1);
            var resultType = GetValue("Licence.ResultType", 1);
            int usageLimit = GetValue("Licence.UsageLimit", 0);
            var userCanShowPrices = GetValue("Licence.UserCanShowPrices", false);

            // The stored integers are cast straight to the enum types, so a number with no named
            // member still becomes an enum value.
            return new CustomerLicence
            {
                ExpireDate = expireDate,
                LicenceCode = licenceCode,
                LicenceType = (CustomerLicenceTypes)licenceType,
                ResultType = (CustomerLicenceResultTypes)resultType,
                UsageLimit = usageLimit,
                UserCanShowPrices = userCanShowPrices
            };
        }

        /// <summary>
        /// Enums are stored as their integer text, so GetCustomerLicence can read them with the int
        /// overload; the date and the bool use ToString and are read back with TryParse. The single
        /// SaveChanges at the end writes all six entries together.
        /// </summary>
        public void SetCustomerLicence(CustomerLicence customerLicence)
        {
            AddOrUpdate(new Setting()
            {
                Key = "Licence.ExpireDate",
                Value = customerLicence.ExpireDate.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Licence.LicenceCode",
                Value = customerLicence.LicenceCode.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Licence.LicenceType",
                Value = ((int)customerLicence.LicenceType).ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Licence.ResultType",
                Value = ((int)customerLicence.ResultType).ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Licence.UsageLimit",
                Value = customerLicence.UsageLimit.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Licence.UserCanShowPrices",
                Value = customerLicence.UserCanShowPrices.ToString()
            });

            SaveChanges();
        }

        public CustomerLicence CheckLicenceFromService(CustomerLicence customerLicence)
        {
            // Only the licence code is sent; the service's reply, not the local values, decides
            // the result.
            OperationResult result = new ServiceHelper().PostToService("customers/checklicence", new { LicenceCode = customerLicence.LicenceCode });
            if (result.IsSuccess)
            {
                var data = JsonConvert.DeserializeObject<CustomerLicence>(result.ReturnObject.ToString());
                // A successful reply that deserializes to a licence replaces the stored licence
                // and is returned; otherwise the caller's licence comes back unchanged and nothing
                // is saved. There is no try block here, so a deserialization error reaches the
                // caller.
                if (data != null)
                {
                    SetCustomerLicence(data);
                    return data;
                }
            }
            return customerLicence;
        }

        /// <summary>
        /// Each field is read with its own default, so an empty settings list still yields a fully
        /// populated object.
        /// </summary>
        public PluginSetting GetPluginSettings()
        {
            var driveCode = GetValue("Settings.DriveCode", "");
            var currentLanguage = GetValue("Settings.CurrentLanguage", "en-US");
            var currentTimeZone = GetValue("Settings.CurrentTimeZone", "(UTC+02:00) Istanbul");
            // Most of the flag settings default to true.
            var autoSaveActiveProject = GetValue("Settings.AutoSaveActiveProject", true);
            var backupAllProject = GetValue("Settings.BackupAllProject", true);
            var coordinateSystem = GetValue("Settings.CoordinateSystem", "UCS");
            var reAddLastAddedItem = GetValue("Settings.ReAddLastAddedItem", true);
            var zoomAfterInsertItem = GetValue("Settings.ZoomAfterInsertItem", true);
            var forceStartupItem = GetValue("Settings.ForceStartupItem", true);
            // UndoLimit is kept as text, so its default is the string "0" and no number parsing
            // happens.
            var undoLimit = GetValue("Settings.UndoLimit", "0");
            var addProductCodeToItem = GetValue("Settings.AddProductCodeToItem", true);
            var addProductNameToItem = GetValue("Settings.AddProductNameToItem", true);
            var addProductSizeToItem = GetValue("Settings.AddProductSizeToItem", true);
            var addLineNameToItem = GetValue("Settings.AddLineNameToItem", true);
            var addPartNumberToItem = GetValue("Settings.AddPartNumberToItem", true);

            // Customer details default to empty strings.
            var showCustomerInfo = GetValue("Settings.ShowCustomerInfo", true);
            var customerCode = GetValue("Settings.CustomerCode", "");
            var customerName = GetValue("Settings.CustomerName", "");
            var address = GetValue("Settings.Address", "");
            var country = GetValue("Settings.Country", "");
            var city = GetValue("Settings.City", "");
            var phone = GetValue("Settings.Phone", "");
            var email = GetValue("Settings.Email", "");
            var fax = GetValue("Settings.Fax", "");
            var web = GetValue("Settings.Web", "");
            var fullname = GetValue("Settings.Fullname", "");
            var position = GetValue("Settings.Position", "");

            var textPosition = GetValue("Settings.TextPosition", "Both");
            // TextSize is the only integer setting here; it goes through int parsing and defaults
            // to 25.
            var textSize = GetValue("Settings.TextSize", 25);

            return new PluginSetting
            {
                DriveCode = driveCode,
                CurrentLanguage = currentLanguage,
                CurrentTimeZone = currentTimeZone,
                AutoSaveActiveProject = autoSaveActiveProject,
                BackupAllProject = backupAllProject,
                CoordinateSystem = coordinateSystem,
                ReAddLastAddedItem = reAddLastAddedItem,
                ZoomAfterInsertItem = zoomAfterInsertItem,
                ForceStartupItem = forceStartupItem,
                UndoLimit = undoLimit,
                AddProductCodeToItem = addProductCodeToItem,
                AddProductNameToItem = addProductNameToItem,
                AddProductSizeToItem = addProductSizeToItem,
                AddLineNameToItem = addLineNameToItem,
                AddPartNumberToItem = addPartNumberToItem,
                ShowCustomerInfo = showCustomerInfo,
                CustomerCode = customerCode,
                CustomerName = customerName,
                Address = address,
                Country = country,
                City = city,
                Phone = phone,
                Email = email,
                Fax = fax,
                Web = web,
                Fullname = fullname,
                Position = position,
                TextPosition = textPosition,
                TextSize = textSize
            };
        }

        /// <summary>
        /// Writes every field as text, storing strings as they are and bools and TextSize via
        /// ToString. A null or empty string is stored but read back as the default, so clearing
        /// CurrentLanguage gives "en-US" on the next GetPluginSettings.
        /// </summary>
        public void SetPluginSettings(PluginSetting settings)
        {
            AddOrUpdate(new Setting()
            {
                Key = "Settings.DriveCode",
                Value = settings.DriveCode
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.CurrentLanguage",
                Value = settings.CurrentLanguage
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.CurrentTimeZone",
                Value = settings.CurrentTimeZone
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.AutoSaveActiveProject",
                Value = settings.AutoSaveActiveProject.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.BackupAllProject",
                Value = settings.BackupAllProject.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.CoordinateSystem",
                Value = settings.CoordinateSystem
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.ReAddLastAddedItem",
                Value = settings.ReAddLastAddedItem.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.ZoomAfterInsertItem",
                Value = settings.ZoomAfterInsertItem.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.ForceStartupItem",
                Value = settings.ForceStartupItem.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.UndoLimit",
                Value = settings.UndoLimit
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.AddProductCodeToItem",
                Value = settings.AddProductCodeToItem.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.AddProductNameToItem",
                Value = settings.AddProductNameToItem.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.AddProductSizeToItem",
                Value = settings.AddProductSizeToItem.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.AddLineNameToItem",
                Value = settings.AddLineNameToItem.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.AddPartNumberToItem",
                Value = settings.AddPartNumberToItem.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.ShowCustomerInfo",
                Value = settings.ShowCustomerInfo.ToString()
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.CustomerCode",
                Value = settings.CustomerCode
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.CustomerName",
                Value = settings.CustomerName
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.Address",
                Value = settings.Address
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.Country",
                Value = settings.Country
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.City",
                Value = settings.City
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.Phone",
                Value = settings.Phone
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.Email",
                Value = settings.Email
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.Fax",
                Value = settings.Fax
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.Web",
                Value = settings.Web
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.Fullname",
                Value = settings.Fullname
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.Position",
                Value = settings.Position
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.TextPosition",
                Value = settings.TextPosition
            });
            AddOrUpdate(new Setting()
            {
                Key = "Settings.TextSize",
                Value = settings.TextSize.ToString()
            });

            // One save at the end persists all entries; the AddOrUpdate calls before it only
            // change the in-memory list.
            SaveChanges();
        }
    }
}
