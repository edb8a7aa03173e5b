/*
 * Turns a grayscale reading of a bitmap into a black image with white marks, placing stamps where
 * a two-dimensional probability built from pixel brightness says to. setOption must run first,
 * because it stores the static options and builds the stamp offsets in primitive. redistribute
 * then runs setHistogram, setN, setQij, setMy and setCxy in that order, each filling fields the
 * next reads. draw_into_array samples rows from the cumulative My and columns from that row's
 * cumulative Cxy, filters both by rejection, and counts hits in Sij. An optional second pass
 * rescales the probabilities by those hit counts before the final black/white thresholding.
 */
using System;
using System.Drawing;
using System.Threading;

namespace Editor
{
	public partial class Algorithm : IDisposable
	{
		private Bitmap bitmap;

		/// <summary>
		/// Of these style codes only HATCHING and CROSS_HATCHING are ever tested; every other value
		/// gets the disk from preparePoint and the unrotated stamp in draw.
		/// </summary>
		public static int PIXEL = 0;

		public static int POINT_STIPPLING = 1;

		public static int HATCHING = 2;

		public static int CROSS_HATCHING = 3;

		public static int CUSTOM_STYLE = 4;

		/// <summary>
		/// Upper bound on options.radius: preparePoint and circleMidpoint work in a (2*5+1) =
		/// 11-cell square grid, so a larger radius indexes past it.
		/// </summary>
		private static int max_radius = 5;

		/// <summary>
		/// Per-pixel hit counts indexed [x, y]; zero means the pixel ends black, any positive count
		/// means white.
		/// </summary>
		private int[,] Sij;

		private int[,] primitive;

		private int[] histogram;

		/// <summary>
		/// Exponent chosen by setN; a higher N makes every Qij value smaller.
		/// </summary>
		private int N;

		private double[] Qij;

		private double[,] CQij;

		private double[] marginal;

		private double marginal_max;

		/// <summary>
		/// Running sums of the row marginals, so My[Height-1] is the total over the image.
		/// </summary>
		private double[] My;

		/// <summary>
		/// Per-row cumulative shares, reaching 1 at the last column of any row whose marginal is
		/// positive.
		/// </summary>
		private double[,] Cxy;

		private double[] max_Cxy;

		private static int K = 256;

		/// <summary>
		/// Static, so setOption on one instance changes the style and sizes for every instance.
		/// </summary>
		private static Setting options;

		private Random rand;

		private int getIntensity(int x, int y)
		{
			Color color = bitmap.GetPixel(x, y);
			// Rec. 601 luma weights summing to 1000 keep the result in 0..255, so it can index
			// histogram directly; white gives 255.
			return (color.R * 299 + color.G * 587 + color.B * 114) / 1000;
		}

		private void setHistogram()
		{
			histogram = new int[K];
			Sij = new int[bitmap.Width, bitmap.Height];
			for (int i = 0; i < bitmap.Height; i++)
			{
				for (int j = 0; j < bitmap.Width; j++)
				{
					histogram[getIntensity(j, i)]++;
					Sij[j, i] = 0;
				}
			}
		}

		private void setN(bool correction)
		{
			int mid = 0;
			int target;
			int high;
			if (correction)
			{
				// The correction pass searches at or below the previous N for the mid whose
				// hit-weighted sum is near 1, and that sum shrinks as mid grows.
				high = N;
				target = 1;
			}
			else
			{
				// The target is one less than the pixel count; the sum grows with mid, so low
				// moves up while the sum falls short.
				target = bitmap.Width * bitmap.Height - 1;
				high = target;
			}
			if (0 < high)
			{
				int low = 0;
				do
				{
					double sum = 0.0;
					mid = (high + low) / 2;
					if (correction)
					{
						for (int i = 0; i < bitmap.Width; i++)
						{
							for (int j = 0; j < bitmap.Height; j++)
							{
								if (Sij[i, j] > 0)
								{
									double darkness = 1.0 - (double)getIntensity(i, j) / (K - 1);
									sum += (1.0 - Math.Pow(darkness, 1.0 / mid)) / Sij[i, j];
								}
							}
						}
						if (sum < target)
						{
							high = mid - 1;
						}
						else
						{
							low = mid + 1;
						}
					}
					else
					{
						for (int i = 0; i < K; i++)
						{
							// A pure black pixel (i = 0) adds its full count for any mid, and a
							// pure white one (i = 255) adds nothing.
							sum += Math.Pow(1.0 - (double)i / (K - 1), 1.0 / mid) * histogram[i];
						}
						if (sum < target)
						{
							low = mid + 1;
						}
						else
						{
							high = mid - 1;
						}
					}
				}
				while (low < high);
			}
			// N takes the last probed mid, not low or high, so it can differ by one from where the
			// bounds met.
			N = mid;
		}

		private void setQij()
		{
			Qij = new double[K];
			int i = 0;
			if (0 >= K)
			{
				return;
			}
			do
			{
				double darkness = 1.0 - (double)i / (K - 1);
				// Intensity 255 gives darkness 0 and Q = 1, while intensity 0 gives Q = 0; with N
				// = 2, intensity 191 gives 1 - sqrt(64/255) ≈ 0.499.
				Qij[i] = 1.0 - Math.Pow(darkness, 1.0 / N);
				i++;
			}
			while (i < K);
		}

		private void setMy(bool correction)
		{
			marginal = new double[bitmap.Height];
			marginal_max = 0.0;
			My = new double[bitmap.Height];
			marginal[0] = 0.0;
			for (int i = 0; i < bitmap.Width; i++)
			{
				if (correction)
				{
					marginal[0] += CQij[i, 0];
				}
				else
				{
					marginal[0] += Qij[getIntensity(i, 0)];
				}
				// Inside this loop marginal_max just follows the running total, so afterwards it
				// equals the row-0 sum; later rows raise it only when larger.
				marginal_max = marginal[0];
			}
			My[0] = marginal[0];
			int j = 1;
			// A one-row image stops here, with My holding only the row-0 total.
			if (1 >= bitmap.Height)
			{
				return;
			}
			do
			{
				marginal[j] = 0.0;
				for (int i = 0; i < bitmap.Width; i++)
				{
					if (correction)
					{
						marginal[j] += CQij[i, j];
					}
					else
					{
						marginal[j] += Qij[getIntensity(i, j)];
					}
				}
				if (marginal[j] > marginal_max)
				{
					marginal_max = marginal[j];
				}
				// My never decreases, which the binary search in searchRedistribution(double)
				// relies on.
				My[j] = My[j - 1] + marginal[j];
				j++;
			}
			while (j < bitmap.Height);
		}

		private void setCxy(bool correction)
		{
			Cxy = new double[bitmap.Width, bitmap.Height];
			max_Cxy = new double[bitmap.Height];
			for (int i = 0; i < bitmap.Height; i++)
			{
				if (marginal[i] > 0.0)
				{
					if (correction)
					{
						Cxy[0, i] = CQij[0, i] / marginal[i];
					}
					else
					{
						Cxy[0, i] = Qij[getIntensity(0, i)] / marginal[i];
					}
				}
				else
				{
					Cxy[0, i] = 0.0;
				}
				max_Cxy[i] = 0.0;
			}
			for (int i = 0; i < bitmap.Height; i++)
			{
				for (int j = 1; j < bitmap.Width; j++)
				{
					// Clears the hit counts of every column from 1 onward; in the correction pass
					// this drops the first-pass hits there, so the final image shows the second
					// pass everywhere except column 0.
					Sij[j, i] = 0;
					if (marginal[i] > 0.0)
					{
						double share;
						if (correction)
						{
							share = CQij[j, i] / marginal[i];
						}
						else
						{
							share = Qij[getIntensity(j, i)] / marginal[i];
						}
						// max_Cxy is taken over columns 1 onward only, and it scales the column
						// rejection threshold.
						if (share > max_Cxy[i])
						{
							max_Cxy[i] = share;
						}
						Cxy[j, i] = Cxy[j - 1, i] + share;
					}
					else
					{
						Cxy[j, i] = Cxy[j - 1, i];
					}
				}
			}
		}

		/// <summary>
		/// Binary search on one row of Cxy that returns the last probed index, which is either an
		/// exact match or a neighbour of where probability would fit. Example: the row 0.1, 0.4,
		/// 1.0 with probability 0.5 probes index 1, then 2, and returns 2.
		/// </summary>
		private int searchRedistribution(double probability, int y)
		{
			int low = 0;
			int high = bitmap.Width - 1;
			int mid = -1;
			if (0 <= high)
			{
				do
				{
					mid = (high + low) / 2;
					if (Cxy[mid, y] < probability)
					{
						low = mid + 1;
						continue;
					}
					if (!(Cxy[mid, y] > probability))
					{
						break;
					}
					high = mid - 1;
				}
				while (low <= high);
			}
			return mid;
		}

		/// <summary>
		/// Same search over the cumulative My, used to choose a row.
		/// </summary>
		private int searchRedistribution(double probability)
		{
			int low = 0;
			int high = bitmap.Height - 1;
			int mid = -1;
			if (0 <= high)
			{
				do
				{
					mid = (high + low) / 2;
					if (My[mid] < probability)
					{
						low = mid + 1;
						continue;
					}
					if (!(My[mid] > probability))
					{
						break;
					}
					high = mid - 1;
				}
				while (low <= high);
			}
			return mid;
		}

		private bool rejection_method(int x0, int y)
		{
			// Accepts column x0 with probability share / max_Cxy[y], so columns with a higher Q
			// survive more often.
			double threshold = rand.NextDouble() * max_Cxy[y];
			double share;
			if (x0 == 0)
			{
				share = Cxy[0, y];
			}
			else
			{
				share = Cxy[x0, y] - Cxy[x0 - 1, y];
			}
			return share > threshold;
		}

		private bool rejection_method(int y0)
		{
			// Row counterpart, accepting with probability marginal[y0] / marginal_max.
			return marginal[y0] > rand.NextDouble() * marginal_max;
		}

		private void setPoint(int x, int y)
		{
			Sij[x, y]++;
		}

		private void draw(int x, int y)
		{
			if (options.style == HATCHING)
			{
				int length = primitive.GetLength(0);
				for (int i = 0; i < length; i++)
				{
					// Fixed 3π/4 rotation of each stamp offset, rounded to whole pixels.
					int dx = (int)Math.Round(primitive[i, 0] * Math.Cos(Math.PI * 3.0 / 4.0) - primitive[i, 1] * Math.Sin(Math.PI * 3.0 / 4.0));
					int dy = (int)Math.Round(primitive[i, 0] * Math.Sin(Math.PI * 3.0 / 4.0) + primitive[i, 1] * Math.Cos(Math.PI * 3.0 / 4.0));
					// Offsets that fail the bounds test are dropped rather than clipped into
					// range.
					if (x + dx > 0 && y + dy > 0 && x + dx < bitmap.Width && y + dy < bitmap.Height)
					{
						setPoint(x + dx, y + dy);
					}
				}
			}
			else if (options.style == CROSS_HATCHING)
			{
				// Each stamp is rotated by the local gradient angle instead of a fixed one.
				double angle = getOrientation(x, y);
				int length = primitive.GetLength(0);
				for (int i = 0; i < length; i++)
				{
					int dx = (int)Math.Round(primitive[i, 0] * Math.Cos(angle) - primitive[i, 1] * Math.Sin(angle));
					int dy = (int)Math.Round(primitive[i, 0] * Math.Sin(angle) + primitive[i, 1] * Math.Cos(angle));
					if (x + dx > 0 && y + dy > 0 && x + dx < bitmap.Width && y + dy < bitmap.Height)
					{
						setPoint(x + dx, y + dy);
					}
				}
			}
			else
			{
				int length = primitive.GetLength(0);
				for (int i = 0; i < length; i++)
				{
					if (primitive[i, 0] + x > 0 && primitive[i, 1] + y > 0 && x + primitive[i, 0] < bitmap.Width && y + primitive[i, 1] < bitmap.Height)
					{
						setPoint(primitive[i, 0] + x, primitive[i, 1] + y);
					}
				}
			}
		}

		/// <summary>
		/// Sobel-style 3×3 sums: gradientY is the top row minus the bottom row and gradientX is the
		/// left column minus the right, with centre taps weighted 2; taps off the image are
		/// skipped.
		/// </summary>
		private double getOrientation(int x0, int y0)
		{
			int gradientY = 0;
			int gradientX = 0;
			int width = bitmap.Width;
			int height = bitmap.Height;
			for (int i = x0 - 1; i <= x0 + 1; i++)
			{
				if (i < width && i >= 0 && y0 - 1 >= 0 && y0 <= height - 1)
				{
					int intensity = getIntensity(i, y0 - 1);
					if (i == x0)
					{
						gradientY += intensity * 2;
					}
					else
					{
						gradientY += intensity;
					}
				}
			}
			for (int j = x0 - 1; j <= x0 + 1; j++)
			{
				if (j < width && j >= 0 && y0 + 1 >= 0 && y0 + 1 <= height - 1)
				{
					int intensity2 = getIntensity(j, y0 + 1);
					if (j == x0)
					{
						gradientY += intensity2 * -2;
					}
					else
					{
						gradientY -= intensity2;
					}
				}
			}
			for (int k = y0 - 1; k <= y0 + 1; k++)
			{
				if (k <= height - 1 && k >= 0 && x0 - 1 >= 0 && x0 <= width - 1)
				{
					int intensity3 = getIntensity(x0 - 1, k);
					if (k == y0)
					{
						gradientX += intensity3 * 2;
					}
					else
					{
						gradientX += intensity3;
					}
				}
			}
			for (int l = y0 - 1; l <= y0 + 1; l++)
			{
				if (l <= height - 1 && l >= 0 && x0 + 1 >= 0 && x0 + 1 <= width - 1)
				{
					int intensity4 = getIntensity(x0 + 1, l);
					if (l == y0)
					{
						gradientX += intensity4 * -2;
					}
					else
					{
						gradientX -= intensity4;
					}
				}
			}
			double result;
			// A zero horizontal gradient returns angle 0 instead of dividing by zero.
			if (gradientX == 0)
			{
				result = 0.0;
			}
			else
			{
				// Example: gradientY equal to gradientX gives atan 1 = π/4, so the result is π/4.
				result = Math.PI / 2.0 - Math.Atan((double)gradientY / gradientX);
				if (result < 0.0)
				{
					result += 2.0 * Math.PI;
				}
			}
			return result;
		}

		private Bitmap draw_into_array()
		{
			Bitmap result = new Bitmap(this.bitmap.Width, this.bitmap.Height);
			for (int i = 0; i < this.bitmap.Height; i++)
			{
				for (int j = 0; j < this.bitmap.Width; j++)
				{
					// Rows are visited as evenly spaced quantiles, where i/(Height-1) scales the
					// total My so the first row probes 0 and the last probes the full sum; columns
					// use the already normalised Cxy directly.
					int y = searchRedistribution((double)i / (this.bitmap.Height - 1) * My[this.bitmap.Height - 1]);
					// Inline form of rejection_method(y).
					double threshold = rand.NextDouble() * marginal_max;
					if (marginal[y] > threshold)
					{
						int x = searchRedistribution((double)j / (this.bitmap.Width - 1), y);
						if (rejection_method(x, y))
						{
							draw(x, y);
						}
					}
				}
			}
			if (options.correctionTone == 1)
			{
				// Runs only when width exceeds 1 or radius exceeds 0; setN then uses the current N
				// as its upper bound, so the correction keeps or lowers N.
				if (options.width > 1 || options.radius > 0)
				{
					setN(correction: true);
					setCorrectionQ();
					setMy(correction: true);
					setCxy(correction: true);
					for (int i = 0; i < this.bitmap.Height; i++)
					{
						for (int j = 0; j < this.bitmap.Width; j++)
						{
							int y = searchRedistribution((double)i / (this.bitmap.Height - 1) * My[this.bitmap.Height - 1]);
							double threshold = rand.NextDouble() * marginal_max;
							if (marginal[y] > threshold)
							{
								int x = searchRedistribution((double)j / (this.bitmap.Width - 1), y);
								if (rejection_method(x, y))
								{
									draw(x, y);
								}
							}
						}
					}
				}
			}
			for (int i = 0; i < this.bitmap.Height; i++)
			{
				for (int j = 0; j < this.bitmap.Width; j++)
				{
					// Any hit count makes the pixel white, whatever its size.
					if (Sij[j, i] == 0)
					{
						result.SetPixel(j, i, Color.Black);
					}
					else
					{
						result.SetPixel(j, i, Color.White);
					}
				}
			}
			return result;
		}

		private void setCorrectionQ()
		{
			CQij = new double[bitmap.Width, bitmap.Height];
			for (int i = 0; i < bitmap.Height; i++)
			{
				for (int j = 0; j < bitmap.Width; j++)
				{
					int intensity = getIntensity(j, i);
					double darkness = 1.0 - (double)intensity / (K - 1);
					// Pixels without hits get 0, so rejection_method never accepts them as stamp
					// centres in the correction pass.
					if (Sij[j, i] > 0)
					{
						CQij[j, i] = (1.0 - Math.Pow(darkness, 1.0 / N)) / Sij[j, i];
					}
					else
					{
						CQij[j, i] = 0.0;
					}
				}
			}
		}

		public Algorithm()
		{
			rand = new Random();
		}

		public void setBitmap(Bitmap bmp)
		{
			bitmap = bmp;
		}

		public void prepareLine()
		{
			// Builds a rectangle of length rows by width columns of offsets centred on the origin;
			// length 5 with width 1 gives dy -2..2 at dx 0, a vertical stroke that draw then
			// rotates.
			primitive = new int[options.length * options.width, 2];
			int index = 0;
			int dy = -(options.length / 2);
			for (int i = 0; i < options.length; i++)
			{
				int dx = -(options.width / 2);
				for (int l = 0; l < options.width; l++)
				{
					primitive[index, 0] = dx;
					primitive[index, 1] = dy;
					index++;
					dx++;
				}
				dy++;
			}
		}

		/// <summary>
		/// Counts the set cells of the disk grid first so primitive can be sized exactly, then
		/// stores offsets cx-i, cy-j; the disk is symmetric, so the mirroring leaves the stamp
		/// unchanged.
		/// </summary>
		public void preparePoint()
		{
			int cx = max_radius;
			int cy = max_radius;
			int num = max_radius * 2 + 1;
			bool[,] array = circleMidpoint(cx, cy);
			int num2 = 0;
			for (int i = 0; i < num; i++)
			{
				for (int j = 0; j < num; j++)
				{
					if (array[i, j])
					{
						num2++;
					}
				}
			}
			primitive = new int[num2, 2];
			int num3 = 0;
			for (int i = 0; i < num; i++)
			{
				int num4 = cx - i;
				for (int j = 0; j < num; j++)
				{
					int num5 = cy - j;
					if (array[i, j])
					{
						primitive[num3, 0] = num4;
						primitive[num3, 1] = num5;
						num3++;
					}
				}
			}
		}

		/// <summary>
		/// Marks the eight symmetric points of (x, y); x == 0 and x == y mark only four to avoid
		/// duplicates, and x &gt; y marks none.
		/// </summary>
		public void circlePoints(int cx, int cy, int x, int y, bool[,] circle)
		{
			if (x == 0)
			{
				circle[cx, cy + y] = true;
				circle[cx, cy - y] = true;
				circle[cx + y, cy] = true;
				circle[cx - y, cy] = true;
				return;
			}
			if (x == y)
			{
				circle[x + cx, y + cy] = true;
				circle[cx - x, y + cy] = true;
				circle[x + cx, cy - y] = true;
				circle[cx - x, cy - y] = true;
				return;
			}
			if (x >= y)
			{
				return;
			}
			circle[x + cx, y + cy] = true;
			circle[cx - x, y + cy] = true;
			circle[x + cx, cy - y] = true;
			circle[cx - x, cy - y] = true;
			circle[y + cx, x + cy] = true;
			circle[cx - y, x + cy] = true;
			circle[y + cx, cy - x] = true;
			circle[cx - y, cy - x] = true;
		}

		/// <summary>
		/// Recursive four-way fill that relies on the closed outline from circleMidpoint; the y-1
		/// direction is handled by the loop rather than by recursion.
		/// </summary>
		public void SeedFill4(int x, int y, bool[,] circle)
		{
			if (!circle[x, y])
			{
				do
				{
					circle[x, y] = true;
					SeedFill4(x + 1, y, circle);
					SeedFill4(x - 1, y, circle);
					SeedFill4(x, y + 1, circle);
					y--;
				}
				while (!circle[x, y]);
			}
		}

		public bool[,] circleMidpoint(int xCenter, int yCenter)
		{
			int num = 0;
			int num5 = options.radius;
			int num2 = num5;
			// Integer midpoint decision value; radius 3 gives (5-12)/4 = -1. Radius 0 marks only
			// the centre, and the fill then stops at once.
			int num3 = (5 - num5 * 4) / 4;
			int num4 = max_radius * 2 + 1;
			bool[,] array = new bool[num4, num4];
			circlePoints(xCenter, yCenter, 0, num2, array);
			if (0 < num2)
			{
				do
				{
					num++;
					if (num3 >= 0)
					{
						num2--;
						num3 += (num - num2) * 2 + 1;
					}
					else
					{
						num3 += num * 2 + 1;
					}
					circlePoints(xCenter, yCenter, num, num2, array);
				}
				while (num < num2);
			}
			SeedFill4(xCenter, yCenter, array);
			return array;
		}

		public void setOption(Setting setting)
		{
			// Rebuilds primitive immediately, so any later change to style or sizes needs another
			// setOption call.
			options = setting;
			if (options.style == HATCHING || options.style == CROSS_HATCHING)
			{
				prepareLine();
			}
			else
			{
				preparePoint();
			}
		}

		public Bitmap redistribute(Bitmap bmp)
		{
			// The wait dialog runs on its own thread while the pipeline below runs on the
			// caller's; Abort ends the dialog after drawing.
			Thread thread = new Thread(Thread_wait_form.ThreadProc);
			thread.Start();
			bitmap = bmp;
			// The order matters: setHistogram allocates Sij, setN needs the histogram, setQij
			// needs N, setMy needs Qij, and setCxy needs marginal.
			setHistogram();
			setN(correction: false);
			setQij();
			setMy(correction: false);
			setCxy(correction: false);
			Bitmap result = draw_into_array();
			thread.Abort();
			return result;
		}

		protected virtual void Dispose(bool _Disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
