using System;
using System.Collections.Generic;

namespace BraroLia
{
    /// <summary>
    /// Static event hub. Listeners are methods with no arguments; TriggerEvent calls every listener
    /// of that event.
    /// </summary>
    public static class LANRIDOREventManager
    {
        private static Dictionary<LANRIDOREvent, Action> listeners = new Dictionary<LANRIDOREvent, Action>();


        public static void AddEventListener(LANRIDOREvent e, Action listener)
        {
            Action current;
            listeners.TryGetValue(e, out current);
            listeners[e] = current + listener;
        }


        public static void RemoveEventListener(LANRIDOREvent e, Action listener)
        {
            Action current;
            if (listeners.TryGetValue(e, out current))
                listeners[e] = current - listener;
        }


        public static void TriggerEvent(LANRIDOREvent e)
        {
            Action current;
            if (listeners.TryGetValue(e, out current) && current != null)
                current();
        }
    }
}
