using System;
using System.Windows.Forms;
using CommonLib.Generics;
using Dortetia.Common;

namespace FlCommon.Generics
{
    public static class ExceptionDialog
    {
        /// <summary>
        /// Shows the error to the user in a message box with the error icon.
        /// </summary>
        public static DialogResult ShowDialog(Exception exception)
        {
            return NewMessageBox.Show(exception.Message, CommonLibRes.STR_Fehler, MessageBoxIcon.Hand);
        }
    }
}
