/*
 * Builds, in code, a flat Button style. A transparent, named Border wraps a ContentPresenter and
 * replaces the standard button chrome. Triggers find that Border by its name "Border": mouse-over
 * paints it LightSkyBlue and keyboard focus draws a blue outline. OverridesDefaultStyle stops the
 * theme's default button style from applying.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SollaTro
{
    internal class CuiStyle
    {
        public static Style getButtonStyle()
        {
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border), "Border");
            border.SetValue(Border.BackgroundProperty, Brushes.Transparent);
            border.SetValue(Border.BorderBrushProperty, Brushes.Transparent);
            // The one-pixel transparent border reserves space, so the focus outline appears
            // without moving the content.
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            border.SetValue(Border.CornerRadiusProperty, new CornerRadius(2));

            FrameworkElementFactory presenter = new FrameworkElementFactory(typeof(ContentPresenter), "ContentPresenter");
            border.AppendChild(presenter);

            Trigger mouseOverTrigger = new Trigger();
            mouseOverTrigger.Property = UIElement.IsMouseOverProperty;
            mouseOverTrigger.Value = true;
            // Control.BackgroundProperty is the same dependency property that Border uses, so this
            // setter colours the named Border.
            mouseOverTrigger.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.LightSkyBlue, "Border"));

            Trigger focusedTrigger = new Trigger();
            focusedTrigger.Property = UIElement.IsFocusedProperty;
            focusedTrigger.Value = true;
            focusedTrigger.Setters.Add(new Setter(Control.BorderBrushProperty, Brushes.Blue, "Border"));

            ControlTemplate template = new ControlTemplate(typeof(Button));
            template.VisualTree = border;
            template.Triggers.Add(mouseOverTrigger);
            template.Triggers.Add(focusedTrigger);

            Style style = new Style();
            style.TargetType = typeof(Button);
            style.Setters.Add(new Setter(UIElement.SnapsToDevicePixelsProperty, true));
            // Without this setter, theme setters from the default button style would still apply
            // alongside this template.
            style.Setters.Add(new Setter(FrameworkElement.OverridesDefaultStyleProperty, true));
            style.Setters.Add(new Setter(Control.TemplateProperty, template));
            return style;
        }
    }
}
