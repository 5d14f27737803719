/*
 * Stores projects in the "projects" collection with only the base list operations.
 */
using LandaTo.Core;
using LandaTo.Models;

namespace LandaTo.BLL
{
    public class ProjectManager : BaseManager<Project>
    {
        public ProjectManager()
            : base("projects")
        { }
    }
}
