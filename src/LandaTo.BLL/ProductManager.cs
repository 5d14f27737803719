/*
 * Caches the product catalogue in the "products" collection and refreshes it from the remote
 * service at most once a day. Construction loads the cached list, and a cache last updated before
 * today triggers UpdateFromService, which replaces and saves the list.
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
    public class ProductManager : BaseManager<Product>
    {
        public ProductManager()
            : base("products")
        {
            var fileDate = FileHelper.GetLastUpdateDate("products");

            // Only the dates are compared, so a refresh happens only when the stored data was last
            // written on an earlier calendar day.
            if (fileDate.Date < DateTime.Today)
            {
                UpdateFromService();
            }
        }

        public OperationResult UpdateFromService()
        {
            try
            {
                var result = new ServiceHelper().PostToService("product/allproducts");

                // On a failed service call the cached list stays in place and the failure result
                // is returned.
                if (!result.IsSuccess)
                {
                    return result;
                }

                Context = JsonConvert.DeserializeObject<List<Product>>(result.ReturnObject.ToString());
                this.SaveChanges();
            }
            catch (Exception ex)
            {
                return ex.ToOperationResult();
            }

            return OperationResult.Success();
        }
    }
}
