/*
 * Holds an entry's index, name and menu group name; ToString returns only the name for display.
 */
using System.Windows.Markup;
using System.Xaml;
namespace SollaTro
{
	class CuiFileInfoCls
	{
		internal string sName;
		internal string sMenuGroup;
		internal int nIndex;
		internal CuiFileInfoCls(int i, string s,string sGroupName)
		{
			nIndex = i;
			sName = s;
			sMenuGroup = sGroupName;
		}
		public override string ToString()
		{
			return sName;
		}
	}

}
