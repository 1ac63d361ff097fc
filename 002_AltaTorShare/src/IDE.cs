/*
 * Maps an IDE version, given either as its major number or as its release year, to a display name
 * and to the folder, registry and add-in file names derived from it. The constructor builds every
 * derived string once, from FriendlyVersion and Version.
 */
using System;

namespace AltaTor.Share
{
    public class IDE
    {
        public string FullName;
        public string FriendlyVersion;
        public string Version;
        public string ProgramFolderPath;
        public string RegistryPath_IDE;
        public string RegistryPath_LookInFolders;
        public string RegistryPath_ConfigForCurrentIDE;
        public string AddInFileName;

        public IDE(int ver)
        {
            // 8, 9 and 10 give the same results as 2005, 2008 and 2010. For example, 9 or 2008
            // both yield FriendlyVersion "2008" and Version "9.0".
            switch (ver)
            {
                case 8:
                    this.FriendlyVersion = "2005"; this.Version = "8.0";
                    break;
                case 9:
                    this.FriendlyVersion = "2008"; this.Version = "9.0";
                    break;
                case 10:
                    this.FriendlyVersion = "2010"; this.Version = "10.0";
                    break;

                case 2005:
                    this.FriendlyVersion = ver.ToString(); this.Version = "8.0";
                    break;
                case 2008:
                    this.FriendlyVersion = ver.ToString(); this.Version = "9.0";
                    break;
                case 2010:
                    this.FriendlyVersion = ver.ToString(); this.Version = "10.0";
                    break;
                default:
                    // Any other number throws, so both fields are always set before the paths
                    // below are built.
                    throw new Exception("不支持的IDE版本！");
            }
            this.FullName = string.Format("Visual Studio {0}", this.FriendlyVersion);
            this.ProgramFolderPath = string.Format("Selvivex.com\\AltaTor\\Visual Studio {0}", this.FriendlyVersion);
            this.RegistryPath_IDE = string.Format(@"Software\Microsoft\VisualStudio\{0}", this.Version);
            this.RegistryPath_LookInFolders = string.Format(@"Software\Microsoft\VisualStudio\{0}\AutomationOptions\LookInFolders", this.Version);
            // Nests under Const.RegistryPath_AltaTorRoot. For 2008 this appends "\Visual Studio
            // 2008", and AddInFileName becomes "AltaTor For Visual Studio 2008.AddIn".
            this.RegistryPath_ConfigForCurrentIDE = string.Format("{0}\\Visual Studio {1}", Const.RegistryPath_AltaTorRoot, this.FriendlyVersion);
            this.AddInFileName = string.Format("AltaTor For Visual Studio {0}.AddIn", this.FriendlyVersion);
        }
    }
}
