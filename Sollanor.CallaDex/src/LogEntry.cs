/*
 * Log record whose fields default to empty text and the Information category, with CreatedAt set
 * to the local time when the entry is built.
 */
using System;
namespace Sollanor.CallaDex
{
	public class LogEntry
	{

		public int ID;
		public string Source;
		public string Text="";
		public enum LogEntryCategory
		{
			Debug, 
			Information,
			Warning,
			Error
		} 

		public LogEntryCategory Category=LogEntryCategory.Information;

		

		public DateTime CreatedAt=DateTime.Now;
		public LogEntry()
		{

		}


	
	}



}
