// Stand-in for the Office core types (Microsoft.Office.Core) that the add-in names.
namespace Microsoft.Office.Core
{
	public enum MsoTriState
	{
		msoTrue = -1,
		msoFalse = 0
	}
}
