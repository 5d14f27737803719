/*
 * Loads the saved project list once, at construction, and finds projects in it by code.
 */
using LandaTo.Core.Helpers;
using LandaTo.Models;
using System.Collections.Generic;
using System.Linq;

namespace LandaTo.Core.Managers
{
    public class ProjectManager
    {
        public List<Project> Context { get; set; }
        public ProjectManager()
        {
            // If the read fails, Context becomes an empty list, so lookups return null instead of
            // throwing.
            var res = FileHelper.ReadObject<List<Project>>("projects");
            if (res.IsSuccess)
            {
                Context = (List<Project>)res.ReturnObject;
            }
            else
                Context = new List<Project>();
        }

        public Project GetProjectByCode(string code)
        {
            return Context.FirstOrDefault(c => c.Code == code);
        }
    }
}
