/*
 * Holds a display text and a value string, both set once in the constructor and exposed only
 * through read-only properties.
 */
using System.Windows.Forms;
using Tools;

namespace Tools
{
	public class  clsComboBoxArray
	{
		private string _Text;
		private string _Value;
		
		public clsComboBoxArray(string Display, string Wert)
		{
			_Text = Display;
			_Value = Wert;
		}
	
		public string Value
		{
			get
			{
				return _Value;
			}
		}
		
		public string Text
		{
			  get
			  {
			  	return _Text;
			  }
		}

	}

}
