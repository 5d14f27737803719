/*
 * Fetches a JSON update manifest through Check, which produces the UpdaterConfig that Update
 * consumes. Update installs only when the release is newer than the last recorded update and the
 * installed version is supported. It then downloads the named zip, extracts it over the program
 * folder, moves bundled data into the user's local application data folder, and records the new
 * version and date in user settings. Errors in these steps come back as OperationResult values
 * rather than being thrown.
 */
using LandaTo.Updater.Properties;
using Newtonsoft.Json;
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;

namespace LandaTo.Updater
{
    public class Updater
    {
        /// <summary>
        /// The manifest address comes from the UpdateCheckUrl app setting, with a built-in default
        /// when that setting is absent.
        /// </summary>
        public string UPDATE_CHECK_URL = System.Configuration.ConfigurationManager.AppSettings["UpdateCheckUrl"] ?? "http://updates.example/busbar-drawing/v2/updates/update.txt";
        /// <summary>
        /// Format string whose {0} is replaced by the manifest's FileName to form the package
        /// download address.
        /// </summary>
        public string UPDATE_PACKAGES_URL = System.Configuration.ConfigurationManager.AppSettings["UpdatePackagesUrl"] ?? "http://updates.example/busbar-drawing/v2/updates/{0}";

        public OperationResult Check()
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    
                    var configFile = JsonConvert.DeserializeObject<UpdaterConfig>(webClient.DownloadString(UPDATE_CHECK_URL));
                    
                    return OperationResult.Success(configFile);
                }
            }
            catch (WebException)
            {
                // Network and HTTP errors both raise WebException and are reported as no
                // connection; parse errors fall to the general case. Both return LogicError, so
                // Exception stays null.
                return OperationResult.LogicError("No internet connection available");
            }
            catch (Exception)
            {
                return OperationResult.LogicError("General error please try again later");
            }
        }

        public OperationResult Update(UpdaterConfig config)
        {
            // LastUpdateCheckDate is set only after a successful update, so a manifest release
            // dated after it means a newer package. Otherwise the already-updated text comes back
            // as a Success payload.
            if (Settings.Default.LastUpdateCheckDate < config.ReleaseDate)
            {
                // The stored version must reach the manifest minimum: stored 3 with a minimum of 2
                // proceeds, while a minimum of 4 asks for a reinstall. A fresh install stores 0.
                if (Settings.Default.CurrentVersion >= config.MinSupportedVersion)
                {
                    string exeLocation = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                    // GetFileName keeps the downloaded zip in the program folder even if FileName
                    // contains folder parts; the URL still uses the full FileName.
                    string packagePath = Path.Combine(exeLocation, Path.GetFileName(config.FileName));
                    try
                    {
                        using (var webClient = new WebClient())
                        {
                            webClient.DownloadFile(string.Format(UPDATE_PACKAGES_URL, config.FileName), packagePath);
                            using (ZipArchive archive = ZipFile.OpenRead(packagePath))
                            {
                                foreach (var entry in archive.Entries)
                                {
                                    // Resolving the full path before the prefix test means entries
                                    // such as ../x.dll, which resolve outside the program folder,
                                    // fail the check and are skipped.
                                    var destinationPath = Path.GetFullPath(Path.Combine(exeLocation, entry.FullName));
                                    if (!destinationPath.StartsWith(Path.GetFullPath(exeLocation) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                                    {
                                        continue;
                                    }
                                    // An entry with an empty Name is a directory entry, so it is
                                    // created instead of extracted.
                                    if (String.IsNullOrEmpty(entry.Name))
                                    {
                                        if (!Directory.Exists(destinationPath))
                                        {
                                            Directory.CreateDirectory(destinationPath);
                                        }
                                    }
                                    else
                                    {
                                        entry.ExtractToFile(destinationPath, true);
                                    }
                                }
                            }
                        }
                        // Runs after the using block has closed the archive, since an open archive
                        // keeps the zip file locked.
                        File.Delete(packagePath);
                        var moveResult = MoveDataFiles();
                        if (!moveResult.IsSuccess)
                            throw moveResult.Exception;
                        // Saved only after extraction and the data move succeed, so a failed run
                        // leaves the version and date unchanged and the next run retries.
                        Settings.Default.CurrentVersion = config.CurrentVersion;
                        Settings.Default.LastUpdateCheckDate = DateTime.Now;
                        Settings.Default.Save();
                        return OperationResult.Success();
                    }
                    catch (WebException)
                    {
                        return OperationResult.LogicError("No internet connection available");
                    }
                    catch (Exception ex)
                    {
                        return OperationResult.LogicError(string.Format("General error please try again later Error:{0}",ex.Message));
                    }
                }
                else
                {
                    return OperationResult.LogicError("Your version can't updatable. Please re-install your software");
                }
            }
            else
                return OperationResult.Success("Your software already updated");
        }





        /// <summary>
        /// Moves the program folder's data subfolder into the per-user data folder by copying and
        /// then deleting it; with no such subfolder it succeeds without doing anything. Errors
        /// become a Failure carrying the exception, which Update rethrows.
        /// </summary>
        public OperationResult MoveDataFiles()
        {
            try
            {
                string exeLocation = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                var dataFolder = Path.Combine(exeLocation, "data");
                

                if (Directory.Exists(dataFolder))
                {
                    var userDataFolder = GetUserDataFolderPath("data");  
                    CopyFilesRecursively(dataFolder, userDataFolder);
                    Directory.Delete(dataFolder, true);
                }



            }
            catch (Exception ex)
            {
                return OperationResult.Failure(ex);
            }
            return OperationResult.Success();
        }

        public void CopyFilesRecursively(string sourcePath, string targetPath)
        {
            //Now Create all of the directories
            Directory.CreateDirectory(targetPath);
            // The directory tree is mirrored first so that each file copy has its parent folder;
            // each target path is made by replacing the source prefix in the found path.
            foreach (string dirPath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dirPath.Replace(sourcePath, targetPath));

            //Copy all the files & Replaces any files with the same name
            foreach (string newPath in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
                File.Copy(newPath, newPath.Replace(sourcePath, targetPath), true);
        }

        public string GetUserDataFolderPath(string subFolderName = "")
        {
            // The base path always ends in a backslash; a null or empty subFolderName returns it
            // unchanged.
            var mainDataFolderPath = $@"{Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)}\LandaTo\";
            if (!string.IsNullOrEmpty(subFolderName))
                return Path.Combine(mainDataFolderPath, subFolderName);
            else
                return mainDataFolderPath;
        }
    }
}
