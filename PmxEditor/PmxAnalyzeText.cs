/*
 * Builds a plain-text diagnostic report for a PMX model from the results held in a PmxAnalyzeData.
 * The report has sections for system, model info, vertices, faces, materials, bones, morphs,
 * display frames, rigid bodies, joints and soft bodies, in that fixed order. Each check becomes
 * one line in the form label, value, then a verdict: "○ OK", a "△" advisory, or "× Bad!". The
 * overload that takes a raw PmxS only wraps it in a new PmxAnalyzeData and passes it to the
 * overload that takes analyzed data, which does all the formatting.
 */
using System;
using System.Linq;
using System.Text;

namespace PmxEditor
{
    /// <summary>
    /// Holds no state, so both methods can be called repeatedly and in any order.
    /// </summary>
    static class PmxAnalyzeText
    {
        /// <summary>
        /// 情報テキスト取得
        /// </summary>
        public static string InfoText(PmxS pmx)
        {
            // A caller that already has a PmxAnalyzeData for this model can call the other
            // overload directly and avoid building a second one.
            return InfoText(new PmxAnalyzeData(pmx));
        }

        /// <summary>
        /// 情報テキスト取得(解析済み)
        /// </summary>
        public static string InfoText(PmxAnalyzeData data)
        {
            // All report lines are collected here and joined only once, at the return.
            StringBuilder sb = new StringBuilder();

            // Some printed values come from the model itself, such as the UV count, model name and
            // bone count. Every verdict comes from flags or arrays on data.
            PmxS pmx = data.AnalyzePmx;

            // Turns an index array into a bracketed, comma-separated list, so {3, 7} becomes
            // "(3,7)". It is only called inside the Bad or advisory branches, where the array has
            // at least one element.
            Func<int[], string> funcIntText = ix => "(" + string.Join(",", ix) + ")";

            sb.AppendLine("■系统");
            // Boolean checks read inverted: a false flag such as BadUVACount prints OK, and true
            // prints the message.
            sb.AppendLine("追加UV数 : " + pmx.Header.ElementFormat.UVACount + " | ... " + (!data.BadUVACount ? "○ OK" : "× Bad! 追加UV并不正确."));


            sb.AppendLine();
            sb.AppendLine("■模型信息");
            // The model name is printed as stored, so an empty name still produces the line with
            // an empty value, followed by the △ warning.
            sb.AppendLine("模型名 : " + pmx.ModelInfo.ModelName + " | ... " + (!data.ModelNameEmpty ? "○ OK" : "△ 模型名空了."));
            // The comment text itself is never written out; the line shows a fixed mask, and only
            // its emptiness flag picks the verdict.
            sb.AppendLine("注释 : (*******) | ... " + (!data.CommentEmpty ? "○ OK" : "△ 注释空了."));

            sb.AppendLine();
            sb.AppendLine("■頂点");
            // Count checks use <= 0, so zero prints OK and any positive count prints the Bad
            // message with the count shown first.
            sb.AppendLine("不正确法线数 : " + data.InvalidNormalCount + " | ... " + (data.InvalidNormalCount <= 0 ? "○ OK" : "× Bad! 请修正不正确法线."));
            sb.AppendLine("不正确权重数 : " + data.InvalidWeightCount + " | ... " + (data.InvalidWeightCount <= 0 ? "○ OK" : "× Bad! 请进行权重标准化."));
            sb.AppendLine("未設定SDEF値 : " + data.SDEFEmptyCount + " | ... " + (data.SDEFEmptyCount <= 0 ? "○ OK" : "× Bad! SDEF关联的修正是必须的."));
            sb.AppendLine("SDEF顶点不正确骨骼参照数 : " + data.SDEFBadBoneRefferCount + " | ... " + (data.SDEFBadBoneRefferCount <= 0 ? "○ OK" : "× Bad! SDEF关联修正(亦或者BDEF2化)是必须的."));
            // Vertices not referenced by any face only raise a △ advisory, unlike the other vertex
            // checks, which are marked Bad.
            sb.AppendLine("单独(面非参照)頂点数 : " + data.NonRefFaceVertexCount + " | ... " + (data.NonRefFaceVertexCount <= 0 ? "○ OK" : "△ 单独(面非参照)顶点修正是可能的."));


            sb.AppendLine();
            sb.AppendLine("■面");
            sb.AppendLine("不正确参照頂点数 : " + data.BadRefFaceCount + " | ... " + (data.BadRefFaceCount <= 0 ? "○ OK" : "× Bad! 请修正面的顶点参照."));
            // The printed count is divided by 3 with integer division, so 6 prints as 2 and 4
            // prints as 1. The verdict tests the undivided value, so any positive raw count
            // selects the Bad text.
            sb.AppendLine("不正确面数 : " + data.BadFaceCount / 3 + " | ... " + (data.BadFaceCount <= 0 ? "○ OK" : "× Bad! 请进行不正确面的修正."));
            // Uses the same divide-by-3 display and undivided verdict as the line above.
            sb.AppendLine("重複面数 : " + data.DupliFaceCount / 3 + " | ... " + (data.DupliFaceCount <= 0 ? "○ OK" : "△ 重复面的修正是可能的."));

            sb.AppendLine();
            sb.AppendLine("■材質");
            // For index-array checks the count is the array length. When it is nonzero, the
            // message and the list go into a single AppendLine, separated by Environment.NewLine.
            // For example, {0, 4} yields a second line "(0,4)".
            sb.AppendLine("材質名未設定 : " + data.NameEmptyMaterials.Length + " | ... " + (data.NameEmptyMaterials.Length <= 0 ? "○ OK" : "△ 以下材质的名称未设定." + Environment.NewLine + funcIntText(data.NameEmptyMaterials)));
            // Duplicate material names are marked Bad, while missing names above are only
            // advisory.
            sb.AppendLine("材質名重複数 : " + data.NameDupliMaterials.Length + " | ... " + (data.NameDupliMaterials.Length <= 0 ? "○ OK" : "× Bad! 以下材质的名称重复了." + Environment.NewLine + funcIntText(data.NameDupliMaterials)));
            sb.AppendLine("不包含面的材质 : " + data.NonFaceMaterials.Length + " | ... " + (data.NonFaceMaterials.Length <= 0 ? "○ OK" : "△ 以下材质不包含面." + Environment.NewLine + funcIntText(data.NonFaceMaterials)));
            sb.AppendLine("材质质地无效的材质 : " + data.NonExistTexMaterials.Length + " | ... " + (data.NonExistTexMaterials.Length <= 0 ? "○ OK" : "× Bad! 以下材质的材质质地不存在." + Environment.NewLine + funcIntText(data.NonExistTexMaterials)));
            sb.AppendLine("高光贴图材质质地是无效材质 : " + data.NonExistSphereTexMaterials.Length + " | ... " + (data.NonExistSphereTexMaterials.Length <= 0 ? "○ OK" : "× Bad! 以下材质的高光贴图材质质地不存在." + Environment.NewLine + funcIntText(data.NonExistSphereTexMaterials)));
            sb.AppendLine("高光贴图设定是无效材质 : " + data.NoneSphereModeMaterials.Length + " | ... " + (data.NoneSphereModeMaterials.Length <= 0 ? "○ OK" : "× Bad! 以下の材質はスフィア設定が無効になっています." + Environment.NewLine + funcIntText(data.NoneSphereModeMaterials)));
            sb.AppendLine("Toon材质质地无效材质 : " + data.NonExistToonTexMaterials.Length + " | ... " + (data.NonExistToonTexMaterials.Length <= 0 ? "○ OK" : "× Bad! 以下材质的Toon材质质地不存在." + Environment.NewLine + funcIntText(data.NonExistToonTexMaterials)));
            // The value shown is the material face total divided by 3. The verdict comes from the
            // separate InvalidMaterialSumFace flag, not from that number.
            sb.AppendLine("材质面的总数 : " + data.MaterialSumFaceCount / 3 + " | ... " + (!data.InvalidMaterialSumFace ? "○ OK" : "× Bad! 材质的面总数与面数不一致."));

            sb.AppendLine();
            sb.AppendLine("■骨骼");
            // The count comes straight from pmx.BoneList, but OK or Bad is decided only by
            // ZeroBone.
            sb.AppendLine("骨骼数 : " + pmx.BoneList.Count + " | ... " + (!data.ZeroBone ? "○ OK" : "× Bad! 没有骨骼(无法运转)."));
            sb.AppendLine("骨骼名未設定 : " + data.NameEmptyBones.Length + " | ... " + (data.NameEmptyBones.Length <= 0 ? "○ OK" : "× Bad! 以下骨骼的名称未设定." + Environment.NewLine + funcIntText(data.NameEmptyBones)));
            sb.AppendLine("骨骼名重複数 : " + data.NameDupliBones.Length + " | ... " + (data.NameDupliBones.Length <= 0 ? "○ OK" : "× Bad! 以下骨骼的名称重复了." + Environment.NewLine + funcIntText(data.NameDupliBones)));
            // Lists bones whose parent chain loops back on itself, as collected in
            // IllegalRefferBones.
            sb.AppendLine("循环参照 : " + data.IllegalRefferBones.Length + " | ... " + (data.IllegalRefferBones.Length <= 0 ? "○ OK" : "× Bad! 以下骨骼的骨骼构造变成了循环参照." + Environment.NewLine + funcIntText(data.IllegalRefferBones)));
            // This line and the append-order line below list bones whose parent, or append parent,
            // comes later in deform order than the child.
            sb.AppendLine("系列順序確認 : " + data.IllegalOrderBones.Length + " | ... " + (data.IllegalOrderBones.Length <= 0 ? "○ OK" : "× Bad! 以下骨骼的亲变形顺序比子还要后面(请确认骨骼顺序和变形顺序)." + Environment.NewLine + funcIntText(data.IllegalOrderBones)));
            sb.AppendLine("親参照不正确 : " + data.NullParentBones.Length + " | ... " + (data.NullParentBones.Length <= 0 ? "○ OK" : "× Bad! 以下骨骼的亲骨骼设定不正确." + Environment.NewLine + funcIntText(data.NullParentBones)));
            sb.AppendLine("给予系列順序確認 : " + data.IllegalOrderAppendBones.Length + " | ... " + (data.IllegalOrderAppendBones.Length <= 0 ? "○ OK" : "× Bad! 以下骨骼是给予亲的变形顺序比子还要后面(请确认骨骼顺序和变形顺序)." + Environment.NewLine + funcIntText(data.IllegalOrderAppendBones)));
            sb.AppendLine("给予親参照不正 : " + data.NullParentAppendBones.Length + " | ... " + (data.NullParentAppendBones.Length <= 0 ? "○ OK" : "× Bad! 以下骨骼是给予亲骨骼设定不正确." + Environment.NewLine + funcIntText(data.NullParentAppendBones)));
            // Display-target, append-parent and IK lines follow the same array-length pattern.
            // Each lists the offending bone indices on the next line.
            sb.AppendLine("表示先参照不正 : " + data.NullToBones.Length + " | ... " + (data.NullToBones.Length <= 0 ? "○ OK" : "× Bad! 以下のボーンは表示先ボーン設定が正しくありません." + Environment.NewLine + funcIntText(data.NullToBones)));
            sb.AppendLine("给予親参照不正 : " + data.NullAppendParentBones.Length + " | ... " + (data.NullAppendParentBones.Length <= 0 ? "○ OK" : "× Bad! 以下骨骼是给予亲骨骼设定不正确." + Environment.NewLine + funcIntText(data.NullAppendParentBones)));
            sb.AppendLine("IKTarget参照不正 : " + data.NullIKTargetBones.Length + " | ... " + (data.NullIKTargetBones.Length <= 0 ? "○ OK" : "× Bad! 以下骨骼是IKTarget骨骼设定不正确." + Environment.NewLine + funcIntText(data.NullIKTargetBones)));
            // Lists bones whose IK link settings hold an invalid bone reference, per
            // NullIKLinkBones.
            sb.AppendLine("IKLink参照不正 : " + data.NullIKLinkBones.Length + " | ... " + (data.NullIKLinkBones.Length <= 0 ? "○ OK" : "× Bad! 包含以下骨骼的IKTLink骨骼设定补正不正确." + Environment.NewLine + funcIntText(data.NullIKLinkBones)));

            sb.AppendLine();
            sb.AppendLine("■表情变换");
            sb.AppendLine("表情变换名未設定 : " + data.NameEmptyMorphs.Length + " | ... " + (data.NameEmptyMorphs.Length <= 0 ? "○ OK" : "× Bad! 以下表情变换的名称未设定." + Environment.NewLine + funcIntText(data.NameEmptyMorphs)));
            sb.AppendLine("表情变换名重複数 : " + data.NameDupliMorphs.Length + " | ... " + (data.NameDupliMorphs.Length <= 0 ? "○ OK" : "× Bad! 以下表情变换的名称重复了." + Environment.NewLine + funcIntText(data.NameDupliMorphs)));
            // Lists morphs that contain at least one offset with an invalid reference.
            sb.AppendLine("表情变换偏移参照不正 : " + data.IllegalRefferMorphs.Length + " | ... " + (data.IllegalRefferMorphs.Length <= 0 ? "○ OK" : "× Bad! 包含以下表情变换的偏移要素不正确." + Environment.NewLine + funcIntText(data.IllegalRefferMorphs)));

            sb.AppendLine();
            sb.AppendLine("■表示枠");
            sb.AppendLine("枠名未設定 : " + data.NameEmptyNodes.Length + " | ... " + (data.NameEmptyNodes.Length <= 0 ? "○ OK" : "× Bad! 以下表示枠未设定名称." + Environment.NewLine + funcIntText(data.NameEmptyNodes)));
            sb.AppendLine("枠名重複数 : " + data.NameDupliNodes.Length + " | ... " + (data.NameDupliNodes.Length <= 0 ? "○ OK" : "× Bad! 以下表示枠的名称重复了." + Environment.NewLine + funcIntText(data.NameDupliNodes)));
            // Bones and morphs missing from every display frame only get a △ advisory. Duplicate
            // registrations below are marked Bad.
            sb.AppendLine("未注册骨骼 : " + data.UnregisterNodeBones.Length + " | ... " + (data.UnregisterNodeBones.Length <= 0 ? "○ OK" : "△ 以下骨骼的表示枠没有被注册." + Environment.NewLine + funcIntText(data.UnregisterNodeBones)));
            sb.AppendLine("未注册表情变换 : " + data.UnregisterNodeMorphs.Length + " | ... " + (data.UnregisterNodeMorphs.Length <= 0 ? "○ OK" : "△ 以下表情变换没有被注册在表示枠里." + Environment.NewLine + funcIntText(data.UnregisterNodeMorphs)));
            sb.AppendLine("重复注册骨骼 : " + data.DupliRegisterNodeBones.Length + " | ... " + (data.DupliRegisterNodeBones.Length <= 0 ? "○ OK" : "× Bad! 以下骨骼被重复注册在表示枠里." + Environment.NewLine + funcIntText(data.DupliRegisterNodeBones)));
            sb.AppendLine("重复注册表情变换 : " + data.DupliRegisterNodeMorphs.Length + " | ... " + (data.DupliRegisterNodeMorphs.Length <= 0 ? "○ OK" : "× Bad! 以下表情变换被重复注册在表示枠里." + Environment.NewLine + funcIntText(data.DupliRegisterNodeMorphs)));
            // This line and the next flag frames whose registered bone or morph entries do not
            // point to a valid element.
            sb.AppendLine("注册骨骼参照不正确 : " + data.NullRefferNodeBones.Length + " | ... " + (data.NullRefferNodeBones.Length <= 0 ? "○ OK" : "× Bad! 包含以下表示枠的骨骼并不正确." + Environment.NewLine + funcIntText(data.NullRefferNodeBones)));
            sb.AppendLine("注册表情变换参照不正确 : " + data.NullRefferNodeMorphs.Length + " | ... " + (data.NullRefferNodeMorphs.Length <= 0 ? "○ OK" : "× Bad! 包含以下表示枠的表情变换不正确." + Environment.NewLine + funcIntText(data.NullRefferNodeMorphs)));
            // These last two frame checks print no count, only the verdict from their flags.
            sb.AppendLine("表情枠注册 : ... " + (!data.ContainBoneExpNode ? "○ OK" : "× Bad! 表示枠里被注册表情变换."));
            sb.AppendLine("系统枠状況 : ... " + (!data.IllegalSystemNode ? "○ OK" : "× Bad! Root／表情枠设定不正确."));

            sb.AppendLine();
            sb.AppendLine("■刚体");
            // As with materials, an empty rigid-body name is advisory, while a duplicate name or a
            // bad bone reference is Bad.
            sb.AppendLine("刚体名未設定 : " + data.NameEmptyBodys.Length + " | ... " + (data.NameEmptyBodys.Length <= 0 ? "○ OK" : "△ 以下刚体名称未设定." + Environment.NewLine + funcIntText(data.NameEmptyBodys)));
            sb.AppendLine("刚体名重複数 : " + data.NameDupliBodys.Length + " | ... " + (data.NameDupliBodys.Length <= 0 ? "○ OK" : "× Bad! 以下刚体名称重复了." + Environment.NewLine + funcIntText(data.NameDupliBodys)));
            sb.AppendLine("骨骼参照不正确 : " + data.NullRefferBoneBodys.Length + " | ... " + (data.NullRefferBoneBodys.Length <= 0 ? "○ OK" : "× Bad! 以下刚体的骨骼设定不正确." + Environment.NewLine + funcIntText(data.NullRefferBoneBodys)));

            sb.AppendLine();
            sb.AppendLine("■Joint");
            sb.AppendLine("Joint名未設定 : " + data.NameEmptyJoints.Length + " | ... " + (data.NameEmptyJoints.Length <= 0 ? "○ OK" : "△ 以下Joint的名称未设定." + Environment.NewLine + funcIntText(data.NameEmptyJoints)));
            sb.AppendLine("Joint名重複数 : " + data.NameDupliJoints.Length + " | ... " + (data.NameDupliJoints.Length <= 0 ? "○ OK" : "× Bad! 以下Joint名称重复." + Environment.NewLine + funcIntText(data.NameDupliJoints)));
            // Body A and body B references are checked and listed separately, so one joint index
            // can appear in both lists.
            sb.AppendLine("剛体A参照不正确 : " + data.NullRefferBodyAJoints.Length + " | ... " + (data.NullRefferBodyAJoints.Length <= 0 ? "○ OK" : "× Bad! 以下Joint刚体A设定不正确." + Environment.NewLine + funcIntText(data.NullRefferBodyAJoints)));
            sb.AppendLine("剛体B参照不正确 : " + data.NullRefferBodyBJoints.Length + " | ... " + (data.NullRefferBodyBJoints.Length <= 0 ? "○ OK" : "× Bad! 以下Joint是刚体B设定不正确." + Environment.NewLine + funcIntText(data.NullRefferBodyBJoints)));

            sb.AppendLine();
            sb.AppendLine("■柔体");
            sb.AppendLine("柔体名未設定 : " + data.NameEmptySoftBodys.Length + " | ... " + (data.NameEmptySoftBodys.Length <= 0 ? "○ OK" : "△ 以下柔体名称未设定" + Environment.NewLine + funcIntText(data.NameEmptySoftBodys)));
            sb.AppendLine("柔体名称重复 : " + data.NameDupliSoftBodys.Length + " | ... " + (data.NameDupliSoftBodys.Length <= 0 ? "○ OK" : "× Bad! 以下柔体名称重复." + Environment.NewLine + funcIntText(data.NameDupliSoftBodys)));
            // Soft-body lines list soft-body indices, not the indices of the materials, bodies or
            // vertices they reference.
            sb.AppendLine("材質参照不正确 : " + data.NullRefferMaterialSoftBodys.Length + " | ... " + (data.NullRefferMaterialSoftBodys.Length <= 0 ? "○ OK" : "× Bad! 以下柔体的材质设定不正确." + Environment.NewLine + funcIntText(data.NullRefferMaterialSoftBodys)));
            sb.AppendLine("剛体参照不正确 : " + data.NullRefferBodySoftBodys.Length + " | ... " + (data.NullRefferBodySoftBodys.Length <= 0 ? "○ OK" : "× Bad! 包含以下柔体的刚体参照不正确." + Environment.NewLine + funcIntText(data.NullRefferBodySoftBodys)));
            sb.AppendLine("頂点参照不正确 : " + data.NullRefferVertexSoftBodys.Length + " | ... " + (data.NullRefferVertexSoftBodys.Length <= 0 ? "○ OK" : "× Bad! 包含以下柔体的顶点参照不正确." + Environment.NewLine + funcIntText(data.NullRefferVertexSoftBodys)));
            // Flags soft bodies where an anchor rigid body and a pin vertex are registered on the
            // same vertex.
            sb.AppendLine("不正多重頂点参照不正确 : " + data.DupliRefferVertexSoftBodys.Length + " | ... " + (data.DupliRefferVertexSoftBodys.Length <= 0 ? "○ OK" : "× Bad! 以下柔体是锚点刚体和Pin顶点重复注册在同一顶点上." + Environment.NewLine + funcIntText(data.DupliRefferVertexSoftBodys)));
            // Flags soft bodies whose anchor or pin vertices fall outside the faces of their
            // target material.
            sb.AppendLine("対象材質外頂点参照不正确 : " + data.BadFaceMaterialRefferSoftBodys.Length + " | ... " + (data.BadFaceMaterialRefferSoftBodys.Length <= 0 ? "○ OK" : "× Bad! 以下柔体是包含锚点刚体／Pin顶点的顶点参照不在对象材质范围内." + Environment.NewLine + funcIntText(data.BadFaceMaterialRefferSoftBodys)));

            // Every line, the last included, ends with a newline, so the returned text ends with
            // one.
            return sb.ToString();
        }
    }
}
