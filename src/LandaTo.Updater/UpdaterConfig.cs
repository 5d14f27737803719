/*
 * Update manifest read from JSON; Update compares its versions and release date and downloads
 * FileName.
 */
using System;

namespace LandaTo.Updater
{
    public class UpdaterConfig
    {
        public int CurrentVersion { get; set; }
        public int MinSupportedVersion { get; set; }
        public DateTime ReleaseDate { get; set; }
        public string ChangeLog { get; set; }


        public string FileName { get; set; }
    }
}
