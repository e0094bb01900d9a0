/*
 * Holds a header, a comment and a list of key collections, and reads and writes them as one binary
 * stream: header, comment, description count, description records, then key records to the end of
 * the stream. Reading maps stream IDs to collections so key records find their owner. Writing
 * first sizes the ID and frame fields from the collection count and the highest frame, stores
 * those sizes in the header, then orders keys by the header's sort type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PmxLib
{
    /// <summary>
    /// As a MarshalByRefObject, an instance crossing application domains is reached through a
    /// proxy.
    /// </summary>
    class Vmx :MarshalByRefObject, IVmx, ICloneable
    {
        public IVmxHeader Header { get; protected set; }
        public string Comment { get; set; }
        public IList<IVmxKeyCollection> Items { get; protected set; }
        

        public Vmx()
        {
            Header = new VmxHeader();
            Comment = "";
            Items = new List<IVmxKeyCollection>();
        }


        /// <summary>
        /// Builds a separate copy: the header and each key collection go through their own Clone
        /// methods, so later edits to the copy's list leave the source list alone.
        /// </summary>
        public Vmx(Vmx vmx)
        {
            this.Header = (IVmxHeader)vmx.Header.Clone();
            this.Comment = vmx.Comment;
            this.Items = new List<IVmxKeyCollection>();
            for (int i = 0; i < vmx.Items.Count; i++)
            {
                this.Items.Add((IVmxKeyCollection)vmx.Items[i].Clone());
            }

        }

        /// <summary>
        /// Resets the existing header object in place instead of replacing it, which requires
        /// Header to be a VmxHeader.
        /// </summary>
        public void Clear()
        {
            (Header as VmxHeader).Initialize();
            Comment = "";
            Items.Clear();
        }

        #region IO
        public void FromFile(string path)
        {
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                FromStream(fs);
            }
        }

        public void ToFile(string path)
        {
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                ToStream(fs);
            }
        }


        /// <summary>
        /// Reads only the header; calling FromStream with header false afterwards relies on it,
        /// since ID width, frame width and string encoding all come from Header.
        /// </summary>
        public void LoadHeaderFromStream(Stream s)
        {
            var h = Header as VmxHeader;
            h.ReadStream(s);
        }

        public void FromStream(Stream s, bool header = true)
        {
            if (header)
            {
                this.Clear();
                LoadHeaderFromStream(s);
            }
            else
            {
                Comment = "";
                Items.Clear();
            }
            var h = Header as VmxHeader;
            this.Comment = PmxStreamHelper.ReadString(s, h.StringEncode);
            
            // The description count is a signed 4-byte value, and a negative count is rejected as
            // corrupt.
            int count = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            if (count < 0)
            {
                throw new InvalidDataException();
            }
            // Maps each stream ID to the loop index of its first description; the key section
            // looks collections up in Items by that index.
            var idMap = new Dictionary<int, int>();
            //desc
            for (int i = 0; i < count; i++)
            {
                int id = PmxStreamHelper.ReadElement_Int32(s, h.KeyIDByteSize, false);
                int idx = this.Items.Count;
                if (!idMap.ContainsKey(id))
                {
                    idMap.Add(id, i);
                }
                else
                {
                    // A repeated ID keeps its first description; the later record is still read to
                    // keep the stream aligned, then dropped.
                    idx = -1;
                }
                string keyName = PmxStreamHelper.ReadString(s, h.StringEncode);
                int size = PmxStreamHelper.ReadElement_Int32(s, 4, true);
                // The payload length may not exceed the bytes left, which needs a stream that
                // reports Length and Position.
                if (size < 0 || size > s.Length - s.Position)
                {
                    throw new InvalidDataException();
                }
                byte[] buf = new byte[size];
                s.Read(buf, 0, buf.Length);
                

                IVmxKeyDescription desc = null;
                // Names registered as system keys get their built-in description type; any other
                // name becomes a plain VmxKeyDescription.
                if (VmxSystemKeyDescription.NameToType.ContainsKey(keyName))
                {
                    desc = VmxBuilder.SystemKeyDescription(VmxSystemKeyDescription.NameToType[keyName]);
                    desc.FromBytes(buf, h);
                }
                else
                {
                    desc = new VmxKeyDescription() { KeyName = keyName };
                    desc.FromBytes(buf, h);
                }
                if (desc != null && idx >=0 )
                {
                    IVmxKeyCollection keyCollection = new VmxKeyCollection(desc);
                    this.Items.Add(keyCollection);
                }
            }
            //key
            while (s.Position < s.Length)
            {
                int id = PmxStreamHelper.ReadElement_Int32(s, h.KeyIDByteSize, false);
                int frame = PmxStreamHelper.ReadElement_Int32(s, h.FrameByteSize, false);
                int size = PmxStreamHelper.ReadElement_Int32(s, 4, true);
                if (size < 0 || size > s.Length - s.Position)
                {
                    throw new InvalidDataException();
                }
                byte[] buf = new byte[size];
                s.Read(buf, 0, buf.Length);
                // A record whose ID had no description is consumed and skipped.
                if (idMap.ContainsKey(id))
                {
                    var keyCollection = Items[idMap[id]];
                    var systemDesc = keyCollection.Desc as VmxSystemKeyDescription;
                    IVmxKey key = null;
                    if (systemDesc != null)
                    {
                        key = VmxBuilder.SystemKey(systemDesc.KeyType);
                    }
                    else
                    {
                        key = new VmxKey();
                    }
                    if (key != null)
                    {
                        key.FromBytes(buf, keyCollection.Desc);
                        keyCollection.Add(key, frame);
                    }
                }
            }
        }

        public void ToStream(Stream s)
        {
            //キーの最大値と最終時間をもとにバイト数の調整
            //キー種類毎(Desc毎)に出力
            //それぞれに属したKeyをFrame順に出力
            var h = Header as VmxHeader;
            // ID width comes from the collection count and frame width from the highest frame: 300
            // collections give 2-byte IDs, a highest frame of 70000 gives 4-byte frames, and with
            // no collections the -1 maximum gives 1 byte.
            h.SetByteSize(this.getByteSize(this.Items.Count), this.getByteSize(this.getMaxFrame()));
            h.WriteStream(s);
            PmxStreamHelper.WriteString(s, Comment, h.StringEncode);
            {
                // Only collections holding keys are counted, matching the description records
                // written next.
                int count = 0;
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i].Count > 0)
                    {
                        count++;
                    }
                }
                PmxStreamHelper.WriteElement_Int32(s, count, 4, true);
            }
            //all desc
            for (int i = 0; i < Items.Count; i++)
            {
                var v = Items[i] as VmxKeyCollection;
                if (v.Count > 0)
                {
                    var desc = v.Desc;
                    // The ID is the collection's index in Items, so skipped empty collections
                    // leave gaps in the IDs; key records reuse the same index.
                    PmxStreamHelper.WriteElement_Int32(s, i, h.KeyIDByteSize, false);
                    PmxStreamHelper.WriteString(s, desc.KeyName, h.StringEncode);
                    var buf = desc.ToBytes(h);
                    PmxStreamHelper.WriteElement_Int32(s, buf.Length, 4, true);
                    s.Write(buf, 0, buf.Length);
                }
            }
            //all frame
            switch (h.KeySortType)
            {
                case VmxKeySortType.None:
                case VmxKeySortType.ID:
                    writeStream(s);
                    break;
                case VmxKeySortType.Frame:
                    writeStream_Sort(s);
                    break;
                case VmxKeySortType.Stream:
                    writeStream_Sort(s, false);
                    break;
            }
        }
        int getMaxFrame()
        {
            int frame = -1;
            for( int i = 0; i < Items.Count; i ++)
            {
                frame = Math.Max(frame, Items[i].LastFrame);
            }
            return frame;
        }

        /// <summary>
        /// Up to 255 fits in 1 byte and up to 65535 in 2; anything larger takes 4.
        /// </summary>
        int getByteSize(int count)
        {
            if (count <= 0xff) return 1;
            if (count <= 0xffff) return 2;
            else return 4;
        }

        void writeStream(Stream s)
        {
            var h = Header as VmxHeader;
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i] as VmxKeyCollection;
                if (item.Count > 0)
                {
                    foreach (var key in item)
                    {
                        writeKey(s, h, i, item, key);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the reader's key record: ID and frame at the header's widths, then a signed
        /// 4-byte length and the payload.
        /// </summary>
        void writeKey(Stream s, VmxHeader h, int id, VmxKeyCollection item, IVmxKey key)
        {
            PmxStreamHelper.WriteElement_Int32(s, id, h.KeyIDByteSize, false);
            PmxStreamHelper.WriteElement_Int32(s, key.Frame, h.FrameByteSize, false);
            byte[] buf = key.ToBytes(item.Desc);
            PmxStreamHelper.WriteElement_Int32(s, buf.Length, 4, true);
            s.Write(buf, 0, buf.Length);
        }

        /// <summary>
        /// Cursor into one collection's key list, with the ID to write for it.
        /// </summary>
        class SortNodeItem
        {
            public int ID;
            public VmxKeyCollection Item;
            public LinkedListNode<IVmxKey> Node;
        }
        /// <summary>
        /// Interleaves collections by a frame clock that starts at the smallest first frame and
        /// rises one per pass, writing at most one key per collection per pass; with A at frames 0
        /// and 10 and B at 5, frame order gives A0, B5, A10, while stream order, taking A10 as due
        /// at 0 + 1, gives A0, A10, B5.
        /// </summary>
        void writeStream_Sort(Stream s, bool frameSort = true)
        {
            var h = Header as VmxHeader;
            var sortItems = new List<SortNodeItem>();
            int nowFrame = Int32.MaxValue;
            for (int i = 0; i < this.Items.Count; i++)
            {
                var item = this.Items[i] as VmxKeyCollection;
                if (item.Count > 0)
                {
                    if (item.KeyList.First != null)
                    {
                        nowFrame = Math.Min(nowFrame, item.KeyList.First.Value.Frame);
                    }
                    sortItems.Add(new SortNodeItem() { ID = i, Item = item, Node = item.KeyList.First });
                }
            }
            while (sortItems.Count > 0)
            {
                // Exhausted cursors are removed back to front so removal does not shift unvisited
                // indices.
                for (int i = sortItems.Count - 1; i >= 0; i--)
                {
                    if (sortItems[i].Node == null)
                    {
                        sortItems.RemoveAt(i);
                    }
                }

                for (int i = 0; i < sortItems.Count; i++)
                {
                    var key = sortItems[i].Node.Value;
                    int frame = key.Frame;
                    if (!frameSort)
                    {
                        // In stream order a key after the first is due one frame after its
                        // predecessor, whatever its own frame.
                        if (sortItems[i].Node.Previous != null)
                        {
                            frame = sortItems[i].Node.Previous.Value.Frame + 1;
                        }
                    }
                    if (frame <= nowFrame)
                    {
                        writeKey(s, h, sortItems[i].ID, sortItems[i].Item, key);

                        sortItems[i].Node = sortItems[i].Node.Next;
                    }
                }
                nowFrame++;
            }
        }

        #endregion IO


        #region Clone
        object ICloneable.Clone()
        {
            return new Vmx(this);
        }

        public Vmx Clone()
        {
            return new Vmx(this);
        }

        #endregion Clone
    }
}
