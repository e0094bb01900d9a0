using System;
using SlimDX;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// 変形中のボーン1本分の状態
    /// Matrices follow SlimDX's row-vector order (v * M). With P the rest position of the bone and
    /// P' that of its parent:
    ///   LocalMatrix     = Scaling(S) * Rotation(R) * Translation(P + T)    (parent's rest space)
    ///   BoneMatrix      = LocalMatrix * Translation(-P') * parent.BoneMatrix (bone space -> model)
    ///   TransformMatrix = Translation(-P) * BoneMatrix                     (rest -> posed, skinning)
    /// The rotation R is Rotation * MorphRotation, then the append (付与) rotation, then the IK
    /// rotation; T is Translation + MorphTranslation + the append translation.
    /// </summary>
    class TransformBoneData
    {
        /// <summary>
        /// IKの状態
        /// </summary>
        public class IKData
        {
            /// <summary>
            /// IKを有効にする
            /// </summary>
            public bool Enable = true;
            /// <summary>
            /// ターゲット（先端）のボーン
            /// </summary>
            public TransformBoneData Target;
            /// <summary>
            /// リンク
            /// </summary>
            public IKLinkData[] Links = new IKLinkData[0];
            /// <summary>
            /// ループ回数
            /// </summary>
            public int LoopCount;
            /// <summary>
            /// 1回の回転の制限角(rad)
            /// </summary>
            public float Angle;
        }

        /// <summary>
        /// IKリンク
        /// </summary>
        public class IKLinkData
        {
            public TransformBoneData Bone;
            public bool IsLimit;
            public Vector3 Low;
            public Vector3 High;
        }

        /// <summary>
        /// 対象ボーン（変形前）
        /// </summary>
        public PmxBone Bone;
        /// <summary>
        /// ボーン番号
        /// </summary>
        public int Index;
        /// <summary>
        /// 親（なければnull）
        /// </summary>
        public TransformBoneData Parent;
        /// <summary>
        /// 付与親（なければnull）
        /// </summary>
        public TransformBoneData AppendParent;
        /// <summary>
        /// 付与率
        /// </summary>
        public float AppendRatio;
        /// <summary>
        /// 回転付与
        /// </summary>
        public bool IsAppendRotation;
        /// <summary>
        /// 移動付与
        /// </summary>
        public bool IsAppendTranslation;
        /// <summary>
        /// IK（IKボーンでなければnull）
        /// </summary>
        public IKData IK;

        /// <summary>
        /// 変形前の位置
        /// </summary>
        public Vector3 Position;

        /// <summary>
        /// 移動量
        /// </summary>
        public Vector3 Translation;
        /// <summary>
        /// 回転
        /// </summary>
        public Quaternion Rotation;
        /// <summary>
        /// 拡大率
        /// </summary>
        public Vector3 Scale;

        /// <summary>
        /// ボーンモーフによる移動量
        /// </summary>
        public Vector3 MorphTranslation;
        /// <summary>
        /// ボーンモーフによる回転
        /// </summary>
        public Quaternion MorphRotation;

        /// <summary>
        /// IKによる回転
        /// </summary>
        public Quaternion IKRotation;
        /// <summary>
        /// 付与による回転（算出値）
        /// </summary>
        public Quaternion AppendRotationValue;
        /// <summary>
        /// 付与による移動量（算出値）
        /// </summary>
        public Vector3 AppendTranslationValue;

        /// <summary>
        /// ローカル行列
        /// </summary>
        public Matrix LocalMatrix;
        /// <summary>
        /// ボーン空間からモデル空間への行列
        /// </summary>
        public Matrix BoneMatrix;
        /// <summary>
        /// 頂点変形用の行列
        /// </summary>
        public Matrix TransformMatrix;

        public TransformBoneData(PmxBone bone, int index)
        {
            Bone = bone;
            Index = index;
            Position = bone.Position;
            MorphRotation = Quaternion.Identity;
            IKRotation = Quaternion.Identity;
            ResetTransform();
        }

        /// <summary>
        /// 変形をリセットする
        /// </summary>
        public void ResetTransform()
        {
            Translation = Vector3.Zero;
            Rotation = Quaternion.Identity;
            Scale = new Vector3(1, 1, 1);
            IKRotation = Quaternion.Identity;
            AppendRotationValue = Quaternion.Identity;
            AppendTranslationValue = Vector3.Zero;
            UpdateLocalMatrix();
            BoneMatrix = LocalMatrix * ParentSpace();
            TransformMatrix = Matrix.Translation(-Position) * BoneMatrix;
        }

        /// <summary>
        /// モーフによる変形をリセットする
        /// </summary>
        public void ResetMorph()
        {
            MorphTranslation = Vector3.Zero;
            MorphRotation = Quaternion.Identity;
        }

        /// <summary>
        /// 変形値を設定する
        /// </summary>
        public void SetTransform(ref Vector3 scale, ref Vector3 translation, ref Quaternion rotation)
        {
            Scale = scale;
            Translation = translation;
            Rotation = rotation;
        }

        /// <summary>
        /// 移動・回転を設定する（拡大はそのまま）
        /// </summary>
        public void SetTransform(ref Vector3 translation, ref Quaternion rotation)
        {
            Translation = translation;
            Rotation = rotation;
        }

        /// <summary>
        /// 付与・IKを含む回転
        /// </summary>
        public Quaternion TotalRotation
        {
            get { return Rotation * MorphRotation * AppendRotationValue * IKRotation; }
        }

        /// <summary>
        /// 付与を含む移動量
        /// </summary>
        public Vector3 TotalTranslation
        {
            get { return Translation + MorphTranslation + AppendTranslationValue; }
        }

        /// <summary>
        /// 付与の算出（付与親は先に計算済みであること）
        /// </summary>
        public void UpdateAppend()
        {
            AppendRotationValue = Quaternion.Identity;
            AppendTranslationValue = Vector3.Zero;
            if (AppendParent == null || AppendParent == this) return;
            if (IsAppendRotation)
            {
                // 付与親の回転（付与親自身の付与・IKを含む）を付与率で補間する
                Quaternion q = AppendParent.Rotation * AppendParent.MorphRotation * AppendParent.AppendRotationValue * AppendParent.IKRotation;
                AppendRotationValue = Quaternion.Slerp(Quaternion.Identity, q, AppendRatio);
            }
            if (IsAppendTranslation)
            {
                AppendTranslationValue = (AppendParent.Translation + AppendParent.MorphTranslation + AppendParent.AppendTranslationValue) * AppendRatio;
            }
        }

        /// <summary>
        /// 変形値からローカル行列を作る
        /// </summary>
        public void UpdateLocalMatrix()
        {
            LocalMatrix = Matrix.Scaling(Scale) * Matrix.RotationQuaternion(TotalRotation) * Matrix.Translation(Position + TotalTranslation);
        }

        /// <summary>
        /// 親の空間（親の変形前位置を原点とする）からモデル空間への行列
        /// </summary>
        public Matrix ParentSpace()
        {
            if (Parent == null) return Matrix.Identity;
            return Matrix.Translation(-Parent.Position) * Parent.BoneMatrix;
        }

        /// <summary>
        /// 行列を更新する（親は計算済みであること）
        /// </summary>
        public void UpdateMatrix()
        {
            UpdateLocalMatrix();
            BoneMatrix = LocalMatrix * ParentSpace();
            TransformMatrix = Matrix.Translation(-Position) * BoneMatrix;
        }

        /// <summary>
        /// 変形後のボーン位置
        /// </summary>
        public Vector3 GetTransformedBonePosition()
        {
            return new Vector3(BoneMatrix.M41, BoneMatrix.M42, BoneMatrix.M43);
        }

        /// <summary>
        /// BoneMatrix（物理演算などで直接設定されたもの）からローカル行列と頂点変形用行列を作り直す
        /// </summary>
        public void ReParameter_LocalFromTransform()
        {
            LocalMatrix = BoneMatrix * Matrix.Invert(ParentSpace());
            TransformMatrix = Matrix.Translation(-Position) * BoneMatrix;
        }

        /// <summary>
        /// ローカル行列から変形値（拡大・回転・移動）を作り直す
        /// </summary>
        public void ReParameter_FromLocal()
        {
            Vector3 s;
            Quaternion q;
            Vector3 t;
            DecomposeMatrix(ref LocalMatrix, out s, out q, out t);
            Scale = s;
            // 付与・モーフ・IKの分を除いてユーザーの変形値にする
            Quaternion extra = MorphRotation * AppendRotationValue * IKRotation;
            Rotation = q * Inverse(extra);
            Rotation.Normalize();
            Translation = t - Position - MorphTranslation - AppendTranslationValue;
        }

        /// <summary>
        /// 逆回転
        /// </summary>
        public static Quaternion Inverse(Quaternion q)
        {
            q.Invert();
            return q;
        }

        /// <summary>
        /// 拡大・回転・移動への分解（せん断のない行列）
        /// </summary>
        public static void DecomposeMatrix(ref Matrix m, out Vector3 scale, out Quaternion rotation, out Vector3 translation)
        {
            translation = new Vector3(m.M41, m.M42, m.M43);
            Vector3 r1 = new Vector3(m.M11, m.M12, m.M13);
            Vector3 r2 = new Vector3(m.M21, m.M22, m.M23);
            Vector3 r3 = new Vector3(m.M31, m.M32, m.M33);
            scale = new Vector3(r1.Length(), r2.Length(), r3.Length());
            if (scale.X != 0) r1 /= scale.X;
            if (scale.Y != 0) r2 /= scale.Y;
            if (scale.Z != 0) r3 /= scale.Z;
            Matrix rm = Matrix.Identity;
            rm.M11 = r1.X; rm.M12 = r1.Y; rm.M13 = r1.Z;
            rm.M21 = r2.X; rm.M22 = r2.Y; rm.M23 = r2.Z;
            rm.M31 = r3.X; rm.M32 = r3.Y; rm.M33 = r3.Z;
            rotation = Quaternion.RotationMatrix(rm);
            rotation.Normalize();
        }
    }
}
