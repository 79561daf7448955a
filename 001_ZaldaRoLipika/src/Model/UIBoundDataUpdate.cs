/*
 * Pushes values typed into TextBox controls back to their binding sources, either for one element
 * or for every TextBox found under a panel. UpdateUIElement asks ChildControls for the panel's
 * visual descendants and calls UpdateSource on each TextBox's Text binding. ChildControls walks
 * the visual tree depth first and collects each child before its own children.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZaldaRo.Lipika.Model
{
    public static class UIBoundDataUpdateExtn
    {
        /// <summary>
        /// Other element types are ignored. A TextBox with no Text binding gives a null expression,
        /// which the null-conditional call skips.
        /// </summary>
        public static void UpdateUITextBox(this FrameworkElement element)
        {
            if(element is TextBox)
            {
                 ((TextBox)element).GetBindingExpression(TextBox.TextProperty)?.UpdateSource();

            }
        }

        /// <summary>
        /// The child list is gathered anew from the given root on every call.
        /// </summary>
        public static void UpdateUIElement(this Panel root)
        {
            ChildControls childControls = new ChildControls();
            // Only elements currently in the visual tree are found, so a panel that has not been
            // laid out yet may yield none.
            List<Object> controls = childControls.GetChildren(root, 4);
            foreach(var o in controls)
            {
                if (o is FrameworkElement)
                {
                    if (o is TextBox)
                    {
                        ((TextBox)o).GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                    }
                    if(o is ListBox)
                    {

                    }
                    if (o is ComboBox)
                    {

                    }
                }
            }
        }
    }
    public class ChildControls
    {
        List<Object> lstChildren;
        /// <summary>
        /// A null root throws. Otherwise the list is replaced before the walk, so results from an
        /// earlier call on the same instance are not mixed in.
        /// </summary>
        public List<Object> GetChildren(Visual p_vParent, int p_nLevel)
        {
            if (p_vParent == null) {
                throw new ArgumentNullException(nameof(p_vParent), "Element is null!");
            }
            lstChildren = new List<object>();
            GetChildControls(p_vParent, p_nLevel);
            return lstChildren;
        }
        private void GetChildControls(Visual p_vParent, int p_nLevel)
        {
            int nChildCount = VisualTreeHelper.GetChildrenCount(p_vParent);
            for (int nChildIndex = 0; nChildIndex <= (nChildCount - 1); nChildIndex++)
            {
                // Each child is added before the walk descends into it, so for a panel holding a
                // Border around a TextBox the list reads Border, then TextBox.
                Visual vChild = (Visual)VisualTreeHelper.GetChild(p_vParent, nChildIndex);
                lstChildren.Add( vChild);
                if (VisualTreeHelper.GetChildrenCount(vChild) > 0) {
                    GetChildControls(vChild, (p_nLevel + 1));
                }
            }
        }
    }


}
