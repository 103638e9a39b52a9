/*
 * Wraps a selected FAQObject in an argument object whose property only the constructor sets.
 */
using SeldeTec.FAQ.DataObjects;

namespace SeldeTec.FAQ
{
  public class SelectedFaqItemEventArgs
  {
    public SelectedFaqItemEventArgs(FAQObject selectedItem)
    {
      this.SelectedItem = selectedItem;
    }

    public FAQObject SelectedItem { get; private set; }
  }
}
