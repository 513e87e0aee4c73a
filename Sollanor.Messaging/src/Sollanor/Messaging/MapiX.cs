/*
 * Keeps a MAPI session with its store, folders and spooler status as unmanaged pointers. The Logon
 * overloads pass empty strings to a three-argument Logon, and Dispose logs off and uninitializes
 * MAPI once, keyed on whether the store pointer is still set.
 */
using System;
using Sollanor.Messaging;

namespace Sollanor.Messaging
{
		public partial class MapiX : IDisposable
		{
		private unsafe IMAPISession* m_lpMAPISession;
		int m_hRes;

		private unsafe IMsgStore* m_lpMDB;

			// inbox folder
			private unsafe IMAPIFolder* m_lpInboxFolder;

			// delete folder
			private unsafe IMAPIFolder* m_lpDeleteFolder;

			// spooler status
			public unsafe IMAPIStatus* m_pSpoolerStat;

			public virtual void Dispose() {
				// By convension: true = called explicit; false = called from GC
				Dispose(true);
			}

			public unsafe void Dispose(System.Boolean disposing)
			{
				//
				// only attempt a cleanup, if we've not yet been disposed.
				//
				if (m_lpMDB != null)
				{
					// logoff
					Logoff();

					// clean up
					Module.MAPIUninitialize();

					// Clearing the pointer makes a repeated Dispose skip the logoff and
					// uninitialize.
					m_lpMDB = null;
				}

                // Only an explicit call takes the object off the finalization queue.
                if(disposing) 
                {
					// Take yourself off of the Finalization queue 
					// to prevent finalization code for this object
					// from executing a second time.
                    System.GC.SuppressFinalize(this);
                }
            }

        public void Logon(int flags) {
                Logon(String.Empty, String.Empty, flags);
            }

            public void Logon() {
                // 4178 is ForceDownload, UseDefault, ExplicitProfile and NewSession combined: 4096
                // + 64 + 16 + 2.
                Logon(String.Empty, String.Empty, 4178);
            }

		public int LastError {
				get {
					return (m_hRes);
				}
        }

        public void __dtor() {
            // Take yourself off of the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            System.GC.SuppressFinalize(this);

            // Runs the finalizer's cleanup directly (C# lets no code call a finalizer), and the
            // suppression above keeps the GC from running it again later.
            Dispose(false);
        }

    }
}
