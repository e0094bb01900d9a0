// Stands in for SlimDX.Direct3D9.Effect and EffectHandle (SlimDX, the managed DirectX wrapper, can't be had
// here): the effect keeps its source and the values set on its parameters (SetValue/GetValue give them
// back); it compiles nothing and draws nothing, so it has one pass per technique.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SlimDX.Direct3D9
{
    public class EffectHandle : IDisposable
    {
        internal EffectHandle(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }

        public static implicit operator EffectHandle(string name)
        {
            return new EffectHandle(name);
        }

        public override bool Equals(object obj)
        {
            EffectHandle other = obj as EffectHandle;
            return other != null && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class Effect : Resource
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        private Effect(Device device, string source)
            : base(device)
        {
            Source = source;
        }

        internal string Source { get; private set; }

        /// <summary>
        /// Flags are ignored and nothing is compiled, so faulty effect source never throws here,
        /// unlike SlimDX.
        /// </summary>
        public static Effect FromFile(Device device, string fileName, ShaderFlags flags)
        {
            return new Effect(device, File.ReadAllText(fileName));
        }

        public static Effect FromString(Device device, string sourceData, ShaderFlags flags)
        {
            return new Effect(device, sourceData);
        }

        public static Effect FromMemory(Device device, byte[] memory, ShaderFlags flags)
        {
            return new Effect(device, Encoding.UTF8.GetString(memory));
        }

        public EffectHandle Technique { get; set; }

        // A nested parameter is named "parent.name".
        public EffectHandle GetParameter(EffectHandle parameter, string name)
        {
            return new EffectHandle(parameter == null ? name : parameter.Name + "." + name);
        }

        public EffectHandle GetTechnique(string name)
        {
            return new EffectHandle(name);
        }

        public Result SetValue<T>(EffectHandle parameter, T value) where T : struct
        {
            m_values[parameter.Name] = value;
            return new Result(0);
        }

        public T GetValue<T>(EffectHandle parameter) where T : struct
        {
            object value;
            if (m_values.TryGetValue(parameter.Name, out value) && value is T)
            {
                return (T)value;
            }
            return default(T);
        }

        public Result SetTexture(EffectHandle parameter, BaseTexture texture)
        {
            m_values[parameter.Name] = texture;
            return new Result(0);
        }

        // Returns the number of passes.
        public int Begin()
        {
            return 1;
        }

        /// <summary>
        /// Always one pass; SlimDX returns the pass count of the current technique.
        /// </summary>
        public int Begin(FX flags)
        {
            return 1;
        }

        public Result BeginPass(int pass)
        {
            return new Result(0);
        }

        public Result EndPass()
        {
            return new Result(0);
        }

        public Result End()
        {
            return new Result(0);
        }

        public Result OnLostDevice()
        {
            return new Result(0);
        }

        public Result OnResetDevice()
        {
            return new Result(0);
        }
    }
}
