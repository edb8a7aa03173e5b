/*
 * Fixed-size, topmost dialog with a centred wait message and a wait cursor, shown by
 * Thread_wait_form while Algorithm works.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Editor
{
	public class Wait_form : Form
	{
		private Label label1;

		private Container components;

		public Wait_form()
		{
			// If InitializeComponent throws, the half-built form is disposed before the exception
			// leaves the constructor.
			bool flag = false;
			try
			{
				InitializeComponent();
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					base.Dispose(true);
				}
			}
		}

		private void DisposeComponents()
		{
			if (components != null)
			{
				components.Dispose();
			}
		}

		private void InitializeComponent()
		{
			label1 = new Label();
			SuspendLayout();
			label1.Dock = DockStyle.Fill;
			label1.Font = new Font("Times New Roman", 20.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			label1.Location = new Point(0, 0);
			label1.Name = "label1";
			label1.Size = new Size(294, 124);
			label1.TabIndex = 0;
			label1.Text = "Please wait...";
			label1.TextAlign = ContentAlignment.MiddleCenter;
			label1.UseWaitCursor = true;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(294, 124);
			Controls.Add(label1);
			Cursor = Cursors.WaitCursor;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MaximumSize = new Size(300, 150);
			MinimizeBox = false;
			MinimumSize = new Size(300, 150);
			Name = "Wait_form";
			ShowIcon = false;
			ShowInTaskbar = false;
			TopMost = true;
			UseWaitCursor = true;
			ResumeLayout(false);
		}

		protected override void Dispose(bool _Disposing)
		{
			if (_Disposing)
			{
				try
				{
					DisposeComponents();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
