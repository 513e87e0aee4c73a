/*
 * Assembles a pipeline that loads a web page, takes its text, and passes it through row-removal,
 * split, shift and regex-extraction steps to produce infolets. The steps sit in a
 * FunctionCollection that a ScheduleFunction repeats. CreateUI hands each configurable step to a
 * wizard page, and Steps and ScheduleInterval are what XML serialization stores.
 */
using System;
using System.Xml.Serialization;
using SHDocVw;

namespace Sollanor.CallaDex
{
	public class WebPageToInfoletsFunction : Function
	{
		[XmlIgnore]
		public ScheduleFunction schedule;
		[XmlIgnore]
		public FunctionCollection functions;
		/// <summary>
		/// Test and CreateUI configure these fields directly. Once Steps replaces the collection's
		/// contents, the collection runs the loaded instances instead of these.
		/// </summary>
		private NavigateHtml navigate = new NavigateHtml();
		private ExtractWebPageText extract = new ExtractWebPageText();
		private TextRemoveRowsBeforeAndIncluding start = new TextRemoveRowsBeforeAndIncluding();
		private TextRemoveRowsAfterAndIncluding stop = new TextRemoveRowsAfterAndIncluding();
		private SplitText split = new SplitText();
		private ShiftText shift = new ShiftText();
		private InfoletExtractor extractor = new InfoletExtractor();

		public WebPageToInfoletsFunction() : base(typeof(object),typeof(Text))
		{
			functions = new FunctionCollection();
			// The schedule wraps this same collection, so switching it On runs the whole pipeline
			// on its own thread.
			schedule = new ScheduleFunction(functions);

			functions.Add(navigate);
			functions.Add(extract);
			functions.Add(start);
			functions.Add(stop);
			functions.Add(split);
			functions.Add(shift);
			functions.Add(extractor);
		}

		public void Test()
		{
			InternetExplorerClass ie = new InternetExplorerClass();
			navigate.Input = new Sollanor.Internet.Explorer(ie);
			// While the schedule is off, setting Interval only stores the value.
			schedule.Interval = TimeSpan.FromSeconds(30);
			
			navigate.URL = "http://news.example";
			start.SearchFor = "relations";
			start.Trim = true;
			stop.SearchFor = "More News";
			stop.Trim = true;
			// Matches dates written with one or two digits per part, such as "12/5/03" or "1/1/1".
			split.SplitTag = @"[0-9][0-9]?[/][0-9][0-9]?[/][0-9][0-9]?";
		}

		public void CreateUI(WizardForm wz)
		{
			InternetExplorerClass ie = new InternetExplorerClass();

			navigate.URL = "http://home.example";
			navigate.Input = new Sollanor.Internet.Explorer(ie);

			// Each wizard page gets the step it edits, and the browser page also gets this
			// pipeline.
			wz.AddForm(new BrowserForm(navigate, this));
			wz.AddForm(new StartForm(start));
			wz.AddForm(new StopForm(stop));
			wz.AddForm(new SplitForm(split));
			wz.AddForm(new ExtractForm(extractor));
			wz.AddForm(new ScheduleForm(schedule));
		}

		[System.Xml.Serialization.XmlIgnore]
		public ScheduleFunction FunctionSchedule
		{
			get
			{
				return schedule;
			}
		}

		/// <summary>
		/// The steps as the profile saves them; a loaded profile's steps replace the constructor's.
		/// </summary>
		[XmlArrayItem(typeof(NavigateHtml)), XmlArrayItem(typeof(ExtractWebPageText)),
		XmlArrayItem(typeof(TextRemoveRowsBeforeAndIncluding)), XmlArrayItem(typeof(TextRemoveRowsAfterAndIncluding)),
		XmlArrayItem(typeof(SplitText)), XmlArrayItem(typeof(ShiftText)), XmlArrayItem(typeof(InfoletExtractor))]
		public Function[] Steps
		{
			get
			{
				return functions.GetFunctions();
			}
			set
			{
				functions.Clear();
				foreach (Function step in value)
					functions.Add(step);
			}
		}

		/// <summary>
		/// The schedule's interval in seconds, as the profile saves it.
		/// </summary>
		public double ScheduleInterval
		{
			get
			{
				return schedule.Interval.TotalSeconds;
			}
			// Goes through Interval, so loading a value while the schedule is On restarts its
			// thread.
			set
			{
				schedule.Interval = TimeSpan.FromSeconds(value);
			}
		}

		/// <summary>
		/// Runs the collection directly on the caller's thread, independently of the schedule.
		/// </summary>
		public override void Run()
		{
			functions.Run();
		}

	}
}
