using System;

namespace Sollanor.CallaDex
{
	/// <summary>
	/// Summary description for InformationAgent.
	/// </summary>
	public abstract class InformationAgent
	{
		bool bRunning;
		public string Name;

		public InformationAgent()
		{
			bRunning = false;
		}

		public InformationAgent(string name)
		{
			bRunning = false;
			Name = name;
		}

		~InformationAgent()
		{
			if (Running)
			{
				Stop();
			}
		}

		public void Process()
		{
			OnProcess();
		}

		public void Start()
		{
			if (bRunning)
			{
				throw new Exception("Trying to start already running agent!");
			}
			else
			{
				bRunning = true;
				OnStart();
			}
		}

		public virtual void OnStart()
		{
		}

		public void Stop()
		{
			if (!bRunning)
			{
				throw new Exception("Trying to stop an already stopped agent!");
			}
			else
			{
				bRunning = false;
				OnStop();
			}
		}

		public virtual void OnStop()
		{
		}

		/// <summary>
		/// Performs all necessary actions to retrive new information.
		/// This function should return as soon as possible since it is called from the main thread.
		/// It is recommended to launch a separate thread within the OnStart() function to call
		/// Process() when the new information is ready.
		/// </summary>
		public abstract void OnProcess();

		public bool Running
		{
			get
			{
				return bRunning;
			}
		}
	}
}
