/*
 * Event data carrying the category names that FaqController passes to CategoriesLoadedEvent
 * subscribers.
 */
using System;
using System.Collections.Generic;

namespace SeldeTec.FAQ
{
    public class CategoriesEventArgs : EventArgs
    {
        public CategoriesEventArgs(List<string> categories)
        {
            Categories = categories;
        }

        public List<string> Categories { get; set; }
    }
}
