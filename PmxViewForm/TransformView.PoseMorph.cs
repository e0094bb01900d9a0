/*
 * Handles the pose, morph, IK and node-tree parts of the transform form, all acting on the shared
 * TransDraw object. Numeric text boxes drive rotate, move and scale of the selected bone, and each
 * applied change is followed by UpdateTransform and an undo entry. Morph values move between a
 * text box, a 0–100 trackbar and TransDraw.MorphRate, with m_initFlag keeping the trackbar handler
 * from echoing a typed value back. The IK checklist mirrors IK[i].IK.Enable, and m_eventFlag keeps
 * ItemCheck from writing back while the code sets checks itself. The two trees are rebuilt from
 * FixPmx, and dictionaries map their nodes to bone or morph indices for selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;
using PmxEditor;

namespace PmxViewForm
{
	/// <summary>
	/// ポーズ・モーフビュー
	/// </summary>
	internal partial class TransformView : Form, IPETransformViewConnector, IPXBodyJointVisibleChange
	{
        #region メイン
        #region メニュー

        /// <summary>
        /// Resets the pose and then records one reset undo entry. If ResetBone throws, the
        /// exception is swallowed and no undo entry is recorded.
        /// </summary>
        private void MenuItem_InitializePose_Click( object sender, EventArgs e )
		{
            try {
                ResetBone();
                TransDraw.TransUndoManager.SetUndo_BoneReset();
            } catch ( Exception ) { }
		}

		#endregion

        #region ポーズ・モーフ

        #region ポーズ

        private void btnUnlock_Click( object sender, EventArgs e )
		{
			// Re-enables the rotate and move groups before SetIValueLock is called with both flags
			// true.
			grpRotate.Enabled = true;
			grpMove.Enabled = true;

			SetIValueLock( true, true );
		}

        private void Event_Mirror( object sender, EventArgs e )
        {
            // Mirrors the selected bone's transform. With no bone selected, nothing is changed and
            // no undo entry is recorded.
            try {
                int index = TransDraw.GetSelectedIndex( PMXDraw.SelectObjectType.Bone );
                if ( index < 0 )
                    return;

                int mirrorIndex = TransDraw.MirrorTransform( index );
                // Only a non-negative index returned by MirrorTransform is registered as a
                // transformed bone.
                if ( mirrorIndex >= 0 ) {
                    TransDraw.AddTransformedBone( mirrorIndex, 0 );
                }
                TransDraw.TransUndoManager.SetUndo_Bone( mirrorIndex );
            } catch ( Exception ) { }
        }

        private void btnIRotate_Click( object sender, EventArgs e )
        {
            try {
                int index = TransDraw.GetSelectedIndex( PMXDraw.SelectObjectType.Bone );
                if ( index < 0 )
                    return;

                // float.TryParse sets its out value to 0 when parsing fails, so a box holding
                // "abc" counts as 0 for that axis and the axis is skipped.
                Vector3 rot = new Vector3( 0.0f, 0.0f, 0.0f );
                float.TryParse( txtIRotateX.Text, out rot.X );
                float.TryParse( txtIRotateY.Text, out rot.Y );
                float.TryParse( txtIRotateZ.Text, out rot.Z );
                // If all three axes are zero, the handler returns before any transform,
                // UpdateTransform call or undo entry.
                if ( rot.X == 0.0f && rot.Y == 0.0f && rot.Z == 0.0f )
                    return;

                // Each non-zero axis gets its own TransformRotate call, in Z, X, Y order. For
                // angles on more than one axis, reordering these calls can change the resulting
                // pose.
                if ( rot.Z != 0.0f )
                    TransDraw.TransformRotate( PMXDrawTransform.TransformAxis.Z, rot.Z, index );
                if ( rot.X != 0.0f )
                    TransDraw.TransformRotate( PMXDrawTransform.TransformAxis.X, rot.X, index );
                if ( rot.Y != 0.0f )
                    TransDraw.TransformRotate( PMXDrawTransform.TransformAxis.Y, rot.Y, index );

                // Rotate and move register the bone with a second argument of 0, while scale
                // passes 1. UpdateTransform then recomputes the pose before the undo entry records
                // the result.
                TransDraw.AddTransformedBone( index, 0 );
                TransDraw.UpdateTransform();
                TransDraw.TransUndoManager.SetUndo_BoneRotation( index );
            } catch ( Exception ) { }
        }

        private void btnIMove_Click( object sender, EventArgs e )
        {
            try {
                int index = TransDraw.GetSelectedIndex( PMXDraw.SelectObjectType.Bone );
                if ( index < 0 )
                    return;

                // Uses the same parse-and-skip rules as rotation, but the axes are applied in X,
                // Y, Z order.
                Vector3 move = new Vector3( 0.0f, 0.0f, 0.0f );
                float.TryParse( txtIMoveX.Text, out move.X );
                float.TryParse( txtIMoveY.Text, out move.Y );
                float.TryParse( txtIMoveZ.Text, out move.Z );
                if ( move.X == 0.0f && move.Y == 0.0f && move.Z == 0.0f )
                    return;

                if ( move.X != 0.0f )
                    TransDraw.TransformTranslate( PMXDrawTransform.TransformAxis.X, move.X, index );
                if ( move.Y != 0.0f )
                    TransDraw.TransformTranslate( PMXDrawTransform.TransformAxis.Y, move.Y, index );
                if ( move.Z != 0.0f )
                    TransDraw.TransformTranslate( PMXDrawTransform.TransformAxis.Z, move.Z, index );

                TransDraw.AddTransformedBone( index, 0 );
                TransDraw.UpdateTransform();
                TransDraw.TransUndoManager.SetUndo_BoneTranslation( index );
            } catch ( Exception ) { }
        }

        private void btnIRotate_MouseDown( object sender, MouseEventArgs e )
        {
            try {
                if ( e.Button != MouseButtons.Right )
                    return;

                if ( ( Control.ModifierKeys & Keys.Shift ) == Keys.Shift ) {
                    txtIRotateX.Text = "0.00";
                    txtIRotateY.Text = "0.00";
                    txtIRotateZ.Text = "0.00";
                } else if ( ( Control.ModifierKeys & Keys.Control ) == Keys.Control ) {
                    Vector3 rot = new Vector3( 0.0f, 0.0f, 0.0f );
                    // The sign flip happens only when all three boxes parse. Any bad box leaves
                    // all three texts unchanged.
                    if ( !float.TryParse( txtIRotateX.Text, out rot.X ) )
                        return;
                    if ( !float.TryParse( txtIRotateY.Text, out rot.Y ) )
                        return;
                    if ( !float.TryParse( txtIRotateZ.Text, out rot.Z ) )
                        return;
                    if ( rot.X == 0.0f && rot.Y == 0.0f && rot.Z == 0.0f )
                        return;

                    // Example: "10", "-5", "0" becomes "-10", "5", "0". The new texts come from
                    // float.ToString, so they lose the "0.00" format.
                    rot = -rot;
                    txtIRotateX.Text = rot.X.ToString();
                    txtIRotateY.Text = rot.Y.ToString();
                    txtIRotateZ.Text = rot.Z.ToString();
                }
            } catch ( Exception ) { }
        }

        private void btnIMove_MouseDown( object sender, MouseEventArgs e )
        {
            try {
                if ( e.Button != MouseButtons.Right )
                    return;

                // Works like the rotation right-click handler, but on the move boxes.
                if ( ( Control.ModifierKeys & Keys.Shift ) == Keys.Shift ) {
                    txtIMoveX.Text = "0.00";
                    txtIMoveY.Text = "0.00";
                    txtIMoveZ.Text = "0.00";
                } else if ( ( Control.ModifierKeys & Keys.Control ) == Keys.Control ) {
                    Vector3 move = new Vector3( 0.0f, 0.0f, 0.0f );
                    if ( !float.TryParse( txtIMoveX.Text, out move.X ) )
                        return;
                    if ( !float.TryParse( txtIMoveY.Text, out move.Y ) )
                        return;
                    if ( !float.TryParse( txtIMoveZ.Text, out move.Z ) )
                        return;
                    if ( move.X == 0.0f && move.Y == 0.0f && move.Z == 0.0f )
                        return;

                    move = -move;
                    txtIMoveX.Text = move.X.ToString();
                    txtIMoveY.Text = move.Y.ToString();
                    txtIMoveZ.Text = move.Z.ToString();
                }
            } catch ( Exception ) { }
        }

        private void btnIScale_MouseDown( object sender, MouseEventArgs e )
        {
            try {
                if ( e.Button != MouseButtons.Right )
                    return;

                // A Shift right click resets the scale to 1 on every axis, which is the identity
                // scale rather than zero.
                if ( ( Control.ModifierKeys & Keys.Shift ) == Keys.Shift ) {
                    txtIScaleX.Text = "1.00";
                    txtIScaleY.Text = "1.00";
                    txtIScaleZ.Text = "1.00";
                } else if ( ( Control.ModifierKeys & Keys.Control ) == Keys.Control ) {
                    // The Ctrl branch negates the scale, the same way the rotate and move handlers
                    // do. For example, "1.5", "1", "1" becomes "-1.5", "-1", "-1".
                    Vector3 scale = new Vector3( 0.0f, 0.0f, 0.0f );
                    if ( !float.TryParse( txtIScaleX.Text, out scale.X ) )
                        return;
                    if ( !float.TryParse( txtIScaleY.Text, out scale.Y ) )
                        return;
                    if ( !float.TryParse( txtIScaleZ.Text, out scale.Z ) )
                        return;
                    // An all-zero scale is left unchanged. Every other fully parsed triple is
                    // negated.
                    if ( scale.X == 0.0f && scale.Y == 0.0f && scale.Z == 0.0f )
                        return;

                    scale = -scale;
                    txtIScaleX.Text = scale.X.ToString();
                    txtIScaleY.Text = scale.Y.ToString();
                    txtIScaleZ.Text = scale.Z.ToString();
                }
            } catch ( Exception ) { }
        }

        private void btnIScale_Click( object sender, EventArgs e )
        {
            try {
                int index = TransDraw.GetSelectedIndex( PMXDraw.SelectObjectType.Bone );
                if ( index < 0 )
                    return;

                Vector3 scale = new Vector3( 1.0f, 1.0f, 1.0f );
                // Each axis is parsed separately, and a box that fails to parse gives 0 for that
                // axis.
                float.TryParse( txtIScaleX.Text, out scale.X );
                float.TryParse( txtIScaleY.Text, out scale.Y );
                float.TryParse( txtIScaleZ.Text, out scale.Z );

                // Rotate and move return early on all-zero input, but this handler has no such
                // check. A 1, 1, 1 scale is still applied, registered and recorded in undo. The
                // checkbox state is passed through to TransformScale unchanged.
                TransDraw.TransformScale( scale, index, chkScaleOffset.Checked );
                TransDraw.AddTransformedBone( index, 1 );
                TransDraw.UpdateTransform();
                TransDraw.TransUndoManager.SetUndo_BoneScale( index );
            } catch ( Exception ) { }
        }

        private void btnScaleXCopy_Click( object sender, EventArgs e )
        {
            try {
                // Copies the X scale text into Y and Z as a float string. If X does not parse,
                // TryParse leaves val at 0.
                float val = 1.0f;
                float.TryParse( txtIScaleX.Text, out val );
                txtIScaleY.Text = val.ToString();
                txtIScaleZ.Text = val.ToString();
            } catch ( Exception ) { }
        }

		#endregion

		#region モーフ

        private void UpdateMorphValue( float val )
		{
			// The list's selected index is used directly as the index into MorphRate. With no
			// selection, nothing is written.
			int index = lstMorph.SelectedIndex;
			if ( index < 0 )
				return;

            TransDraw.MorphRate[index] = val;
            TransDraw.UpdateTransform();
		}

		private void txtMorphValue_KeyDown( object sender, KeyEventArgs e )
		{
            try {
                // Only the Enter key applies the typed value. Text that does not parse is ignored.
                if ( e.KeyCode == Keys.Return ) {
                    float newValue = 0.0f;
                    if ( float.TryParse( txtMorphValue.Text, out newValue ) ) {
                        // Adding 0.005 before the truncating int cast rounds to the nearest step:
                        // 0.456 gives 46.1, which becomes 46. The result is then clamped to the
                        // trackbar's 0–100 range, so -0.2 gives -19, then 0, and 1.3 gives 130,
                        // then 100.
                        int trkval = (int)( ( newValue + 0.005f ) * 100 );
                        trkval = trkval < 0 ? 0 : trkval;
                        trkval = trkval > 100 ? 100 : trkval;

                        // Setting m_initFlag makes trkMorphValue_ValueChanged return early. The
                        // rounded trackbar position therefore does not overwrite the typed text or
                        // the rate. For example, 1.3 is stored as 1.3 even though the bar shows
                        // 100.
                        m_initFlag = true;
                        trkMorphValue.Value = trkval;

                        UpdateMorphValue( newValue );

                        int newIndex = lstMorph.SelectedIndex;
                        if ( newIndex < 0 ) {
                            return;
                        }
                        // Unlike trackbar moves, an Enter in this box records a morph undo entry
                        // for the selected morph.
                        TransDraw.TransUndoManager.SetUndo_Morph( newIndex );
                    }   //モーフの値の解析チェック
                }     //キーが押されている
            } catch ( Exception ) {             } finally { m_initFlag = false; }
		}

		private void trkMorphValue_ValueChanged( object sender, EventArgs e )
		{
            try {
                // Skipped while the text-box handler is moving the trackbar, so that handler's
                // unclamped value stays in effect.
                if ( m_initFlag )
                    return;

                int index = lstMorph.SelectedIndex;
                if ( index < 0 )
                    return;

                // The bar position maps linearly to a rate: 37 becomes 0.37, shown as "0.37". No
                // undo entry is recorded here.
                float newValue = trkMorphValue.Value / 100.0f;
                txtMorphValue.Text = newValue.ToString( "0.00" );

                UpdateMorphValue( newValue );
            } catch ( Exception ) { }
		}

		private void btnMorphValue_0_Click( object sender, EventArgs e )
		{
            try {
                // Only the trackbar is moved here. The text box and MorphRate update through the
                // trackbar's ValueChanged handler. If the bar already holds this value, nothing
                // further happens.
                trkMorphValue.Value = 0;
            } catch ( Exception ) { }
		}

		private void btnMorphValue_05_Click( object sender, EventArgs e )
		{
            try {
                trkMorphValue.Value = 50;
            } catch ( Exception ) { }
		}

		private void btnMorphValue_1_Click( object sender, EventArgs e )
		{
            try {
                trkMorphValue.Value = 100;
            } catch ( Exception ) { }
		}

        private void btnSetMotionMorph_Click( object sender, EventArgs e )
        {
            try {
                // Copies morph rates from the motion at the current frame. Math.Min stops the loop
                // at the shorter of the two arrays, so extra model morphs keep their current
                // rates.
                float[] state = TransDraw.Motion.GetMorphState( TransDraw.CurrentFrame );
                int cnt = Math.Min( state.Length, TransDraw.MorphRate.Length );
                for ( int i = 0; i < cnt; i++ ) {
                    TransDraw.MorphRate[i] = state[i];
                }
                TransDraw.UpdateTransform();

                int index = lstMorph.SelectedIndex;
                if ( index >= 0 ) {
                    // Clearing and restoring the selection makes the list raise its selection
                    // change again for the same morph, even though the selected item did not
                    // change. No undo entry is recorded for this copy.
                    lstMorph.SelectedIndex = -1;
                    lstMorph.SelectedIndex = index;
                }
            } catch ( Exception ) { }
        }

		#endregion

        #endregion

		#region メニュー

		private void ResetMorph()
		{
            // Clears morph state through TransDraw and recomputes the transform. The reselect
            // trick below runs even when nothing is selected; in that case it sets -1 twice.
            TransDraw.ResetMorph( false );
            TransDraw.UpdateTransform();

			int index = lstMorph.SelectedIndex;
			lstMorph.SelectedIndex = -1;
			lstMorph.SelectedIndex = index;
		}

		private void MenuItem_InitializeMorph_Click( object sender, EventArgs e )
		{
            try {
                ResetMorph();
                TransDraw.TransUndoManager.SetUndo_MorphReset();
            } catch ( Exception ) { }
		}

        private void MenuItem_Initialize_Click( object sender, EventArgs e )
		{
            try {
                // Resets bones and morphs under one combined undo entry rather than the two
                // separate entries the individual menu items record.
                ResetBone();
                ResetMorph();
                TransDraw.TransUndoManager.SetUndo_Reset();
            } catch ( Exception ) { }
		}

		private void MenuItem_Unreg_Click( object sender, EventArgs e )
		{
            try {
                // Rebuilding the tree replaces its nodes, which would lose the expanded state. So
                // the top-level expansion is saved before the rebuild and restored afterwards by
                // node text.
                MenuItem_Unreg.Checked = !MenuItem_Unreg.Checked;
                BackupNodeExpand();
                UpdateTreeNode();
                RestoreNodeExpand();
            } catch ( Exception ) { }
		}

		#endregion
        #endregion

        #region インターフェース

        #region アクセサ

        /// <summary>
        /// Filled by InitializeIKList. Item i of the clIK checklist corresponds to IK[i], and that
        /// pairing is what clIK_ItemCheck relies on.
        /// </summary>
        public PmxEditor.TransformBoneData[] IK { get; private set; }
        #endregion

        #region IK

        /// <summary>
        /// IKリストをセットアップする
        /// </summary>
        public void InitializeIKList()
        {
            clIK.Items.Clear();
            this.IK = TransDraw.TransformModel.EnumIKBone();
            for ( int i = 0; i < this.IK.Length; i++ ) {
                // Each entry is labelled with its position and bone name, for example "3 : name".
                string work = string.Format( "{0} : {1}", i, IK[i].Bone.Name );
                clIK.Items.Add( work );
            }
            RefferIKState();
            clIK.SelectedIndex = -1;
        }

        public void RefferIKState()
        {
            // First unchecks every item without touching the model (init is false). Then it sets
            // each item from its IK entry's Enable flag. CheckAllItemCheck clears m_eventFlag in
            // its finally block, so the flag is set again here around the second loop.
            this.CheckAllItemCheck( false, false );
            try {
                m_eventFlag = true;
                for ( int i = 0; i < this.IK.Length; i++ ) {
                    clIK.SetItemChecked( i, IK[i].IK.Enable );
                }
            } catch {
            } finally {
                m_eventFlag = false;
            }
        }

        private void CheckAllItemCheck( bool flag, bool init )
        {
            try {
                m_eventFlag = true;

                // Runs with m_eventFlag set, so the resulting ItemCheck events do not write to the
                // model. The list count and IK.Length are looped separately, so neither has to
                // match the other.
                int cnt = clIK.Items.Count;
                for ( int i = 0; i < cnt; i++ ) {
                    clIK.SetItemChecked( i, flag );
                }

                // When init is true, the same flag is also written directly to every IK entry's
                // Enable. That loop does not touch the checklist, so clearing m_eventFlag before
                // it raises no events.
                if ( init ) {
                    m_eventFlag = false;

                    for ( int i = 0; i < this.IK.Length; i++ ) {
                        this.IK[i].IK.Enable = flag;
                    }

                }
            } catch {
            } finally {
                m_eventFlag = false;
            }
        }

		private void clIK_ItemCheck( object sender, ItemCheckEventArgs e )
		{
            try {
                // Ignores checks made by code while m_eventFlag is set. Only user or unguarded
                // changes reach the model.
                if ( m_eventFlag )
                    return;

                bool state = false;
                // An Indeterminate state falls through and disables the IK entry.
                if ( e.NewValue == CheckState.Checked ) {
                    state = true;
                } else if ( e.NewValue == CheckState.Unchecked ) {
                    state = false;
                }

                // e.Index is the checklist position, which maps one to one onto the IK array built
                // in InitializeIKList.
                this.IK[e.Index].IK.Enable = state;

            } catch ( Exception ) { }
		}

		private void CMenuItem_IKOn_Click( object sender, EventArgs e )
		{
            try {
                CheckAllItemCheck( true, true );
            } catch ( Exception ) { }
		}

		private void CMenuItem_IKOff_Click( object sender, EventArgs e )
		{
            try {
                CheckAllItemCheck( false, true );
            } catch ( Exception ) { }
		}

		/// <summary>
		/// Builds a lookup from bone name to bone index. When names repeat, the first index wins:
		/// bones "a", "b", "a" give a→0 and b→1.
		/// </summary>
		private Dictionary<string, int> GetTable_BoneNameToIndex( PmxEditor.PmxS pmx )
		{
			Dictionary<string, int> name2index = new Dictionary<string,int>();
			int bonecnt = pmx.BoneList.Count;
			for ( int i = 0; i < bonecnt; i++ ) {
				string bonename = pmx.BoneList[i].Name;
				if ( !name2index.ContainsKey( bonename ) )
					name2index.Add( bonename, i );
			}

			return name2index;
		}

		/// <summary>
		/// Takes a snapshot of every item's check state so it can be put back later with
		/// IKList_RestoreCheckState.
		/// </summary>
		public void IKList_StoreCheckState()
		{
			int cnt = clIK.Items.Count;
			m_chkState = new bool[cnt];
			for ( int i = 0; i < cnt; i++ ) {
				m_chkState[i] = clIK.GetItemChecked( i );
			}
		}

		public void IKList_RestoreCheckState()
		{
			// The restore is skipped if no snapshot was taken, or if the item count has changed
			// since it was taken.
			if ( m_chkState == null )
				return;

			if ( clIK.Items.Count != m_chkState.Length )
				return;

			int cnt = Math.Min( clIK.Items.Count, m_chkState.Length );
			for ( int i = 0; i < cnt; i++ ) {
				// m_eventFlag is not set here. So unless it is already set, each SetItemChecked
				// that changes a state raises clIK_ItemCheck, which writes the restored state back
				// to the matching IK entry.
				clIK.SetItemChecked( i, m_chkState[i] );
			}
		}
		#endregion

        #region ノードセレクタ

        /// <summary>
        /// ノードセレクタを初期化する
        /// </summary>
        public void InitializeNodeSelector()
        {
            // One image list is shared by both trees. ReleaseNodeImag frees it.
            m_imagList = NodeSelector.CreateNodeImag();

            tvNode.ImageList = m_imagList;
            tvBoneTree.ImageList = m_imagList;

            // m_nodeTable maps tvNode nodes to node items. m_nodeToBoneTable maps tvBoneTree nodes
            // to bone indices. The two bx tables hold the reverse, index-to-node mappings.
            // m_exNodeStoreTable records expanded group texts.
            m_nodeTable = new Dictionary<TreeNode, NodeSelector.NodeItem>();
            m_nodeToBoneTable = new Dictionary<TreeNode, int>();
            m_bxToNodeTable = new Dictionary<int, TreeNode>();
            m_bxToTreeNodeTable = new Dictionary<int, TreeNode>();

            m_exNodeStoreTable = new Dictionary<string, int>();
        }

        private void MenuItem_Node_Update_Click( object sender, EventArgs e )
        {
            try {
                UpdateTreeNode();
            } catch ( Exception ) { }
        }

        /// <summary>
        /// ツリー展開メニュー
        /// </summary>
        private void MenuItem_Expand_Click( object sender, EventArgs e )
        {
            try {
                // Tab 1 expands the node tree and tab 2 expands the bone tree. Any other tab does
                // nothing.
                if ( tabBoneNode.SelectedIndex == 1 ) {
                    tvNode.ExpandAll();
                } else if ( tabBoneNode.SelectedIndex == 2 ) {
                    tvBoneTree.ExpandAll();
                }
            } catch ( Exception ) { }
        }

        /// <summary>
        /// ノードとモデルの更新確認
        /// </summary>
        public void UpdateCtrl()
        {
            // The trees are rebuilt only while the auto-update menu item is checked.
            if ( !MenuItem_AutoUpdate.Checked )
                return;
            UpdateTreeNode();
        }

        private void UpdateTreeNode()
        {
			// The trees are built from FixPmx, while the selection range checks below test against
			// TransDraw.Pmx.
			var pmx = TransDraw.FixPmx;

            m_nodeTable.Clear();
			// CreatePmxNode fills m_nodeTable, which is why the table is cleared before the call.
			// The Unreg menu state is passed through to it.
			TreeNode treenode = NodeSelector.CreatePmxNode( pmx, m_nodeTable, this.MenuItem_Unreg.Checked );
            tvNode.Nodes.Clear();
            tvNode.Nodes.Add( treenode );
            treenode.Expand();

            m_bxToNodeTable.Clear();

            // If a bone appears under several nodes, only the first node enumerated is kept in the
            // reverse table.
            foreach ( TreeNode n in m_nodeTable.Keys ) {
                NodeSelector.NodeItem item = m_nodeTable[n];
                if ( item.IsBone ) {
                    if ( !m_bxToNodeTable.ContainsKey( item.Item ) ) {
                        m_bxToNodeTable.Add( item.Item, n );
                    }
                }
            }

            m_nodeToBoneTable.Clear();
			// The bone tree is fully expanded after every rebuild. The node tree expands only its
			// root.
			TreeNode tnode = NodeSelector.CreateTransBoneTreeNode( pmx, TransDraw.TransformModel, m_nodeToBoneTable );
            tvBoneTree.Nodes.Clear();
            tvBoneTree.Nodes.Add( tnode );

            tvBoneTree.ExpandAll();

            m_bxToTreeNodeTable.Clear();

            foreach ( TreeNode n in m_nodeToBoneTable.Keys ) {
                int item = m_nodeToBoneTable[n];
                if ( !m_bxToTreeNodeTable.ContainsKey( item ) ) {
                    m_bxToTreeNodeTable.Add( item, n );
                }
            }
        }

        private void SelectFromNodeElement( NodeSelector.NodeItem item )
        {
            // Selection from the trees is ignored while m_initFlag is set. A negative item index
            // is also ignored.
            if ( m_initFlag )
                return;

            if ( item.Item < 0 )
                return;

            var pmx = TransDraw.Pmx;
            if ( item.IsBone ) {
                // Bone and morph indices are range-checked against the current model lists before
                // anything is selected.
                if ( PmxLib.CP.InRange( pmx.BoneList, item.Item ) ) {
                    SetBoneSelected( item.Item );
                }
            } else {
                if ( PmxLib.CP.InRange( pmx.MorphList, item.Item ) ) {
                    SetMorphSelected( item.Item );
                }
            }
        }

        private void tvNode_SelectNode( TreeNode node )
        {
            if ( node == null )
                return;

            if ( m_nodeTable.ContainsKey( node ) ) {
                SelectFromNodeElement( m_nodeTable[node] );
            }
        }

        private void tvNode_AfterSelect( object sender, TreeViewEventArgs e )
        {
            try {
                TreeNode node = tvNode.SelectedNode;
                if ( node == null )
                    return;

                tvNode_SelectNode( node );
            } catch ( Exception ) { }
        }

        private void tvNode_NodeMouseClick( object sender, TreeNodeMouseClickEventArgs e )
        {
            try {
                // Acts only when the clicked node is already the selected one. AfterSelect is not
                // raised for that click, so this handler lets a repeated click select the bone or
                // morph again.
                if ( !ReferenceEquals( e.Node, tvNode.SelectedNode ) )
                    return;

                TreeNode node = e.Node;
                if ( node == null )
                    return;

                tvNode_SelectNode( node );
            } catch ( Exception ) { }
        }

        public void BackupNodeExpand()
        {
            // Records which first-level groups under the root are expanded, keyed by their text.
            // Empty texts are skipped, and for a repeated text only the first expanded one is
            // stored.
            m_exNodeStoreTable.Clear();
            if ( tvNode.Nodes.Count > 0 ) {
                TreeNode node = tvNode.Nodes[0];
                for ( int i = 0; i < node.Nodes.Count; i++ ) {
                    string work = node.Nodes[i].Text;
                    if ( string.IsNullOrEmpty( work ) )
                        continue;
                    if ( !m_exNodeStoreTable.ContainsKey( work ) ) {
                        if ( node.Nodes[i].IsExpanded )
                            m_exNodeStoreTable.Add( work, i );
                    }
                }
            }
        }

        public void RestoreNodeExpand()
        {
            if ( tvNode.Nodes.Count > 0 ) {
                TreeNode node = tvNode.Nodes[0];
                for ( int i = 0; i < node.Nodes.Count; i++ ) {
                    string work = node.Nodes[i].Text;
                    // Restore matches by text alone and ignores the stored position. A renamed
                    // group therefore stays collapsed, and every group sharing a stored text is
                    // expanded.
                    if ( m_exNodeStoreTable.ContainsKey( work ) ) {
                        node.Nodes[i].Expand();
                    }
                }
            }
        }
        #endregion

        #region ツリービュー

        private void tvBoneTree_SelectNode( TreeNode node )
        {
            if ( node == null )
                return;

            if ( m_nodeToBoneTable.ContainsKey( node ) ) {
                int index = m_nodeToBoneTable[node];
                var pmx = TransDraw.Pmx;
                if ( PmxLib.CP.InRange( pmx.BoneList, index ) ) {
                    SetBoneSelected( index );
                }
            }
        }

        private void tvBoneTree_AfterSelect( object sender, TreeViewEventArgs e )
        {
            try {
                TreeNode node = tvBoneTree.SelectedNode;
                if ( node == null )
                    return;

                tvBoneTree_SelectNode( node );
            } catch ( Exception ) { }
        }

        private void tvBoneTree_NodeMouseClick( object sender, TreeNodeMouseClickEventArgs e )
        {
            try {
                if ( !ReferenceEquals( e.Node, tvBoneTree.SelectedNode ) )
                    return;

                TreeNode node = e.Node;
                if ( node == null )
                    return;
                tvBoneTree_SelectNode( node );
            } catch ( Exception ) { }
        }

        private void ReleaseNodeImag()
        {
            // Frees the image list and clears the field, so a second call does nothing.
            if ( m_imagList != null ) {
                NodeSelector.ReleaseImageList( m_imagList );
                m_imagList = null;
            }
        }
        #endregion
        #endregion

        protected override void Dispose( bool disposing )
        {
            // The child windows are closed and TransDraw is disposed whatever the value of
            // disposing. Each field is nulled so that a repeated Dispose skips it. Designer
            // components are disposed only when disposing is true, and base.Dispose runs last.
            if ( m_physicsSetting != null ) {
                m_physicsSetting.Close();
                m_physicsSetting = null;
            }
            if ( m_vmdList != null ) {
                m_vmdList.Close();
                m_vmdList = null;
            }
            if ( SelectView != null ) {
                SelectView.Close();
                SelectView = null;
            }
            if ( SettingView != null ) {
                SettingView.Close();
                SettingView = null;
            }
            if ( MorphSliderView != null ) {
                MorphSliderView.Close();
                MorphSliderView = null;
            }
            if ( SliderView != null ) {
                SliderView.Close();
                SliderView = null;
            }
            if ( SendView != null ) {
                SendView.Close();
                SendView = null;
            }
            if ( TransDraw != null ) {
                TransDraw.Dispose();
                TransDraw = null;
            }
            if ( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

    }
}
