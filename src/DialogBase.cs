using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalveVex
{
    /// <summary>
    /// The layout the program's small dialogs share: the product's title in the caption, rows of a
    /// label and a text box, and buttons on the right.
    /// </summary>
    public class DialogBase : Form
    {
        public Product pd;

        protected DialogBase(string caption, int height)
        {
            ClientSize = new Size(470, height);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Load += delegate { Text = pd.pd_title + " - " + caption; };
        }

        protected TextBox AddBox(string caption, int top)
        {
            TextBox box = new TextBox();
            box.SetBounds(110, top, 260, 22);
            Controls.Add(new Label { Text = caption, Bounds = new Rectangle(12, top + 3, 95, 20) });
            Controls.Add(box);
            return box;
        }

        protected Button AddButton(string text, int top, EventHandler click)
        {
            Button button = new Button { Text = text, Bounds = new Rectangle(380, top, 80, 25) };
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        /// <summary>Tells the user what is missing; the dialog stays open.</summary>
        protected void Refuse(string message)
        {
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
