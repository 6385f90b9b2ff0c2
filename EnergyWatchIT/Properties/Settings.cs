/*
 * Exposes two read-only, application-scoped settings through one shared, synchronized instance.
 * The tests set values with the indexer. The shutdown schedule is a letter followed by an HH:mm
 * time, and the tests build it as "A" or "I" plus a time.
 */
namespace EnergyWatchIT.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that reads and writes from the service's timer
        /// threads and the test threads are serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The default is the value the tests expect to be written to Schedule.xml when the
        /// schedule setting is empty.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("I18:00")]
        public string scheduledShutDown {
            get {
                return ((string)(this["scheduledShutDown"]));
            }
        }
        
        /// <summary>
        /// It defaults to false. The tests show that no warning box appears unless this is true,
        /// even in the active minute.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool validrun {
            get {
                return ((bool)(this["validrun"]));
            }
        }
    }
}
