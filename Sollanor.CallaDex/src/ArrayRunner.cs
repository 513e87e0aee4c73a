/*
 * Runs the inner Function once for each element of the array input, setting that element as the
 * function's Input before FunctionManager runs it.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Sollanor.Messaging;

namespace Sollanor.CallaDex
{
	public class ArrayRunner : Function
	{
		public Function Function = new Function();

		public ArrayRunner()
		{
		}

		public override void Run()
		{
			System.Array input = (Array) this.Input;
			foreach (object o in input)
			{
				this.Function.Input = o;
				FunctionManager.Run(this.Function);
			}
		}
	}
}
