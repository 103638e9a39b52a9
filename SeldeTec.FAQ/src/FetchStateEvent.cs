using System;

namespace SeldeTec.FAQ
{
    // This class handles the fetch state change event.
    internal class FetchStateEvent : EventArgs
    {
        /// <summary>
        /// Determines whether the event has been handled by the caller. Otherwise performs default behaviors.
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Gets or sets current FetchState.
        /// </summary>
        public FETCHERSTATE State { get; set; }

        /// <summary>
        /// Gets or sets previous FetchState.
        /// </summary>
        public FETCHERSTATE PreviousState { get; set; }

        /// <summary>
        /// Gets or sets the search field that was being fetched.
        /// </summary>
        public SEARCHFIELD FetchedField { get; set; }

        /// <summary>
        /// Gets or sets general and debug information.
        /// </summary>
        public string Info { get; set; }

        // Create a blank event args object.
        public FetchStateEvent()
        {
        }
    }
}
