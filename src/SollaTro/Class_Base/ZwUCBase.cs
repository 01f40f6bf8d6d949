/*
 * Gives user controls a focus rule: a mouse press that lands on the control itself, not on a
 * child, takes keyboard focus. An empty virtual text-edit hook and a settable parent reference are
 * also provided.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

namespace SollaTro
{
    /// <summary>
    /// UserCtrl基类，用于方便CUI编辑框架，传递事件
    /// </summary>
    public class ZwUCBase : UserControl
    {
        public UserControl parentUC { get; set; }
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Presses routed up from child elements have a different Source and leave focus alone.
            if (e.Source.Equals(this))
            {
                this.Focus();
            }
        }

        public virtual void OnTextBlockEdit(object sender, object mParent)
        {
        }
    }
}
