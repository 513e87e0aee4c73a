/*
 * Exposes fixed lists of the types offered as sources, agents and filters. Each getter builds a
 * fresh array on every call, so callers may change the result without affecting later calls.
 */
using System;

namespace Sollanor.CallaDex
{
	/// <summary>
	/// Lists the source, agent, publisher and filter types known to CallaDex.
	/// </summary>
	public class CallaDexSystem
	{
		public CallaDexSystem()
		{
		}


		#region Static Members
		public static Type[] GetSourceTypes
		{
			get
			{
				Type[] types = {
				typeof(EmailInboxAgent),
				typeof(WebPageAgent)
								   };
				return types;
			}
		}
	
		public static Type[] GetAgentTypes
		{
			get
			{
				Type[] types = { typeof(CNNQuickNewsFilter),
								   typeof(BreakingNewsFilter),
								   typeof(SciAmFilter)};
				return types;
			}
		}

		public static Type[] GetPublisherTypes
		{
			get
			{
				// Returns null rather than an empty array, so callers must check before iterating.
				return null;
			}
		}

		public static Type[] GetFilterTypes
		{
			get
			{
				Type[] types = {typeof(Searchlet) };
				return types;
			}
		}
		#endregion
	}
}
