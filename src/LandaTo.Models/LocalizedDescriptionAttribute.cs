/*
 * Description attribute that fetches its text from a resource table each time it is read, so the
 * display follows the current UI culture; it also carries a sort number.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace LandaTo.Models
{
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string _resourceKey;
        private readonly ResourceManager _resource;
        private readonly int _orderNo;

        public LocalizedDescriptionAttribute(string resourceKey, Type resourceType, int orderNo = 0)
        {
            // ResourceManager takes its base name and assembly from the given resource type.
            _resource = new ResourceManager(resourceType);
            _resourceKey = resourceKey;
            _orderNo = orderNo;
        }

        public override string Description
        {
            get
            {
                string displayName = _resource.GetString(_resourceKey);
                // When the key is missing, GetString returns null and the key is shown in double
                // brackets, e.g. "[[Flat]]".
                return string.IsNullOrEmpty(displayName)
                    ? string.Format("[[{0}]]", _resourceKey)
                    : displayName;
            }
        }

        /// <summary>
        /// Defaults to 0 when omitted, as it is for every enum here except ProductTypes.
        /// </summary>
        public int OrderNo
        {
            get { return this._orderNo; }
        }
    }
}
