/*
 * Data for one button in a stack: label, command, icon file and the parameter passed to the
 * command.
 */
using System;
using Xamarin.Forms;

namespace Mobile.Controls.Buttons
{
    internal struct ButtonStackEntry
    {
        public String Text;
        public Command Command;
        internal String IconFile;
        internal Object CommandParameter;
    }
}
