/*
 * Creates and shows one frmDebugInfo on the first message, then passes every message to that same
 * form; once the user has closed it, the next message opens a new one.
 */
using Tools;

namespace Tools
{
	public class clsDebugInfo
	{
	
		private frmDebugInfo frmInfo;
		
		public clsDebugInfo()
		{
		}

		public void addInfo(string sInfo)
		{
			if(frmInfo == null || frmInfo.IsDisposed){
				frmInfo = new frmDebugInfo();
				frmInfo.Show();
				frmInfo.addInfo(sInfo);
			}else{
				frmInfo.addInfo(sInfo);
			}
		}
		

	}
}
