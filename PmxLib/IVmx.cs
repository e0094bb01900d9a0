/*
 * Declares a cloneable motion document made of a header, a comment and a list of key collections.
 * It can be cleared and loaded from or saved to a file path or a stream, and FromStream takes a
 * bool header flag that defaults to true.
 */
using System;
using System.Collections.Generic;

namespace PmxLib
{
    internal interface IVmx : ICloneable
    {
        IVmxHeader Header { get; }
        String Comment { get; set; }
        IList<IVmxKeyCollection> Items { get; }

        void Clear();
        void FromFile(string path);
        void ToFile(string path);
        void LoadHeaderFromStream(System.IO.Stream s);
        void FromStream(System.IO.Stream s, bool header = true);
        void ToStream(System.IO.Stream s);
    }
}
