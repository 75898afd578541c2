/*
 * Three static hubs relay engine notifications (form close, progress updates and log entries) to
 * any object that implements the matching interface. A listener calls Advise to attach its
 * interface method to the static event, and Unadvise to detach it. The engine calls the Generate
 * method, which runs each attached listener synchronously on the caller's thread, or does nothing
 * if none is attached. The events are static, so a subscription lasts for the whole process until
 * Unadvise removes it.
 */
using System.Windows.Forms;

namespace DraftAngleAnalysisPlugin
{
    /// <summary>
    /// This enum has a single member, error, so every log event carries that value.
    /// </summary>
    public enum pluginEventType { error };

    public delegate void EngineCloseFormEventHandler();
    public delegate void EngineUpdateProgressEventHandler(int minPos, int maxPos, int currPos, string labelText);
    public delegate void EngineLogEventHandler(pluginEventType eventType, string eventBody, string extInfo);

    public interface ICloseFormEvent
    {
        void CloseFormProgress();
    }

    public interface IUpdateEvents
    {
        void UpdateProgress(int minPos, int maxPos, int currPos, string labelText);
    }

    public interface ILogsEvents
    {
        void NextEventLog(pluginEventType eventType, string eventBody, string extInfo);
    }

    public static class CloseFormEvent
    {
        public static event EngineCloseFormEventHandler closeEvent;
        public static void Advise(ICloseFormEvent itfImpl)
        {
            closeEvent += new EngineCloseFormEventHandler(itfImpl.CloseFormProgress);
            return;
        }
        public static void Unadvise(ICloseFormEvent itfImpl)
        {
            // Delegate equality compares the target and the method, so this removes the handler
            // that Advise added for the same instance. Advising a listener twice adds it twice,
            // and one Unadvise removes only one copy.
            closeEvent -= new EngineCloseFormEventHandler(itfImpl.CloseFormProgress);
            return;
        }

        /// <summary>
        /// The null check comes first because invoking an event field with no handlers throws a
        /// NullReferenceException.
        /// </summary>
        public static void GenerateEvent()
        {
            if (haveSigners())
                closeEvent();
            else
                return;
        }

        public static bool haveSigners()
        {
            return (closeEvent == null) ? false : true;
        }
    }

    public static class UpdateProgresssEvents
    {
        public static event EngineUpdateProgressEventHandler updateEvent;
        public static void Advise(IUpdateEvents itfImpl)
        {
            updateEvent += new EngineUpdateProgressEventHandler(itfImpl.UpdateProgress);
            return;
        }
        public static void Unadvise(IUpdateEvents itfImpl)
        {
            updateEvent -= new EngineUpdateProgressEventHandler(itfImpl.UpdateProgress);
            return;
        }

        /// <summary>
        /// The values are forwarded unchanged, and nothing checks that currPos lies between minPos
        /// and maxPos.
        /// </summary>
        public static void GenerateUpdateEvent(int minPos, int maxPos, int currPos , string labelText)
        {
            if (haveSigners())
                updateEvent(minPos, maxPos, currPos, labelText);
            else
                return;
        }

        public static bool haveSigners()
        {
            return (updateEvent == null) ? false : true;
        }
    }

    public static class LogEvents
    {
        public static event EngineLogEventHandler logEvent;
        public static void Advise(ILogsEvents itfImpl)
        {
            logEvent += new EngineLogEventHandler(itfImpl.NextEventLog);
            return;
        }
        public static void Unadvise(ILogsEvents itfImpl)
        {
            logEvent -= new EngineLogEventHandler(itfImpl.NextEventLog);
            return;
        }

        public static void GenerateEvent(pluginEventType eventType, string eventBody, string extInfo)
        {
            if (haveSigners())
                logEvent(eventType, eventBody, extInfo);
            else
                return;
        }

        /// <summary>
        /// Returns true as soon as at least one listener is attached.
        /// </summary>
        public static bool haveSigners()
        {
            return (logEvent == null) ? false : true;
        }
    }
}
