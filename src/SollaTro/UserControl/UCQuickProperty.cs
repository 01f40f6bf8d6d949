/*
 * Two columns sit side by side: a tree of object types whose check boxes are bound to
 * CUIObjectType.State, and property check boxes for the selected type. AddObjectTypesFromCUIFile
 * fills ObjectTypeList through CUIQPHelp. UpdateObjectTypesView then builds the tree, and
 * DisplayProperties builds the right column. Each click changes only the in-memory types and calls
 * MarkEdited. ApplyQuickPropertyEdits writes back only after such a mark. A
 * MSG_ID_HaveCuiNodeUpdate message for the same root reloads everything and drops unapplied edits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZcUd;
using ZwRibbonBase;

namespace SollaTro
{
    /// <summary>
    /// The quick properties (or rollover tooltips) pane: the object types of the CUI data, each checked to keep it, and the
    /// properties shown for the selected type (or, with no type selected, the general properties all types share).
    /// Edits stay here until ApplyQuickPropertyEdits writes them into the data.
    /// </summary>
    public class UCQuickProperty : ZwUCBase, IZwWpfMsg
    {
        private CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;
        private TreeView mTypeTree = new TreeView();
        private StackPanel mProperties = new StackPanel();
        /// <summary>
        /// Set by MarkEdited and cleared on load and after writing. While false,
        /// ApplyQuickPropertyEdits does nothing.
        /// </summary>
        private bool mbEdited = false;

        public UCQuickProperty()
        {
            ObjectTypeList = new List<CUIObjectType>();
            Button btnEdit = new Button();
            btnEdit.Content = CuiResourceUtil.GetString("ID_CUI4020");
            btnEdit.Margin = new Thickness(0, 0, 0, 4);
            btnEdit.Click += (s, e) => EditObjectTypeList();
            // A cleared selection makes SelectedObjectType null, and DisplayProperties(null) then
            // shows the general view.
            mTypeTree.SelectedItemChanged += (s, e) => DisplayProperties(SelectedObjectType);

            DockPanel left = new DockPanel();
            left.Children.Add(Header("IDS_CUI_QP_OBJECT_TYPES"));
            left.Children.Add(btnEdit);
            left.Children.Add(mTypeTree);
            // Everything docks at the top, and LastChildFill lets the last child, mTypeTree, take
            // the remaining height.
            foreach (UIElement child in left.Children)
                DockPanel.SetDock(child, Dock.Top);
            left.LastChildFill = true;
            DockPanel right = new DockPanel();
            right.Children.Add(Header("IDS_CUI_QP_PROPERTIES"));
            DockPanel.SetDock(right.Children[0], Dock.Top);
            // Being the last child, the scroll viewer fills what the header leaves.
            right.Children.Add(new ScrollViewer { Content = mProperties });

            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetColumn(right, 1);
            left.Margin = right.Margin = new Thickness(4);
            grid.Children.Add(left);
            grid.Children.Add(right);
            Content = grid;

            m_MsgCenter.SubscribeMsg(this, MsgType.WM_QUICKPROPERTY);
            m_MsgCenter.SubscribeMsg(this, MsgType.MSG_ID_HaveCuiNodeUpdate);
        }

        public List<CUIObjectType> ObjectTypeList { get; private set; }

        /// <summary>The QuickPropertiesRoot or RolloverTooltipRoot shown.</summary>
        public object DbRootNode { get; private set; }

        public bool IsRolloverToolTip { get; set; }

        private CUIObjectType SelectedObjectType
        {
            // TypeItem stores each type in its item's Tag. Any other selection yields null, which
            // stands for the general view.
            get { return mTypeTree.SelectedItem is TreeViewItem ? ((TreeViewItem)mTypeTree.SelectedItem).Tag as CUIObjectType : null; }
        }

        public void UnInit()
        {
            m_MsgCenter.UnSubscribeMsg(this, MsgType.WM_QUICKPROPERTY);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSG_ID_HaveCuiNodeUpdate);
        }

        public void AddObjectTypesFromCUIFile(object root)
        {
            DbRootNode = root;
            mbEdited = false;
            // ReadObjectTypes clears the list and sets every type on. A fresh load therefore has
            // nothing to remove and, with mbEdited reset, nothing to apply.
            CUIQPHelp.ReadObjectTypes((CuiObject)root, ObjectTypeList);
        }

        public void SortByDisplayName()
        {
            CUIQPHelp.SortByDisplayName(ObjectTypeList);
        }

        public bool HasAnyObjectNeedRemove()
        {
            // Indeterminate counts too: such a type has an off subtype that RemoveUnselected would
            // drop.
            return ObjectTypeList.Any(t => t.State != CuiState.CuiState_On);
        }

        public void RemoveAllNoSelectionObjects()
        {
            CUIQPHelp.RemoveUnselected(ObjectTypeList);
            // The old tree items still point at removed types, so the tree is rebuilt and the
            // right column reset.
            UpdateObjectTypesView();
            DisplayGeneralProperties();
        }

        /// <summary>Writes the edits into the CUI data; bKeepEditing (Apply) refreshes the view for further edits.</summary>
        public void ApplyQuickPropertyEdits(bool bKeepEditing)
        {
            if (!mbEdited || !(DbRootNode is CuiObject))
                return;
            // Replaces the root's entries with clones of every type not off. Off types stay in
            // ObjectTypeList until RemoveAllNoSelectionObjects.
            CUIQPHelp.WriteObjectTypes((CuiObject)DbRootNode, ObjectTypeList);
            mbEdited = false;
            // Without bKeepEditing the controls are left untouched after the write.
            if (bKeepEditing)
            {
                UpdateObjectTypesView();
                DisplayGeneralProperties();
            }
        }

        /// <summary>Lists the object types, each with its subtypes, under a check box bound to its state.</summary>
        public void UpdateObjectTypesView()
        {
            // A full rebuild loses the selection. The public callers here follow it with
            // DisplayGeneralProperties.
            mTypeTree.Items.Clear();
            foreach (CUIObjectType objType in ObjectTypeList)
            {
                TreeViewItem item = TypeItem(objType, null);
                foreach (CUISubtype subtype in objType.SubtypeList)
                    item.Items.Add(TypeItem(subtype, objType));
                mTypeTree.Items.Add(item);
            }
        }

        /// <summary>Shows the general properties: checked when every type that has one shows it; a change goes to them all.</summary>
        public void DisplayGeneralProperties()
        {
            TreeViewItem selected = mTypeTree.SelectedItem as TreeViewItem;
            if (selected != null)
                selected.IsSelected = false;
            DisplayProperties(null);
        }

        public void SetCurrentObjectTypeAsSelection(CUIObjectType objType)
        {
            foreach (TreeViewItem item in mTypeTree.Items)
            {
                // Looks at each top item, then its direct subtypes, the only depth
                // UpdateObjectTypesView builds. The parent is expanded so a matched subtype is
                // visible. A null or absent type changes nothing.
                foreach (TreeViewItem sub in new[] { item }.Concat(item.Items.OfType<TreeViewItem>()))
                {
                    if (objType != null && sub.Tag == objType)
                    {
                        item.IsExpanded = true;
                        sub.IsSelected = true;
                        sub.BringIntoView();
                        return;
                    }
                }
            }
        }

        private void EditObjectTypeList()
        {
            UCEditObjectTypeListWnd wnd = new UCEditObjectTypeListWnd(this);
            wnd.CreateAllObjectType();
            wnd.ShowDialog();
        }

        private TreeViewItem TypeItem(CUIObjectType objType, CUIObjectType parent)
        {
            CheckBox check = new CheckBox { Content = objType.QuickObjectType.TypeName.AbcText };
            // IsChecked binds two-way by default. A click sets State to on or off through
            // ConvertBack, and the State setter passes that value to every subtype.
            check.SetBinding(CheckBox.IsCheckedProperty, new Binding("State") { Source = objType, Converter = new CuiStateConverter() });
            check.Click += (s, e) =>
            {
                // A subtype's click changes its parent's computed State without running the
                // parent's setter. PropertyChanged is raised by hand so the parent's box re-reads
                // it. Example: with two subtypes on, unchecking one makes the parent
                // indeterminate, shown as neither checked nor unchecked.
                if (parent != null)
                    parent.OnPropertyChanged("State");
                MarkEdited();
            };
            return new TreeViewItem { Header = check, Tag = objType };
        }

        private void DisplayProperties(CUIObjectType objType)
        {
            mProperties.Children.Clear();
            // With no type selected, every type is an owner and only the General category is kept.
            // Distinct collapses a general property that many types list into one check box.
            List<CUIObjectType> owners = objType != null ? new List<CUIObjectType> { objType } : ObjectTypeList;
            IEnumerable<KeyValuePair<string, string>> properties = owners.SelectMany(t => t.CategoryList).Distinct();
            if (objType == null)
                properties = properties.Where(p => p.Key == CUIQPHelp.GeneralCategory);
            foreach (IGrouping<string, KeyValuePair<string, string>> category in properties.GroupBy(p => p.Key))
            {
                mProperties.Children.Add(new TextBlock { Text = category.Key, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 4, 0, 2) });
                foreach (KeyValuePair<string, string> property in category)
                {
                    // For a selected type this is that type alone; in the general view it is every
                    // type whose CategoryList has the pair.
                    List<CUIObjectType> shownBy = owners.Where(t => t.CategoryList.Contains(property)).ToList();
                    CheckBox check = new CheckBox { Content = property.Value, Margin = new Thickness(12, 0, 0, 0) };
                    // Checked only when every owner shows the property. Example: Color shown by a
                    // line type but not by a circle type starts unchecked, and one click sets it
                    // shown for both.
                    check.IsChecked = shownBy.All(t => t.IsPropertyShown(property.Value));
                    check.Click += (s, e) =>
                    {
                        foreach (CUIObjectType t in shownBy)
                            t.SetPropertyShown(property.Value, check.IsChecked == true);
                        MarkEdited();
                    };
                    mProperties.Children.Add(check);
                }
            }
        }

        private TextBlock Header(string id)
        {
            return new TextBlock { Text = CuiResourceUtil.GetString(id), FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 4) };
        }

        /// <summary>An edit of the data shown: Apply is enabled and the database marked modified.</summary>
        private void MarkEdited()
        {
            mbEdited = true;
            // The root travels as wParam so listeners can tell which data was changed.
            SendMessage(this, null, MsgType.MSG_ID_CuiPropertyValueChange, DbRootNode, null);
        }

        public void SendMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            m_MsgCenter.SendMessage(sender, oTarget, nId, wParam, lParam);
        }

        public void PostMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            m_MsgCenter.PostMessage(sender, oTarget, nId, wParam, lParam);
        }

        public void OnMessage(MsgType nId, object wParam, object lParam)
        {
            switch (nId)
            {
                case MsgType.WM_QUICKPROPERTY:
                    //the object type list was edited in the picker of the visible pane
                    if (IsVisible)
                        MarkEdited();
                    break;
                case MsgType.MSG_ID_HaveCuiNodeUpdate:
                    //the data was restored from the cached file: show it again
                    FrameworkElement node = wParam as FrameworkElement;
                    // Only an element whose Tag is this pane's own root triggers the reload.
                    if (node != null && node.Tag != null && node.Tag == DbRootNode)
                    {
                        AddObjectTypesFromCUIFile(DbRootNode);
                        SortByDisplayName();
                        UpdateObjectTypesView();
                        DisplayGeneralProperties();
                        // Announces the change without setting mbEdited, so Apply stays a no-op
                        // until a new edit.
                        SendMessage(this, null, MsgType.MSG_ID_CuiPropertyValueChange, DbRootNode, null);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>Shows a CuiState in a check box: on = checked, off = unchecked, indeterminate = neither.</summary>
    public class CuiStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is CuiState && (CuiState)value == CuiState.CuiState_Indeterminate)
                return null;
            return value is CuiState && (CuiState)value == CuiState.CuiState_On;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything but true, including a null check state, maps back to off.
            return value is bool && (bool)value ? CuiState.CuiState_On : CuiState.CuiState_Off;
        }
    }
}
