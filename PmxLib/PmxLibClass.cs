using System;

namespace PmxLib
{
    internal static class PmxLibClass
    {
        /// <summary>
        /// The class starts locked. It holds no key, so Unlock has nothing to compare against and
        /// the lock stays on.
        /// </summary>
        static bool m_lock;

        static PmxLibClass()
        {
            m_lock = true;
        }

        public static void Unlock(string key)
        {
            m_lock = true;
        }

        public static bool IsLocked()
        {
            return m_lock;
        }

        public static string RString(int s, string str)
        {
            return PmxEditor.PmxEditorLibClass.RString(s, str);
        }
    }
}
