/*
 * Caches the screen-space positions of anchor vertices, bones, rigid bodies and joints, and
 * recomputes each array only when it is empty, when the world-view-projection matrix or viewport
 * differs from the values saved at its last rebuild, or when a forced update is pending. PreMatrix
 * and PreViewport are indexed by the same slot numbers as m_forcePending, so each Create method
 * compares against its own last inputs. The nested classes and enums alongside it hold edit state,
 * event payloads, origin-relative transforms and per-kind update flags.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Effects;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;


using PmxLib;
using PEPlugin.Pmd;
using PEPlugin.Pmx;


namespace PmxViewForm
{
    partial class PMXDraw : IDisposable
    {
        #region class

        public partial class ProjectedPosManager
        {
            // One pending slot per Create method: 0 anchors, 1 bones, 2 bodies, 3 joints, 4 vertices.
            private bool[] m_forcePending = new bool[5];

            /// <summary>
            /// Turns the single ForceUpdate flag into one pending flag per slot, so that every
            /// Create method sees the force once, even though they run at different times. For
            /// example, with ForceUpdate true, CreateBonePosition calls slot 1: all five slots
            /// become true, ForceUpdate is cleared, and slot 1 returns true. A later
            /// CreateBodyPosition still gets true for slot 2. Without this spread, the first caller
            /// to clear ForceUpdate would hide the force from the rest.
            /// </summary>
            private bool TakeForceUpdate(int slot)
            {
                if (ForceUpdate)
                {
                    for (int i = 0; i < m_forcePending.Length; i++)
                        m_forcePending[i] = true;
                    ForceUpdate = false;
                }
                // Read and then clear, so a second call for the same slot returns false until
                // ForceUpdate is set again.
                bool pending = m_forcePending[slot];
                m_forcePending[slot] = false;
                return pending;
            }

            public void CreateBonePosition()
            {
                SlimDX.Matrix matWVP;
                Viewport viewport;
                // These are the current device inputs; the condition below compares them with the
                // copies stored the last time this array was rebuilt.
                GetDeviceParameter(out matWVP, out viewport);

                // ボーン位置の算出
                if (TakeForceUpdate(1) || BonePosition.Length <= 0 || matWVP != PreMatrix[1] || viewport != PreViewport[1])
                {
                    // TakeForceUpdate comes first in the || chain, so its pending flag is consumed
                    // on every call, even when the array would have been rebuilt anyway. When it
                    // returns true, the remaining checks are skipped.
                    BonePosition = PmxEditor.CE.GetProjectedPosition(m_drawBone.BonePositions, m_drawBone.Manager.Direct3DDevice);
                    // Saving the inputs only after a rebuild means later frames with the same
                    // camera and viewport reuse BonePosition without reprojecting.
                    PreMatrix[1] = matWVP;
                    PreViewport[1] = viewport;
                }
            }
            public void CreateBodyPosition()
            {
                SlimDX.Matrix matWVP;
                Viewport viewport;
                GetDeviceParameter(out matWVP, out viewport);

                // 剛体位置の算出
                if (TakeForceUpdate(2) || BodyPosition.Length <= 0 || matWVP != PreMatrix[2] || viewport != PreViewport[2])
                {
                    // Same caching rule as the bones, but on slot 2, with the projection done by
                    // m_drawBody.
                    BodyPosition = m_drawBody.GetProjectedBodyPosition();
                    PreMatrix[2] = matWVP;
                    PreViewport[2] = viewport;
                }
            }
            public void CreateJointPosition()
            {
                SlimDX.Matrix matWVP;
                Viewport viewport;
                GetDeviceParameter(out matWVP, out viewport);

                // ジョイント位置の算出
                if (TakeForceUpdate(3) || JointPosition.Length <= 0 || matWVP != PreMatrix[3] || viewport != PreViewport[3])
                {
                    // Joints use slot 3 and take their projection from m_drawJoint.
                    JointPosition = m_drawJoint.GetProjectedJointPosition();
                    PreMatrix[3] = matWVP;
                    PreViewport[3] = viewport;
                }
            }
            public void CreateAnchorVertexPosition()
            {
                SlimDX.Matrix matWVP;
                Viewport viewport;
                // Anchors read the matrix and viewport through m_drawAnchor instead of the
                // manager's own GetDeviceParameter.
                m_drawAnchor.GetDeviceParameter(out matWVP, out viewport);

                // アンカー頂点位置の算出
                int count = m_drawAnchor.GetAnchorVertexCount();
                // Besides the camera checks, the anchor vertex count is compared, because anchors
                // can be added or removed while the matrix and viewport stay unchanged.
                if (TakeForceUpdate(0) || AnchorVertexPosition.Length <= 0 ||
                    matWVP != PreMatrix[0] || viewport != PreViewport[0] ||
                    PreAnchorVertexPosCount != count)
                {
                    AnchorVertexPosition = m_drawAnchor.CalcVertexPosition();
                    PreMatrix[0] = matWVP;
                    PreViewport[0] = viewport;
                    // Stores the length of the computed array, and the next call compares it with
                    // GetAnchorVertexCount.
                    PreAnchorVertexPosCount = AnchorVertexPosition.Length;
                }
            }
        }

        /// <summary>
        /// Mutable state for one extension edit: the undo buffer, the start point, the edited
        /// index, and the index lists of the vertices, bones and bodies involved, plus copies of
        /// the bones.
        /// </summary>
        public class ExtensionEditParameter
        {
            public PmxEditor.LegacyUndoBuffer UndoBuffer;
            public bool IsEditStart;
            public System.Drawing.Point StartPos;
            public int EditIndex;
            public bool NoMove;
            public System.Collections.Generic.List<int> VertexList;
            public System.Collections.Generic.List<int> BoneList;
            public PmxBone[] BoneBackup;
            public System.Collections.Generic.List<int> BodyList;


            public ExtensionEditParameter()
            {
                UndoBuffer = null;
                IsEditStart = false;
                StartPos = new System.Drawing.Point(0, 0);
                // 3 is only the initial capacity; the list grows as indices are added.
                VertexList = new List<int>(3);
                BoneList = new List<int>();
                // An empty array rather than null, so that code reading Length or iterating works
                // before any backup is taken.
                BoneBackup = new PmxBone[0];
                BodyList = new List<int>();
            }
        }
        public class ExtensionEditEventArgs : EventArgs
        {
            public int[] Indeices;

            public ExtensionEditEventArgs()
            { }
        }

        public class SelectedChangedEventArgs : EventArgs
        {
            public SelectObjectType SelectObject;
            public SelectedChangedEventArgs(SelectObjectType obj)
            {
                SelectObject = obj;
            }

        }
        public class AnchorSelectedEventArgs : EventArgs
        {
            public int Anchor { get; private set; }

            public AnchorSelectedEventArgs(int ax)
            {
                Anchor = ax;
            }
        }


        /// <summary>
        /// Holds translation matrices that move a point to an origin and back, in both a normal and
        /// an X-mirrored form, so that a transform can be applied about that origin.
        /// </summary>
        public class SequenceOriginData
        {

            public SlimDX.Matrix M0 { get; set; }
            public SlimDX.Matrix M1 { get; set; }
            public SlimDX.Matrix M0_Mirror { get; set; }
            public SlimDX.Matrix M1_Mirror { get; set; }

            #region construct

            public SequenceOriginData()
            {
            }
            public SequenceOriginData(SlimDX.Vector3 org)
            {
                SetOrigin(org);
            }

            #endregion

            #region func

            /// <summary>
            /// M0 moves the origin to zero and M1 moves it back. The mirrored pair uses the same
            /// origin with X negated, so (1,2,3) becomes (-1,2,3).
            /// </summary>
            public void SetOrigin(SlimDX.Vector3 org)
            {
                M0 = SlimDX.Matrix.Translation(-org);
                M1 = SlimDX.Matrix.Translation(org);

                var mirroredOrigin = org;
                mirroredOrigin.X = -mirroredOrigin.X;
                M0_Mirror = SlimDX.Matrix.Translation(-mirroredOrigin);
                M1_Mirror = SlimDX.Matrix.Translation(mirroredOrigin);
            }
            /// <summary>
            /// SlimDX multiplies row vectors on the left, so M0 is applied first, then m, then M1.
            /// With origin (1,0,0) and m a 180° turn about Y, the point (2,0,0) becomes (1,0,0),
            /// then (-1,0,0), and finally (0,0,0).
            /// </summary>
            public SlimDX.Matrix GetTransformWithOrigin(SlimDX.Matrix m)
            {
                return M0 * m * M1;
            }
            /// <summary>
            /// Same composition about the X-mirrored origin, for work on the opposite side of the
            /// model.
            /// </summary>
            public SlimDX.Matrix GetTransformWithOrigin_Mirror(SlimDX.Matrix m)
            {
                return M0_Mirror * m * M1_Mirror;
            }
            #endregion

        }

        /// <summary>
        /// One flag per object kind. The default constructor starts every flag at false through
        /// Clear.
        /// </summary>
        public class UpdateSequenceFlags
        {
            public bool Vertex { get; set; }
            public bool Bone { get; set; }
            public bool Body { get; set; }
            public bool Joint { get; set; }
            public bool AnchorVertex { get; set; }

            #region construct

            public UpdateSequenceFlags()
            {
                Clear();
            }
            /// <summary>
            /// Lets a caller set all five flags in one step; the arguments follow the order of the
            /// properties.
            /// </summary>
            public UpdateSequenceFlags(bool vertex, bool bone, bool body, bool joint, bool anchor)
            {
                Vertex = vertex;
                Bone = bone;
                Body = body;
                Joint = joint;
                AnchorVertex = anchor;
            }

            #endregion

            public void Clear()
            {
                Vertex = false;
                Bone = false;
                Body = false;
                Joint = false;
                AnchorVertex = false;
            }
        }

        #endregion

        #region enum

        protected enum AppendObject
        {
            New,
            Add,
            Remove,
        }

        public enum CameraOriginType
        {
            Init,
            Vertex,
            Face,
            Bone,
        }

        public enum ExtensionModeType
        {
            VertexFace,
            Vertex,
            Face,
            BoneSeries,
            Bone,
            BoneRelation,
            BoneType,
            BodyJoint,
            Body,
            BodyToBone,
            BodyMode,
            BodyKind,
            BodyGroup,
            Joint,
            JointToBody,
        };

        public enum HandleAxisType
        {
            C,
            X,
            Y,
            Z,
        }
        public enum HandleModeType
        {
            None,
            MRS_Move,
            MRS_Rotate,
            MRS_Scale,
            Move,
            Rotate,
            Rotate_Org,
            Scale,
            Scale_Org,
            UbMove,
            UbMoveA,
            UbMoveB,
        }
    
        public enum OperateModeType
        {
            None,
            Select,
            EditHandle,
            WeightMapping,
            EditKnife,
            EditExtension,
            EditDrag,
        };

        public enum SelectModeType
        {
            Point,
            Box,
            Face,
            Arc,
            Phi,
            Free,
        }

        public enum SelectObjectType
        {
            Vertex,
            Face,
            Bone,
            Body,
            Joint,
            AnchorVertex,
        }

        public enum ShowStateType
        {
            Solid,
            Flat,
            WireFrame,
            EdgeWire,
            SolidWire,
            Weight,
            WeightType,
            UV,
            UVA,
        }

        /// <summary>
        /// The plain UV entry, followed by two entries for each of four additional sets, one for
        /// the XY pair and one for the ZW pair.
        /// </summary>
        public enum UVObjectType
        {
            UV,
            UVA1XY, UVA1ZW,
            UVA2XY, UVA2ZW,
            UVA3XY, UVA3ZW,
            UVA4XY, UVA4ZW,
        }

        public enum UpdateType
        {
            None,
            All,
            Header,
            Vertex,
            Face,
            Matetial,
            Bone,
            IK,
            Morph,
            FrameNode,
            ExceptFace,
            Body,
            Joint,
            SoftBody,
        }

        #endregion

    }
}
