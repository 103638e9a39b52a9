/*
 * Event data carrying one text message; FaqFetcher's InfoMsg setter raises FEvent with it.
 */
using System;

namespace SeldeTec.FAQ
{
    public class InfoEventArgs : EventArgs
    {
        public string Info { get; set; }
    }
}
