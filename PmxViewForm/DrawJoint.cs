/*
 * Draws each joint of the loaded PMX model as a small filled box in a Direct3D scene, with one box
 * per joint held by a line-model manager, so a box's index equals its joint's index. Initialize
 * rebuilds every box from the joint list with colors by joint kind, and both SetPMX and a changed
 * BoxSize call it. Selection first restores the previously selected boxes, then recolors the new
 * ones, shows their axes and sets OverDraw. Other methods copy joint poses into box transforms,
 * project box centers to the screen, and hit-test a screen point against one box.
 */
using Lib = PmxLib;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;
using System.Windows.Forms;

namespace PmxViewForm
{
    class DrawJoint : DrawOption, IDisposable
    {
        private SDXLib.LineModelsDrawManager m_lineManager;
        private Color m_selectedColor = Color.FromArgb(178, 0, 255);
        /// <summary>
        /// Starts empty, so the first Initialize has no earlier selection to restore.
        /// </summary>
        private int[] m_selectedIndex = new int[0];
        /// <summary>
        /// One color per joint, set by joint kind in Initialize; UpdateJoint uses it to give a
        /// deselected box back its normal color.
        /// </summary>
        public Color[] BoxColors;

        public Color SelectedColor { get { return m_selectedColor; } }
        public int[] SelectedIndices { get { return m_selectedIndex; } }
        float m_boxSize = 0.3f;
        public float BoxSize
        {
            get { return m_boxSize; }
            set
            {
                // Assigning the same size skips the full rebuild of every box.
                if (m_boxSize == value) return;
                m_boxSize = value;
                Initialize();
            }
        }

        public Dictionary<int, int> UnvisibleTable { get { return m_lineManager.UnvisibleTable; } }
        /// <summary>
        /// Yields joint indices missing from UnvisibleTable when flag is true, and those present
        /// when false; with 3 joints and key 1 hidden, true gives 0 and 2, false gives 1.
        /// </summary>
        public IEnumerable<int> EnumVisible(bool flag = true)
        {
            for (int i = 0; i < Pmx.JointList.Count; i++)
                if (UnvisibleTable.Keys.Contains(i))
                {
                    if (!flag) yield return i;
                }
                else
                    if (flag) yield return i;
        }

        public DrawJoint(SDXLib.D3DManager manager)
            : base(manager)
        {
            BoxColors = new Color[0];
            m_lineManager = new SDXLib.LineModelsDrawManager(manager, false);
        }

        public void SetColor(Color select)
        {
            m_selectedColor = select;
        }

        public override void SetPMX(PmxEditor.PmxS pmx)
        {
            base.SetPMX(pmx);
            Initialize();
        }
        public void Initialize()
        {
            m_lineManager.Clear();
            // With no model loaded, an empty PmxS is set so the loop below runs over zero joints.
            if (m_pmx == null) base.SetPMX(new PmxEditor.PmxS());

            int count = m_pmx.JointList.Count;
            BoxColors = new Color[count];
            for (int i = 0; i < count; i++)
            {
                // Boxes are created in joint order, so box i belongs to joint i, which the update
                // and selection methods rely on.
                var box = m_lineManager.CreateFillBox();
                int kind = (int)m_pmx.JointList[i].Kind;
                BoxColors[i] = PmxEditor.ListItemColor_JointKind.GetColor(kind);
                SetBoxParameter(box, m_pmx, i, BoxColors[i]);
            }
            // Reapplies the stored selection to the new boxes; indices past the new joint count
            // fail the bounds checks and are skipped.
            SetSelectedJoint(m_selectedIndex);
        }
        private SDXLib.FillBox SetBoxParameter(SDXLib.FillBox box, PmxEditor.PmxS pmx, int jointIndex, Color col)
        {
            var jo = pmx.JointList[jointIndex];

            box.CreateBox(m_boxSize, m_boxSize, m_boxSize, new Vector3(0, 0, 0), Color.Black, col);
            // Rotation uses Y as yaw, X as pitch and Z as roll, and is applied before moving the
            // box to the joint position.
            box.WorldTransform = Matrix.RotationYawPitchRoll(jo.Rotation.Y, jo.Rotation.X, jo.Rotation.Z) * Matrix.Translation(jo.Position);
            box.Enable = true;
            box.ZClear = false;

            // Axis sizes scale with the box: at the default 0.3, l is 0.6, so a slider's first
            // pair is (-0.6, 1.2) and its others (0, 0.45).
            float l = m_boxSize * 2;
            if (jo.Kind == Lib.PmxJoint.JointKind.Slider)
                box.Axis.InitializeAxis(new Vector2(-l, l * 2), new Vector2(0, l * 0.75f), new Vector2(0, l * 0.75f));
            else if (jo.Kind == Lib.PmxJoint.JointKind.Hinge)
                box.Axis.InitializeAxis(new Vector2(0, l * 0.5f), new Vector2(0, l * 0.5f), new Vector2(-l, l * 2));
            else box.Axis.InitializeAxis(new Vector2(0, l), new Vector2(0, l), new Vector2(0, l));

            // Axes start hidden; UpdateJoint_Selected switches them on.
            box.EnableAxis = false;
            return box;
        }
        public void UpdateJoint(int index)
        {
            // Any index outside 0 to Count-1 is ignored without error.
            if (index < 0 || m_lineManager.Count - 1 < index)
                return;

            // The cast holds because Initialize fills the manager only with FillBox objects.
            var box = (SDXLib.FillBox)m_lineManager[index];

            SetBoxParameter(box, m_pmx, index, BoxColors[index]);
            box.EnableAxis = false;
        }
        public void UpdateJoint_Selected(int index)
        {
            if (index < 0 || m_lineManager.Count - 1 < index)
                return;

            var box = (SDXLib.FillBox)m_lineManager[index];
            SetBoxParameter(box, m_pmx, index, m_selectedColor);
            box.EnableAxis = true;
        }
        public void SetSelectedJoint(int[] indexs)
        {
            // Restores each previously selected box to its kind color and clears OverDraw; the
            // empty catch lets a failure on one index leave the rest unaffected.
            int count = m_selectedIndex.Length;
            for (int i = 0; i < count; i++)
            {
                try
                {
                    int ind = m_selectedIndex[i];
                    UpdateJoint(ind);
                    m_lineManager[ind].OverDraw = false;
                }
                catch { };
            }

            count = indexs.Length;
            for (int i = 0; i < count; i++)
            {
                try
                {
                    int ind = indexs[i];
                    UpdateJoint_Selected(ind);
                    m_lineManager[ind].OverDraw = true;
                }
                catch { };
            }

            // The caller's array is stored as the new selection by reference.
            m_selectedIndex = indexs;
        }

		public void UpdateJointPose()
		{
			if (m_pmx == null) return;
            // Taking the smaller count avoids indexing past either list when joints and boxes
            // differ in number.
            int count = Math.Min(m_pmx.JointList.Count, m_lineManager.Count);
            for (int i = 0; i < count; i++)
			{
				Lib.PmxJoint jo = m_pmx.JointList[i];
				m_lineManager[i].WorldTransform = Matrix.RotationYawPitchRoll(jo.Rotation.Y, jo.Rotation.X, jo.Rotation.Z) * Matrix.Translation(jo.Position);
			}
		}

        protected override void Draw(object sender, SDXLib.D3DManager.RenderEventArgs e)
        {
            if (!Enable || !m_lineManager.Enable) return;

            try
            {
                // Clearing only the depth buffer makes the boxes draw on top of earlier geometry;
                // any exception while drawing is swallowed.
                m_manager.Direct3DDevice.Clear(ClearFlags.ZBuffer, 0, 1, 0);
                m_lineManager.Draw(sender, e); 
            }
            catch (Exception) { }
        }

        public Vector3[] GetProjectedJointPosition()
        {
            int len = m_lineManager.Count;
            Vector3[] res = new Vector3[len];
            Device d = m_manager.Direct3DDevice;
            Matrix worldMatrix = d.GetTransform(TransformState.World);
            Matrix viewMatrix = d.GetTransform(TransformState.View);
            Matrix projectionMatrix = d.GetTransform(TransformState.Projection);
            Matrix comp = worldMatrix * viewMatrix * projectionMatrix;
            Viewport viewPort = d.Viewport;
            for (int i = 0; i < len; i++)
            {
                // M41 to M43 are the translation row of the box transform, that is, the joint
                // position.
                Vector3 pos = new Vector3(
                    m_lineManager[i].WorldTransform.M41,
                    m_lineManager[i].WorldTransform.M42,
                    m_lineManager[i].WorldTransform.M43);

                // The result holds screen X and Y in viewport pixels and Z as depth between MinZ
                // and MaxZ.
                res[i] = Vector3.Project(pos, viewPort.X, viewPort.Y, viewPort.Width, viewPort.Height, viewPort.MinZ, viewPort.MaxZ, comp);
            }
            return res;
        }

        #region Cross 
        public bool IsRayCrossJoint(SlimDX.Direct3D9.Device d, Point p, int index)
        {
            // The index is not range-checked here, unlike UpdateJoint.
            return CrossFillBox((SDXLib.FillBox)m_lineManager.ModelList[index], d, p);
        }

        private bool CrossFillBox(SDXLib.FillBox box, Device d, Point p)
        {
            Vector3 start;
            Vector3 direction;
            Matrix worldMatrix = d.GetTransform(TransformState.World);
            // The box transform is set into the device world matrix only while the ray is
            // computed, giving a ray in the box's own space, then the original matrix is restored.
            d.SetTransform(TransformState.World, box.WorldTransform * worldMatrix);
            PmxEditor.CE.GetScreenZRay(d, p, out start, out direction);
            d.SetTransform(TransformState.World, worldMatrix);

            bool cross = false;

            // Tests the twelve triangles GetFacePosition returns for indices 0 to 11, stopping at
            // the first one whose result has non-negative X.
            for (int i = 0; i < 12; i++)
            {
                var pos = box.GetFacePosition(i);
                Vector3 res = Lib.CMath.GetTriangleIntersect(start, direction, pos[0], pos[1], pos[2]);
                if (res.X >= 0)
                {
                    cross = true;
                    break;
                }
            }
            return cross;
        }

        #endregion

        public void Dispose()
        {
            // Nulling the field makes a second Dispose call do nothing.
            if (m_lineManager != null)
            {
                m_lineManager.Dispose();
                m_lineManager = null;
            }
        }
    }
}
