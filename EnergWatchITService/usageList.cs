/*
 * Stores every usageItem in one list that is serialized under a single key. getTotalTimeOn keeps
 * only the records whose startup falls in the current calendar week, deleting the rest, and sums
 * their durations.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Globalization;

namespace EnergWatchITService
{
    /* Custom serialize object to hold the usage records that will be stored locally*/
    [Serializable()]
    class usageList : System.Runtime.Serialization.ISerializable
    {
        public usageList()
        {
            lstRecords = new List<useageItem>();
        }//End New

        // Accepts the data to deserialize
        public usageList(SerializationInfo info, StreamingContext ctxt)
        {
            // The key must match the one written in GetObjectData, or loading throws.
            this.lstRecords = (List<useageItem>)info.GetValue("TheList8879", typeof(List<useageItem>));
        }//end init

        // Populates a SerializationInfo with the data needed to serialize the target object.
        public void GetObjectData
        (SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("TheList8879", this.lstRecords);

        }//End GetObjectData

        public int getLastIndex()
        {
            return this.lstRecords.Count - 1;
        }

        public useageItem getItem(int index)
        {
            return lstRecords[index];
        }

        public string getTotalTimeOn()
        {
            TimeSpan tsTimeTotalled = TimeSpan.Parse("00:00:00");

            DateTimeFormatInfo dfi = DateTimeFormatInfo.CurrentInfo;
            System.Globalization.Calendar cal = dfi.Calendar;

            // Only the week number is compared, not the year, using the current culture's week
            // rule.
            int iWeek = cal.GetWeekOfYear(DateTime.Now, dfi.CalendarWeekRule, dfi.FirstDayOfWeek);
            int count = getLastIndex();
            // Iterating backwards keeps the unvisited indexes valid when Remove shrinks the list.
            while (count >= 0)
            {
                if (iWeek == lstRecords[count].getWeekNumber())
                    tsTimeTotalled = lstRecords[count].getTimeON() + tsTimeTotalled;
                else
                    lstRecords.Remove(lstRecords[count]);
                count--;
            }

            // For example, a total of 1.02:03:04 formats as "1 Days,2 Hours,3 Mins,4 Secs.".
            string strDates = tsTimeTotalled.Days + " Days," + tsTimeTotalled.Hours + " Hours," + tsTimeTotalled.Minutes + " Mins," + tsTimeTotalled.Seconds + " Secs.";
            return strDates;

        }

        public void Add_Record(useageItem ui)
        {
            lstRecords.Add(ui);
        }

        private List<useageItem> lstRecords;
    }
}
