/*
 * Shows a modal dialog built from a product name and a message, and reports whether the user
 * accepted it. Prompt creates the form and looks up the setup window's handle. ShowDialog wraps
 * that handle in WindowWrapper so the form is shown modally with that window as its owner. Dispose
 * closes and releases the form afterwards.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SetupActions
{
    public class CustomDailog : IDisposable
    {
        private string _MessagetoDisplay; private string _productName;

        private Form _form;
        private IntPtr _mainWindowHanle;
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        public CustomDailog(string MessagetoDisplay, string productName)
        {
            _MessagetoDisplay = MessagetoDisplay;

            _productName = productName;
        }

        public bool Prompt()
        {
            _form = new frmDialog(_productName, _MessagetoDisplay);
            try
            {
            // The title "<product> Setup" is tried first; when no window matches, FindWindow
            // returns IntPtr.Zero and a second lookup by class name and the bare product name
            // follows.
            _mainWindowHanle = FindWindow(null, _productName + " Setup");
            if (_mainWindowHanle == IntPtr.Zero)
                _mainWindowHanle = FindWindow("#32770", _productName);
            }
            catch (TypeLoadException) { } // no user32 FindWindow (Mono): no setup window found, the dialog has no owner
            return ShowDialog();
        }

        private bool ShowDialog()
        {
            // Only DialogResult.OK counts as acceptance; Cancel, closing the window or any other
            // result gives false.
            if (_form.ShowDialog(new WindowWrapper(_mainWindowHanle)) == DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Dispose()
        {
            // Before Prompt runs, _form is null, so both checks skip and Dispose does nothing.
            if (_form != null && _form.Visible == true)
                _form.Close();
            if (_form != null)
                _form.Dispose();
        }
    }

    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        private readonly IntPtr _hwnd;

        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
