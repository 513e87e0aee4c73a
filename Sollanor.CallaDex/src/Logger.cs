/*
 * Writes each LogEntry given to Add to the console; the class has no fields, so nothing is kept
 * between calls.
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
			System.Console.WriteLine(logEntry.CreatedAt.ToString("yyyy-MM-dd HH:mm:ss") + " " + logEntry.Category + " [" + logEntry.Source + "] " + logEntry.Text);
		}






	} //logger

} //ns
