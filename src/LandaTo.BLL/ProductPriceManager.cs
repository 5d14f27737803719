/*
 * Caches price entries in the "productprices" collection. When built with a licence code, it
 * refreshes them once a day by posting that code to the service, then replaces and saves the
 * cached list.
 */
using LandaTo.Core;
using LandaTo.Core.Extensions;
using LandaTo.Core.Helpers;
using LandaTo.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace LandaTo.BLL
{
    public class ProductPriceManager : BaseManager<ProductPrice>
    {
        private String LicenceCode;
        /// <summary>
        /// Loads only the cached prices; no refresh happens and LicenceCode stays null.
        /// </summary>
        public ProductPriceManager()
            : base("productprices")
        {
        }

        public ProductPriceManager(String licenceCode)
            : base("productprices")
        {
            LicenceCode = licenceCode;
            var fileDate = FileHelper.GetLastUpdateDate("productprices");

            if (fileDate.Date < DateTime.Today)
            {
                UpdateFromService();
            }
        }

        public OperationResult UpdateFromService()
        {
            try
            {
                OperationResult result = new ServiceHelper().PostToService("product/priceList", new { LicenceCode });
                // A failed call leaves the cache as is and still ends in Success below.
                if (result.IsSuccess)
                {
                    Context = JsonConvert.DeserializeObject<List<ProductPrice>>(result.ReturnObject.ToString());
                    this.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // Any exception clears and saves an empty price list before reporting the error,
                // so old prices are dropped.
                Context = new List<ProductPrice>();
                this.SaveChanges();
                return ex.ToOperationResult();
            }

            return OperationResult.Success();
        }
    }
}
