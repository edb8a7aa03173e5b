using System.Threading;
using System.Windows.Forms;

namespace Editor
{
	public class Thread_wait_form
	{
		private static readonly object dialog_lock = new object();

		public static void ThreadProc(object obj)
		{
			// Under Mono an aborted dialog stays open, and an abort that lands in its window code can crash the
			// process. So the dialog runs in a finally block, where the abort mostly waits, until the abort is
			// asked for; then the abort is cancelled, and the dialog closed. One dialog at a time: the drawing
			// library is not safe for two threads.
			try
			{
			}
			finally
			{
				lock (dialog_lock)
				{
					Wait_form wait_form = new Wait_form();
					try
					{
						wait_form.Show();
						while ((Thread.CurrentThread.ThreadState & ThreadState.AbortRequested) == 0)
						{
							// There is no message loop on this thread, so messages are pumped here
							// to keep the dialog painted.
							Application.DoEvents();
							Thread.Sleep(1);
						}
						// Cancels the pending abort so the form is disposed and the thread leaves
						// normally.
						Thread.ResetAbort();
					}
					catch (ThreadAbortException)
					{
						Thread.ResetAbort();
					}
					wait_form.Dispose();
				}
			}
		}
	}
}
