/*
 * Contact details of a project's owner, plus the version and operating system strings recorded
 * with them.
 */
using System;

namespace LandaTo.Models
{
    public class ProjectOwner
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string AutocadVersion { get; set; }
        public string OperatingSystem { get; set; }

        public ProjectOwner()
        {

        }
    }
}
