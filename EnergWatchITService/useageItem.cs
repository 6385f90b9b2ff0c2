/*
 * Holds one session's startup and shutdown times, which are serialized under the keys StartupTime
 * and ShutdownTime. getTimeON yields the session's length, and getWeekNumber places the session in
 * a week by its startup.
 */
using System;

namespace EnergWatchITService
{
    [Serializable()]
    class useageItem : System.Runtime.Serialization.ISerializable
    {
       public useageItem( DateTime start, DateTime shut)
        {
            this.dtStartup = start;
            this.dtShutdown = shut;
        }

        /// <summary>
        /// Both times equal Now, so a record made this way has zero duration.
        /// </summary>
        public useageItem()
        {
            this.dtStartup = DateTime.Now;
            this.dtShutdown = DateTime.Now;
        }//End New useageItem

        // Accepts the data to deserialize
        public useageItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            // The keys must match those written in GetObjectData.
            this.dtStartup = (DateTime)info.GetValue("StartupTime", typeof(DateTime));
            this.dtShutdown = (DateTime)info.GetValue("ShutdownTime", typeof(DateTime));
        }//end init useageItem

        // Populates a SerializationInfo with the data needed to serialize the target object.
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            info.AddValue("StartupTime", this.dtStartup);
            info.AddValue("ShutdownTime", this.dtShutdown);

        }//end GetObjectData

        public TimeSpan getTimeON()
        {
            TimeSpan tsTimeOn = TimeSpan.Parse("00:00:00");
            // Open sessions still carry the earlier marker date as their shutdown time, so they
            // count as zero. For example, a 08:00 start and a 17:30 shutdown give 09:30:00.
            if (dtShutdown > dtStartup)
            {
                tsTimeOn = dtShutdown - dtStartup;
            }
            return tsTimeOn;
        }

        public void setStartupTime(DateTime dtStart)
        {
            this.dtStartup = dtStart;
        }

        public DateTime getStartupTime()
        {
            return this.dtStartup;
        }

        public DateTime getShutdownTime()
        {
            return this.dtShutdown;
        }

        public void setShutdownTime(DateTime dtShut)
        {
            this.dtShutdown = dtShut;
        }

        /// <summary>
        /// The week is taken from the startup time only, so a session that crosses into the next
        /// week counts entirely toward the week in which it started.
        /// </summary>
        public int getWeekNumber(){
            global::System.Globalization.DateTimeFormatInfo dfi = global::System.Globalization.DateTimeFormatInfo.CurrentInfo;
            System.Globalization.Calendar cal = dfi.Calendar;

            return cal.GetWeekOfYear(dtStartup, dfi.CalendarWeekRule, dfi.FirstDayOfWeek);
        }
        private DateTime dtStartup;
        private DateTime dtShutdown ;
    }
}
