/*
 * Takes LogEntry objects through Add; the class has no fields, so nothing is kept between calls.
 */
namespace Sollanor.CallaDex
{
	/// <summary>
	/// Logger class
	/// </summary>
	public class Logger
	{
		public Logger()
		{
		}

		public void Add(LogEntry logEntry)
		{
			

		}






	} //logger

} //ns
