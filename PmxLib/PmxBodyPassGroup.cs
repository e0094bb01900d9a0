using System;
using System.Text;

namespace PmxLib
{
    /// <summary>
    /// The 16 no-collision groups of a rigid or soft body. Flags[i] true means no collision with
    /// group i; the stored mask has that bit cleared (bit set = collides), as the old format.
    /// </summary>
    internal class PmxBodyPassGroup : ICloneable
    {
        public const int GroupCount = 16;

        public bool[] Flags { get; private set; }

        public PmxBodyPassGroup()
        {
            this.Flags = new bool[GroupCount];
        }

        public PmxBodyPassGroup(PmxBodyPassGroup pg)
            : this()
        {
            Array.Copy(pg.Flags, this.Flags, GroupCount);
        }

        public ushort ToFlagBits()
        {
            int bits = 0;
            for (int i = 0; i < GroupCount; i++)
            {
                if (!this.Flags[i])
                {
                    bits |= 1 << i;
                }
            }
            return (ushort)bits;
        }

        public void FromFlagBits(ushort bits)
        {
            for (int i = 0; i < GroupCount; i++)
            {
                this.Flags[i] = (bits & (1 << i)) == 0;
            }
        }

        /// <summary>
        /// The no-collision groups as 1-based numbers, each followed by a space ("1 3 ").
        /// </summary>
        public string ToText()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < GroupCount; i++)
            {
                if (this.Flags[i])
                {
                    sb.Append((i + 1).ToString() + " ");
                }
            }
            return sb.ToString();
        }

        object ICloneable.Clone()
        {
            return new PmxBodyPassGroup(this);
        }

        public PmxBodyPassGroup Clone()
        {
            return new PmxBodyPassGroup(this);
        }
    }
}
