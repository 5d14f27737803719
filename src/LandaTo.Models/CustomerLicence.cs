/*
 * Result of a licence check: whether the code is invalid, valid or expired, whether it is limited
 * by time or by usage count, and whether the user may see prices.
 */
using System;
using LandaTo.Models.Enums;

namespace LandaTo.Models
{
    public class CustomerLicence
    {
        public CustomerLicenceResultTypes ResultType { get; set; }
        public string LicenceCode { get; set; }
        public CustomerLicenceTypes LicenceType { get; set; }
        public DateTime? ExpireDate { get; set; }
        public int? UsageLimit { get; set; }
        public bool UserCanShowPrices { get; set; }

        public CustomerLicence()
        {
        }
    }
}
