// Stand-in for the DCON Utility host's EventCenter: the events through which plug-ins and protocol calls report to the host.
using System;
using System.Collections;

namespace LANNOTRA
{
    public class EventCenter
    {
        public delegate void ConfigEventHandler(int grade, string title, string message);
        public delegate void ExceptionHandler(string exceptionSource, string msg);
        public static event ConfigEventHandler doConfigEvent;
        public static event ExceptionHandler ExceptionEvent;
        public static Hashtable activatedWindows = new Hashtable();

        public static void ConfigEvent(int grade, string title, string message)
        {
            if (doConfigEvent != null) doConfigEvent(grade, title, message);
        }
        public static void Raise(string exceptionSource, string msg)
        {
            if (ExceptionEvent != null) ExceptionEvent(exceptionSource, msg);
        }
        public static void ActivatedEvent(string ID, IntPtr handle)
        {
            activatedWindows[ID] = handle;
        }
    }
}
