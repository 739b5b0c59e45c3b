/*
 * Holds one spec item's name and its codes, each a single code or a Kode1#Kode2 pair.
 */
using System.Collections;

namespace ThgReport
{
	/// <summary>
	/// Summary description for clsSpezifikationsItem.
	/// </summary>
	public class clsSpezifikationsItem
	{
    public string sName;
    public ArrayList aKodesListe;
    //=============================
    public clsSpezifikationsItem()
    {
      aKodesListe= new ArrayList();
    }
  }
}
