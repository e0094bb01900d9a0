/*
 * Shows and edits the gravity of a TransformPhysics object and starts resets of it. The
 * constructor fills the controls from the physics object. Slider moves and Enter in any text box
 * both call UpdateGravity, which reads the five text boxes and writes them back to the physics
 * object. While controls are filled from code, m_initFlag keeps the slider handlers from writing
 * gravity back.
 */
using System;
using System.Windows.Forms;

using SlimDX;
using PmxEditor;


namespace PmxViewForm
{
	partial class PhysicsSetting : Form
	{
		/// <summary>
		/// Set once in the constructor; every handler works on this instance.
		/// </summary>
		public TransformPhysics Physics { get; private set; }

		public PhysicsSetting(TransformPhysics physics)
		{
			
			InitializeComponent();

			this.Physics = physics;
			this.txtGravity.KeyDown += Event_KeyDown;
			this.txtGravityScale.KeyDown += Event_KeyDown;
			this.txtDirectX.KeyDown += Event_KeyDown;
			this.txtDirectY.KeyDown += Event_KeyDown;
			this.txtDirectZ.KeyDown += Event_KeyDown;

			// Runs after Physics is assigned, because it reads the current gravity from it.
			this.GetGravity_UpdateParameter();
		}

		public void ReflectInitializeParameter()
		{
			this.GetGravity_UpdateParameter();
		}


		private void PhysicSetting_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only a close by the user is cancelled and turned into hiding, so the same form can
			// be shown again; other close reasons go ahead.
			if (e.CloseReason == CloseReason.UserClosing) {
				e.Cancel = true;
				this.Visible = false;
			}
		}




		/// <summary>
		/// While true, the three slider handlers return at once, so setting slider values from code
		/// does not push gravity back.
		/// </summary>
		private bool m_initFlag;
		private void trkDirectX_ValueChanged(object sender, EventArgs e)
		{
			try {
				if(m_initFlag)return;

				// Maps the slider range -100..100 to -1.00..1.00, e.g. 37 becomes "0.37". The text
				// box is what UpdateGravity reads.
				this.txtDirectX.Text = ((float)(this.trkDirectX.Value * 0.01f)).ToString("#0.00");

				this.UpdateGravity();
			}
			catch (Exception) {
			}
		}

		private void trkDirectY_ValueChanged(object sender, EventArgs e)
		{
			try {
				if(m_initFlag)return;

				this.txtDirectY.Text = ((float)(this.trkDirectY.Value * 0.01f)).ToString("#0.00");

				this.UpdateGravity();
			}
			catch (Exception) {
			}
		}

		private void trkDirectZ_ValueChanged(object sender, EventArgs e)
		{
			try {
				if(m_initFlag)return;

				this.txtDirectZ.Text = ((float)(this.trkDirectZ.Value * 0.01f)).ToString("#0.00");

				this.UpdateGravity();
			}
			catch (Exception) {
			}
		}

		private void Event_KeyDown(object sender, KeyEventArgs e)
		{
			try {
				try {
					// Enter in any one of the five boxes applies all five values at once.
					if (e.KeyCode == Keys.Return) {
						m_initFlag = true;
						this.UpdateGravity();
					}
				}
				catch (Exception) {
				}
			}
			finally {
				m_initFlag = false;
			}
		}


		private void UpdateGravity()
		{
			float g = 9.81f;
			float scale = 10.0f;
			float dx = 0.0f;
			float dy = -1.0f;
			float dz = 0.0f;
			// TryParse sets its out value to 0 when the text does not parse, so the defaults above
			// are replaced by 0 in that case.
			float.TryParse(this.txtGravity.Text, out g);
			float.TryParse(this.txtGravityScale.Text, out scale);
			float.TryParse(this.txtDirectX.Text, out dx);
			float.TryParse(this.txtDirectY.Text, out dy);
			float.TryParse(this.txtDirectZ.Text, out dz);
			// Each direction component is clamped to [-1, 1], e.g. 1.5 becomes 1, and the vector
			// goes to SetGravity unnormalized.
			dx = dx < -1f ? -1f : dx;
			dx = dx > 1f ? 1f : dx;
			dy = dy < -1f ? -1f : dy;
			dy = dy > 1f ? 1f : dy;
			dz = dz < -1f ? -1f : dz;
			dz = dz > 1f ? 1f : dz;

			this.Physics.GravityBaseScale = scale;
			this.Physics.SetGravity(new Vector3(dx, dy, dz), g);
		}

		public void GetGravity(out float g, out float scale, out float dx, out float dy, out float dz)
		{
			g = this.Physics.GravityStrength;
			scale = this.Physics.GravityBaseScale;
			dx = this.Physics.GravityDir.X;
			dy = this.Physics.GravityDir.Y;
			dz = this.Physics.GravityDir.Z;
		}


		private void GetGravity_UpdateParameter()
		{
			m_initFlag = true;
			try {
				float g;
				float scale;
				float dx;
				float dy;
				float dz;
				this.GetGravity(out g, out scale, out dx, out dy, out dz);


				string format = "#0.00";
				this.txtGravity.Text = g.ToString(format);
				this.txtGravityScale.Text = scale.ToString();
				this.txtDirectX.Text = dx.ToString(format);
				this.txtDirectY.Text = dy.ToString(format);
				this.txtDirectZ.Text = dz.ToString(format);

				// Direction times 100, truncated toward zero, e.g. -0.999 gives -99.
				this.trkDirectX.Value = (int)(dx * 100);
				this.trkDirectY.Value = (int)(dy * 100);
				this.trkDirectZ.Value = (int)(dz * 100);
			}
			finally {
				m_initFlag = false;
			}
		}


		private void btnInitGravity_Click(object sender, EventArgs e)
		{
			try {
				// Restores the same values UpdateGravity starts from, then refreshes the controls
				// to match.
				this.Physics.GravityBaseScale = 10.0f;
				this.Physics.SetGravity(new Vector3(0f, -1f, 0f), 9.81f);
				this.GetGravity_UpdateParameter();
			}
			catch (Exception) {
			}
		}

		private void btnInit_Click(object sender, EventArgs e)
		{
			try {
				this.Physics.ResetObjectTransform();
			}
			catch (Exception) {
			}
		}

		private void MenuItem_ForceInitialize_Click(object sender, EventArgs e)
		{
			try {
				string message = "将强制初始化物理引擎.真的可以吗？";
				// Any answer other than Yes leaves the engine untouched.
				if (MessageBox.Show(message, "确认",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
					return;
				}

				// Rebuilds, updates objects, then reloads the controls, since the rebuilt engine's
				// gravity is read back.
				this.Physics.ReconstructPhysics();
				this.Physics.UpdateObject();
				this.GetGravity_UpdateParameter();
			}
			catch (Exception) {
			}
		}

		private void MenuItem_InnerLock_CheckedChanged(object sender, EventArgs e)
		{
			try {
				// Menu items use CheckOnClick, so Checked already holds the new state here.
				this.Physics.InnerLock = this.MenuItem_InnerLock.Checked;
			}
			catch (Exception) {
			}
		}

		private void MenuItem_BoneFit_CheckedChanged(object sender, EventArgs e)
		{
			try {
				this.Physics.EnableBoneFit = this.MenuItem_BoneFit.Checked;
			}
			catch (Exception) {
			}
		}

	}
}
