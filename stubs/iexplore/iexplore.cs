/*
 * Stand-in for Internet Explorer's program (iexplore.exe), which this machine lacks: it prints
 * the address it was asked to open.
 */
using System;

namespace iexplore
{
	public class iexplore
	{
		public static void Main(string[] args)
		{
			Console.WriteLine("iexplore.exe: open " + String.Join(" ", args));
		}
	}
}
