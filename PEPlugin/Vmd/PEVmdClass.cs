using System;
using System.Collections.Generic;
using System.Drawing;
using PmxLib;
using PEPlugin.Pmd;
using PEPlugin.SDX;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// 補間曲線。既定は直線。
    /// </summary>
    public class PEVmdIPL : IPEVmdIPL
    {
        public PEVmdIPL()
        {
            SetLinear();
        }

        public PEVmdIPL(IPEVmdIPL ipl)
        {
            X1 = ipl.X1;
            Y1 = ipl.Y1;
            X2 = ipl.X2;
            Y2 = ipl.Y2;
        }

        public int X1 { get; set; }
        public int Y1 { get; set; }
        public int X2 { get; set; }
        public int Y2 { get; set; }

        public void SetLinear()
        {
            // Both control points have X equal to Y, so the curve lies on the diagonal and is
            // linear.
            X1 = 20;
            Y1 = 20;
            X2 = 107;
            Y2 = 107;
        }

        internal VmdIplData ToIplData()
        {
            var d = new VmdIplData();
            d.P1 = new Point(X1, Y1);
            d.P2 = new Point(X2, Y2);
            return d;
        }

        public object Clone()
        {
            return new PEVmdIPL(this);
        }
    }

    /// <summary>
    /// フレームキーの基本クラス。フレーム順に並ぶ。
    /// </summary>
    public abstract class PEVmdFrameKey : IPEVmdFrameKey
    {
        public int FrameIndex { get; set; }

        public int CompareTo(IPEVmdFrameKey other)
        {
            // Only FrameIndex is compared, so keys on the same frame compare equal whatever their
            // bone or morph.
            return FrameIndex.CompareTo(other.FrameIndex);
        }

        public abstract object Clone();
    }

    /// <summary>
    /// ボーンキー
    /// </summary>
    public class PEVmdBoneKey : PEVmdFrameKey, IPEVmdBoneKey
    {
        public PEVmdBoneKey()
        {
            Translation = new V3();
            Rotation = new Q();
            IplX = new PEVmdIPL();
            IplY = new PEVmdIPL();
            IplZ = new PEVmdIPL();
            IplR = new PEVmdIPL();
        }

        public PEVmdBoneKey(IPEVmdBoneKey key)
        {
            FrameIndex = key.FrameIndex;
            BoneIndex = key.BoneIndex;
            // New objects are created for every member, so the copy shares no vector, quaternion
            // or curve with key.
            Translation = new V3(key.Translation);
            Rotation = new Q(key.Rotation);
            IplX = new PEVmdIPL(key.IplX);
            IplY = new PEVmdIPL(key.IplY);
            IplZ = new PEVmdIPL(key.IplZ);
            IplR = new PEVmdIPL(key.IplR);
            PhysicsOff = key.PhysicsOff;
        }

        public int BoneIndex { get; set; }
        public IPEVector3 Translation { get; set; }
        public IPEQuaternion Rotation { get; set; }
        public IPEVmdIPL IplX { get; set; }
        public IPEVmdIPL IplY { get; set; }
        public IPEVmdIPL IplZ { get; set; }
        public IPEVmdIPL IplR { get; set; }
        public bool PhysicsOff { get; set; }

        public int CompareTo(IPEVmdBoneKey other)
        {
            return FrameIndex.CompareTo(other.FrameIndex);
        }

        public override object Clone()
        {
            return new PEVmdBoneKey(this);
        }
    }

    /// <summary>
    /// モーフキー
    /// </summary>
    public class PEVmdMorphKey : PEVmdFrameKey, IPEVmdMorphKey
    {
        public PEVmdMorphKey()
        {
        }

        public PEVmdMorphKey(IPEVmdMorphKey key)
        {
            FrameIndex = key.FrameIndex;
            MorphIndex = key.MorphIndex;
            Value = key.Value;
        }

        public int MorphIndex { get; set; }
        public float Value { get; set; }

        public int CompareTo(IPEVmdMorphKey other)
        {
            return FrameIndex.CompareTo(other.FrameIndex);
        }

        public override object Clone()
        {
            return new PEVmdMorphKey(this);
        }
    }

    /// <summary>
    /// カメラキー
    /// </summary>
    public class PEVmdCameraKey : PEVmdFrameKey, IPEVmdCameraKey
    {
        public PEVmdCameraKey()
        {
            Position = new V3();
            Angle = new V3();
            // A new camera key is perspective with FOV 30. Distance stays at 0.
            FOV = 30;
            IsPers = true;
            IplX = new PEVmdIPL();
            IplY = new PEVmdIPL();
            IplZ = new PEVmdIPL();
            IplR = new PEVmdIPL();
            IplD = new PEVmdIPL();
            IplFOV = new PEVmdIPL();
        }

        public PEVmdCameraKey(IPEVmdCameraKey key)
        {
            FrameIndex = key.FrameIndex;
            Distance = key.Distance;
            Position = new V3(key.Position);
            Angle = new V3(key.Angle);
            FOV = key.FOV;
            IsPers = key.IsPers;
            IplX = new PEVmdIPL(key.IplX);
            IplY = new PEVmdIPL(key.IplY);
            IplZ = new PEVmdIPL(key.IplZ);
            IplR = new PEVmdIPL(key.IplR);
            IplD = new PEVmdIPL(key.IplD);
            IplFOV = new PEVmdIPL(key.IplFOV);
        }

        public float Distance { get; set; }
        public IPEVector3 Position { get; set; }
        public IPEVector3 Angle { get; set; }
        public int FOV { get; set; }
        public bool IsPers { get; set; }
        public IPEVmdIPL IplX { get; set; }
        public IPEVmdIPL IplY { get; set; }
        public IPEVmdIPL IplZ { get; set; }
        public IPEVmdIPL IplR { get; set; }
        public IPEVmdIPL IplD { get; set; }
        public IPEVmdIPL IplFOV { get; set; }

        public int CompareTo(IPEVmdCameraKey other)
        {
            return FrameIndex.CompareTo(other.FrameIndex);
        }

        public override object Clone()
        {
            return new PEVmdCameraKey(this);
        }
    }

    /// <summary>
    /// モーションデータ。キーはボーン・モーフを番号で指し、名前は SetNamesFromPmx で設定した表で引く。
    /// </summary>
    public class PEVmdClass
    {
        List<string> m_boneNames = new List<string>();
        List<string> m_morphNames = new List<string>();

        public PEVmdClass()
        {
            ModelName = "";
            Bone = new List<IPEVmdBoneKey>();
            Morph = new List<IPEVmdMorphKey>();
            Camera = new List<IPEVmdCameraKey>();
        }

        public string ModelName { get; set; }
        public IList<IPEVmdBoneKey> Bone { get; private set; }
        public IList<IPEVmdMorphKey> Morph { get; private set; }
        public IList<IPEVmdCameraKey> Camera { get; private set; }

        /// <summary>
        /// モデル名と、ボーン・モーフの名前表をモデルから設定する
        /// </summary>
        internal void SetNamesFromPmx(PmxLib.Pmx pmx)
        {
            // ModelName is replaced even if it was set by hand before.
            ModelName = pmx.ModelInfo.ModelName;
            // The tables are cleared first, so only the latest model's names remain. Position i
            // holds the name of bone or morph i.
            m_boneNames.Clear();
            foreach (var b in pmx.BoneList) m_boneNames.Add(b.Name);
            m_morphNames.Clear();
            foreach (var m in pmx.MorphList) m_morphNames.Add(m.Name);
        }

        /// <summary>
        /// VMD にする。名前表に無い番号のキーは書き出さない。
        /// </summary>
        internal PmxLib.Vmd ToVmd()
        {
            var vmd = new PmxLib.Vmd();
            vmd.ModelName = ModelName;
            // Keys are written in list order; nothing here sorts them by frame.
            foreach (var k in Bone)
            {
                // Keys whose index is outside the name table are skipped without notice. Before
                // SetNamesFromPmx is called the tables are empty, so every bone and morph key is
                // dropped.
                if (!CP.InRange(m_boneNames, k.BoneIndex)) continue;
                var m = new VmdMotion();
                m.Name = m_boneNames[k.BoneIndex];
                m.FrameIndex = k.FrameIndex;
                m.Position = new SlimDX.Vector3(k.Translation.X, k.Translation.Y, k.Translation.Z);
                m.Rotate = new SlimDX.Quaternion(k.Rotation.X, k.Rotation.Y, k.Rotation.Z, k.Rotation.W);
                // Wrapping in PEVmdIPL copies the four values from any IPEVmdIPL implementation,
                // so ToIplData can be used.
                m.IPL.MoveX = new PEVmdIPL(k.IplX).ToIplData();
                m.IPL.MoveY = new PEVmdIPL(k.IplY).ToIplData();
                m.IPL.MoveZ = new PEVmdIPL(k.IplZ).ToIplData();
                m.IPL.Rotate = new PEVmdIPL(k.IplR).ToIplData();
                vmd.MotionList.Add(m);
            }
            foreach (var k in Morph)
            {
                if (!CP.InRange(m_morphNames, k.MorphIndex)) continue;
                var m = new VmdMorph();
                m.Name = m_morphNames[k.MorphIndex];
                m.FrameIndex = k.FrameIndex;
                m.Value = k.Value;
                vmd.MorphList.Add(m);
            }
            // Camera keys have no name lookup, so all of them are written.
            foreach (var k in Camera)
            {
                var c = new VmdCamera();
                c.FrameIndex = k.FrameIndex;
                c.Distance = k.Distance;
                c.Position = new SlimDX.Vector3(k.Position.X, k.Position.Y, k.Position.Z);
                c.Rotate = new SlimDX.Vector3(k.Angle.X, k.Angle.Y, k.Angle.Z);
                // FOV is an int, so the view angle is written in whole units.
                c.ViewAngle = k.FOV;
                c.Pers = k.IsPers;
                // VMD のカメラ補間は X, Y, Z, 回転, 距離, 視野角 の順
                IPEVmdIPL[] ipl = { k.IplX, k.IplY, k.IplZ, k.IplR, k.IplD, k.IplFOV };
                // The loop is bounded by both lengths. If c.IPL is shorter, trailing curves are
                // dropped; if longer, its extra entries are left as they were.
                for (int i = 0; i < ipl.Length && i < c.IPL.Length; i++)
                {
                    c.IPL[i] = new PEVmdIPL(ipl[i]).ToIplData();
                }
                vmd.CameraList.Add(c);
            }
            return vmd;
        }
    }
}
