/*
 * A 20-by-20 WinForms toggle button drawn from five panels: four one-pixel edges and a centre
 * filled with ButtonColor or showing image. The edge colours swap to look raised or sunken.
 * Clicking the centre can only press the button; it is released only when code sets bPressed to
 * false. Each bPressed set raises PressChangedEvent and invalidates. On every paint the centre is
 * refreshed and the Paint handler rebuilds the edges from the current state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZwRibbonBase;

namespace SollaTro
{
    public partial class UCToggleButton : UserControl
    {
        /// <summary>
        /// 自绘切换按钮的处理机制与原来窗体的ToggleButton不一样
        /// 需要的时候再订阅事件进行处理逻辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void PressChangedHandel(object sender, ZwWpfEventArgs e);

        /// <summary>
        /// Raised on every bPressed assignment, even when the value does not change; the event args
        /// carry null, so handlers read bPressed themselves.
        /// </summary>
        public event PressChangedHandel PressChangedEvent;

        private Panel pTop = new Panel();

        private Panel pLeft = new Panel();

        private Panel pRight = new Panel();

        private Panel pBottom = new Panel();

        private Panel pCenter = new Panel();

        /// <summary>
        /// Centre colour shown while no image is set; red until ButtonColor is assigned.
        /// </summary>
        private Color m_ButtonColor = Color.Red;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UCToggleButton()
        {
            InitializeComponent();
            // The handler re-applies the edge colours on each repaint, so a pressed state change
            // shows after Invalidate.
            this.Paint += new PaintEventHandler(UCPanel_Paint);
            // Only the centre panel is hooked; clicks on the one-pixel edges do nothing.
            pCenter.Click += new EventHandler(pCenter_Click);
            this.Width = 20;
            this.Height = 20;
            this.Controls.Add(pTop);
            this.Controls.Add(pLeft);
            this.Controls.Add(pRight);
            this.Controls.Add(pBottom);
            this.Controls.Add(pCenter);
        }

        /// <summary>
        /// 鼠标点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pCenter_Click(object sender, EventArgs e)
        {
            //只有按下后才能被其他的释放掉，否则不处理
            if (!bPressed)
            {
                // Sets true only. Example: clicking an unpressed button sets true and raises the
                // event; clicking a pressed one changes nothing and raises nothing.
                bPressed = !bPressed;
            }
        }

        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void UCPanel_Paint(object sender, PaintEventArgs e)
        {
            // Layout and colours are recomputed on each paint rather than once, so they follow the
            // latest bPressed.
            init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void init()
        {
            pTop.Height = 1;
            pTop.Dock = System.Windows.Forms.DockStyle.Top;
            // Unpressed draws white top and left with black right and bottom (raised); pressed
            // swaps them (sunken). The same rule is repeated for each edge below.
            if (!bPressed)
            {
                pTop.BackColor = System.Drawing.Color.White;
            }
            else
            {
                pTop.BackColor = System.Drawing.Color.Black;
            }

            pLeft.Width = 1;
            pLeft.Dock = System.Windows.Forms.DockStyle.Left;
            if (!bPressed)
            {
                pLeft.BackColor = System.Drawing.Color.White;
            }
            else
            {
                pLeft.BackColor = System.Drawing.Color.Black;
            }

            pRight.Width = 1;
            pRight.Dock = System.Windows.Forms.DockStyle.Right;
            if (!bPressed)
            {
                pRight.BackColor = System.Drawing.Color.Black;
            }
            else
            {
                pRight.BackColor = System.Drawing.Color.White;
            }

            pBottom.Height = 1;
            pBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            if (!bPressed)
            {
                pBottom.BackColor = System.Drawing.Color.Black;
            }
            else
            {
                pBottom.BackColor = System.Drawing.Color.White;
            }

            // The centre fills whatever space the four edges leave.
            pCenter.Dock = System.Windows.Forms.DockStyle.Fill;


            // The centre is refreshed here as well as in OnPaint, so both paint paths end with the
            // current colour or image.
            InitPanelLines(ButtonColor, pCenter);
        }

        /// <summary>
        /// 绘制按钮机关问题
        /// </summary>
        /// <param name="cl"></param>
        /// <param name="panel"></param>
        private void InitPanelLines(Color cl, Panel panel)
        {
            // With no image the centre shows the colour. Once an image is set, the background
            // image is drawn and the colour is not updated.
            if (m_image == null)
            {
                
                panel.BackColor = cl;
            }
            else
            {
                panel.BackgroundImage = image;
            }

        }

        /// <summary>
        /// 绘制按钮
        /// </summary>
        public Color ButtonColor
        {
            get
            {
                return m_ButtonColor;
            }
            set
            {
                // Invalidate forces a repaint so the new colour appears without waiting for
                // another event.
                m_ButtonColor = value;
                Invalidate();
            }
        }

        private bool m_bPressed = false;
        /// <summary>
        /// 是否被选中，点击按钮
        /// </summary>
        public bool bPressed
        {
            get
            {
                return m_bPressed;
            }
            set
            {
                // No equality check, so assigning the same value still notifies and repaints.
                m_bPressed = value;
                if (PressChangedEvent != null)
                {
                    ZwWpfEventArgs args = new ZwWpfEventArgs(null);
                    PressChangedEvent(this, args);//点击只会传出去
                }
                Invalidate();
            }
        }
        /// <summary>
        /// 重绘
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The centre is refreshed before base.OnPaint, which raises Paint and so runs the edge
            // setup as well.
            InitPanelLines(ButtonColor, pCenter);
            base.OnPaint(e);
        }
        /// <summary>
        /// 图片
        /// </summary>
        private Image m_image;
        public System.Drawing.Image image
        {
            get
            {
                return m_image;
            }
            set
            {
                // No Invalidate here, so a new image appears only on the next repaint.
                m_image = value;
            }
        }

        /// <summary>
        /// Text is kept in its own backing field and is not passed to the base control.
        /// </summary>
        public override string Text
        {
            get;
            set;
        }

        /// <summary>
        /// 关闭类型
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only the component container is disposed here; the five panels go through the base
            // Controls handling.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 初始化构件
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }

}
