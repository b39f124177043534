using System;
using System.Windows.Forms;
using Api.DCON_Protocol_Err;
using Api;
using io;
using Api.DCON_Protocol;
using Api.DCON_Protocol_I_7K;
using Api.DCON_Protocol_I_7K_Err;
using Api.DCON_Protocol_ExceptionCode;
using Api.DCON_Protocol_ExceptionCode_I_7K;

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
				fr8k.Dispose();
			}
			catch(Exception ex)
			{
				Api.EventCenter.Raise(io.module.ID + "Load Form Failed", ex.Message);
			}
		}
		#endregion
	}
}
