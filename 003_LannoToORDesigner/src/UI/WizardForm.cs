/*
 * Runs a multi-page wizard: each page is a WizardControl created from the type array given to the
 * protected constructor, shown filling the main panel with its Text as the header. Next validates
 * the page, pushes it on a stack and creates the next one, while Previous pops the stack and drops
 * the page being left. step tracks the position and decides which buttons are enabled, and Finish
 * validates, runs the Finish hook, then closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LannoTo.ORDesigner.UI
{
    public partial class WizardForm : Form
    {
        /// <summary>
        /// Index into types of the page on screen; it equals the stack's count.
        /// </summary>
        private int step = 0;
        private readonly Type[] types;
        /// <summary>
        /// Passed pages, newest on top; Previous brings back these same instances, so their input
        /// survives.
        /// </summary>
        private readonly Stack<WizardControl> controlStack;

        public WizardForm()
        {
            InitializeComponent();
            this.controlStack = new Stack<WizardControl>();
        }

        /// <summary>
        /// Page types come in display order; the parameterless constructor leaves types unset.
        /// </summary>
        protected WizardForm(Type[] controlTypes): this()
        {
            this.types = controlTypes;
        }

        protected WizardControl CurrentControl { get; private set; }

        /// <summary>
        /// Does the wizard's work once the last page is valid; a wizard overrides it.
        /// </summary>
        protected virtual void Finish()
        {
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            if (!this.CurrentControl.Valid())
                return;

            this.Finish();
            this.Close();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (!this.CurrentControl.Valid())
                return;

            step++;
            this.controlStack.Push(this.CurrentControl);
            // A fresh instance each time, so a page left via Previous starts empty when reached
            // again.
            this.CurrentControl = (WizardControl)Activator.CreateInstance(this.types[step]);
            this.panMain.Controls.Clear();
            this.panMain.Controls.Add(this.CurrentControl);
            this.CurrentControl.Dock = DockStyle.Fill;
            this.labInfo.Text = this.CurrentControl.Text;
            // With three types, Next from step 1 gives step 2 == Length-1, so Next turns off and
            // Finish on.
            if (this.step == this.types.Length-1)
            {
                this.btnNext.Enabled = false;
                this.btnPrevious.Enabled = true;
                this.btnFinish.Enabled = true;
            }
            else
            {
                this.btnPrevious.Enabled = true;
            }
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            // Going back skips the Valid check.
            this.step--;
            this.panMain.Controls.Clear();
            this.CurrentControl = this.controlStack.Pop();
            this.panMain.Controls.Add(this.CurrentControl);
            this.labInfo.Text = this.CurrentControl.Text;
            if (this.step == 0)
            {
                this.btnPrevious.Enabled = false;
                this.btnFinish.Enabled = false;
                this.btnNext.Enabled = true;
            }
            else
            {
                this.btnFinish.Enabled = false;
                this.btnNext.Enabled = true;
            }
        }

        private void WizardForm_Load(object sender, EventArgs e)
        {
            // The designer supplies no page types, so no page is built.
            if (this.DesignMode)
                return;

            this.CurrentControl = (WizardControl)Activator.CreateInstance(types[0]);
            this.CurrentControl.Dock = DockStyle.Fill;
            this.labInfo.Text = this.CurrentControl.Text;
            this.panMain.Controls.Add(this.CurrentControl);
            // A one-page wizard can finish at once.
            if (this.types.Length == 1)
            {
                this.btnNext.Enabled = false;
                this.btnFinish.Enabled = true;
            }
        }

        private void panMain_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
