using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using PmxEditor;
using SDXLib;

//-----------------------------------------------------------------
//MMEエフェクト（MMD 用エフェクトファイルの描画）
namespace MMEEffectClass
{
    /// <summary>
    /// マウスの状態（MME の MOUSEPOSITION / LEFTBUTTON などの値）
    /// </summary>
    internal class MMEMouseParameter
    {
        public class MouseState
        {
            /// <summary>
            /// 押されたときの位置（-1～1）
            /// </summary>
            public Vector2 Position = Vector2.Zero;
            public bool IsDown;
            /// <summary>
            /// 最後に押された時刻（秒）
            /// </summary>
            public float DownTime;

            /// <summary>
            /// MME の形式 (x, y, 押されているか, 押された時刻)
            /// </summary>
            public Vector4 ToVector4()
            {
                // x and y hold where the button went down, not the current position; z is 1 while
                // the button is held; w is Time.Time at the press, in seconds.
                return new Vector4(Position.X, Position.Y, IsDown ? 1 : 0, DownTime);
            }
        }
    }

    /// <summary>
    /// エフェクト中の変数（型・名前・セマンティクス・注釈）
    /// </summary>
    internal class MMEParameter
    {
        public string Type;
        public string Name;
        public string Semantic;
        /// <summary>
        /// Parse replaces this with the dictionary from ParseAnnotations, which also ignores case,
        /// so "object" finds "Object".
        /// </summary>
        public Dictionary<string, string> Annotations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string GetAnnotation(string name)
        {
            string v;
            return Annotations.TryGetValue(name, out v) ? v : null;
        }
    }

    /// <summary>
    /// エフェクトのテクニック（MMDPass と注釈で用途が決まる）
    /// </summary>
    internal class MMETechnique
    {
        public enum TecType
        {
            Object,
            ObjectSS,
            ZPlot,
            Shadow,
            Edge,
            Other,
        }

        public string Name { get; private set; }
        public TecType Type { get; private set; }
        public int PassCount { get; private set; }
        /// <summary>
        /// パスが無い（描画しない指定の）テクニック
        /// </summary>
        public bool IsEmptyTecType { get { return PassCount <= 0; } }
        /// <summary>
        /// UseTexture などの指定（null は指定なし）
        /// </summary>
        public bool? UseTexture { get; private set; }
        public bool? UseSphereMap { get; private set; }
        public bool? UseToon { get; private set; }
        /// <summary>
        /// 対象の材質番号（null なら全て）
        /// </summary>
        public HashSet<int> Subset { get; private set; }

        public MMETechnique(string name, Dictionary<string, string> annotations, int passCount)
        {
            Name = name;
            PassCount = passCount;
            string pass;
            annotations.TryGetValue("MMDPass", out pass);
            // An absent MMDPass counts as object. The match ignores case, and any value not listed
            // becomes Other.
            switch ((pass ?? "object").ToLowerInvariant())
            {
                case "object": Type = TecType.Object; break;
                case "object_ss": Type = TecType.ObjectSS; break;
                case "zplot": Type = TecType.ZPlot; break;
                case "shadow": Type = TecType.Shadow; break;
                case "edge": Type = TecType.Edge; break;
                default: Type = TecType.Other; break;
            }
            UseTexture = ToBool(annotations, "UseTexture");
            UseSphereMap = ToBool(annotations, "UseSphereMap");
            UseToon = ToBool(annotations, "UseToon");
            string subset;
            if (annotations.TryGetValue("Subset", out subset))
                Subset = ParseSubset(subset);
        }

        private static bool? ToBool(Dictionary<string, string> a, string key)
        {
            string v;
            if (!a.TryGetValue(key, out v))
                return null;
            // An absent key gives null. A present key is true only for "true" in any case; any
            // other value is false.
            return v.Trim().ToLowerInvariant() == "true";
        }

        /// <summary>
        /// "0,2-4,7" 形式の材質番号
        /// </summary>
        private static HashSet<int> ParseSubset(string s)
        {
            var res = new HashSet<int>();
            foreach (var part in s.Split(','))
            {
                var p = part.Trim();
                int dash = p.IndexOf('-');
                int a, b;
                // dash > 0 keeps "-3" a single number. "2-4" adds 2, 3 and 4, "4-2" adds nothing,
                // and parts that do not parse are skipped.
                if (dash > 0 && int.TryParse(p.Substring(0, dash), out a) && int.TryParse(p.Substring(dash + 1), out b))
                {
                    for (int i = a; i <= b; i++) res.Add(i);
                }
                else if (int.TryParse(p, out a))
                {
                    res.Add(a);
                }
            }
            return res;
        }

        /// <summary>
        /// この材質の描画に使えるか
        /// </summary>
        public bool IsMatch(int material, bool useTexture, bool useSphere, bool useToon)
        {
            // Each unset condition matches anything; a set condition must equal the material's
            // flag.
            if (Subset != null && !Subset.Contains(material)) return false;
            if (UseTexture.HasValue && UseTexture.Value != useTexture) return false;
            if (UseSphereMap.HasValue && UseSphereMap.Value != useSphere) return false;
            if (UseToon.HasValue && UseToon.Value != useToon) return false;
            return true;
        }
    }

    /// <summary>
    /// MME 用エフェクト。ソースから変数とテクニックの宣言を読む
    /// </summary>
    internal class MMEEffectObject : IDisposable
    {
        public Effect Effect { get; private set; }
        public string FilePath { get; private set; }
        public List<MMETechnique> TecList { get; private set; }
        public List<MMEParameter> Parameters { get; private set; }

        private MMEEffectObject()
        {
            TecList = new List<MMETechnique>();
            Parameters = new List<MMEParameter>();
        }

        public IEnumerable<MMETechnique> EnumTechnique(MMETechnique.TecType type)
        {
            // Techniques whose source has no pass are never returned.
            return TecList.Where(p => p.Type == type && !p.IsEmptyTecType);
        }

        public MMEParameter FindParameter(string name)
        {
            // Names compare case-sensitively and the first declaration wins; the semantic lookup
            // below ignores case.
            return Parameters.FirstOrDefault(p => p.Name == name);
        }
        public IEnumerable<MMEParameter> FindSemantic(string semantic)
        {
            return Parameters.Where(p => p.Semantic != null && string.Equals(p.Semantic, semantic, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// ファイルを読んでコンパイルする。失敗すれば null とエラー文
        /// </summary>
        public static MMEEffectObject FromFile(Device d, string path, out string errLog)
        {
            errLog = "";
            try
            {
                // Decoded with Encoding.Default, so the file's encoding must match what that
                // yields on the running platform.
                string src = File.ReadAllText(path, Encoding.Default);
                // Compiled from the full source before parsing; a compile error ends here, with
                // its message in errLog.
                var ef = Effect.FromString(d, src, ShaderFlags.None);
                var res = new MMEEffectObject();
                res.Effect = ef;
                res.FilePath = path;
                // Parsed without comments, so techniques and variables that are commented out are
                // not listed.
                res.Parse(StripComments(src));
                return res;
            }
            catch (Exception ex)
            {
                errLog = ex.Message;
                return null;
            }
        }

        private static string StripComments(string src)
        {
            src = Regex.Replace(src, @"/\*.*?\*/", " ", RegexOptions.Singleline);
            src = Regex.Replace(src, @"//[^\n]*", " ");
            return src;
        }

        private static Dictionary<string, string> ParseAnnotations(string text)
        {
            var res = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(text))
                return res;
            // Matches entries such as string Object = "Light"; which gives Object -> Light. A
            // quoted value may contain ';'.
            foreach (Match m in Regex.Matches(text, @"\w+\s+(\w+)\s*=\s*(""[^""]*""|[^;]+)\s*;"))
            {
                string v = m.Groups[2].Value.Trim();
                if (v.StartsWith("\"")) v = v.Trim('"');
                // A later entry with the same name replaces an earlier one.
                res[m.Groups[1].Value] = v;
            }
            return res;
        }

        private void Parse(string src)
        {
            // technique 名 < 注釈 > { pass ... }
            foreach (Match m in Regex.Matches(src, @"\btechnique\s+(\w+)\s*(<(?<an>[^>]*)>)?\s*\{"))
            {
                int start = m.Index + m.Length;
                int depth = 1;
                int i = start;
                for (; i < src.Length && depth > 0; i++)
                {
                    if (src[i] == '{') depth++;
                    else if (src[i] == '}') depth--;
                }
                // i stops one past the closing brace, so the -1 leaves the brace out: start 10
                // with the '}' at 14 gives the four characters 10..13.
                string body = src.Substring(start, Math.Max(0, i - start - 1));
                // Counted from the text only to mark passless techniques; DrawPass takes the pass
                // count from the compiled effect.
                int passes = Regex.Matches(body, @"\bpass\s+\w*").Count;
                TecList.Add(new MMETechnique(m.Groups[1].Value, ParseAnnotations(m.Groups["an"].Value), passes));
            }

            // 型 名前 : セマンティクス < 注釈 >（関数の外の宣言のみ）
            string global = RemoveBlocks(src);
            foreach (Match m in Regex.Matches(global,
                @"(?:\b(?:shared|static|uniform|const)\s+)*\b(float4x4|float3x3|float4|float3|float2|float|bool|int|texture2D|texture|Texture2D|Texture)\s+(\w+)\s*(?::\s*(\w+))?\s*(<(?<an>[^>]*)>)?\s*(=|;)"))
            {
                var p = new MMEParameter();
                p.Type = m.Groups[1].Value;
                p.Name = m.Groups[2].Value;
                // Semantic is null when none is given, and every lookup by semantic skips those
                // variables.
                p.Semantic = m.Groups[3].Success ? m.Groups[3].Value : null;
                p.Annotations = ParseAnnotations(m.Groups["an"].Value);
                Parameters.Add(p);
            }
        }

        /// <summary>
        /// 中括弧の中（関数本体や sampler_state）を除いた部分
        /// </summary>
        private static string RemoveBlocks(string src)
        {
            var sb = new StringBuilder(src.Length);
            int depth = 0;
            foreach (char c in src)
            {
                if (c == '{') { depth++; continue; }
                // Each closed top-level block leaves a ';' so the text on both sides stays apart;
                // "float4 c = {1,2,3,4};" becomes "float4 c = ;;" and still matches.
                if (c == '}') { depth--; if (depth == 0) sb.Append(';'); continue; }
                if (depth == 0) sb.Append(c);
            }
            return sb.ToString();
        }

        public void Dispose()
        {
            // Nulled after disposal, so a second Dispose does nothing.
            if (Effect != null)
            {
                Effect.Dispose();
                Effect = null;
            }
        }
    }

    /// <summary>
    /// MME 用エフェクトでモデルを描く。カメラ・ライト・材質・時間・マウスの値をセマンティクスに従って渡す
    /// </summary>
    internal class MMEEffectDrawManager : IDisposable
    {
        public D3DManager Manager { get; private set; }
        public PmxModelEf Model { get; private set; }
        public MMEEffectObject EffectObject { get; private set; }
        public MMEEffectTechniques Techniques { get; private set; }

        public MMEEffectFixParameterObject FixParameter { get; private set; }
        public MMEEffectCameraObject Camera { get; private set; }
        public MMEEffectLightObject Light { get; private set; }
        public MMEEffectTimeObject Time { get; private set; }
        public MMEEffectMouseObject Mouse { get; private set; }
        public MMEEffectMaterialObject[] Materials { get; private set; }

        /// <summary>
        /// MMD の既定の照明色（154/255）
        /// </summary>
        public static Color4 GetDefaultLightColor()
        {
            // Color4 takes alpha first, so this is opaque grey with each channel at 154/255, about
            // 0.604.
            float v = 154f / 255f;
            return new Color4(1, v, v, v);
        }

        public MMEEffectDrawManager(D3DManager manager, PmxModelEf model)
        {
            Manager = manager;
            Model = model;
            FixParameter = new MMEEffectFixParameterObject();
            // parthf is rewritten on every Draw from the camera; use_toon gates each material's
            // own toon flag.
            FixParameter.parthf = false;
            FixParameter.transp = false;
            FixParameter.use_toon = true;
            FixParameter.opadd = false;
            Camera = new MMEEffectCameraObject();
            Light = new MMEEffectLightObject();
            Time = new MMEEffectTimeObject();
            Mouse = new MMEEffectMouseObject();
            // Empty until SetModelParameter, so DrawPass draws nothing before it is called.
            Materials = new MMEEffectMaterialObject[0];
            Techniques = new MMEEffectTechniques(null);
        }

        /// <summary>
        /// エフェクトファイルを読む
        /// </summary>
        public bool LoadEffect(string path, out string errLog)
        {
            // The old effect is released first, so a failed load leaves no effect at all rather
            // than the previous one.
            ReleaseEffect();
            EffectObject = MMEEffectObject.FromFile(Manager.Direct3DDevice, path, out errLog);
            if (EffectObject == null)
                return false;
            // Every effect added here is removed in ReleaseEffect before it is disposed.
            Manager.RestoreManager.AppendEffect(EffectObject.Effect);
            Techniques = new MMEEffectTechniques(EffectObject);
            return true;
        }

        private void ReleaseEffect()
        {
            if (EffectObject != null)
            {
                Manager.RestoreManager.RemoveEffect(EffectObject.Effect);
                EffectObject.Dispose();
                EffectObject = null;
            }
            Techniques = new MMEEffectTechniques(null);
        }

        /// <summary>
        /// モデルの材質・頂点数をエフェクトの値にする
        /// </summary>
        public void SetModelParameter(PmxS pmx)
        {
            FixParameter.VertexCount = pmx.VertexList.Count;
            FixParameter.SubsetCount = pmx.MaterialList.Count;
            var mp = Model.MaterialParameters;
            var toon = Model.ToonColors;
            // Built from the pmx argument; DrawPass draws only as many materials as both this
            // array and Model.Pmx hold.
            Materials = new MMEEffectMaterialObject[pmx.MaterialList.Count];
            for (int i = 0; i < Materials.Length; i++)
            {
                var m = pmx.MaterialList[i];
                var o = new MMEEffectMaterialObject();
                o.Diffuse = new Vector4(m.Diffuse.Red, m.Diffuse.Green, m.Diffuse.Blue, m.Diffuse.Alpha);
                o.Ambient = new Vector3(m.Ambient.Red, m.Ambient.Green, m.Ambient.Blue);
                o.Specular = new Vector3(m.Specular.Red, m.Specular.Green, m.Specular.Blue);
                o.Emissive = o.Ambient;
                o.SpecularPower = m.Power;
                o.EdgeColor = new Vector4(m.EdgeColor.Red, m.EdgeColor.Green, m.EdgeColor.Blue, m.EdgeColor.Alpha);
                o.EdgeSize = m.EdgeSize;
                // A toon colour list shorter than the material list gives white for the remaining
                // materials.
                o.ToonColor = (i < toon.Length) ? toon[i] : new Vector4(1, 1, 1, 1);
                o.Tex = Model.GetMaterialTexture(i);
                o.SphereMap = Model.GetMaterialSphere(i);
                o.ToonMap = Model.GetMaterialToon(i);
                // These flags only record whether a texture object was obtained; they drive
                // technique matching and the use_* values.
                o.EnableTex = o.Tex != null;
                o.EnableSphere = o.SphereMap != null;
                o.EnableToon = o.ToonMap != null;
                o.AddSphere = m.SphereMode == PmxLib.PmxMaterial.SphereModeType.Add;
                o.SubTex = m.SphereMode == PmxLib.PmxMaterial.SphereModeType.SubTex;
                o.VertexColor = m.GetFlag(PmxLib.PmxMaterial.MaterialFlags.VertexColor);
                Materials[i] = o;
            }
        }

        /// <summary>
        /// 時間を進める（秒）
        /// </summary>
        public void ProgressFrame(float elapsed)
        {
            Time.ElapsedTime = elapsed;
            Time.Time += elapsed;
        }

        /// <summary>
        /// マウスの位置（ビュー上のピクセル）とボタンの状態を設定する
        /// </summary>
        public void SetMouseState(Point pos, Size viewSize, MouseButtons buttons)
        {
            // Maps pixels to -1..1 with y pointing up: width 800 and x 200 give -0.5, and the top
            // row gives y = 1. A zero size gives 0.
            float x = viewSize.Width > 0 ? pos.X * 2f / viewSize.Width - 1 : 0;
            float y = viewSize.Height > 0 ? 1 - pos.Y * 2f / viewSize.Height : 0;
            Mouse.Position = new Vector2(x, y);
            // The position is stored first so that a press recorded below takes this new position.
            UpdateButton(Mouse.LeftButtonState, (buttons & MouseButtons.Left) != 0);
            UpdateButton(Mouse.RightButtonState, (buttons & MouseButtons.Right) != 0);
            UpdateButton(Mouse.MiddleButtonState, (buttons & MouseButtons.Middle) != 0);
        }
        private void UpdateButton(MMEMouseParameter.MouseState s, bool down)
        {
            // Only the press itself records position and time; holding the button keeps the values
            // from the first frame.
            if (down && !s.IsDown)
            {
                s.Position = Mouse.Position;
                s.DownTime = Time.Time;
            }
            s.IsDown = down;
        }

        private void UpdateSceneObjects()
        {
            Device d = Manager.Direct3DDevice;
            // Read from the device, so the view and projection must be set there before Draw.
            Camera.ViewMatrix = d.GetTransform(TransformState.View);
            Camera.ProjMatrix = d.GetTransform(TransformState.Projection);
            Camera.CameraPosition = Manager.Camera.CameraPosition;
            Vector3 dir = Manager.Camera.CameraTarget - Manager.Camera.CameraPosition;
            dir.Normalize();
            Camera.CameraDirection = dir;
            Camera.ViewportSize = new Vector2(d.Viewport.Width, d.Viewport.Height);
            FixParameter.parthf = !Manager.Camera.OrthoProjection;

            Color4 lc = Manager.GetLightColor();
            // The light has no diffuse colour; its colour goes to ambient and specular.
            Light.Diffuse = new Vector3(0, 0, 0);
            Light.Ambient = new Vector3(lc.Red, lc.Green, lc.Blue);
            Light.Specular = Light.Ambient;
            Light.LightDirection = Manager.GetLightDirection();
            // The light sits 100 units from the origin, opposite its direction.
            Light.LightPosition = -Light.LightDirection * 100;
            Light.LightViewMatrix = Matrix.LookAtLH(Light.LightPosition, Vector3.Zero,
                Math.Abs(Light.LightDirection.Y) > 0.99f ? new Vector3(0, 0, 1) : new Vector3(0, 1, 0));
            // The light view reuses the camera projection.
            Light.LightProjMatrix = Camera.ProjMatrix;
        }

        private bool IsLight(MMEParameter p)
        {
            // Only an Object annotation equal to "Light" in any case selects light values; every
            // other variable gets camera values.
            string o = p.GetAnnotation("Object");
            return o != null && o.Equals("Light", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// シーン全体の値を渡す
        /// </summary>
        private void SetSceneParameter(Matrix world)
        {
            Effect ef = EffectObject.Effect;
            foreach (var p in EffectObject.Parameters)
            {
                if (p.Semantic == null)
                    continue;
                bool light = IsLight(p);
                Matrix view = light ? Light.LightViewMatrix : Camera.ViewMatrix;
                Matrix proj = light ? Light.LightProjMatrix : Camera.ProjMatrix;
                // Semantics match in any case. Unlisted ones, including the material ones set
                // later, are left untouched here.
                switch (p.Semantic.ToUpperInvariant())
                {
                    // Row-vector order, as Direct3D uses it: world first, projection last.
                    case "WORLDVIEWPROJECTION": ef.SetValue(p.Name, world * view * proj); break;
                    case "WORLDVIEW": ef.SetValue(p.Name, world * view); break;
                    case "VIEWPROJECTION": ef.SetValue(p.Name, view * proj); break;
                    case "WORLD": ef.SetValue(p.Name, world); break;
                    case "VIEW": ef.SetValue(p.Name, view); break;
                    case "PROJECTION": ef.SetValue(p.Name, proj); break;
                    case "POSITION":
                        // w is 1 for a position and 0 for a direction.
                        ef.SetValue(p.Name, new Vector4(light ? Light.LightPosition : Camera.CameraPosition, 1));
                        break;
                    case "DIRECTION":
                        ef.SetValue(p.Name, new Vector4(light ? Light.LightDirection : Camera.CameraDirection, 0));
                        break;
                    case "TIME": ef.SetValue(p.Name, Time.Time); break;
                    case "ELAPSEDTIME": ef.SetValue(p.Name, Time.ElapsedTime); break;
                    case "VIEWPORTPIXELSIZE": ef.SetValue(p.Name, Camera.ViewportSize); break;
                    case "MOUSEPOSITION": ef.SetValue(p.Name, Mouse.Position); break;
                    case "LEFTBUTTON": ef.SetValue(p.Name, Mouse.LeftButtonState.ToVector4()); break;
                    case "RIGHTBUTTON": ef.SetValue(p.Name, Mouse.RightButtonState.ToVector4()); break;
                    case "MIDDLEBUTTON": ef.SetValue(p.Name, Mouse.MiddleButtonState.ToVector4()); break;
                }
            }
            SetBool("parthf", FixParameter.parthf);
            SetBool("transp", FixParameter.transp);
        }

        private void SetBool(string name, bool v)
        {
            // Only variables the parser found under this exact name are written; other names are
            // skipped.
            if (EffectObject.FindParameter(name) != null)
                EffectObject.Effect.SetValue(name, v);
        }

        /// <summary>
        /// 材質の値を渡す
        /// </summary>
        private void SetMaterialParameter(MMEEffectMaterialObject m)
        {
            Effect ef = EffectObject.Effect;
            foreach (var p in EffectObject.Parameters)
            {
                if (p.Semantic == null)
                    continue;
                bool light = IsLight(p);
                switch (p.Semantic.ToUpperInvariant())
                {
                    case "DIFFUSE":
                        ef.SetValue(p.Name, light ? new Vector4(Light.Diffuse, 1) : m.Diffuse);
                        break;
                    case "AMBIENT":
                        ef.SetValue(p.Name, light ? new Vector4(Light.Ambient, 1) : new Vector4(m.Ambient, 1));
                        break;
                    case "EMISSIVE":
                        // Emissive always comes from the material, even for a light variable.
                        ef.SetValue(p.Name, new Vector4(m.Emissive, 1));
                        break;
                    case "SPECULAR":
                        ef.SetValue(p.Name, light ? new Vector4(Light.Specular, 1) : new Vector4(m.Specular, 1));
                        break;
                    case "SPECULARPOWER": ef.SetValue(p.Name, m.SpecularPower); break;
                    case "TOONCOLOR": ef.SetValue(p.Name, m.ToonColor); break;
                    case "EDGECOLOR": ef.SetValue(p.Name, m.EdgeColor); break;
                    case "GROUNDSHADOWCOLOR": ef.SetValue(p.Name, Light.GroundShadow); break;
                    case "MATERIALTEXTURE": ef.SetTexture(p.Name, m.Tex); break;
                    case "MATERIALSPHEREMAP": ef.SetTexture(p.Name, m.SphereMap); break;
                    case "MATERIALTOONTEXTURE": ef.SetTexture(p.Name, m.ToonMap); break;
                }
            }
            SetBool("use_texture", m.EnableTex);
            SetBool("use_spheremap", m.EnableSphere);
            // Toon is on only when the material has a toon texture and FixParameter allows toon.
            SetBool("use_toon", m.EnableToon && FixParameter.use_toon);
            SetBool("spadd", m.AddSphere);
            SetBool("use_subtexture", m.SubTex);
        }

        /// <summary>
        /// 材質に合うテクニック（なければ最初のもの）
        /// </summary>
        private MMETechnique FindTechnique(MMETechnique[] list, int index, MMEEffectMaterialObject m)
        {
            // The first technique in list order that fits wins. With none, null is returned and
            // DrawPass skips the material.
            foreach (var t in list)
                if (t.IsMatch(index, m.EnableTex, m.EnableSphere, m.EnableToon))
                    return t;
            return null;
        }

        private void DrawPass(MMETechnique[] list, bool edge)
        {
            if (EffectObject == null || list.Length <= 0 || Model.Pmx == null)
                return;
            Effect ef = EffectObject.Effect;
            Device d = Manager.Direct3DDevice;
            Matrix world = d.GetTransform(TransformState.World);
            // Scene values are set once and shared by all materials. With FixedWorldTransform the
            // device world is used alone; otherwise the model matrix comes first.
            SetSceneParameter(Model.FixedWorldTransform ? world : Model.WorldMatrix * world);
            int n = Math.Min(Materials.Length, Model.Pmx.MaterialList.Count);
            for (int i = 0; i < n; i++)
            {
                // Materials beyond the end of EnableParts are always drawn.
                if (i < Model.EnableParts.Length && !Model.EnableParts[i])
                    continue;
                var m = Materials[i];
                // The edge pass draws only materials whose Edge flag is set.
                if (edge && !Model.Pmx.MaterialList[i].GetFlag(PmxLib.PmxMaterial.MaterialFlags.Edge))
                    continue;
                var tec = FindTechnique(list, i, m);
                if (tec == null)
                    continue;
                // Set before Begin, so no CommitChanges is needed inside the passes.
                SetMaterialParameter(m);
                ef.Technique = tec.Name;
                // This is the compiled effect's own pass count, not the parsed PassCount.
                int passes = ef.Begin();
                for (int p = 0; p < passes; p++)
                {
                    ef.BeginPass(p);
                    Model.DrawMaterial(i);
                    ef.EndPass();
                }
                ef.End();
            }
        }

        /// <summary>
        /// モデルを描く（セルフ影ありなら object_ss のテクニック）
        /// </summary>
        public void Draw()
        {
            if (EffectObject == null)
                return;
            UpdateSceneObjects();
            // object_ss techniques are used only when self shadow is both enabled and shown and
            // Techniques.ObjectSS is not empty; otherwise object techniques are used.
            var list = (Model.EnableShadow && Model.ShowSelfShadow && Techniques.ObjectSS.Length > 0)
                ? Techniques.ObjectSS : Techniques.Object;
            DrawPass(list, false);
        }

        /// <summary>
        /// 輪郭線を描く（エフェクトに edge のテクニックがあるときのみ）
        /// </summary>
        public void PostDraw()
        {
            // An empty Techniques.Edge makes DrawPass return at once.
            if (EffectObject == null || !Model.EnableEdge)
                return;
            DrawPass(Techniques.Edge, true);
        }

        public void Dispose()
        {
            ReleaseEffect();
        }
    }
}
