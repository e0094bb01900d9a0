/*
 * Draws the joints and rigid bodies of a PMX model as primitives through a D3DManager draw event.
 * DrawOption holds the model and manager and subscribes or unsubscribes Draw. DrawJoint builds one
 * filled box per joint, and DrawBody builds a line sphere, box or capsule for each body of those
 * kinds, each inside its own LineModelsDrawManager. SetPMX must run before any update or draw
 * call, because it builds the primitives. Selection works by rebuilding the affected primitives in
 * the selected color and marking them OverDraw.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;

namespace PmxEditor
{
	abstract class DrawOption
	{
		protected PmxS m_pmx;
		protected D3DManager m_manager = null;

		public bool Enable = true;
		public PmxS Pmx { get { return m_pmx; } }
		public D3DManager Manager { get { return m_manager; } }


		public DrawOption() { }
		public DrawOption(D3DManager manager)
		{
			m_manager = manager;
		}

		public virtual void SetPMX(PmxS pmx)
		{
			m_pmx = pmx;
		}
		public virtual void RegisterDrawEvent(bool flag)
		{
			// Removing with a fresh delegate works because delegates compare equal by target and
			// method; calling with true twice subscribes twice, so Draw runs twice per frame.
			if (flag == true) m_manager.Draw += new EventHandler<D3DManager.RenderEventArgs>(Draw);
			else m_manager.Draw -= new EventHandler<D3DManager.RenderEventArgs>(Draw);
		}
		protected virtual void Draw(object sender, EventArgs e)
		{
		}

	}



	class DrawJoint : DrawOption, IDisposable
	{
		LineModelsDrawManager m_lineManager;

		public PrimitiveLineModel GetPrimitive(int index) { return m_lineManager[index]; }
		public Color BoxColor { get { return m_boxColor; } }
		public Color SelectedColor { get { return m_selectedColor; } }
		public int[] SelectedIndexs { get { return m_selectedIndex; } }
		public int JointCount { get { return m_lineManager.Count; } }
		public float BoxSize
		{
			get { return m_boxSize; }
			set
			{
				// An unchanged size skips the rebuild; any other value rebuilds every box through
				// Initialize, which needs a model already set by SetPMX.
				if (m_boxSize == value) return;
				m_boxSize = value;
				Initialize();
			}
		}
		Color m_boxColor = Color.Yellow;
		Color m_selectedColor = Color.Red;
		int[] m_selectedIndex = new int[0];

		/// <summary>
		/// Edge length used for all three axes of each joint box.
		/// </summary>
		float m_boxSize = 0.3f;

		public DrawJoint(D3DManager manager) : base(manager)
		{
			m_lineManager = new LineModelsDrawManager(manager, false);
		}

		public void SetColor(Color box, Color select)
		{
			m_boxColor = box;
			m_selectedColor = select;
		}

		public override void SetPMX(PmxS pmx)
		{
			base.SetPMX(pmx);

			Initialize();
		}

		public void Initialize()
		{
			// Clearing and recreating in joint order makes primitive index i the box of joint i.
			m_lineManager.Clear();

			int count = m_pmx.JointList.Count;
			for (int i = 0; i < count; i++)
			{
				FillBox box = m_lineManager.CreateFillBox();
				SetBoxParameter(box, m_pmx, i, m_boxColor);
			}

			// Reapplies the stored selection so selected boxes keep the selected color after a
			// rebuild.
			SetSelectedJoint(m_selectedIndex);
		}

		/// <summary>
		/// ボックスに位置を設定
		/// </summary>
		FillBox SetBoxParameter(FillBox box, PmxS pmx, int jointIndex, Color col)
		{
			PmxLib.PmxJoint joint = pmx.JointList[jointIndex];

			box.CreateBox(m_boxSize, m_boxSize, m_boxSize, Vector3.Zero, Color.Black, col);
			box.WorldTransform = Matrix.Identity;
			// SlimDX multiplies row vectors, so the box is first rotated (yaw from Y, pitch from
			// X, roll from Z) and then moved to the joint position.
			box.WorldTransform *= Matrix.RotationYawPitchRoll(joint.Rotation.Y, joint.Rotation.X, joint.Rotation.Z);
			box.WorldTransform *= Matrix.Translation(joint.Position);
			box.Enable = true;
			box.ZClear = false;
			return box;
		}

		/// <summary>
		/// ジョイントの情報を更新
		/// </summary>
		public void UpdateJoint(int index)
		{
			FillBox box = (FillBox)m_lineManager[index];
			SetBoxParameter(box, m_pmx, index, m_boxColor);
		}

		public void UpdateJoint_Selected(int index)
		{
			FillBox box = (FillBox)m_lineManager[index];
			SetBoxParameter(box, m_pmx, index, m_selectedColor);
		}

		public void SetSelectedJoint(int[] indexs)
		{
			// Previously selected joints are first reset to the normal color with OverDraw off,
			// then the new ones are colored and set to overdraw. With old {2} and new {2,5}, joint
			// 2 is reset and then selected again, and joint 5 is selected. Any exception for one
			// index, such as one out of range, is swallowed and only that index is skipped.
			int len = m_selectedIndex.Length;
			for (int i = 0; i < len; i++)
			{
				try
				{
					int index = m_selectedIndex[i];
					UpdateJoint(index);
					m_lineManager[index].OverDraw = false;
				}
				catch { }
			}

			len = indexs.Length;
			for (int i = 0; i < len; i++)
			{
				try
				{
					int index = indexs[i];
					UpdateJoint_Selected(index);
					m_lineManager[index].OverDraw = true;
				}
				catch { }
			}

			// Stores the caller's array itself, so later changes to it by the caller alter the
			// remembered selection.
			m_selectedIndex = indexs;
		}

		protected override void Draw(object sender, EventArgs e)
		{
			if (Enable == false || !m_lineManager.Enable) return;

			try
			{
				// Clearing only the depth buffer lets the joint boxes draw over geometry already
				// rendered this frame.
				m_manager.Direct3DDevice.Clear(ClearFlags.ZBuffer, 0, 1.0f, 0);
				m_lineManager.Draw(sender, e);
			}
			catch (Exception) { }
		}

		public void Dispose()
		{
			// After disposal m_lineManager is null, so members that use it throw.
			if (m_lineManager != null)
			{
				m_lineManager.Dispose();
				m_lineManager = null;
			}
		}

	}


	class DrawBody : DrawOption, IDisposable
	{
		LineModelsDrawManager m_lineManager;

		/// <summary>
		/// Rest pose per body, built from its rotation and position; m_transform holds an extra
		/// per-body matrix reset to identity by Initialize.
		/// </summary>
		Matrix[] m_initializeWorld;
		Matrix[] m_transform;

		public PrimitiveLineModel GetPrimitive(int index) { return m_lineManager[index]; }
		public Color BodyColor { get { return m_bodyColor; } }
		public Color CalcBodyColor { get { return m_calcBodyColor; } }
		public Color SelectedColor { get { return m_selectedColor; } }
		public int[] SelectedIndexs { get { return m_selectedIndex; } }
		public int BodyCount { get { return m_lineManager.Count; } }
		Color m_bodyColor = Color.GreenYellow;
		Color m_calcBodyColor = Color.DarkOrange;
		Color m_selectedColor = Color.Red;
		int[] m_selectedIndex = new int[0];

		public DrawBody(D3DManager manager) : base(manager)
		{
			m_lineManager = new LineModelsDrawManager(manager, false);
		}

		public void SetColor(Color body, Color calc, Color select)
		{
			m_bodyColor = body;
			m_calcBodyColor = calc;
			m_selectedColor = select;
		}

		public override void SetPMX(PmxS pmx)
		{
			base.SetPMX(pmx);

			Initialize();
		}

		/// <summary>
		/// N番目のボディにWorld変換を割り当てる
		/// </summary>
		public void SetTransform(int bodyIndex, Matrix m)
		{
			// Takes effect on the next Draw; the index must be below the body count from the last
			// Initialize.
			m_transform[bodyIndex] = m;
		}

		/// <summary>
		/// 描画情報を初期化
		/// </summary>
		public void Initialize()
		{
			m_lineManager.Clear();

			int count = m_pmx.BodyList.Count;
			m_initializeWorld = new Matrix[count];
			m_transform = new Matrix[count];
			for (int i = 0; i < count; i++)
			{
				PmxLib.PmxBody body = m_pmx.BodyList[i];
				Color col = GetBodyColor(body);
				// Bodies of any other kind get no primitive.
				switch (body.BoxType)
				{
					case PmxLib.PmxBody.BoxKind.Sphere:
						{
							LineSphere sphere = m_lineManager.CreateSphere();
							SetLineModelParameter(sphere, m_pmx, i, col);
						}
						break;
					case PmxLib.PmxBody.BoxKind.Box:
						{
							LineBox box = m_lineManager.CreateBox();
							SetLineModelParameter(box, m_pmx, i, col);
						}
						break;
					case PmxLib.PmxBody.BoxKind.Capsule:
						{
							LineCapsule capsule = m_lineManager.CreateCapsule();
							SetLineModelParameter(capsule, m_pmx, i, col);
						}
						break;
				}

				m_transform[i] = Matrix.Identity;
			}

			SetSelectedBody(m_selectedIndex);
		}

		/// <summary>
		/// 描画カラー取得
		/// </summary>
		Color GetBodyColor(PmxLib.PmxBody body)
		{
			Color ret;
			// Bodies in FollowTrans mode use m_bodyColor, every other mode uses m_calcBodyColor.
			if (body.Mode == PmxLib.PmxBody.ModeType.FollowTrans) ret = m_bodyColor;
			else ret = m_calcBodyColor;

			return ret;
		}

		/// <summary>
		/// 線列のモデルを初期化する
		/// </summary>
		PrimitiveLineModel SetLineModelParameter(PrimitiveLineModel lineModel, PmxS pmx, int bodyIndex, Color col)
		{
			PmxLib.PmxBody body = pmx.BodyList[bodyIndex];
			PrimitiveLineModel ret = null;
			Vector3 pivot = new Vector3(0, 0, 0);
			switch (body.BoxType)
			{
				case PmxLib.PmxBody.BoxKind.Sphere:
					{
						LineSphere sphere = (LineSphere)lineModel;
						// BoxSize.X is the sphere radius.
						sphere.CreateSphere(body.BoxSize.X, 32, 32, 8, 8, pivot, col);
						ret = sphere;
					}
					break;
				case PmxLib.PmxBody.BoxKind.Box:
					{
						LineBox box = (LineBox)lineModel;
						// BoxSize holds half extents, so each is doubled: a BoxSize of (1, 2, 0.5)
						// gives a 2 by 4 by 1 box.
						box.CreateBox(body.BoxSize.X * 2, body.BoxSize.Y * 2, body.BoxSize.Z * 2, pivot, col);
						ret = box;
					}
					break;
				case PmxLib.PmxBody.BoxKind.Capsule:
					{
						LineCapsule capsule = (LineCapsule)lineModel;
						capsule.CreateCapsule(body.BoxSize.X, body.BoxSize.Y, 32, 16, 8, 4, pivot, col);
						ret = capsule;
					}
					break;
			}

			// For an unhandled kind nothing is built and m_initializeWorld for this body stays
			// unset.
			if (ret == null) return null;

			// The primitive keeps an identity world; its real pose is stored in m_initializeWorld
			// and combined in Draw.
			ret.WorldTransform = Matrix.Identity;

			Vector3 position = body.Position;
			m_initializeWorld[bodyIndex] =
				Matrix.RotationYawPitchRoll(body.Rotation.Y, body.Rotation.X, body.Rotation.Z) *
				Matrix.Translation(position);

			ret.Enable = true;

			return lineModel;
		}


		/// <summary>
		/// ボディの情報を更新
		/// </summary>
		public void UpdateBody(int index)
		{
			// Rebuilding the geometry with the mode color undoes the selected color and refreshes
			// the rest pose from the current body data.
			PrimitiveLineModel lineModel = m_lineManager[index];
			PmxLib.PmxBody body = m_pmx.BodyList[index];
			Color col = GetBodyColor(body);

			SetLineModelParameter(lineModel, m_pmx, index, col);
		}

		public void UpdateBody_Selected(int index)
		{
			PrimitiveLineModel lineModel = m_lineManager[index];
			SetLineModelParameter(lineModel, m_pmx, index, m_selectedColor);
		}

		public void SetSelectedBody(int[] indexs)
		{
			// Same reset-then-select sequence as SetSelectedJoint, with per-index exceptions
			// swallowed.
			int len = m_selectedIndex.Length;
			for (int i = 0; i < len; i++)
			{
				try
				{
					int index = m_selectedIndex[i];
					UpdateBody(index);
					m_lineManager[index].OverDraw = false;
				}
				catch { }
			}

			len = indexs.Length;
			for (int i = 0; i < len; i++)
			{
				try
				{
					int index = indexs[i];
					UpdateBody_Selected(index);
					m_lineManager[index].OverDraw = true;
				}
				catch { }
			}

			m_selectedIndex = indexs;
		}

		protected override void Draw(object sender, EventArgs e)
		{
			if (Enable == false || !m_lineManager.Enable) return;

			try
			{
				// The loop runs over the primitive count while both matrix arrays are sized by the
				// body count.
				int count = m_lineManager.Count;
				for (int i = 0; i < count; i++)
				{
					// The rest pose applies first, then the body's transform; with an identity
					// transform the body draws at its rest pose.
					m_lineManager[i].WorldTransform = m_initializeWorld[i] * m_transform[i];
				}
				m_lineManager.Draw(sender, e);
			}
			catch (Exception) { }
		}

		public void Dispose()
		{
			// After disposal m_lineManager is null, so BodyCount, GetPrimitive and the update
			// methods throw.
			if (m_lineManager != null)
			{
				m_lineManager.Dispose();
				m_lineManager = null;
			}

		}


	}
}
