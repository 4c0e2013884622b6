/*
 * Holds a window name and the process identifier it belongs to.
 */
namespace EldaTor
{
public class WndData 
{
	public string wName = string.Empty;
	public eProcID procID;
	
	public WndData()
	{
	}
}
}
