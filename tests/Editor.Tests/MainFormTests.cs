/*
 * Drives the main window's Render button with and without a source picture, and checks that a
 * Wait_form is open during a render and closes after it. A second thread polls
 * Application.OpenForms while the render runs.
 */
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Editor;
using Xunit;

public class MainFormTests
{
	[Fact]
	public void Render_shows_a_black_and_white_result_of_the_picture()
	{
		Bitmap picture = AlgorithmTests.Picture(60, 40, (x, y) => x * 4);
		using (Main_form form = new Main_form())
		{
			form.Show();
			PictureBox result = (PictureBox)form.Controls.Find("pictureBox_result", true)[0];
			Button render = (Button)form.Controls.Find("button_render", true)[0];

			render.PerformClick();
			// With no picture the click returns early and leaves the result empty.
			Assert.Null(result.Image);

			((PictureBox)form.Controls.Find("pictureBox_picture", true)[0]).Image = picture;
			render.PerformClick();

			Bitmap shown = (Bitmap)result.Image;
			Assert.Equal(picture.Size, shown.Size);
			int white = AlgorithmTests.CountWhite(shown, 0, shown.Width);
			// The result must be neither all black nor all white.
			Assert.InRange(white, 1, shown.Width * shown.Height - 1);
		}
	}

	[Fact]
	public void Wait_dialog_shows_while_rendering_and_goes_after()
	{
		Bitmap picture = AlgorithmTests.Picture(1200, 900, (x, y) => (x + y) % 256);
		bool shown = false;
		bool rendering = true;
		Thread watcher = new Thread(() =>
		{
			while (Volatile.Read(ref rendering))
			{
				shown |= Application.OpenForms.OfType<Wait_form>().Any();
				Thread.Sleep(5);
			}
		});
		watcher.Start();

		AlgorithmTests.Render(picture, Algorithm.POINT_STIPPLING, 1, 1, 0, 0);
		Volatile.Write(ref rendering, false);
		watcher.Join();

		Assert.True(shown, "no wait dialog while rendering");
		// Waits up to 100 times 20 ms, two seconds, for the dialog to close before asserting that
		// none is open.
		for (int i = 0; i < 100 && Application.OpenForms.OfType<Wait_form>().Any(); i++)
		{
			Thread.Sleep(20);
		}
		Assert.Empty(Application.OpenForms.OfType<Wait_form>());
	}
}
