/*
 * An editable combo box that stands for a toolbar control item in the toolbar preview. Like the
 * toolbar button, it carries its item in objData and paints a 2-wide strip at its left edge, which
 * is red while DrawLine is set and serves as the drop marker.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace SollaTro
{
    /// <summary>
    /// 工具栏自定义用户控件(目前仅使用ComboBox形式)
    /// </summary>
    public class UCToolBarControl:ComboBox
    {
        
        #region 重写 OnRender

        /// <summary>
        /// 更新相关样式
        /// </summary>
        public void updateStyle()
        {
        }
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // The strip runs the control's full rendered height. Setting DrawLine has no visible
            // effect until the caller calls InvalidateVisual.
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
        /// 是否绘制工具条拖动时的标识左边是否有红色标识线
        /// </summary>
        public bool DrawLine
        {
            get => mbDrawLine;
            set => mbDrawLine = value;
        }
        protected bool mbDrawLine;
        #endregion
    }
}
