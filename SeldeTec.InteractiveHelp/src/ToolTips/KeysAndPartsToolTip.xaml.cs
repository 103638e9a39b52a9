/*
 * Code-behind for a keys-and-parts diagram tooltip that fills a text list with numbered, localized
 * labels and mirrors its layout for right-to-left UI cultures. The constructor loads the markup
 * first, because both helpers use the XAML-defined KeysAndPartsList.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CommonLocalization;
using SeldeTec.InteractiveHelp.Properties;

namespace SeldeTec.InteractiveHelp.ToolTips
{
    public sealed partial class KeysAndPartsToolTip
    {
        public KeysAndPartsToolTip()
        {
            InitializeComponent();
            SetKeysAndPartsListFlowDirection();
            SetKeysAndPartsListText();
        }
        
        private void SetKeysAndPartsListText()
        {
            List<string> keysText = new List<string>();
            // An entry's position in this list fixes its displayed number, so inserting or
            // reordering entries renumbers every later line. All 22 keys go through
            // LocalizationManager.
            List<string> nameOfComponents = new List<string>()
            {
                  "Help_KeysAndParts_FrontCamera"
                , "Earpiece"
                , "Help_KeysAndParts_HeadphonesConnector"
                , "Microphone2"
                , "Help_KeysAndParts_ProximityAmbientSensor"
                , "Help_KeysAndParts_VolumeKeys"
                , "Help_KeysAndParts_PowerLockKey"
                , "Help_KeysAndParts_CameraKey"
                , "Help_KeysAndParts_SearchKey"
                , "Help_KeysAndParts_StartKey"
                , "Help_KeysAndParts_BackKey"
                , "Help_KeysAndParts_Microphone"
                , "Help_KeysAndParts_MicroUsb"
                , "Help_KeysAndParts_SimMemoryCard"
                , "Help_KeysAndParts_NanoSim"
                , "Help_KeysAndParts_MemoryCard"
                , "Microphone3"
                , "Help_KeysAndParts_CameraFlash"
                , "Help_KeysAndParts_BackCamera"
                , "Help_KeysAndParts_WirelessCharger"
                , "Help_KeysAndParts_Speakerphone"
                , "Microphone4"
            };

            for (int i = 0; i < nameOfComponents.Count; i++)
            {
                keysText.Add(LocalizationManager.GetTranslation(nameOfComponents[i]));
                int number = i + 1;
                // Numbering is one-based: index 0 yields "1 - " followed by the first translation,
                // and index 21 yields "22 - ...".
                keysText[i] = number + " - " + keysText[i];
            }

            KeysAndPartsList.Text = String.Join("\n", keysText);
        }
      
        private void SetKeysAndPartsListFlowDirection()
        {
            // The direction is taken from the current thread's UI culture at construction, and the
            // list is given the same direction explicitly.
            FlowDirection = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            KeysAndPartsList.FlowDirection = FlowDirection;
        }
    }
}
