using System;
using System.Drawing;
using System.Threading;

namespace Editor
{
	public partial class Algorithm : IDisposable
	{
		private Bitmap bitmap;

		public static int PIXEL = 0;

		public static int POINT_STIPPLING = 1;

		public static int HATCHING = 2;

		public static int CROSS_HATCHING = 3;

		public static int CUSTOM_STYLE = 4;

		private static int max_radius = 5;

		private int[,] Sij;

		private int[,] primitive;

		private int[] histogram;

		private int N;

		private double[] Qij;

		private double[,] CQij;

		private double[] marginal;

		private double marginal_max;

		private double[] My;

		private double[,] Cxy;

		private double[] max_Cxy;

		private static int K = 256;

		private static Setting options;

		private Random rand;

		private int getIntensity(int x, int y)
		{
			Color color = bitmap.GetPixel(x, y);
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
			int num = 0;
			int num2;
			int num3;
			if (correction)
			{
				num3 = N;
				num2 = 1;
			}
			else
			{
				num2 = bitmap.Width * bitmap.Height - 1;
				num3 = num2;
			}
			if (0 < num3)
			{
				double num6 = num2;
				int num7 = 0;
				do
				{
					double num8 = 0.0;
					num = (num3 + num7) / 2;
					if (correction)
					{
						for (int i = 0; i < bitmap.Width; i++)
						{
							for (int j = 0; j < bitmap.Height; j++)
							{
								if (Sij[i, j] > 0)
								{
									double num9 = 1.0 - (double)getIntensity(i, j) / (K - 1);
									double num10 = Math.Pow(num9, 1.0 / (double)num);
									num8 += (1.0 - num10) / (double)Sij[i, j];
								}
							}
						}
						if (num8 < num6)
						{
							num3 = num - 1;
						}
						else
						{
							num7 = num + 1;
						}
					}
					else
					{
						for (int i = 0; i < K; i++)
						{
							num8 += Math.Pow(1.0 - (double)i / (K - 1), 1.0 / (double)num) * (double)histogram[i];
						}
						if (num8 < num6)
						{
							num7 = num + 1;
						}
						else
						{
							num3 = num - 1;
						}
					}
				}
				while (num7 < num3);
			}
			N = num;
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
				double num = 1.0 - (double)i / (K - 1);
				Qij[i] = 1.0 - Math.Pow(num, 1.0 / (double)N);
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
				marginal_max = marginal[0];
			}
			My[0] = marginal[0];
			int j = 1;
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
					Sij[j, i] = 0;
					if (marginal[i] > 0.0)
					{
						double num = default(double);
						if (correction)
						{
							num = CQij[j, i] / marginal[i];
						}
						else
						{
							num = Qij[getIntensity(j, i)] / marginal[i];
						}
						if (num > max_Cxy[i])
						{
							max_Cxy[i] = num;
						}
						Cxy[j, i] = Cxy[j - 1, i] + num;
					}
					else
					{
						Cxy[j, i] = Cxy[j - 1, i];
					}
				}
			}
		}

		private int searchRedistribution(double intensity, int y)
		{
			int num = 0;
			int num2 = bitmap.Width - 1;
			int num3 = -1;
			if (0 <= num2)
			{
				do
				{
					num3 = (num2 + num) / 2;
					if (Cxy[num3, y] < intensity)
					{
						num = num3 + 1;
						continue;
					}
					if (!(Cxy[num3, y] > intensity))
					{
						break;
					}
					num2 = num3 - 1;
				}
				while (num <= num2);
			}
			return num3;
		}

		private int searchRedistribution(double intensity)
		{
			int num = 0;
			int num2 = bitmap.Height - 1;
			int result = -1;
			if (0 <= num2)
			{
				double[] array = My;
				do
				{
					result = (num2 + num) / 2;
					if (array[result] < intensity)
					{
						num = result + 1;
						continue;
					}
					if (!(array[result] > intensity))
					{
						break;
					}
					num2 = result - 1;
				}
				while (num <= num2);
			}
			return result;
		}

		private bool rejection_method(int x0, int y)
		{
			double num = rand.NextDouble() * max_Cxy[y];
			double num2;
			if (x0 == 0)
			{
				num2 = Cxy[0, y];
			}
			else
			{
				num2 = Cxy[x0, y] - Cxy[x0 - 1, y];
			}
			if (num2 > num)
			{
				return true;
			}
			return false;
		}

		private bool rejection_method(int y0)
		{
			double num = rand.NextDouble() * marginal_max;
			if (marginal[y0] > num)
			{
				return true;
			}
			return false;
		}

		private void setPoint(int x, int y)
		{
			int value = Sij[x, y] + 1;
			Sij[x, y] = value;
		}

		private void draw(int x, int y)
		{
			if (options.style == HATCHING)
			{
				int length = primitive.GetLength(0);
				for (int i = 0; i < length; i++)
				{
					double num2 = (double)primitive[i, 0] * Math.Cos(Math.PI * 3.0 / 4.0);
					int dy = (int)Math.Round(num2 - (double)primitive[i, 1] * Math.Sin(Math.PI * 3.0 / 4.0));
					double num3 = (double)primitive[i, 0] * Math.Sin(Math.PI * 3.0 / 4.0);
					int dx = (int)Math.Round(num3 + (double)primitive[i, 1] * Math.Cos(Math.PI * 3.0 / 4.0));
					int num4 = x + dy;
					if (num4 > 0)
					{
						int num5 = y + dx;
						if (num5 > 0 && num4 < bitmap.Width && num5 < bitmap.Height)
						{
							setPoint(num4, num5);
						}
					}
				}
			}
			else if (options.style == CROSS_HATCHING)
			{
				double num6 = getOrientation(x, y);
				int length = primitive.GetLength(0);
				for (int i = 0; i < length; i++)
				{
					double num2 = (double)primitive[i, 0] * Math.Cos(num6);
					int dy = (int)Math.Round(num2 - (double)primitive[i, 1] * Math.Sin(num6));
					double num3 = (double)primitive[i, 0] * Math.Sin(num6);
					int dx = (int)Math.Round(num3 + (double)primitive[i, 1] * Math.Cos(num6));
					if (x + dy > 0 && y + dx > 0 && x + dy < bitmap.Width && y + dx < bitmap.Height)
					{
						setPoint(x + dy, y + dx);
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

		private double getOrientation(int x0, int y0)
		{
			int num = 0;
			int num2 = 0;
			int width = bitmap.Width;
			int height = bitmap.Height;
			for (int i = x0 - 1; i <= x0 + 1; i++)
			{
				if (i < width && i >= 0 && y0 - 1 >= 0 && y0 <= height - 1)
				{
					int intensity = getIntensity(i, y0 - 1);
					if (i == x0)
					{
						num += intensity * 2;
					}
					else
					{
						num += intensity;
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
						num += intensity2 * -2;
					}
					else
					{
						num -= intensity2;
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
						num2 += intensity3 * 2;
					}
					else
					{
						num2 += intensity3;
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
						num2 += intensity4 * -2;
					}
					else
					{
						num2 -= intensity4;
					}
				}
			}
			double result;
			if (num2 == 0)
			{
				result = 0.0;
			}
			else
			{
				result = Math.PI / 2.0 - Math.Atan((double)num / (double)num2);
				if (result < 0.0)
				{
					result += 2.0 * Math.PI;
				}
			}
			return result;
		}

		private Bitmap draw_into_array()
		{
			Bitmap bitmap = new Bitmap(this.bitmap.Width, this.bitmap.Height);
			for (int i = 0; i < this.bitmap.Height; i++)
			{
				for (int j = 0; j < this.bitmap.Width; j++)
				{
					int num = searchRedistribution((double)i / (double)(this.bitmap.Height - 1) * My[this.bitmap.Height - 1]);
					double num2 = rand.NextDouble() * marginal_max;
					if (marginal[num] > num2)
					{
						int num3 = searchRedistribution((double)j / (double)(this.bitmap.Width - 1), num);
						if (rejection_method(num3, num))
						{
							draw(num3, num);
						}
					}
				}
			}
			if (options.correctionTone == 1)
			{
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
							int num = searchRedistribution((double)i / (double)(this.bitmap.Height - 1) * My[this.bitmap.Height - 1]);
							double num2 = rand.NextDouble() * marginal_max;
							if (marginal[num] > num2)
							{
								int num3 = searchRedistribution((double)j / (double)(this.bitmap.Width - 1), num);
								if (rejection_method(num3, num))
								{
									draw(num3, num);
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
					if (Sij[j, i] == 0)
					{
						Color color = Color.Black;
						bitmap.SetPixel(j, i, color);
					}
					else
					{
						Color color2 = Color.White;
						bitmap.SetPixel(j, i, color2);
					}
				}
			}
			return bitmap;
		}

		private void setCorrectionQ()
		{
			CQij = new double[bitmap.Width, bitmap.Height];
			for (int i = 0; i < bitmap.Height; i++)
			{
				for (int j = 0; j < bitmap.Width; j++)
				{
					int intensity = getIntensity(j, i);
					double num = 1.0 - (double)intensity / (double)(K - 1);
					if (Sij[j, i] > 0)
					{
						double num2 = 1.0 - Math.Pow(num, 1.0 / (double)N);
						CQij[j, i] = num2 / (double)Sij[j, i];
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
			primitive = new int[options.length * options.width, 2];
			int num = 0;
			int num2 = options.width;
			int num3 = num2 / 2;
			int num4 = options.length;
			int num5 = num4 / 2;
			int j = -num5;
			for (int i = 0; i < options.length; i++)
			{
				int num7 = -num3;
				for (int l = 0; l < options.width; l++)
				{
					primitive[num, 0] = num7;
					primitive[num, 1] = j;
					num++;
					num7++;
				}
				j++;
			}
		}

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
				int num = cx - x;
				circle[num, y + cy] = true;
				int num2 = cy - y;
				circle[x + cx, num2] = true;
				circle[num, num2] = true;
				return;
			}
			if (x >= y)
			{
				return;
			}
			circle[x + cx, y + cy] = true;
			int num3 = cx - x;
			circle[num3, y + cy] = true;
			int num4 = cy - y;
			circle[x + cx, num4] = true;
			circle[num3, num4] = true;
			circle[y + cx, x + cy] = true;
			int num5 = cx - y;
			circle[num5, x + cy] = true;
			int num6 = cy - x;
			circle[y + cx, num6] = true;
			circle[num5, num6] = true;
		}

		public void SeedFill4(int x, int y, bool[,] circle)
		{
			if (!circle[x, y])
			{
				int num = x + 1;
				int num2 = x - 1;
				do
				{
					circle[x, y] = true;
					SeedFill4(num, y, circle);
					SeedFill4(num2, y, circle);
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
			Thread thread = new Thread(Thread_wait_form.ThreadProc);
			thread.Start();
			bitmap = bmp;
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
