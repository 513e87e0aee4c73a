/*
 * Empty base type for information sources; it holds no fields and no behavior.
 */
namespace Sollanor.CallaDex
{
	/// <summary>
	/// Information source
	/// </summary>
	public class InformationSource
	{
		public InformationSource()
		{
			
		}
	}
}
