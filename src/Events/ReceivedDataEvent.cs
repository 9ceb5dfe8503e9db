/*
 * Event arguments that carry one received text message to a handler.
 */
using System;

namespace _288Download.Events
{
    public class ReceivedDataEvent : EventArgs
    {
        public string message;

        public ReceivedDataEvent(string message)
        {
            this.message = message;
        }
    }
}
