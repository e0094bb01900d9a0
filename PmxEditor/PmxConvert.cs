/*
 * Converts model data between the PMD and PMX forms in both directions. UpdatePmx rebuilds a PmxS
 * from a PMD model. It maps each list element by element through the per-element converters, then
 * runs post-passes that set twist axes, split bones driven by several IK entries, reorder IK bones
 * and propagate transform levels. UpdatePmd goes the other way: it picks the nearest PMD bone kind
 * for each PMX bone, collects IK chains from IK bones, drops non-vertex morphs and remaps
 * expression entries to the shorter skin list. Both directions clear the destination first, so old
 * contents are replaced rather than merged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// Every member is static and works only on its arguments, so apart from the pass order inside
    /// UpdatePmx and UpdatePmd there is no shared state between calls.
    /// </summary>
    internal static class PmxConvert
    {
        /// <summary>
        /// PMD形式からPMX形式へ変換する
        /// </summary>
        /// <param name="pmd">変換するPMDデータ</param>
        /// <returns>PMX形式の変換データ</returns>
        public static PmxS PmdToPmx(MMD_Pmd pmd)
        {
            PmxS pmx = new PmxS();

            // The texture name clearing must follow UpdatePmx because the materials it works on
            // are only created there.
            UpdatePmx(pmx, pmd);

            // 余計なテクスチャ名を消す
            pmx.ClearMaterialNames();

            return pmx;
        }

        /// <summary>
        /// PMD形式からPMXへ変換して更新する
        /// </summary>
        /// <param name="pmx">上書きするPMXデータ</param>
        /// <param name="pmd">変換するPMDデータ</param>
        public static void UpdatePmx( PmxS pmx, MMD_Pmd pmd )
        {
            // Clearing first means calling this on an already filled PmxS replaces its contents
            // instead of appending to them.
            pmx.Clear();

            pmx.ModelInfo.ModelName = pmd.Header.ModelName;
            pmx.ModelInfo.ModelNameE = pmd.Header.ModelNameE;
            pmx.ModelInfo.Comment = pmd.Header.Comment;
            pmx.ModelInfo.CommentE = pmd.Header.CommentE;

            pmx.VertexList.Capacity = pmd.VertexList.Count;
            for ( int i = 0; i < pmd.VertexList.Count; i++ )
            {
                pmx.VertexList.Add( VertexToPmx( pmd.VertexList[ i ] ) );
            }

            // Vertices were converted one to one in the same order, so the face index list stays
            // valid and is copied unchanged.
            pmx.FaceList.Capacity = pmd.FaceList.Count;
            pmx.FaceList.AddRange( pmd.FaceList );

            pmx.MaterialList.Capacity = pmd.MaterialList.Count;
            for ( int i = 0; i < pmd.MaterialList.Count; i++ )
            {
                // Each material looks up its toon name by number in the shared PMD toon table.
                pmx.MaterialList.Add( MaterialToPmx( pmd.MaterialList[ i ], pmd.ToonNames ) );
            }

            // Maps a bone index to the first PMD IK entry whose IK field names it. Entries
            // rejected by the range check on the PMD bone list are skipped, and later entries for
            // the same bone are ignored. Example: IK fields 5, 9, 5 give {5:0, 9:1}. Only the keys
            // are used below, to tell BoneToPmx which bones get the IK flag even when their PMD
            // kind says otherwise.
            Dictionary<int, int> ikDicOnBone = new Dictionary<int, int>( pmd.IKList.Count );
            for ( int i = 0; i < pmd.IKList.Count; i++ )
            {
                int ikTarg = pmd.IKList[ i ].IK;
                if ( !CP.InRange( pmd.BoneList, ikTarg ) )
                    continue;
                if ( ikDicOnBone.ContainsKey( ikTarg ) )
                    continue;   // 既にそのボーンをIKとするアイテムが登録されているならスルー
                ikDicOnBone.Add( ikTarg, i );
            }
            pmx.BoneList.Capacity = pmd.BoneList.Count;
            for ( int i = 0; i < pmd.BoneList.Count; i++ )
            {
                pmx.BoneList.Add( BoneToPmx( pmd.BoneList, i, ikDicOnBone.ContainsKey( i ) ) );
            }
            // Order matters here: NormalizeTwist reads positions set by BoneToPmx, and NormalizeIK
            // relies on the IK flags set there. Both run before any reordering, while PMX and PMD
            // bone indices still line up.
            NormalizeTwist( pmx.BoneList, pmd.BoneList );
            NormalizeIK( pmx, pmd );

            pmx.MorphList.Capacity = pmd.SkinList.Count;
            for ( int i = 0; i < pmd.SkinList.Count; i++ )
            {
                pmx.MorphList.Add( MorphToPmx( pmd.SkinList[ i ] ) );
            }
            // The PMD expression list holds skin indices, and skins become morphs in the same
            // order, so the indices become morph elements of the expression node without
            // remapping.
            PmxNode exp = FrameExpressionToPmx( pmd.FrameWindow.ExpressionList );
            pmx.ExpNode.ElementList.Capacity = exp.ElementList.Count;
            pmx.ExpNode.ElementList.AddRange( exp.ElementList );

            // Each PMD frame node becomes a non-system node holding its bone indices unchanged.
            for ( int i = 0; i < pmd.FrameWindow.NodeList.Count; i++ )
            {
                pmx.NodeList.Add( FrameNodeToPmx( pmd.FrameWindow.NodeList[ i ] ) );
            }

            pmx.BodyList.Capacity = pmd.BodyList.Count;
            for ( int i = 0; i < pmd.BodyList.Count; i++ )
            {
                pmx.BodyList.Add( BodyToPmx( pmd.BodyList[ i ] ) );
            }
            pmx.JointList.Capacity = pmd.JointList.Count;
            for ( int i = 0; i < pmd.JointList.Count; i++ )
            {
                pmx.JointList.Add( JointToPmx( pmd.JointList[ i ] ) );
            }

            // The IK reordering runs inside EditWithRefIndex, which is given the whole model, so
            // it comes after every list that holds bone indices has been filled.
            NormalizeIKOrder( pmx, pmd );
            // Level propagation runs last so it sees the final parent indices after IK bones were
            // moved.
            NormalizeBoneOrder( pmx.BoneList );
            
            // Runs once all lists are final, so the element format sizes are computed for the
            // finished model.
            pmx.UpdateElementFormatSize( null, null );
        }

        /// <summary>
        /// PMD 頂点データからPMX頂点データを作成
        /// </summary>
        /// <param name="vd">PMD頂点データ</param>
        /// <returns>PMX頂点データ</returns>
        public static PmxVertex VertexToPmx( PMD_Vertex vd )
        {
            PmxVertex vx = new PmxLib.PmxVertex();

            vx.Position = vd.Position;
            vx.Normal = vd.Normal;
            vx.UV = vd.UV;

            // PMD stores one weight from 0 to 100 for the first bone, and the second bone gets the
            // remainder. Example: a weight of 75 gives 0.75 and 0.25.
            vx.Weight[0].Bone = vd.Bone[0];
            vx.Weight[1].Bone = vd.Bone[1];
            vx.Weight[0].Value = 0.01f * vd.Weight;
            vx.Weight[1].Value = 1.0f - vx.Weight[0].Value;

            // The deform type is set to BDEF2 before UpdateDeformType and the BDEF2 weight
            // ordering, which then work on the two weights just written.
            vx.Deform = PmxVertex.DeformType.BDEF2;
            vx.UpdateDeformType();
            vx.NormalizeWeightOrder_BDEF2();

            // PMD only has an on/off edge flag, so the edge scale becomes exactly 0 or 1.
            vx.EdgeScale = ( vd.NonEdgeFlag ) ? 0 : 1;

            return vx;
        }

        /// <summary>
        /// PMD マテリアルデータからPMX マテリアルデータ作成
        /// </summary>
        /// <param name="md">PMD マテリアルデータ</param>
        /// <param name="toon">toon設定</param>
        /// <returns>PMX マテリアルデータ</returns>
        public static PmxMaterial MaterialToPmx( PMD_Material md, PMD_ToonName[] toon )
        {
            PmxMaterial mx = new PmxMaterial();

            mx.Name = md.Name;
            mx.Diffuse = md.Diffuse;
            mx.Ambient = md.Ambient;
            mx.Specular = md.Specular;
            mx.Power = md.Shininess;

            mx.SetFlag( PmxMaterial.MaterialFlags.Edge, md.Edge );
            // Shadow follows the PMD edge flag as well; MaterialToPmd ORs Edge and Shadow back
            // into that single flag.
            mx.SetFlag( PmxMaterial.MaterialFlags.Shadow, md.Edge );
            // A diffuse alpha of exactly 0.98 clears both self-shadow flags, and any other alpha
            // sets both. MaterialToPmd writes 0.98 when either flag is off, so the pair survives a
            // round trip.
            mx.SetFlag( PmxMaterial.MaterialFlags.SelfShadow,
                mx.Diffuse.Alpha != 0.98f );
            mx.SetFlag( PmxMaterial.MaterialFlags.SelfShadowMap,
                mx.Diffuse.Alpha != 0.98f );
            // A translucent material (alpha below 1) is drawn double-sided. MaterialToPmd lowers
            // alpha for double-sided opaque materials so that this flag comes back.
            mx.SetFlag( PmxMaterial.MaterialFlags.DrawBoth,
                mx.Diffuse.Alpha < 1.0f );

            mx.Tex = md.TextureFileName;
            mx.Sphere = md.SphereFileName;
            // Without a sphere file the mode is None whatever the PMD mode says; any PMD mode
            // other than Add maps to Mul.
            if ( string.IsNullOrEmpty( mx.Sphere ) )
            {
                mx.SphereMode = PmxMaterial.SphereModeType.None;
            }
            else
            {
                mx.SphereMode = ( md.SphereMode == PMD_Material.SphereModeType.Add )
                    ? PmxMaterial.SphereModeType.Add : PmxMaterial.SphereModeType.Mul;
            }
            // An out-of-range toon number leaves Toon at its existing value instead of throwing.
            if ( 0 <= md.ToonNo && md.ToonNo < toon.Length )
            {
                mx.Toon = toon[ md.ToonNo ].Name;
            }

            mx.FaceCount = (int)md.FaceVertexCount;

            return mx;
        }

        /// <summary>
        /// PMD ボーンデータからPMX ボーンデータ作成
        /// </summary>
        /// <param name="boneList">PMD ボーンリスト</param>
        /// <param name="index">変換するボーンの番号</param>
        /// <param name="isIK">PMXとしてIKフラグをオンにすべきならtrue</param>
        /// <returns>PMX ボーンデータ</returns>
        public static PmxBone BoneToPmx( List<PMD_Bone> boneList, int index, bool isIK )
        {
            PMD_Bone bd = boneList[ index ];
            PmxBone bx = new PmxBone();

            bx.Name = bd.Name;
            bx.NameE = bd.NameE;
            bx.Position = bd.Position;
            bx.Parent = bd.Parent;

            // PMD uses a tail of 0 or below for no tail, which is stored as -1. Example: To = 0
            // gives To_Bone = -1, so bone 0 can never be taken as a tail target.
            bx.SetFlag( PmxBone.BoneFlags.ToBone, true );
            bx.To_Bone = ( bd.To <= 0 ) ? -1 : bd.To;

            // bd.To and bd.IKNum are passed because, for the effect kinds, PMD reuses them to hold
            // the append parent and ratio.
            SetPmxBoneFromKind( bx, bd.Kind, bd.To, bd.IKNum, isIK );

            return bx;
        }

        /// <summary>
        /// Gives each PMD twist bone an axis from its own position toward its PMD tail bone, and
        /// clears ToBone. Only indices present in both lists are visited. A tail index outside the
        /// PMD bone list falls back to bone 0.
        /// </summary>
        public static void NormalizeTwist( List<PmxBone> bxList, List<PMD_Bone> boneList )
        {
            int count = Math.Min( bxList.Count, boneList.Count );
            for ( int i = 0; i < count; i++ )
            {
                PmxBone bx = bxList[ i ];
                PMD_Bone bd = boneList[ i ];
                if ( bd.Kind != PMD_Bone.KindType.Twist )
                    continue;

                if ( boneList.Count > 0 )
                {
                    int to = bd.To;
                    if ( to < 0 || boneList.Count <= to )
                        to = 0;
                    bx.Axis = boneList[ to ].Position - bx.Position;
                    bx.Axis.Normalize();
                    bx.SetFlag( PmxBone.BoneFlags.ToBone, false );
                }
            }
        }

        /// <summary>
        /// PMXのボーンリスト内部のIKボーンが適正な順番に並んでいるとき
        /// IK解決関連を正規化する
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="pmd"></param>
        public static void NormalizeIK( PmxS pmx, MMD_Pmd pmd )
        {
            List<PmxBone> bxList = pmx.BoneList;
            List<PmxBone> newIkExtraBone = new List<PmxBone>();
            List<PMD_Bone> pdBones = pmd.BoneList;
            List<PMD_IK> pdIKs = pmd.IKList;

            int count = Math.Min( bxList.Count, pdBones.Count );
            Dictionary<int, int> ikIndexFromBone = new Dictionary<int, int>( count );

            for ( int p = 0; p < count; p++ )
            {
                PmxBone bx = bxList[ p ];

                if ( bx.GetFlag( PmxBone.BoneFlags.IK ) )
                {
                    // ikCount separates the first matching entry, which configures the bone
                    // itself, from later ones, which get clones.
                    int ikCount = 0;
                    for ( int q = 0; q < pdIKs.Count; q++ )
                    {
                        PMD_IK ik = pdIKs[ q ];
                        // PmdのIK要素(ボーンリストではない)とこのボーンとIKターゲットが同じならば
                        if ( ik.IK == p )
                        {
                            PmxBone ikBone = null;
                            if ( ikCount == 0 )
                            {
                                // 最初の一つ
                                ikBone = bx;
                                ikCount++;
                                // 探索テーブルに登録
                                ikIndexFromBone.Add( p, q );
                            }
                            else
                            {
                                // 2つ目以降のIKがあるならば複製したものを作成する
                                ikBone = new PmxBone( bx, false );
                                newIkExtraBone.Add( ikBone );
                                // Each extra chain gets a hidden clone with "+" appended to its
                                // name. The clone is parented to the original bone, has no tail,
                                // and its copied links are cleared before the entry's own links
                                // are added.
                                ikBone.Name += "+";
                                ikBone.Parent = p;
                                ikBone.SetFlag( PmxBone.BoneFlags.Visible, false );
                                ikBone.SetFlag( PmxBone.BoneFlags.ToBone, false );
                                ikBone.To_Offset = Vector3.Zero;
                                ikBone.IK.LinkList.Clear();
                                ikCount++;
                            }
                            ikBone.IK.Target = ik.Target;
                            ikBone.IK.LoopCount = ik.LoopCount;
                            // PMX holds four times the PMD per-iteration limit, and BoneToPmd
                            // multiplies by 0.25 to undo it. Example: LimitOnce 0.5 gives Angle
                            // 2.0.
                            ikBone.IK.Angle = ik.LimitOnce * 4.0f;
                            ikBone.IK.LinkList.Capacity = ik.LinkList.Count;
                            for ( int r = 0; r < ik.LinkList.Count; r++ )
                            {
                                // Links rejected by the range check on the PMX list are dropped. A
                                // kept link gets angle limits from the name table only when the
                                // PMD list also has that index, since the name is read from the
                                // PMD bone.
                                if ( !CP.InRange( bxList, ik.LinkList[ r ] ) )
                                    continue;
                                PmxIK.IKLink link = new PmxIK.IKLink() { Bone = ik.LinkList[ r ] };
                                if ( CP.InRange( pdBones, link.Bone ) )
                                {
                                    string linkName = pdBones[ link.Bone ].Name;
                                    SetPmxIKAngleFromName( link, linkName );
                                }
                                ikBone.IK.LinkList.Add( link );
                            }
                        }
                    }
                }
            }

            // Clones are appended only after the scan, so p keeps matching PMD bone indices
            // throughout the loop and existing indices stay valid.
            if ( newIkExtraBone.Count > 0 )
                bxList.AddRange( newIkExtraBone );
        }
        /// <summary>
        /// Pairs a PMX bone index with the index of the first PMD IK entry that drives it, so bone
        /// order can be compared with IK entry order.
        /// </summary>
        private struct IKIndexFor
        {
            public int PmxIndex;
            public int PmdIndex;
            public IKIndexFor( int pmx, int pmd )
            {
                this.PmxIndex = pmx;
                this.PmdIndex = pmd;
            }
            /// <summary>
            /// Returns true as soon as a neighbouring pair has the larger PmdIndex first, that is
            /// when the list is not already sorted by PmdIndex. An empty or single-item list
            /// returns false.
            /// </summary>
            public static bool IsPmdAscendingOrder( List<IKIndexFor> list )
            {
                for ( int i = 1; i < list.Count; i++ )
                {
                    if ( list[ i - 1 ].PmdIndex > list[ i ].PmdIndex ) return true;
                }
                return false;
            }
            public static void SortForPmd( List<IKIndexFor> list )
            {
                // The comparison is the difference of the two PmdIndex values; both are
                // non-negative list indices, so the difference keeps its sign.
                CP.SSort<IKIndexFor>( list, ( x, y ) => x.PmdIndex - y.PmdIndex );
            }
        }
        /// <summary>
        /// Rearranges IK bones so their order in the PMX bone list follows the order of their PMD
        /// IK entries. It first records, for each IK-flagged bone, the first entry driving it; this
        /// list comes out sorted by bone index. Only when it is not also sorted by entry index does
        /// the method sort it by entry, mark the bones that must follow their predecessor, and move
        /// them inside EditWithRefIndex.
        /// </summary>
        public static void NormalizeIKOrder( PmxS pmx, MMD_Pmd pmd )
        {
            List<PmxBone> bxList = pmx.BoneList;
            List<PMD_Bone> pdBones = pmd.BoneList;
            List<PMD_IK> pdIKs = pmd.IKList;

            int count = Math.Min( bxList.Count, pdBones.Count );

            List<IKIndexFor> indexList = new List<IKIndexFor>();

            for ( int p = 0; p < count; p++ )
            {
                PmxBone bx = bxList[ p ];

                if ( bx.GetFlag( PmxBone.BoneFlags.IK ) )
                {
                    int ikCount = 0;
                    for ( int q = 0; q < pdIKs.Count; q++ )
                    {
                        PMD_IK ik = pdIKs[ q ];
                        // PmdのIK要素(ボーンリストではない)とこのボーンとIKターゲットが同じならば
                        if ( ik.IK == p )
                        {
                            // Only the first matching entry per bone is recorded; further entries
                            // were turned into clones by NormalizeIK.
                            if ( ikCount == 0 )
                            {
                                // 最初の一つ
                                ikCount++;
                                indexList.Add( new IKIndexFor( p, q ) );
                            }
                            else
                            {
                                ikCount++;
                            }
                        }
                    }
                }
            }

            // When bone order already matches IK entry order, nothing is moved. This branch is
            // only reached with at least two entries, so pre[0] exists.
            if ( IKIndexFor.IsPmdAscendingOrder( indexList ) )
            {
                IKIndexFor.SortForPmd( indexList );

                // pre[i] is the bone that must sit directly before entry i's bone. It is set when
                // entry i's bone lies before entry i-1's bone, or when entry i-1 is itself being
                // moved, so a run behind a misplaced entry moves as a chain. Example: bones 7, 3,
                // 5 in entry order give pre[1] = bone 7 (7 > 3), then pre[2] = bone 3 because
                // pre[1] is set.
                PmxBone[] pre = new PmxBone[ indexList.Count ];
                pre[ 0 ] = null;
                for ( int i = 1; i < indexList.Count; i++ )
                {
                    pre[ i ] = null;
                    bool needReplace = false;
                    if ( indexList[ i - 1 ].PmxIndex > indexList[ i ].PmxIndex )
                        needReplace = true;
                    else if ( pre[ i - 1 ] != null )
                        needReplace = true;
                    if ( !needReplace )
                        continue;

                    pre[ i ] = pmx.BoneList[ indexList[ i - 1 ].PmxIndex ];
                }

                // pbTable holds the bones still waiting to be moved; a duplicate keeps its first
                // position. A bone is only placed after its predecessor once that predecessor has
                // left this table, so chains are laid down front to back.
                Dictionary<PmxBone, int> pbTable = new Dictionary<PmxBone, int>( pre.Length );
                for ( int i = 0; i < pre.Length; i++ )
                {
                    if ( pre[ i ] == null )
                        continue;
                    PmxBone bone = pmx.BoneList[ indexList[ i ].PmxIndex ];
                    if ( !pbTable.ContainsKey( bone ) )
                    {
                        pbTable.Add( bone, i );
                    }
                }

                // Bones are captured as objects before any move, because moving shifts indices.
                // The null check in the loop below skips entries that have no bone here.
                PmxBone[] child = new PmxBone[ indexList.Count ];
                for ( int i = 0; i < child.Length; i++ )
                {
                    child[ i ] = CP.SafeGet<PmxBone>( pmx.BoneList, indexList[ i ].PmxIndex );
                }

                pmx.EditWithRefIndex( ( px ) =>
                {
                    int loopCount = 0;
                    // Each pass moves every bone whose predecessor is no longer pending. In the
                    // example above, bone 3 goes after bone 7, and then bone 5 goes after bone 3.
                    // The counter stops the loop after entry count plus two passes, so chains that
                    // never resolve cannot loop forever.
                    while ( pbTable.Keys.Count > 0 )
                    {
                        for ( int i = 1; i < indexList.Count; i++ )
                        {
                            if ( pre[ i ] == null )
                                continue;
                            if ( child[ i ] == null )
                                continue;
                            if ( pbTable.ContainsKey( pre[ i ] ) )
                                continue;

                            PmxBone bone = child[ i ];
                            // 現在の位置
                            int curPos = px.BoneList.IndexOf( bone );
                            px.BoneList.RemoveAt( curPos );
                            // 先行ボーンの後にくる
                            int predPos = px.BoneList.IndexOf( pre[ i ] );
                            // The predecessor is located after the removal, so predPos already
                            // accounts for the removed bone.
                            px.BoneList.Insert( predPos + 1, bone );

                            if ( pbTable.ContainsKey( bone ) )
                                pbTable.Remove( bone );
                        }

                        loopCount++;
                        if ( loopCount > indexList.Count + 1 )
                            break;
                    }
                }, PmxObjectIndexManager.ObjectType.Bone );
            }
        }

        /// <summary>
        /// Applies angle limits to an IK link when the bone name is a key of
        /// PmxIKAngleLimit.AngleTable; a null, empty or unlisted name leaves the link unchanged.
        /// </summary>
        public static void SetPmxIKAngleFromName( PmxIK.IKLink link, string name )
        {
            // リンクをIK制限角度も
            if ( !string.IsNullOrEmpty( name ) && PmxIKAngleLimit.AngleTable.ContainsKey( name ) )
            {
                var angle = PmxIKAngleLimit.AngleTable[ name ];
                link.IsLimit = true;
                link.Low = angle.Low;
                link.High = angle.High;
            }
        }

        /// <summary>
        /// ボーン種別から種別用フラグを設定する
        /// </summary>
        /// <param name="bone"></param>
        /// <param name="kind"></param>
        /// <param name="to"></param>
        /// <param name="ikNum"></param>
        public static void SetPmxBoneFromKind( PmxBone bone, PMD_Bone.KindType kind, int to, int ikNum, bool isIK = false )
        {
            // Every kind starts from rotatable, visible and enabled, with translation, IK, append
            // rotation and fixed axis cleared. Calling this on an existing bone therefore resets
            // those flags before the kind is applied.
            bone.SetFlag( PmxBone.BoneFlags.Rotation | PmxBone.BoneFlags.Visible | PmxBone.BoneFlags.Enable, true );
            bone.SetFlag( PmxBone.BoneFlags.Translation | PmxBone.BoneFlags.IK | PmxBone.BoneFlags.AppendRotation | PmxBone.BoneFlags.FixAxis, false );

            switch ( kind )
            {
                // Kinds not listed are treated like Rotate.
                default:
                case PMD_Bone.KindType.Rotate:
                    break;

                case PMD_Bone.KindType.RotateMove:
                    bone.SetFlag( PmxBone.BoneFlags.Translation, true );
                    break;

                // isIK can also arrive true from the caller when a PMD IK entry names the bone,
                // whatever its kind.
                case PMD_Bone.KindType.IK:
                    // 下で設定している
                    isIK = true;
                    break;

                case PMD_Bone.KindType.RotateEffect:
                    bone.SetFlag( PmxBone.BoneFlags.AppendRotation, true );
                    // For this kind PMD keeps the append parent in the IK number field. A ratio of
                    // exactly 1 with a nonzero Level is what GetNearPmdBoneKind reads as
                    // RotateEffect.
                    bone.AppendParent = ikNum;
                    bone.AppendRatio = 1.0f;
                    bone.Level = 2;
                    break;

                case PMD_Bone.KindType.IKTo:
                    bone.SetFlag( PmxBone.BoneFlags.Visible, false );
                    break;

                case PMD_Bone.KindType.Unvisible:
                    bone.SetFlag( PmxBone.BoneFlags.Visible, false );
                    break;

                case PMD_Bone.KindType.Twist:
                    bone.SetFlag( PmxBone.BoneFlags.FixAxis, true );
                    break;

                // For this kind PMD keeps the append parent in the tail field and the ratio as a
                // percentage in the IK number field. Example: to 12 and ikNum 40 give append
                // parent 12 at ratio 0.4.
                case PMD_Bone.KindType.RotateRatio:
                    bone.SetFlag( PmxBone.BoneFlags.AppendRotation, true );
                    bone.SetFlag( PmxBone.BoneFlags.ToBone, false );
                    bone.SetFlag( PmxBone.BoneFlags.Visible, false );
                    bone.AppendParent = to;
                    bone.AppendRatio = 0.01f * ikNum;
                    break;
            }

            // Applied after the switch, so any IK bone also becomes translatable and gets Level 1
            // whatever its PMD kind.
            if ( isIK )
            {
                bone.SetFlag( PmxBone.BoneFlags.Translation, true );
                bone.SetFlag( PmxBone.BoneFlags.IK, true );
                bone.Level = 1;
            }
        }

        /// <summary>
        /// Sets the kind flags with the append source and ratio the bone already holds.
        /// </summary>
        public static void SetPmxBoneFromKind( PmxBone bone, PMD_Bone.KindType kind )
        {
            // GetPmdBonePara repacks the stored append parent and ratio into PMD's to and IK
            // number fields. For kinds without effect data both are -1, and the main overload does
            // not read them for those kinds.
            int to, ikNum;
            GetPmdBonePara( bone, kind, out to, out ikNum );
            SetPmxBoneFromKind( bone, kind, to, ikNum );
        }

        /// <summary>
        /// Raises each bone's Level to the highest Level among its ancestors, so no bone sits below
        /// a bone above it. Nothing happens if the reference check reports any bones. Each outer
        /// pass walks every bone's full parent chain, and the method returns after a pass with no
        /// raise, with at most one pass per bone. Example: a Level 0 bone whose grandparent has
        /// Level 2 ends at 2.
        /// </summary>
        public static void NormalizeBoneOrder( List<PmxBone> boneList )
        {
            // 参照違反があるならダメ
            List<int> illegalList = CE.GetIllegalBoneReffer( boneList );
            if ( illegalList.Count > 0 )
                return;

            for ( int i = 0; i < boneList.Count; i++ )
            {
                bool needUpdateLevel = false;
                for ( int p = 0; p < boneList.Count; p++ )
                {
                    PmxBone bone = boneList[ p ];
                    PmxBone at = bone;
                    int level = bone.Level;

                    while ( true )
                    {
                        // The walk climbs through all ancestors, not only the direct parent, and
                        // stops when the parent lookup yields null.
                        int parent = bone.Parent;
                        PmxBone p_bone = CP.SafeGet<PmxBone>( boneList, parent );
                        if ( p_bone == null )
                            break;
                        if ( p_bone.Level > level )
                        {
                            needUpdateLevel = true;
                            level = p_bone.Level;
                        }
                        bone = p_bone;
                    }
                    at.Level = level;
                }
                if ( !needUpdateLevel )
                    return;
            }
        }

        /// <summary>
        /// Converts a PMD skin to a vertex morph, copying each vertex index and offset as they are;
        /// the panel comes from the skin category.
        /// </summary>
        public static PmxMorph MorphToPmx( PMD_Skin md )
        {
            PmxMorph mx = new PmxLib.PmxMorph();

            mx.Name = md.Name;
            mx.NameE = md.NameE;
            mx.Panel = md.Category;
            mx.Kind = PmxMorph.OffsetKind.Vertex;
            mx.OffsetList.Capacity = md.VertexList.Count;
            for ( int i = 0; i < md.VertexList.Count; i++ )
            {
                mx.OffsetList.Add( new PmxVertexMorph()
                {
                    Index = md.VertexList[ i ].Index,
                    Offset = md.VertexList[ i ].Offset
                } );
            }

            return mx;
        }

        /// <summary>
        /// Builds the system expression node: each PMD expression entry becomes a morph element
        /// with the same index.
        /// </summary>
        public static PmxNode FrameExpressionToPmx( List<int> expList )
        {
            PmxNode node = new PmxNode();

            node.SystemNode = true;
            node.ElementList.Capacity = expList.Count;
            for ( int i = 0; i < expList.Count; i++ )
            {
                node.ElementList.Add( new PmxNode.NodeElement()
                {
                    ElementType = PmxNode.ElementType.Morph,
                    Index = expList[ i ],
                } );
            }

            return node;
        }

        /// <summary>
        /// Builds an ordinary display node whose elements are bone references copied by index.
        /// </summary>
        public static PmxNode FrameNodeToPmx( PMD_FrameWindow.FrameNode nd )
        {
            PmxNode node = new PmxNode();

            node.Name = nd.Name;
            node.NameE = nd.NameE;
            node.SystemNode = false;
            node.ElementList.Capacity = nd.BoneList.Count;
            for ( int i = 0; i < nd.BoneList.Count; i++ )
            {
                node.ElementList.Add( new PmxNode.NodeElement()
                {
                    ElementType = PmxNode.ElementType.Bone,
                    Index = nd.BoneList[ i ],
                } );
            }

            return node;
        }

        public static PmxBody BodyToPmx( PMD_Body bd )
        {
            PmxBody bx = new PmxBody();

            bx.Name = bd.Name;
            bx.Bone = bd.Bone;
            bx.Group = bd.Group;
            // Only as many collision flags as both arrays hold are copied; the rest keep their
            // current values.
            for ( int i = 0; i < Math.Min( bd.PassGroup.Length, bx.PassGroup.Flags.Length ); i++ )
            {
                bx.PassGroup.Flags[ i ] = bd.PassGroup[ i ];
            }
            // The shape and mode are carried over by numeric value.
            bx.BoxType = (PmxBody.BoxKind)bd.BoxType;
            bx.BoxSize = bd.BoxSize;
            bx.Position = bd.Position;
            bx.Rotation = bd.Rotation;
            bx.Mass = bd.Mass;
            bx.PositionDamping = bd.PositionDamping;
            bx.RotationDamping = bd.RotationDamping;
            bx.Restitution = bd.Restitution;
            bx.Friction = bd.Friction;
            bx.Mode = (PmxBody.ModeType)bd.Mode;

            return bx;
        }

        /// <summary>
        /// Copies joint fields one to one, keeping body indices, which stay valid because bodies
        /// are converted in the same order.
        /// </summary>
        public static PmxJoint JointToPmx( PMD_Joint jd )
        {
            return new PmxJoint()
            {
                Name = jd.Name,
                BodyA = jd.BodyA,
                BodyB = jd.BodyB,

                Position = jd.Position,
                Rotation = jd.Rotation,

                Limit_MoveLow = jd.Limit_MoveLow,
                Limit_MoveHigh = jd.Limit_MoveHigh,
                Limit_AngleLow = jd.Limit_AngleLow,
                Limit_AngleHigh = jd.Limit_AngleHigh,

                SpConst_Move = jd.SpConst_Move,
                SpConst_Rotate = jd.SpConst_Rotate,
            };
        }


        /// <summary>
        /// PMX形式からPMD形式へ変換する
        /// </summary>
        /// <param name="pmx">変換するPMXデータ</param>
        /// <returns>PMD形式の変換データ</returns>
        public static MMD_Pmd PmxToPmd( PmxS pmx )
        {
            MMD_Pmd pmd = new MMD_Pmd();

            UpdatePmd( pmd, pmx );

            return pmd;
        }

        /// <summary>
        /// Rebuilds a PMD model from a PMX model, the reverse of UpdatePmx. Vertices, faces, bodies
        /// and joints map one to one. Toon names are gathered model-wide into PMD's fixed toon
        /// table before materials are converted, because each material only stores a toon number.
        /// Bones are converted first, and IK entries are collected from IK bones before their
        /// targets and links are re-kinded. Non-vertex morphs are skipped, so morph references are
        /// remapped through a table.
        /// </summary>
        public static void UpdatePmd( MMD_Pmd pmd, PmxS pmx )
        {
            pmd.Clear();

            pmd.Header.ModelName = pmx.ModelInfo.ModelName;
            pmd.Header.ModelNameE = pmx.ModelInfo.ModelNameE;
            pmd.Header.Comment = pmx.ModelInfo.Comment;
            pmd.Header.CommentE = pmx.ModelInfo.CommentE;
            pmd.EnglishFlag = IsEnableNameE( pmx );

            pmd.VertexList.Capacity = pmx.VertexList.Count;
            for ( int i = 0; i < pmx.VertexList.Count; i++ )
            {
                pmd.VertexList.Add( VertexToPmd( pmx.VertexList[ i ] ) );
            }

            pmd.FaceList.Capacity = pmx.FaceList.Count;
            pmd.FaceList.AddRange( pmx.FaceList );

            PmxLib.SystemToon sysToon = new PmxLib.SystemToon();
            // GetToonInfo decides the shared toon names and, by material position, the toon number
            // each material uses.
            PmxLib.SystemToon.ToonInfo toonInfo = sysToon.GetToonInfo( pmx.MaterialList );
            pmd.IsToonRejection = toonInfo.IsRejection;
            // Only as many names as both tables hold are copied.
            int numToon = Math.Min( pmd.ToonNames.Length, toonInfo.ToonNames.Length );
            for ( int i = 0; i < numToon; i++ )
            {
                pmd.ToonNames[ i ].Name = toonInfo.ToonNames[ i ];
            }
            pmd.MaterialList.Capacity = pmx.MaterialList.Count;
            for ( int i = 0; i < pmx.MaterialList.Count; i++ )
            {
                pmd.MaterialList.Add( MaterialToPmd( pmx.MaterialList[ i ], toonInfo.MaterialToon[ i ] ) );
            }

            List<PMD_IK> ikElementList = new List<PMD_IK>();
            pmd.BoneList.Capacity = pmx.BoneList.Count;
            for ( int i = 0; i < pmx.BoneList.Count; i++ )
            {
                PMD_IK ik;
                pmd.BoneList.Add( BoneToPmd( pmx.BoneList, i, out ik ) );
                // IK entries are collected in bone order, so the PMD IK list follows the PMX bone
                // order.
                if ( pmd.BoneList[ i ].Kind == PMD_Bone.KindType.IK && ik != null )
                    ikElementList.Add( ik );
            }
            // Targets and links are re-kinded only after all bones exist, because they can have
            // higher indices than their IK bone. A bone named by several chains keeps whichever
            // kind is written last.
            for ( int i = 0; i < ikElementList.Count; i++ )
            {
                PMD_IK ik = ikElementList[ i ];
                pmd.BoneList[ ik.Target ].Kind = PMD_Bone.KindType.IKTo;
                for ( int p = 0; p < ik.LinkList.Count; p++ )
                {
                    pmd.BoneList[ ik.LinkList[ p ] ].Kind = PMD_Bone.KindType.IKLink;
                }
                pmd.IKList.Add( ik );
            }

            // Maps each kept PMX morph to its new PMD skin index. Example: morphs [vertex A, group
            // B, vertex C] give A to 0 and C to 1.
            Dictionary<PmxMorph, int> skinDic = new Dictionary<PmxMorph, int>();
            pmd.SkinList.Capacity = pmx.MorphList.Count;
            for ( int i = 0; i < pmx.MorphList.Count; i++ )
            {
                PMD_Skin skin = MorphToPmd( pmx.MorphList[ i ] );
                if ( skin != null )
                {
                    skinDic.Add( pmx.MorphList[ i ], pmd.SkinList.Count );
                    pmd.SkinList.Add( skin );
                }
            }

            // The index manager is run over the morphs before FrameExpressionToPmd, which looks up
            // elements through their RefMorph against skinDic.
            PmxObjectIndexManager pmxIndexManager = new PmxObjectIndexManager();
            pmxIndexManager.CreateTable_IxToRef( pmx, PmxObjectIndexManager.ObjectType.Morph );
            pmxIndexManager.UpdateRef( pmx, PmxObjectIndexManager.ObjectType.Morph );
            List<int> expList = FrameExpressionToPmd( pmx.NodeList, skinDic );
            pmd.FrameWindow.ExpressionList.Clear();
            pmd.FrameWindow.ExpressionList.AddRange( expList );

            for ( int i = 0; i < pmx.NodeList.Count; i++ )
            {
                // System nodes are not copied as frame nodes; morph elements from all nodes were
                // already gathered into the expression list.
                if ( pmx.NodeList[ i ].SystemNode )
                    continue;
                pmd.FrameWindow.NodeList.Add( FrameNodeToPmd( pmx.NodeList[ i ] ) );
            }

            pmd.BodyList.Capacity = pmx.BodyList.Count;
            for ( int i = 0; i < pmx.BodyList.Count; i++ )
            {
                pmd.BodyList.Add( BodyToPmd( pmx.BodyList[ i ] ) );
            }
            pmd.JointList.Capacity = pmx.JointList.Count;
            for ( int i = 0; i < pmx.JointList.Count; i++ )
            {
                pmd.JointList.Add( JointToPmd( pmx.JointList[ i ] ) );
            }
        }

        /// <summary>
        /// Returns true if the model, any bone, any node or any morph whose IsVertex is true has a
        /// non-empty English name or comment. Other morphs are ignored, matching MorphToPmd, which
        /// drops non-vertex morphs. Materials, bodies and joints are not checked.
        /// </summary>
        public static bool IsEnableNameE( PmxS pmx )
        {
            if ( !string.IsNullOrEmpty( pmx.ModelInfo.ModelNameE ) || !string.IsNullOrEmpty( pmx.ModelInfo.CommentE ) )
                return true;

            for ( int i = 0; i < pmx.BoneList.Count; i++ )
            {
                if ( !string.IsNullOrEmpty( pmx.BoneList[ i ].NameE ) )
                    return true;
            }
            for ( int i = 0; i < pmx.MorphList.Count; i++ )
            {
                if ( !pmx.MorphList[ i ].IsVertex )
                    continue;
                if ( !string.IsNullOrEmpty( pmx.MorphList[ i ].NameE ) )
                    return true;
            }
            for ( int i = 0; i < pmx.NodeList.Count; i++ )
            {
                if ( !string.IsNullOrEmpty( pmx.NodeList[ i ].NameE ) )
                    return true;
            }
            return false;
        }

        /// <summary>
        /// PMX 頂点データからPMD頂点データ作成
        /// </summary>
        /// <param name="vx">PMX 頂点データ</param>
        /// <returns>PMD 頂点データ</returns>
        public static PMD_Vertex VertexToPmd( PmxVertex vx )
        {
            PMD_Vertex vd = new PMD_Vertex();

            vd.Position = vx.Position;
            vd.Normal = vx.Normal;
            vd.UV = vx.UV;

            // The weight reordering and BDEF2 normalization run on the object returned by Clone,
            // not on vx.
            PmxVertex n = vx.Clone();
            n.NormalizeWeightOrder();
            n.NormalizeWeightSum_BDEF2();

            vd.Bone[ 0 ] = n.Weight[ 0 ].Bone;
            vd.Bone[ 1 ] = n.Weight[ 1 ].Bone;
            // Negative bone indices are clamped to 0.
            if ( vd.Bone[ 0 ] < 0 ) vd.Bone[ 0 ] = 0;
            if ( vd.Bone[ 1 ] < 0 ) vd.Bone[ 1 ] = 0;
            // NWeight is clamped into the PMD range 0 to 100. Example: 120 becomes 100 and -5
            // becomes 0.
            vd.Weight = n.NWeight;
            vd.Weight = ( vd.Weight < 0 ) ? 0 : vd.Weight;
            vd.Weight = ( vd.Weight > 100 ) ? 100 : vd.Weight;
            // Only an edge scale of exactly 0 sets the no-edge flag; any other scale, such as 0.5,
            // keeps the edge.
            vd.NonEdgeFlag = ( n.EdgeScale == 0f );

            return vd;
        }

        /// <summary>
        /// PMXマテリアルデータからPMDマテリアルデータ作成
        /// </summary>
        /// <param name="mx">PMXマテリアルデータ</param>
        /// <param name="toonNo">PMD Toon番号</param>
        /// <returns>PMDマテリアルデータ</returns>
        public static PMD_Material MaterialToPmd( PmxMaterial mx, int toonNo )
        {
            PMD_Material md = new PMD_Material();
            md.Name = mx.Name;
            md.Diffuse = mx.Diffuse;
            md.Ambient = mx.Ambient;
            md.Specular = mx.Specular;
            md.Shininess = mx.Power;

            // PMD has a single edge flag, which is set if either Edge or Shadow is on.
            md.Edge = mx.GetFlag( PmxMaterial.MaterialFlags.Edge ) || mx.GetFlag( PmxMaterial.MaterialFlags.Shadow );

            // Setting alpha to 0.99 keeps a double-sided material below 1, so MaterialToPmx turns
            // DrawBoth back on.
            if ( mx.GetFlag( PmxMaterial.MaterialFlags.DrawBoth ) && md.Diffuse.Alpha >= 1.0f )
            {
                md.Diffuse.Alpha = 0.99f;
            }
            // This runs after the double-sided step and overrides it. Alpha 0.98 is the value
            // MaterialToPmx reads as self-shadow off, and since it is below 1, DrawBoth also comes
            // back on.
            if ( !mx.GetFlag( PmxMaterial.MaterialFlags.SelfShadow ) || !mx.GetFlag( PmxMaterial.MaterialFlags.SelfShadowMap ) )
            {
                md.Diffuse.Alpha = 0.98f;
            }

            md.TextureFileName = mx.Tex;
            md.SphereFileName = mx.Sphere;
            if ( string.IsNullOrEmpty( md.SphereFileName ) )
            {
                md.SphereMode = PMD_Material.SphereModeType.None;
            }
            else
            {
                md.SphereMode = ( mx.SphereMode == PmxMaterial.SphereModeType.Add )
                    ? PMD_Material.SphereModeType.Add
                    : PMD_Material.SphereModeType.Mul;
            }
            // toonNo comes from the model-wide toon table built in UpdatePmd.
            md.ToonNo = toonNo;

            md.FaceVertexCount = (uint)mx.FaceCount;

            return md;
        }

        public static PMD_Bone BoneToPmd( List<PmxBone> bxList, int index, out PMD_IK ik )
        {
            PmxBone bx = bxList[ index ];
            PMD_Bone bd = new PMD_Bone();
            ik = null;

            bd.Name = bx.Name;
            bd.NameE = bx.NameE;
            bd.Position = bx.Position;
            bd.Parent = bx.Parent;

            // PMD uses 0 for no tail, so a tail of 0 or below, or a bone whose ToBone flag is off,
            // is stored as 0.
            if ( bx.GetFlag( PmxBone.BoneFlags.ToBone ) )
            {
                bd.To = ( bx.To_Bone > 0 ) ? bx.To_Bone : 0;
            }
            else
            {
                bd.To = 0;
            }

            // The kind is inferred from flags, and the switch then fills the fields that PMD
            // reuses for that kind.
            bd.Kind = GetNearPmdBoneKind( bx );

            switch ( bd.Kind )
            {
                case PMD_Bone.KindType.IK:
                    ik = new PMD_IK();
                    if ( bx.IK != null )
                    {
                        ik.IK = index;
                        ik.Target = bx.IK.Target;
                        ik.LoopCount = bx.IK.LoopCount;
                        // This is the inverse of the factor 4 used in NormalizeIK. Example: Angle
                        // 2.0 gives 0.5.
                        ik.LimitOnce = bx.IK.Angle * 0.25f;
                        ik.LinkList.Capacity = bx.IK.LinkList.Count;
                        for ( int i = 0; i < bx.IK.LinkList.Count; i++ )
                        {
                            // Only the link bone indices are kept; link angle limits have no place
                            // in PMD_IK.
                            ik.LinkList.Add( bx.IK.LinkList[ i ].Bone );
                        }
                    }
                    break;

                case PMD_Bone.KindType.RotateEffect:
                    bd.IKNum = bx.AppendParent;
                    break;

                case PMD_Bone.KindType.RotateRatio:
                    bd.To = bx.AppendParent;
                    // The ratio is stored as a truncated percentage. Example: 0.375 gives 37.
                    bd.IKNum = (int)( bx.AppendRatio * 100 );
                    break;

                case PMD_Bone.KindType.Twist:
                    // Twist bones keep their tail even when ToBone is off, because NormalizeTwist
                    // rebuilds the axis from it. Unlike the rule above, an index of 0 is kept
                    // here.
                    bd.To = ( bx.To_Bone >= 0 ) ? bx.To_Bone : 0;
                    break;
            }

            return bd;
        }

        /// <summary>
        /// Chooses a PMD kind by checking flags in a fixed priority: IK role first, then append
        /// rotation, fixed axis, hidden and translation, with plain rotation last. Append rotation
        /// gives RotateEffect only with a nonzero Level and a ratio of exactly 1; otherwise it
        /// gives RotateRatio. Example: a hidden translatable bone becomes Unvisible, because
        /// visibility is checked before translation.
        /// </summary>
        public static PMD_Bone.KindType GetNearPmdBoneKind( PmxBone bx )
        {
            if ( bx.GetFlag( PmxBone.BoneFlags.IK ) || ( bx.IKKind == PmxBone.IKKindType.IK ) )
                return PMD_Bone.KindType.IK;
            if ( bx.IKKind == PmxBone.IKKindType.Target )
                return PMD_Bone.KindType.IKTo;
            if ( bx.IKKind == PmxBone.IKKindType.Link )
                return PMD_Bone.KindType.IKLink;

            if ( bx.GetFlag( PmxBone.BoneFlags.AppendRotation ) )
            {
                if ( bx.Level == 0 || bx.AppendRatio != 1.0f )
                    return PMD_Bone.KindType.RotateRatio;
                else
                    return PMD_Bone.KindType.RotateEffect;
            }

            if ( bx.GetFlag( PmxBone.BoneFlags.FixAxis ) )
                return PMD_Bone.KindType.Twist;

            if ( !bx.GetFlag( PmxBone.BoneFlags.Visible ) )
                return PMD_Bone.KindType.Unvisible;

            if ( bx.GetFlag( PmxBone.BoneFlags.Translation ) )
                return PMD_Bone.KindType.RotateMove;

            return PMD_Bone.KindType.Rotate;
        }

        /// <summary>
        /// Packs the append data of a bone into PMD fields, the reverse of SetPmxBoneFromKind. For
        /// RotateEffect the append parent goes to ikNum. For RotateRatio the parent goes to `to`
        /// and the ratio goes to ikNum as a truncated percentage. Other kinds leave both at -1 and
        /// return false; the result tells whether effect data was filled.
        /// </summary>
        public static bool GetPmdBonePara( PmxBone bone, PMD_Bone.KindType kind, out int to, out int ikNum )
        {
            bool needEffectData = false;
            to = -1;
            ikNum = -1;

            switch ( kind )
            {
                default:
                    break;
                case PMD_Bone.KindType.RotateEffect:
                    ikNum = bone.AppendParent;
                    needEffectData = true;
                    break;
                case PMD_Bone.KindType.RotateRatio:
                    to = bone.AppendParent;
                    ikNum = (int)( bone.AppendRatio * 100 );
                    needEffectData = true;
                    break;
            }

            return needEffectData;
        }

        public static PMD_Skin MorphToPmd( PmxMorph mx )
        {
            // Only vertex morphs are converted; any other kind returns null, and UpdatePmd leaves
            // it out of the skin list.
            if ( mx.Kind != PmxMorph.OffsetKind.Vertex )
                return null;

            PMD_Skin md = new PMD_Skin();

            md.Name = mx.Name;
            md.NameE = mx.NameE;
            md.Category = mx.Panel;
            md.VertexList.Capacity = mx.OffsetList.Count;
            for ( int i = 0; i < mx.OffsetList.Count; i++ )
            {
                PmxVertexMorph vm = mx.OffsetList[ i ] as PmxVertexMorph;
                md.VertexList.Add( new PMD_Skin.SkinVertex()
                {
                    Index = vm.Index,
                    Offset = vm.Offset
                } );
            }
            return md;
        }

        /// <summary>
        /// Collects, across all nodes in order, the PMD skin index of each morph element whose
        /// referenced morph is in the table. Elements whose morph was dropped are skipped, and a
        /// morph listed in several nodes appears once per occurrence.
        /// </summary>
        public static List<int> FrameExpressionToPmd( List<PmxNode> nodeList, Dictionary<PmxMorph, int> pxTable )
        {
            List<int> expList = new List<int>();

            for ( int i = 0; i < nodeList.Count; i++ )
            {
                PmxNode node = nodeList[ i ];
                for ( int p = 0; p < node.ElementList.Count; p++ )
                {
                    PmxNode.NodeElement e = node.ElementList[ p ];
                    if ( e.ElementType == PmxNode.ElementType.Morph && pxTable.ContainsKey( e.RefMorph ) )
                    {
                        expList.Add( pxTable[ e.RefMorph ] );
                    }
                }
            }

            return expList;
        }

        /// <summary>
        /// Keeps only the bone elements of a node, because the PMD node has only a bone list; morph
        /// elements are dropped.
        /// </summary>
        public static PMD_FrameWindow.FrameNode FrameNodeToPmd( PmxNode nx )
        {
            PMD_FrameWindow.FrameNode md = new PMD_FrameWindow.FrameNode();
            md.Name = nx.Name;
            md.NameE = nx.NameE;
            md.BoneList.Capacity = nx.ElementList.Count;
            for ( int i = 0; i < nx.ElementList.Count; i++ )
            {
                if ( nx.ElementList[ i ].ElementType == PmxNode.ElementType.Bone )
                {
                    md.BoneList.Add( nx.ElementList[ i ].Index );
                }
            }
            return md;
        }

        /// <summary>
        /// Makes the expression node list each morph once. Repeated references to the same morph
        /// are removed after the first, and every morph not yet referenced is appended. remove and
        /// add report the counts. With no expression node, both stay 0 and nothing changes.
        /// </summary>
        public static void NormalizeExpList( PmxS pmx, out int remove, out int add )
        {
            remove = 0;
            add = 0;

            if ( pmx.ExpNode == null )
                return;

            // References are refreshed first so that duplicates are detected by morph object
            // rather than by index.
            pmx.UpdateRef( PmxObjectIndexManager.ObjectType.Morph );
            int count = pmx.ExpNode.ElementList.Count;
            Dictionary<PmxLib.PmxMorph, int> table = new Dictionary<PmxLib.PmxMorph, int>( count );
            List<int> list = new List<int>( count );
            for ( int i = 0; i < count; i++ )
            {
                PmxNode.NodeElement e = pmx.ExpNode.ElementList[ i ];
                if ( e.RefMorph != null )
                {
                    if ( table.ContainsKey( e.RefMorph ) )
                        list.Add( i );
                    else
                        table.Add( e.RefMorph, i );
                }
            }
            if ( list.Count > 0 )
            {
                // Positions were collected in ascending order, so removing from the back keeps the
                // rest valid. Example: duplicates at 2 and 5 remove 5 first, then 2.
                for ( int i = list.Count - 1; i >= 0; i-- )
                {
                    pmx.ExpNode.ElementList.RemoveAt( list[ i ] );
                    remove++;
                }
            }

            PmxLib.PmxMorph[] morphes = pmx.EnumMorph().ToArray();
            for ( int i = 0; i < morphes.Length; i++ )
            {
                PmxLib.PmxMorph mx = morphes[ i ];
                if ( !table.ContainsKey( mx ) )
                {
                    // A new element uses the morph's position in EnumMorph as its Index; morphs
                    // already found through RefMorph are in the table and are not added again.
                    pmx.ExpNode.ElementList.Add( new PmxNode.NodeElement()
                    {
                        ElementType = PmxNode.ElementType.Morph,
                        Index = i,
                    } );
                    add++;
                }
            }
        }
        public static PMD_Body BodyToPmd( PmxBody bx )
        {
            PMD_Body bd = new PMD_Body();
            bd.Name = bx.Name;
            bd.Bone = bx.Bone;
            bd.Group = bx.Group;
            // Only as many collision flags as both arrays hold are copied.
            for ( int i = 0; i < Math.Min( bx.PassGroup.Flags.Length, bd.PassGroup.Length ); i++ )
            {
                bd.PassGroup[ i ] = bx.PassGroup.Flags[ i ];
            }
            bd.BoxType = (PMD_Body.BoxKind)bx.BoxType;
            bd.BoxSize = bx.BoxSize;
            bd.Position = bx.Position;
            bd.Rotation = bx.Rotation;
            bd.Mass = bx.Mass;
            bd.PositionDamping = bx.PositionDamping;
            bd.RotationDamping = bx.RotationDamping;
            bd.Restitution = bx.Restitution;
            bd.Friction = bx.Friction;
            bd.Mode = (PMD_Body.ModeType)bx.Mode;

            return bd;
        }

        /// <summary>
        /// Copies joint fields one to one, keeping body indices, which stay valid because bodies
        /// are converted in the same order.
        /// </summary>
        public static PMD_Joint JointToPmd( PmxJoint jx )
        {
            return new PMD_Joint()
            {
                Name = jx.Name,
                BodyA = jx.BodyA,
                BodyB = jx.BodyB,

                Position = jx.Position,
                Rotation = jx.Rotation,

                Limit_MoveLow = jx.Limit_MoveLow,
                Limit_MoveHigh = jx.Limit_MoveHigh,
                Limit_AngleLow = jx.Limit_AngleLow,
                Limit_AngleHigh = jx.Limit_AngleHigh,

                SpConst_Move = jx.SpConst_Move,
                SpConst_Rotate = jx.SpConst_Rotate,
            };
        }
    }
}
