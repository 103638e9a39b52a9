/*
 * Event data holding a list of FAQ objects; the constructor stores the caller's list itself, not a
 * copy.
 */
using System;
using System.Collections.Generic;
using SeldeTec.FAQ.DataObjects;

namespace SeldeTec.FAQ
{
    public class FaqItemsEventArgs : EventArgs
    {
        public FaqItemsEventArgs(List<FAQObject> items)
        {
            this.Items = items;
        }
        public List<FAQObject> Items { get; set; }
    }
}
