/*
 * Holds one session's managers, the product list loaded once at construction, the project id and
 * access to the active AutoCAD document.
 */
using LandaTo.BLL;
using LandaTo.Models;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;

namespace LandaTo.Core
{
    public class SELNOZOInstance
    {
        public SELNOZOManager Manager;
        public SELNOZOArxManager ArxManager;
        public List<Product> Products;
        public string ProjectId { get; set; }
        /// <summary>
        /// Read anew on every access, so it follows whichever drawing is active at that moment.
        /// </summary>
        public Document Document { get { return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument; } }

        public SELNOZOInstance()
        {
            this.Manager = new SELNOZOManager();
            this.ArxManager = new SELNOZOArxManager();
            this.Products = new ProductManager().ExecuteList();
            // Gives the manager a back-reference to this instance and its loaded products.
            this.Manager._SELNOZOInstance = this;
        }

        public bool UnloadInstance()
        {
            return true;
        }
    }
}
