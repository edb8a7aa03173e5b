/*
 * Loads a picture, renders it through one shared Algorithm with the options set in the top bar,
 * shows the source and the result side by side, and saves the result. Render copies the controls
 * into a Setting and passes it to setOption before it calls redistribute, so each render uses the
 * options as they stand at the click. Save stays disabled until a render has produced a result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Editor
{
	public class Main_form : Form
	{
		private Panel panel1;

		private Button button_open;

		private Label label_style;

		private ComboBox comboBox_style;

		private Label label_length;

		private NumericUpDown numericUpDown_length;

		private Label label_width;

		private NumericUpDown numericUpDown_width;

		private Label label_radius;

		private NumericUpDown numericUpDown_radius;

		private CheckBox checkBox_correction;

		private Button button_render;

		private Button button_save;

		private TableLayoutPanel tableLayoutPanel1;

		private PictureBox pictureBox_picture;

		private PictureBox pictureBox_result;

		private OpenFileDialog openFileDialog1;

		private SaveFileDialog saveFileDialog1;

		private Algorithm algorithm = new Algorithm();

		/// <summary>
		/// Maps comboBox_style's SelectedIndex to an Algorithm constant, so this order must match
		/// the items added in InitializeComponent: the default index 1 gives POINT_STIPPLING.
		/// </summary>
		private static readonly int[] styles = { Algorithm.PIXEL, Algorithm.POINT_STIPPLING, Algorithm.HATCHING, Algorithm.CROSS_HATCHING, Algorithm.CUSTOM_STYLE };

		public Main_form()
		{
			InitializeComponent();
		}

		private void button_open_Click(object sender, EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				pictureBox_picture.Image = new Bitmap(openFileDialog1.FileName);
			}
		}

		private void button_render_Click(object sender, EventArgs e)
		{
			// With no picture loaded the click does nothing, and the result box and Save button
			// stay as they were.
			if (pictureBox_picture.Image == null)
			{
				return;
			}
			Setting setting = new Setting();
			setting.style = styles[comboBox_style.SelectedIndex];
			setting.length = (int)numericUpDown_length.Value;
			setting.width = (int)numericUpDown_width.Value;
			setting.radius = (int)numericUpDown_radius.Value;
			setting.correctionTone = checkBox_correction.Checked ? 1 : 0;
			algorithm.setOption(setting);
			pictureBox_result.Image = algorithm.redistribute((Bitmap)pictureBox_picture.Image);
			button_save.Enabled = true;
		}

		private void button_save_Click(object sender, EventArgs e)
		{
			if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				// Any extension other than .bmp, .jpg or .jpeg, including none, saves as PNG; for
				// example "out.JPG" lowercases to ".jpg" and saves as JPEG.
				string extension = Path.GetExtension(saveFileDialog1.FileName).ToLowerInvariant();
				ImageFormat format = ImageFormat.Png;
				if (extension == ".bmp")
				{
					format = ImageFormat.Bmp;
				}
				else if (extension == ".jpg" || extension == ".jpeg")
				{
					format = ImageFormat.Jpeg;
				}
				pictureBox_result.Image.Save(saveFileDialog1.FileName, format);
			}
		}

		private void InitializeComponent()
		{
			panel1 = new Panel();
			button_open = new Button();
			label_style = new Label();
			comboBox_style = new ComboBox();
			label_length = new Label();
			numericUpDown_length = new NumericUpDown();
			label_width = new Label();
			numericUpDown_width = new NumericUpDown();
			label_radius = new Label();
			numericUpDown_radius = new NumericUpDown();
			checkBox_correction = new CheckBox();
			button_render = new Button();
			button_save = new Button();
			tableLayoutPanel1 = new TableLayoutPanel();
			pictureBox_picture = new PictureBox();
			pictureBox_result = new PictureBox();
			openFileDialog1 = new OpenFileDialog();
			saveFileDialog1 = new SaveFileDialog();
			panel1.SuspendLayout();
			((ISupportInitialize)numericUpDown_length).BeginInit();
			((ISupportInitialize)numericUpDown_width).BeginInit();
			((ISupportInitialize)numericUpDown_radius).BeginInit();
			tableLayoutPanel1.SuspendLayout();
			((ISupportInitialize)pictureBox_picture).BeginInit();
			((ISupportInitialize)pictureBox_result).BeginInit();
			SuspendLayout();
			panel1.Controls.Add(button_open);
			panel1.Controls.Add(label_style);
			panel1.Controls.Add(comboBox_style);
			panel1.Controls.Add(label_length);
			panel1.Controls.Add(numericUpDown_length);
			panel1.Controls.Add(label_width);
			panel1.Controls.Add(numericUpDown_width);
			panel1.Controls.Add(label_radius);
			panel1.Controls.Add(numericUpDown_radius);
			panel1.Controls.Add(checkBox_correction);
			panel1.Controls.Add(button_render);
			panel1.Controls.Add(button_save);
			panel1.Dock = DockStyle.Top;
			panel1.Location = new Point(0, 0);
			panel1.Name = "panel1";
			panel1.Size = new Size(884, 40);
			panel1.TabIndex = 0;
			button_open.Location = new Point(8, 8);
			button_open.Name = "button_open";
			button_open.Size = new Size(75, 23);
			button_open.TabIndex = 0;
			button_open.Text = "Open...";
			button_open.Click += button_open_Click;
			label_style.AutoSize = true;
			label_style.Location = new Point(92, 13);
			label_style.Name = "label_style";
			label_style.Size = new Size(30, 13);
			label_style.TabIndex = 1;
			label_style.Text = "Style";
			comboBox_style.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox_style.Items.AddRange(new object[] { "PIXEL", "POINT_STIPPLING", "HATCHING", "CROSS_HATCHING", "CUSTOM_STYLE" });
			comboBox_style.Location = new Point(126, 9);
			comboBox_style.Name = "comboBox_style";
			comboBox_style.SelectedIndex = 1;
			comboBox_style.Size = new Size(130, 21);
			comboBox_style.TabIndex = 2;
			label_length.AutoSize = true;
			label_length.Location = new Point(264, 13);
			label_length.Name = "label_length";
			label_length.Size = new Size(40, 13);
			label_length.TabIndex = 3;
			label_length.Text = "Length";
			numericUpDown_length.Location = new Point(308, 10);
			numericUpDown_length.Minimum = 1;
			numericUpDown_length.Name = "numericUpDown_length";
			numericUpDown_length.Size = new Size(45, 20);
			numericUpDown_length.TabIndex = 4;
			numericUpDown_length.Value = 5;
			label_width.AutoSize = true;
			label_width.Location = new Point(360, 13);
			label_width.Name = "label_width";
			label_width.Size = new Size(35, 13);
			label_width.TabIndex = 5;
			label_width.Text = "Width";
			numericUpDown_width.Location = new Point(399, 10);
			numericUpDown_width.Minimum = 1;
			numericUpDown_width.Name = "numericUpDown_width";
			numericUpDown_width.Size = new Size(45, 20);
			numericUpDown_width.TabIndex = 6;
			numericUpDown_width.Value = 1;
			label_radius.AutoSize = true;
			label_radius.Location = new Point(451, 13);
			label_radius.Name = "label_radius";
			label_radius.Size = new Size(40, 13);
			label_radius.TabIndex = 7;
			label_radius.Text = "Radius";
			numericUpDown_radius.Location = new Point(495, 10);
			numericUpDown_radius.Maximum = 5;
			numericUpDown_radius.Name = "numericUpDown_radius";
			numericUpDown_radius.Size = new Size(45, 20);
			numericUpDown_radius.TabIndex = 8;
			checkBox_correction.AutoSize = true;
			checkBox_correction.Location = new Point(550, 12);
			checkBox_correction.Name = "checkBox_correction";
			checkBox_correction.Size = new Size(105, 17);
			checkBox_correction.TabIndex = 9;
			checkBox_correction.Text = "Tone correction";
			button_render.Location = new Point(664, 8);
			button_render.Name = "button_render";
			button_render.Size = new Size(75, 23);
			button_render.TabIndex = 10;
			button_render.Text = "Render";
			button_render.Click += button_render_Click;
			button_save.Enabled = false;
			button_save.Location = new Point(745, 8);
			button_save.Name = "button_save";
			button_save.Size = new Size(75, 23);
			button_save.TabIndex = 11;
			button_save.Text = "Save...";
			button_save.Click += button_save_Click;
			tableLayoutPanel1.ColumnCount = 2;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			tableLayoutPanel1.Controls.Add(pictureBox_picture, 0, 0);
			tableLayoutPanel1.Controls.Add(pictureBox_result, 1, 0);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Location = new Point(0, 40);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 1;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tableLayoutPanel1.Size = new Size(884, 461);
			tableLayoutPanel1.TabIndex = 1;
			pictureBox_picture.Dock = DockStyle.Fill;
			pictureBox_picture.Name = "pictureBox_picture";
			pictureBox_picture.SizeMode = PictureBoxSizeMode.Zoom;
			pictureBox_picture.TabIndex = 0;
			pictureBox_picture.TabStop = false;
			pictureBox_result.Dock = DockStyle.Fill;
			pictureBox_result.Name = "pictureBox_result";
			pictureBox_result.SizeMode = PictureBoxSizeMode.Zoom;
			pictureBox_result.TabIndex = 1;
			pictureBox_result.TabStop = false;
			openFileDialog1.Filter = "Pictures|*.bmp;*.jpg;*.jpeg;*.png;*.gif";
			saveFileDialog1.Filter = "PNG|*.png|BMP|*.bmp|JPEG|*.jpg";
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(884, 501);
			Controls.Add(tableLayoutPanel1);
			Controls.Add(panel1);
			Name = "Main_form";
			Text = "Editor";
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			((ISupportInitialize)numericUpDown_length).EndInit();
			((ISupportInitialize)numericUpDown_width).EndInit();
			((ISupportInitialize)numericUpDown_radius).EndInit();
			tableLayoutPanel1.ResumeLayout(false);
			((ISupportInitialize)pictureBox_picture).EndInit();
			((ISupportInitialize)pictureBox_result).EndInit();
			ResumeLayout(false);
		}

		protected override void Dispose(bool _Disposing)
		{
			if (_Disposing)
			{
				// The form owns algorithm and disposes it only on an explicit Dispose, not from
				// the finalizer.
				algorithm.Dispose();
			}
			base.Dispose(_Disposing);
		}
	}
}
