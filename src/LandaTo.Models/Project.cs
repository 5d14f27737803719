/*
 * A user's project, with its identity, owner, product lines, status and log history.
 */
using System;
using System.Collections.Generic;
using LandaTo.Models.Enums;

namespace LandaTo.Models
{
    public class Project
    {
        public string Code { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string ProjectNote { get; set; }
        public ProjectOwner Owner { get; set; }
        public DateTime CreateDate { get; set; }
        public List<ProjectProduct> Products { get; set; }
        public ProjectStatuses Status { get; set; }
        public List<ProjectLog> Logs { get; set; }

        /// <summary>
        /// Products, Logs and Owner start as empty objects rather than null, so items can be added
        /// to a new project directly.
        /// </summary>
        public Project()
        {
            Products = new List<ProjectProduct>();
            Logs = new List<ProjectLog>();
            Owner = new ProjectOwner();
        }
    }
}
