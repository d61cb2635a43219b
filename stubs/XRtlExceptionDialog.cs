// Stand-in for the SGP runtime library (namespace SGP): the dialog that shows an error of the
// animation over the program's window until OK is pressed.
using System;
using System.Windows.Forms;

namespace SGP
{
	public class XRtlExceptionDialog
	{
		public void ShowDialog(Exception exception)
		{
			Form owner = Application.OpenForms[0];
			owner.Invoke(new Action(() => MessageBox.Show(owner, exception.Message, exception.GetType().FullName,
				MessageBoxButtons.OK, MessageBoxIcon.Error)));
		}
	}
}
