/*
 * Timestamped log line for a project.
 */
using System;

namespace LandaTo.Models
{
    public class ProjectLog
    {
        public DateTime Date { get; set; }
        public string Log { get; set; }

        public ProjectLog()
        {
        }

        public ProjectLog(string log)
        {
            // Uses local time, while the parameterless constructor leaves Date at DateTime's
            // default.
            this.Date = DateTime.Now;
            this.Log = log;
        }

        public ProjectLog(DateTime date, string log)
        {
            this.Date = date;
            this.Log = log;
        }
    }
}
