/*
 * Shows a modal remote-settings form for the given I/O module, reporting any exception through
 * EventCenter instead of rethrowing it.
 */
using System;
using System.Windows.Forms;

namespace LANNOTRA
{
	public class DCON_8KAI : IPlugin
	{
		#region IPlugin interface method
		public void Execute(CIO io, bool ifOffline)
		{			
			try
			{
				frmRemote8KAI fr8k = new frmRemote8KAI(io, ifOffline);
				if(fr8k.ShowDialog() == DialogResult.OK)
					fr8k.Text = io.module.ID + "====[" + io.module.Firmware + "]";				
				// Forms shown with ShowDialog are not disposed on close, so the form is released
				// here.
				fr8k.Dispose();
			}
			catch(Exception ex)
			{
				EventCenter.Raise(io.module.ID + "Load Form Failed", ex.Message);
			}
		}
		#endregion
	}
}
