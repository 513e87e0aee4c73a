/*
 * Counts running processes sharing the program name given to the constructor and reports whether
 * that count differs from one.
 */
namespace Sollanor.WinForms
{
    public class InstanceControl
    {
        /// <summary>
        /// Program name of current process
        /// </summary>
        private string stProcName = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ProcName">Program name of current process</param>
        public InstanceControl(string ProcName)
        {
            stProcName = ProcName;
        }

        /// <summary>
        /// is the other process (same program name) exist
        /// </summary>
        /// <returns>true - exist, false - no exist</returns>
        public bool IsAnyInstanceExist()
        {
            System.Diagnostics.Process[] instances = System.Diagnostics.Process.GetProcessesByName(stProcName);
            // Zero matches also yields true, such as when the stored name differs from this
            // process's name; only exactly one match gives false.
            if(instances.Length != 1)
            {
                return true;
            }
            return false; 
        }
    }
}
