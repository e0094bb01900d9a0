using System;
using SlimDX.Direct3D9;
using SDXLib;

namespace PmxViewForm
{
    /// <summary>
    /// マニピュレータ・ボーングライド等の描画を行うクラスのベース
    /// </summary>
    abstract class DrawOption
    {
        /// <summary>
        /// This is null until SetPMX is called.
        /// </summary>
        protected PmxEditor.PmxS m_pmx;

        /// <summary>
        /// m_pmx への参照
        /// </summary>
        public PmxEditor.PmxS Pmx { get { return m_pmx; } }

        /// <summary>
        /// そのコンポーネントの DirectX マネージャーへの参照
        /// </summary>
        protected SDXLib.D3DManager m_manager;

        /// <summary>
        /// m_manager のプロパティへの参照
        /// </summary>
        public SDXLib.D3DManager Manager { get { return m_manager; } }

        /// <summary>
        /// Enable プロパティの値の変更通知コールバック待ちリスト
        /// </summary>
        public event EventHandler EnableChanged;

        /// <summary>
        /// m_enable への参照
        /// </summary>
        public bool Enable 
        {
            get { return m_enable; }
            set 
            { 
                // The event fires on every assignment, even when the value does not change.
                m_enable = value;
                
                // Viewのメニューアイテムとかに変更通知しとく
                if(EnableChanged != null)
                    EnableChanged(this, EventArgs.Empty);
            }
        }

        private bool m_enable = true;


        /// <summary>
        /// With this constructor m_manager stays null, so RegisterDrawEvent would throw until a
        /// manager is provided.
        /// </summary>
        public DrawOption()
        {
            
        }

        /// <summary>
        /// D3DManager への参照を保持しておく。
        /// </summary>
        /// <param name="manager"></param>
        public DrawOption(SDXLib.D3DManager manager)
        {
            m_manager = manager;
        }

        /// <summary>
        /// PMXをセット
        /// </summary>
        /// <param name="pmx"></param>
        public virtual void SetPMX(PmxEditor.PmxS pmx)
        {
            m_pmx = pmx;
        }

        /// <summary>
        /// 描画関数を登録/解除する
        /// </summary>
        /// <param name="flag"></param>
        public virtual void RegisterDrawEvent(bool flag)
        {
            // Subscribing twice without removing in between attaches Draw twice, so each frame
            // would then draw twice.
            if (flag)
                m_manager.Draw += new EventHandler<SDXLib.D3DManager.RenderEventArgs>(Draw);
            else
                m_manager.Draw -= new EventHandler<SDXLib.D3DManager.RenderEventArgs>(Draw);
        }

        /// <summary>
        /// The base does nothing. Derived overlays override this to render each frame while they
        /// are registered.
        /// </summary>
        protected virtual void Draw(object sender, SDXLib.D3DManager.RenderEventArgs e)
        {

        }
    }
}
