/*
 * Registers the service with the Windows installer framework so that it runs as NetworkService and
 * starts automatically, and edits the service's config file as part of setup. Install and Commit
 * do the same two steps. First they run icacls to grant the installing user full control of the
 * config file beside this assembly. Then they load that file as XML, replace every "PCPrefix" with
 * "DEMO" inside the first child of applicationSettings, and save it. Any error in these edits is
 * caught, so a missing or malformed config does not abort setup. After installation, sc.exe is
 * launched to set the service's security descriptor when isWin7 returns true.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.ServiceProcess;
using System.Xml;

namespace EnergWatchITservice
{
    /// <summary>
    /// RunInstaller(true) is what lets installutil and setup projects find this class and run it.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent has to run here so that the child installers and the AfterInstall
        /// handler exist before Install is called.
        /// </summary>
        public ProjectInstaller()
        {
            InitializeComponent();
        }

        public static string getConfigFilePath()
        {
            // The file name is fixed, so renaming the executable breaks this path while the
            // directory still follows the assembly's location.
            return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + "EnergWatchITService.exe.config";
        }//end getConfigFilePath

        public override void Install(IDictionary savedState)
        {
            // The base call runs first so the service is registered before the config edit; an
            // exception here still propagates, unlike the ones below.
            base.Install(savedState);
            try
            {
                // Access is granted before loading so that doc.Save further down can overwrite the
                // file.
                ProjectInstaller.MakeWritable(getConfigFilePath());
                XmlDocument doc = new XmlDocument();
                try
                {
                    // If loading fails, doc stays empty, SelectSingleNode returns null,
                    // root.ChildNodes throws, the next catch swallows it, and nothing is saved.
                    doc.Load(ProjectInstaller.getConfigFilePath());
                }
                catch (Exception)
                {
                }
                try
                {
                    XmlNode root = doc.SelectSingleNode("//configuration/applicationSettings");
                    string appSettings = root.ChildNodes.Item(0).InnerXml;
                    // This is a plain text replacement over the whole inner XML, so every
                    // occurrence changes, whether in a value, a name or an attribute; for example,
                    // <value>PCPrefix</value> becomes <value>DEMO</value>.
                    string appsettingsnew = appSettings.Replace("PCPrefix", "DEMO");
                    root.ChildNodes.Item(0).InnerXml = appsettingsnew;
                    doc.Save(ProjectInstaller.getConfigFilePath());
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }//end Install

        /// <summary>
        /// This does nothing when the file does not exist. Otherwise it starts icacls with "/grant
        /// user:f", which gives full control to the identity running the installer, not to the
        /// service account.
        /// </summary>
        public static void MakeWritable(string path)
        {
            if (!File.Exists(path)) return;
            DirectoryInfo info = new DirectoryInfo(path);
            DirectorySecurity dsec = info.GetAccessControl();
            string usr = System.Security.Principal.WindowsIdentity.GetCurrent().Name;

            System.Diagnostics.ProcessStartInfo procStartInfo = new System.Diagnostics.ProcessStartInfo();
            procStartInfo.Verb = "runas";
            procStartInfo.FileName = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\icacls.exe";
            // The quotes keep a path that contains spaces as a single icacls argument.
            path = "\"" + path + "\"";
            procStartInfo.Arguments = path + " /grant \"" + usr + "\":f";
            procStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            procStartInfo.RedirectStandardOutput = true;
            procStartInfo.UseShellExecute = false;
            procStartInfo.CreateNoWindow = true;


            try
            {
                using (System.Diagnostics.Process Process = System.Diagnostics.Process.Start(procStartInfo))
                {
                    // Setup waits at most 30 seconds for icacls and then continues whether or not
                    // it has finished; its exit code is never checked.
                    Process.WaitForExit(30000);
                }
            }
            catch (Exception)
            {
            }
        }//end makewritable

        /// <summary>
        /// Commit repeats the Install steps once the whole install transaction has succeeded; if
        /// Install already replaced the text, the second pass finds no "PCPrefix" and saves the
        /// same content.
        /// </summary>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
            try
            {
                ProjectInstaller.MakeWritable(getConfigFilePath());
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(getConfigFilePath());
                }
                catch (Exception)
                {
                }
                try
                {
                    XmlNode root = doc.SelectSingleNode("//configuration/applicationSettings");
                    string appSettings = root.ChildNodes.Item(0).InnerXml;
                    string appsettingsnew = appSettings.Replace("PCPrefix", "DEMO");
                    root.ChildNodes.Item(0).InnerXml = appsettingsnew;
                    doc.Save(getConfigFilePath());
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }//end Commit 

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The ServiceName here must match the one the service sets in its own InitializeComponent,
        /// or the installed entry and the running service will not line up.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.NetworkService;
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            this.serviceInstaller1.ServiceName = "EnergyWatchITService";
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});
            this.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.ServiceInstaller_AfterInstall);
        }

        /// <summary>
        /// This runs after every child installer has finished. sc.exe is started without waiting
        /// and without any error handling, so a failure to launch it throws out of the install
        /// step.
        /// </summary>
        private void ServiceInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
            if (isWin7())
            {
                ProcessStartInfo scStartInfo = new ProcessStartInfo();
                scStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                scStartInfo.CreateNoWindow = true;
                scStartInfo.Verb = "runas";
                scStartInfo.FileName = "sc.exe";
                // The sdset argument names the service explicitly, so it has to change together
                // with ServiceName.
                scStartInfo.Arguments = " sdset EnergyWatchITService D:(A;;CCLCSWRPWPDTLOCRRC;;;SY)(A;;CCDCLCSWRPWPDTLOCRSDRCWDWO;;;BA)(A;;CCLCSWLOCRRC;;;IU)(A;;CCLCSWLOCRRC;;;SU)(A;;LCWPRP;;;BU)";
                Process.Start(scStartInfo);
            }
        }//end ServiceInstaller_AfterInstall

        /// <summary>
        /// Maps Environment.OSVersion to a name and returns true only for the name given to NT
        /// major version 6. For example, version 6.1 reaches case 6 and returns true, while 10.0
        /// matches no case, stays "Unknown" and returns false.
        /// </summary>
        private static bool isWin7()
        {
            OperatingSystem os = Environment.OSVersion;
            string osName = "Unknown";
            switch (os.Platform)
            {
                case PlatformID.Win32Windows:
                    // The Win32Windows branch only sets names and can never produce a true result.
                    switch (os.Version.Minor)
                    {
                        case 0:
                            osName = "Windows 95";
                            break;
                        case 10:
                            osName = "Windows 98";
                            break;
                        case 90:
                            osName = "Windows ME";
                            break;
                    }
                    break;
                case PlatformID.Win32NT:
                    switch (os.Version.Major)
                    {
                        case 3:
                            osName = "Windws NT 3.51";
                            break;
                        case 4:
                            osName = "Windows NT 4";
                            break;
                        case 5:
                            if (os.Version.Minor == 0)
                                osName = "Windows 2000";
                            else if (os.Version.Minor == 1)
                                osName = "Windows XP";
                            else if (os.Version.Minor == 2)
                                osName = "Windows Server 2003";
                            break;
                        case 6:
                            osName = "Windows Vista";
                            break;
                    }
                    break;
            }
            return osName == "Windows Vista";
        }//end isWin7
    }
}
