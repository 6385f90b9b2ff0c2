/*
 * Tracks uptime for each boot in a binary file under the process account's temp folder. Startup
 * appends a record whose shutdown time is a fixed marker date, and shutdown stamps the newest
 * record still carrying that marker. DisplayWeeklyUpTime totals the current week and, as a side
 * effect, saves the list with the other weeks pruned. Each call loads the whole file, changes it
 * and rewrites it; only the paths are shared.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/*User Useage summary object*/

namespace EnergWatchITService
{
    static class SystemUsage //start SystemUsage
    {
        static string strTempPath = Path.GetTempPath() + "EWITTMP\\";
        static string strFilePath = Path.GetTempPath() + "EWITTMP\\" + "UserUseage.osl";

        /* Do everything needed here - Startup time */
        public static void SystemStartup()
        {
            usageList thelist = LoadFromDisk();
            // The marker date is parsed with the current culture and is the exact value
            // SystemShutdown looks for to find a session that is still open.
            thelist.Add_Record(new useageItem(DateTime.Now, DateTime.Parse("28 september 1975")));
            SaveToDisk(thelist);
        }//end SystemStartup

        /* Do everything needed here - Last Shutdown time */
        public static void SystemShutdown()
        {
            usageList thelist = LoadFromDisk();
            int count = thelist.getLastIndex();
            // The search runs from newest to oldest, so only the latest open session is closed; if
            // none is open, the file is rewritten unchanged.
            while (count >= 0)
            {
                if (thelist.getItem(count).getShutdownTime() == DateTime.Parse("28 september 1975"))
                {
                    thelist.getItem(count).setShutdownTime(DateTime.Now);
                    break;
                }
                count--;
            }
            SaveToDisk(thelist);

        }//end SystemShutdown

        public static string DisplayWeeklyUpTime()
        {
            string userupTime = "00:00:00";
            usageList thelist = LoadFromDisk();
            userupTime = thelist.getTotalTimeOn();
            SaveToDisk(thelist);
            return userupTime;
        }//end DisplayWeeklyTime()

        static void SaveToDisk(usageList ulUpTimes)
        {
            // FileMode.Create truncates any existing file, so each save replaces the whole
            // history.
            using (Stream stream = File.Open(strFilePath, FileMode.Create))
            {
                BinaryFormatter bin = new BinaryFormatter();
                bin.Serialize(stream, ulUpTimes);
                stream.Close();
            }

        }//end SaveList

        static usageList LoadFromDisk()
        {
            // Creating the folder here ensures that the SaveToDisk call after every load can open
            // the file.
            if (!Directory.Exists(strTempPath)) Directory.CreateDirectory(strTempPath);
            usageList txts;
            if (File.Exists(strFilePath))
            {
                using (Stream stream = File.Open(strFilePath, FileMode.Open))
                {
                    BinaryFormatter bin = new BinaryFormatter();
                    bin.Binder = new UsageBinder();
                    txts = (usageList)bin.Deserialize(stream);
                    stream.Close();
                }
            }
            else
            {
                txts = new usageList();
            }
            return txts;
        }//end LoadList
    }//end SystemUsage

    /* Only lets the usage record types be read back from disk */
    sealed class UsageBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null for a name it cannot resolve, and null matches none of the
            // allowed types, so such a name throws.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == typeof(usageList) || type == typeof(useageItem) || type == typeof(List<useageItem>) || type == typeof(useageItem[]) || type == typeof(DateTime))
                return type;
            throw new SerializationException("Unexpected type in usage file: " + typeName);
        }
    }//end UsageBinder
}
