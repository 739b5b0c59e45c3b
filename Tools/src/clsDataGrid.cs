/*
 * Subclass of the Windows Forms DataGrid that adds no behavior of its own.
 */
using System.Windows.Forms;

namespace Tools
{
    public class clsDataGrid : System.Windows.Forms.DataGrid
    {
        public clsDataGrid()
        {
        }


    }


}
