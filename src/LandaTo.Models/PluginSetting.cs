/*
 * Holds user preferences and customer details for the plugin. Apart from the language and time
 * zone set in the constructor, each field starts at its type default: null, false or 0.
 */
using System;

namespace LandaTo.Models
{
    public class PluginSetting
    {
        public string DriveCode { get; set; }
        public string CurrentLanguage { get; set; }
        public string CurrentTimeZone { get; set; }
        public bool AutoSaveActiveProject { get; set; }
        public bool BackupAllProject { get; set; }
        public string CoordinateSystem { get; set; }
        public bool ReAddLastAddedItem { get; set; }
        public bool ZoomAfterInsertItem { get; set; }
        public bool ForceStartupItem { get; set; }
        /// <summary>
        /// Held as text rather than a number, so callers must parse it themselves.
        /// </summary>
        public string UndoLimit { get; set; }
        public bool AddProductCodeToItem { get; set; }
        public bool AddProductNameToItem { get; set; }
        public bool AddProductSizeToItem { get; set; }
        public bool AddLineNameToItem { get; set; }
        public bool AddPartNumberToItem { get; set; }
        public bool ShowCustomerInfo { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string Address { get; set; }
        public string Country { get; set; }
        public string City { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        public string Web { get; set; }
        public string Fullname { get; set; }
        public string Position { get; set; }
        public string TextPosition { get; set; }
        public int TextSize { get; set; }

        public PluginSetting()
        {
            // A culture name such as "tr-TR" has the same form as the PluginLanguage codes, but a
            // machine culture that is not in that list is stored unchanged.
            CurrentLanguage = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            // DisplayName is localized display text for the local zone, not a zone identifier, so
            // it varies with the system language.
            CurrentTimeZone = TimeZoneInfo.Local.DisplayName;
        }
    }
}
