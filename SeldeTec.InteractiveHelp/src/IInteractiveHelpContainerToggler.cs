/*
 * Lets a page switch help mode on and off as the help screen shows and hides.
 */
namespace SeldeTec.InteractiveHelp
{
    public interface IInteractiveHelpContainerToggler
    {
        void HelpModeOn();
        void HelpModeOff();
    }
}
