using System.Threading;

namespace Editor
{
	public class Thread_wait_form
	{
		public static void ThreadProc(object obj)
		{
			new Wait_form().ShowDialog();
			Thread.Sleep(1);
		}
	}
}
