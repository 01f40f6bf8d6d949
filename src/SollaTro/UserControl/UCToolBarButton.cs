/*
 * A button that stands for one toolbar item in the toolbar preview. It shows a 16-wide image as
 * its content, keeps the item it represents in objData, and on every render paints a 2-wide strip
 * down its left edge. The strip is red while DrawLine is set and transparent otherwise, and marks
 * where a dragged item would drop. DrawLine only changes a field, so callers must call
 * InvalidateVisual afterwards for the strip to repaint.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SollaTro
{
    /// <summary>
    /// 工具栏按钮元素UI控件
    /// </summary>
    public partial class UCToolBarButton : Button
    {
        #region 构造
        public UCToolBarButton()
        {
            InitializeComponent();
            this.MinHeight = 25;
            this.MinWidth = 25;
            // The style is applied before the image exists: updateStyle makes the background and
            // border transparent and then sets the shared button style.
            this.updateStyle();

            img = new Image();
            img.Width = 16;
            this.Content = img;
        }
        #endregion

        #region 图片
        /// <summary>
        /// 图片
        /// </summary>
        public ImageSource ImageSource
        {
            get => img.Source;
            set => img.Source = value;
        }
        #endregion

        #region 工具条对象数据
        /// <summary>
        /// 保存的工具条对象数据
        /// </summary>
        public object objData { get; set; }
        #endregion

        #region 绘制工具条元素标识
        /// <summary>
        /// 是否绘制工具条元素标识
        /// <para></para>
        /// 是否绘制工具条按钮拖动时的标识左边是否有红色标识线
        /// </summary>
        public bool DrawLine
        {
            get => mbDrawLine;
            set => mbDrawLine = value;
        }
        protected bool mbDrawLine;
        #endregion

        #region 重写 OnRender

        /// <summary>
        /// 更新相关样式
        /// </summary>
        public void updateStyle()
        {
            this.Background = Brushes.Transparent;
            this.BorderBrush = Brushes.Transparent;
            this.Style = CuiStyle.getButtonStyle();
        }
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // The strip is as tall as the button's rendered height. The transparent branch still
            // draws, so the strip area is painted on every render.
            Rect rect = new Rect(0.0, 0.0, 2.0, base.ActualHeight);
            if (mbDrawLine)
            {
                drawingContext.DrawRectangle(Brushes.Red, null, rect);
            }
            else
            {
                drawingContext.DrawRectangle(Brushes.Transparent, null, rect);
            }
        }
        #endregion
        #region 元素
        protected Image img;
        #endregion
    }
}
