/*
 * Builds grey test pictures pixel by pixel, renders them in each style, and counts white pixels to
 * check point density, stroke direction, line width and tone correction. Counts are taken either
 * over vertical strips of columns or as pairs of white neighbours one step apart in a given
 * direction. Picture, Render and CountWhite are also used by the main-window tests. Each Render
 * creates and disposes its own Algorithm.
 */
using System;
using System.Drawing;
using Editor;
using Xunit;

// Renders through Algorithm as the main window does: setOption with a Setting, then redistribute.
// The rendering is random, so the checks compare counts rather than expect exact pixels.
public class AlgorithmTests
{
	/// <summary>
	/// shade returns the grey level for (x, y) and must stay within 0 to 255, since Color.FromArgb
	/// throws outside that range.
	/// </summary>
	internal static Bitmap Picture(int width, int height, Func<int, int, int> shade)
	{
		Bitmap picture = new Bitmap(width, height);
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				int grey = shade(x, y);
				picture.SetPixel(x, y, Color.FromArgb(grey, grey, grey));
			}
		}
		return picture;
	}

	internal static Bitmap Render(Bitmap picture, int style, int length, int width, int radius, int correctionTone)
	{
		Setting setting = new Setting();
		setting.style = style;
		setting.length = length;
		setting.width = width;
		setting.radius = radius;
		setting.correctionTone = correctionTone;
		using (Algorithm algorithm = new Algorithm())
		{
			algorithm.setOption(setting);
			return algorithm.redistribute(picture);
		}
	}

	private static bool IsWhite(Bitmap result, int x, int y)
	{
		// Pixels outside the bitmap count as not white, so CountPairs can look one step past the
		// border without a bounds check.
		return x >= 0 && y >= 0 && x < result.Width && y < result.Height && result.GetPixel(x, y).ToArgb() == Color.White.ToArgb();
	}

	/// <summary>
	/// Counts the columns from x0 up to, but not including, x1 over the full height; for example, 0
	/// and 40 cover the left half of an 80-wide picture.
	/// </summary>
	internal static int CountWhite(Bitmap result, int x0, int x1)
	{
		int count = 0;
		for (int x = x0; x < x1; x++)
		{
			for (int y = 0; y < result.Height; y++)
			{
				if (IsWhite(result, x, y))
				{
					count++;
				}
			}
		}
		return count;
	}

	// How many white pixels have a white neighbour one step (dx, dy) away.
	private static int CountPairs(Bitmap result, int dx, int dy)
	{
		int count = 0;
		for (int x = 0; x < result.Width; x++)
		{
			for (int y = 0; y < result.Height; y++)
			{
				if (IsWhite(result, x, y) && IsWhite(result, x + dx, y + dy))
				{
					count++;
				}
			}
		}
		return count;
	}

	[Fact]
	public void Points_are_white_on_black_and_denser_where_the_picture_is_bright()
	{
		// Grey 30 on the left half and 180 on the right: the bright half must get more than twice
		// as many white points as the dark half, and the dark half at least one.
		Bitmap picture = Picture(80, 60, (x, y) => x < 40 ? 30 : 180);

		Bitmap result = Render(picture, Algorithm.POINT_STIPPLING, 1, 1, 1, 0);

		Assert.Equal(picture.Size, result.Size);
		for (int x = 0; x < result.Width; x++)
		{
			for (int y = 0; y < result.Height; y++)
			{
				int argb = result.GetPixel(x, y).ToArgb();
				Assert.True(argb == Color.White.ToArgb() || argb == Color.Black.ToArgb());
			}
		}
		int dark = CountWhite(result, 0, 40);
		int bright = CountWhite(result, 40, 80);
		Assert.True(bright > 2 * dark && dark > 0, "white in the dark half " + dark + ", in the bright half " + bright);
	}

	[Fact]
	public void Points_cover_a_picture_that_is_bright_over_most_of_its_area()
	{
		Bitmap picture = Picture(80, 60, (x, y) => x < 20 ? 60 : 255);

		for (int correctionTone = 0; correctionTone <= 1; correctionTone++)
		{
			Bitmap result = Render(picture, Algorithm.CUSTOM_STYLE, 1, 1, 1, correctionTone);

			// Turned a quarter clockwise, the picture's lower half is on the left.
			result.RotateFlip(RotateFlipType.Rotate90FlipNone);
			// After the turn the result is 60 wide: columns 0 to 29 hold the picture's rows 30 to
			// 59, and columns 30 to 59 hold its rows 0 to 29. Both halves are shaded alike, so the
			// lower half must get more than half as many points as the upper.
			int lower = CountWhite(result, 0, 30);
			int upper = CountWhite(result, 30, 60);
			Assert.True(lower > upper / 2, "tone correction " + correctionTone + ": white in the upper half " + upper + ", in the lower half " + lower);
		}
	}

	[Fact]
	public void Hatching_draws_segments_along_one_diagonal()
	{
		// The picture is black except for a grey pixel at every (5 + 10i, 5 + 10j), so each stroke
		// stands apart from the others.
		Bitmap picture = Picture(80, 80, (x, y) => x % 10 == 5 && y % 10 == 5 ? 150 : 0);

		Bitmap result = Render(picture, Algorithm.HATCHING, 7, 1, 0, 0);
		Bitmap wide = Render(picture, Algorithm.HATCHING, 7, 3, 0, 0);

		// At width 1, white pairs occur only along the down-right diagonal (1, 1); at width 3,
		// horizontally adjacent white pixels must appear as well.
		Assert.True(CountPairs(result, 1, 1) > 0);
		Assert.Equal(0, CountPairs(result, -1, 1));
		Assert.Equal(0, CountPairs(result, 1, 0));
		Assert.Equal(0, CountPairs(result, 0, 1));
		Assert.True(CountPairs(wide, 1, 0) > 0, "a line 3 wide is drawn 1 wide");
	}

	[Fact]
	public void Cross_hatching_turns_with_the_gradient()
	{
		// Grey rises from 10 at y 0 to 110 at y 79, and in the second picture along x instead.
		// Vertical pairs must outnumber horizontal pairs more than twice in the first picture, and
		// the reverse must hold in the second.
		Bitmap downwards = Render(Picture(80, 80, (x, y) => 10 + y * 100 / 79), Algorithm.CROSS_HATCHING, 7, 1, 0, 0);
		Bitmap rightwards = Render(Picture(80, 80, (x, y) => 10 + x * 100 / 79), Algorithm.CROSS_HATCHING, 7, 1, 0, 0);

		Assert.True(CountPairs(downwards, 0, 1) > 2 * CountPairs(downwards, 1, 0), "top-to-bottom gradient: not vertical");
		Assert.True(CountPairs(rightwards, 1, 0) > 2 * CountPairs(rightwards, 0, 1), "left-to-right gradient: not horizontal");

		// Each pixel of a pair on the main diagonal has the other for its only lit neighbour: the strokes turn by a quarter of pi.
		Bitmap pairs = Picture(80, 80, (x, y) => x % 10 == y % 10 && (x % 10 == 5 || x % 10 == 6) ? 150 : 0);
		// Within each 10 by 10 cell only (5,5) and (6,6) are lit.
		Bitmap turned = Render(pairs, Algorithm.CROSS_HATCHING, 7, 1, 0, 0);
		Bitmap wide = Render(pairs, Algorithm.CROSS_HATCHING, 7, 3, 0, 0);
		Assert.True(CountPairs(turned, -1, 1) > 0, "diagonal pair: not turned");
		Assert.Equal(0, CountPairs(turned, 1, 0));
		Assert.True(CountPairs(wide, 1, 0) > 0, "a line 3 wide is drawn 1 wide");
	}

	[Fact]
	public void Tone_correction_rebalances_overlapping_lines()
	{
		// The picture is a flat grey of 128 under 2-wide lines of length 5. With correction, the
		// white count must fall below plain * 9 / 10 in integer arithmetic, so 1000 uncorrected
		// would allow at most 899.
		Bitmap picture = Picture(60, 60, (x, y) => 128);

		int plain = CountWhite(Render(picture, Algorithm.HATCHING, 5, 2, 0, 0), 0, 60);
		int corrected = CountWhite(Render(picture, Algorithm.HATCHING, 5, 2, 0, 1), 0, 60);

		Assert.True(corrected < plain * 9 / 10, "white without correction " + plain + ", with it " + corrected);
	}
}
