/*
 * Shows the selected CUI object in a hosted WinForms PropertyGrid and keeps the rest of the editor
 * in step through the shared message center. Init subscribes to eight message types and UnInit
 * drops the same eight, so the two lists must change together. A property edit marks the object's
 * database modified and sends preview and list-update messages. It also raises the modified
 * revision on either the object or its owning menu macro. On each selection change the current
 * sort is stashed in Tag and a one-shot Paint handler is hooked; when the grid paints, that
 * handler reorders the top-level categories by the object's private "categorys" list through
 * reflection, then restores the sort.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Reflection;
using ZcUd;
using ZwRibbonBase;

namespace SollaTro
{
	public partial class UCProperty : ZwUCBase,IZwWpfMsg
	{
		public UCProperty()
		{
			this.InitializeComponent();

			this.Init();

			// Selection changes prepare the category reordering, value edits propagate changes,
			// and losing focus moves the grid selection back to the first entry.
			PropertyGrid.SelectedObjectsChanged += new EventHandler(PropertyGrid_SelectedObjectsChanged);
			PropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(PropertyGrid_PropertyValueChanged);
			this.LostFocus += new RoutedEventHandler(PropertyGrid_FocusChanged);
            this.updateStyle();
		}
        public void updateStyle()
        {
            this.PropertyGrid.LineColor = System.Drawing.Color.FromArgb(180,180,180);
        }
		private void PropertyGrid_PropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// Hooks the reorder pass again so categories regain their custom order on the next
			// paint after an edit; the handler unhooks itself when it runs.
			PropertyGrid.Paint += new System.Windows.Forms.PaintEventHandler(PropertyGrid_Paint);
			object obj = PropertyGrid.SelectedObject;
			if (obj == null) return;
			if (!(obj is ZcUd.CuiObject)) return;
            ZcUd.CuiObject CuiObj = obj as ZcUd.CuiObject;
			if (CuiObj == null) return;

			// Alias and label are set read-only again after each edit of a CuiObject.
			ZcUd.CuiAttributeHelper.SetPropertyReadOnly(CuiObj, "PropAliasName", true);
			ZcUd.CuiAttributeHelper.SetPropertyReadOnly(CuiObj, "PropLabel", true);
			ZcUd.Database database = CuiObj.Database;
			// Without a database nothing below runs, so no messages are sent and no revision is
			// raised.
			if (database == null) return;
			database.Modified = true;
			SendMessage(null,null,MsgType.ID_MSG_UPDATE_MENU_PREVIEW, CuiObj, null);

			System.Windows.Forms.GridItem item = e.ChangedItem;
			if (item == null) return;

			//一些特殊的操作
			if (CuiObj is ZcUd.WorkspaceConfig)
			{
				ZcUd.WorkspaceConfig wpConfig = CuiObj as ZcUd.WorkspaceConfig;
				Database db = wpConfig.Database;
				if (db != null)
				{
					ZcUd.Workspace wp = db.GetWorkspace(wpConfig.PropName);
					if (wp != null)
						wp.ChangeModifiedRev(true);
				}
			}
			else if (CuiObj is ZcUd.DoubleClickAction)
			{
				ZcUd.DoubleClickAction action = CuiObj as ZcUd.DoubleClickAction;
				// Rows are matched by their localized display label, because a GridItem exposes
				// its label rather than the property name; the previous value is passed along with
				// the message.
				if (item.Label == ZcUd.DbResourceUtil.GetString("ZcUd_PropObjectName_DisplayName") && action.CuiObjectEntityNode != null)
					SendMessage( this, action.CuiObjectEntityNode, MsgType.WM_UPDATE_DOUBLECLICK, e.OldValue, null);
			}

			if (CuiObj is ZcUd.ICuiCommand)
			{
				if (item.Label == ZcUd.DbResourceUtil.GetString("ZcUd_PropName_DisplayName") ||
					item.Label == ZcUd.DbResourceUtil.GetString("ZcUd_PropCommandName_DisplayName"))
				{
					SendMessage(null,null, MsgType.CUIMSG_UPDATE_CMDLIST_SEL, obj, null);
				}
				else if (item.Label == ZcUd.DbResourceUtil.GetString("ZcUd_PropSmallImage_DisplayName"))
				{
					SendMessage(null,null, MsgType.ID_MSG_UPDATEMENU_COMMAND_POPUPRANDSMALLIMAGE, obj, null);
					if (obj is ZcUd.ICuiCommand)
					{
						ZcUd.ICuiCommand macro = CuiObj as ZcUd.ICuiCommand;
						if (macro != null)
							SendMessage(this, null, MsgType.MsgType_SelectChanged, macro, null);
					}
				}
				else if (item.Label == ZcUd.DbResourceUtil.GetString("ZcUd_PropLargeImage_DisplayName"))
				{
					SendMessage(this, null, MsgType.MsgType_SelectChanged, CuiObj, true);
				}
				// Edits nested under the command-name or image groups raise the revision of the
				// menu macro that the command's macro ID points to, not of the command object
				// itself.
				if (item.Parent.Label == ZcUd.DbResourceUtil.GetString("IDPC_COMMAND_NAME") ||
					item.Parent.Label == ZcUd.DbResourceUtil.GetString("IDPC_IMAGE_NAME"))
				{
					ZcUd.ICuiCommand iCommand = CuiObj as ZcUd.ICuiCommand;
					if (iCommand != null)
					{
						ZcUd.MenuMacro mMac = CuiObj.Database.MenuGroup.GetmMenuMarcoByMacroId(iCommand.CommandMenuMacroID);
						if (mMac != null)
							mMac.Macro.ChangeModifiedRev(true);
					}
				}
				else
					CuiObj.ChangeModifiedRev(true);
			}
			else if (CuiObj is ZcUd.ICuiAccelerator)
			{
				// For accelerators, edits outside the access group raise the revision of the macro
				// reached through the accelerator's menu item; edits inside it raise the
				// accelerator's own revision.
				if (item.Parent.Label != ZcUd.DbResourceUtil.GetString("IDPC_ACCESS_NAME"))
				{
					ZcUd.MenuMacro mMac = ((CuiObj as ZcUd.MenuAccelerator).Accelerator.MenuItem.MacroRef.getMenuMacro());
					if (mMac != null)
						mMac.Macro.ChangeModifiedRev(true);
				}
				else
					CuiObj.ChangeModifiedRev(true);
				SendMessage(null, null, MsgType.UpdateAcceleratorData, obj, null);
			}
			else CuiObj.ChangeModifiedRev(true);
			// This check applies to every object type, not only commands or accelerators.
			if (item.Label == ZcUd.DbResourceUtil.GetString("ZcUd_PropName_DisplayName") ||
				item.Label == ZcUd.DbResourceUtil.GetString("ZcUd_PropControl_DisplayName"))
			{
				SendMessage(null,null,MsgType.ID_MSG_UPDATEMENU_ACCELERATOR_KEYS, null, null);
			}

			if (item.Label == ZcUd.DbResourceUtil.GetString("ZcUd_PropyUseTransparency_DisplayName"))
			{
				// Redraws the grid after the transparency setting changes.
				PropertyGrid.Refresh();
			}
		}

		private void PropertyGrid_FocusChanged(object sender, EventArgs e)
		{
			// The PropertyGrid keeps its top-level entries in the non-public field
			// "currentPropEntries", so reflection is the only way to reach them.
			System.Reflection.FieldInfo entriesField = PropertyGrid.GetType().GetField("currentPropEntries", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			var entries = entriesField.GetValue(PropertyGrid) as System.Windows.Forms.GridItemCollection;
			if (entries != null && entries.Count > 0)
			{
				PropertyGrid.SelectedGridItem = entries[0];
			}
		}

        /// <summary>
        /// 对节点重排序
        /// </summary>
		private void PropertyGrid_SelectedObjectsChanged(object sender, EventArgs e)
		{
			// The current sort is kept in Tag so the Paint handler can restore it; categorized
			// sorting makes the top-level entries category groups that can be reordered by label.
			PropertyGrid.Tag = PropertyGrid.PropertySort;
			PropertyGrid.PropertySort = System.Windows.Forms.PropertySort.CategorizedAlphabetical;
			PropertyGrid.Paint += new System.Windows.Forms.PaintEventHandler(PropertyGrid_Paint);
		}

		private void PropertyGrid_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// If the selected object has no "categorys" field, nothing is reordered, but the
			// handler still unhooks itself and selects the first entry.
			var categoryField = PropertyGrid.SelectedObject?.GetType().GetField("categorys", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			if (categoryField != null)
			{
				var categorys = categoryField.GetValue(PropertyGrid.SelectedObject) as System.Collections.Generic.List<string>;
				PropertyGrid.CollapseAllGridItems();
				var entriesField = PropertyGrid.GetType().GetField("currentPropEntries", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				var entries = entriesField.GetValue(PropertyGrid) as System.Windows.Forms.GridItemCollection;
				// Labels missing from the list get an index of -1 and come first, and OrderBy
				// keeps ties in place; for example, a list ["General","Image"] turns Image, Misc,
				// General into Misc, General, Image.
				var Items = entries.Cast<System.Windows.Forms.GridItem>().OrderBy(t => categorys.IndexOf(t.Label)).ToArray();
				var entriesInnerField = entries.GetType().GetField("entries", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				// Replaces the collection's internal array so the grid shows the new order without
				// rebuilding its entries.
				entriesInnerField.SetValue(entries, Items);
				// Collapsing before the swap and expanding after lays out the child rows again
				// under the moved categories.
				PropertyGrid.ExpandAllGridItems();
				PropertyGrid.PropertySort =(System.Windows.Forms.PropertySort) PropertyGrid.Tag;
			}
			// Unhooking makes the reorder run once for each hook, not on every repaint.
			PropertyGrid.Paint -= new System.Windows.Forms.PaintEventHandler(PropertyGrid_Paint);
			var newentriesField = PropertyGrid.GetType().GetField("currentPropEntries", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			var newentries = newentriesField.GetValue(PropertyGrid) as System.Windows.Forms.GridItemCollection;
			if (newentries != null && newentries.Count > 0)
			{
				PropertyGrid.SelectedGridItem = newentries[0];
			}
		}

		/// <summary>
		/// The subscription list here must match UnInit.
		/// </summary>
		private void Init()
		{
			//设置
			BtnLabel.Content = CuiResourceUtil.GetString("ID_CUI3460");
			BtnLabel.HorizontalContentAlignment = HorizontalAlignment.Left;
			//窗口间消息订阅
			m_MsgCenter.SubscribeMsg(this, MsgType.ID_MSG_PROPERTY_CMD_IMAGE_SELECTED);
			m_MsgCenter.SubscribeMsg(this, MsgType.ID_MSG_NEW_MENU_SEP_CREATED);
			m_MsgCenter.SubscribeMsg(this, MsgType.ID_MSG_NEW_POPUP_CREATED);
			m_MsgCenter.SubscribeMsg(this, MsgType.ID_MSG_NEW_QAT_ADD_CMD);
			m_MsgCenter.SubscribeMsg(this, MsgType.ID_MSG_PROPERTY_NEW_DATARESET);
			m_MsgCenter.SubscribeMsg(this, MsgType.WM_UPDATEPROPERTY);
			m_MsgCenter.SubscribeMsg(this, MsgType.CUIMSG_NEWITEM_SELECTED);
			m_MsgCenter.SubscribeMsg(this, MsgType.CUIMSG_UPDATE_CUSCOMMAND);

		}

		/// <summary>
		/// The owner has to call this; nothing in this class unsubscribes on its own.
		/// </summary>
		public void UnInit()
		{
			m_MsgCenter.UnSubscribeMsg(this, MsgType.ID_MSG_PROPERTY_CMD_IMAGE_SELECTED);
			m_MsgCenter.UnSubscribeMsg(this, MsgType.ID_MSG_NEW_MENU_SEP_CREATED);
			m_MsgCenter.UnSubscribeMsg(this, MsgType.ID_MSG_NEW_POPUP_CREATED);
			m_MsgCenter.UnSubscribeMsg(this, MsgType.ID_MSG_NEW_QAT_ADD_CMD);
			m_MsgCenter.UnSubscribeMsg(this, MsgType.ID_MSG_PROPERTY_NEW_DATARESET);
			m_MsgCenter.UnSubscribeMsg(this, MsgType.WM_UPDATEPROPERTY);
			m_MsgCenter.UnSubscribeMsg(this, MsgType.CUIMSG_NEWITEM_SELECTED);
			m_MsgCenter.UnSubscribeMsg(this, MsgType.CUIMSG_UPDATE_CUSCOMMAND);
		}

		/// <summary>
		/// Field initializers run before the constructor body, so Init can already use this shared
		/// center.
		/// </summary>
		private ZwRibbonBase.CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;

		public void zwCmb_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SendMessage(null, null, MsgType.ID_MSG_UPDATE_COMMAND_TOOLBOX, null, null);
		}
		public void SendMessage(object sender, object oTarget, MsgType nId, Object wParam, Object lParam)
		 { 
			 m_MsgCenter.SendMessage(sender, oTarget,nId, wParam, lParam);
		}
		public void PostMessage(object sender, object oTarget ,MsgType nId, Object wParam, Object lParam)
		{
			m_MsgCenter.PostMessage(sender, oTarget,nId, wParam, lParam);
		}

		/// <summary>
		/// Handles the subscribed messages; most of them replace the object shown in the grid.
		/// </summary>
		public void OnMessage(MsgType nId, Object wParam, Object lParam)
		{
			switch (nId)
			{
				case MsgType.ID_MSG_PROPERTY_CMD_IMAGE_SELECTED:
					{
						// wParam carries the chosen image name; nothing happens unless it is a
						// string.
						if (wParam != null && wParam is string)
						{
							string image = wParam as string;
							object obj = PropertyGrid.SelectedObject;
							if(obj!=null&&obj is ICuiCommand)
							{
								ZcUd.ICuiCommand iCmd = obj as ZcUd.ICuiCommand;
								if(iCmd!=null)
								{
									// lParam: 1 small, 2 large, otherwise both
									if (!(lParam is int) || (int)lParam != 2)
										iCmd.CmdSmallImage = image;
									// With lParam 1 only the small image is set, with 2 only the
									// large one, and with null or any other value both are set.
									if (!(lParam is int) || (int)lParam != 1)
										iCmd.CmdBigImage = image;
									SendMessage(null, null, MsgType.ID_MSG_UPDATE_COMMAND_TOOLBOX, null, null);
									SendMessage(null,null, MsgType.ID_MSG_UPDATEMENU_COMMAND_POPUPRANDSMALLIMAGE, obj, null);

									ZcUd.CuiObject cmdObj = obj as ZcUd.CuiObject;
									if (cmdObj != null)
									{
										ZcUd.Database db = cmdObj.Database;
										if (db != null)
										{
											db.Modified = true;
											SendMessage(null,null,MsgType.ID_MSG_UPDATE_MENU_PREVIEW, cmdObj, null);
										}
									}
								}
							}
							//刷新
							PropertyGrid.SelectedObject = null;
							PropertyGrid.SelectedObject = obj;
						}
						break;
					}
				case MsgType.ID_MSG_PROPERTY_NEW_DATARESET:
				case MsgType.WM_UPDATEPROPERTY:
					// A null wParam leaves the current selection in place.
					if (wParam != null)
					{
						PropertyGrid.SelectedObject = wParam;
					}
					break;
				case MsgType.CUIMSG_UPDATE_CUSCOMMAND:
					// Only redraws the grid; the selected object stays the same.
					PropertyGrid.Refresh();
					break;
				case MsgType.ID_MSG_NEW_MENU_SEP_CREATED:
				case MsgType.ID_MSG_NEW_POPUP_CREATED:
				case MsgType.ID_MSG_NEW_QAT_ADD_CMD:
				case MsgType.CUIMSG_NEWITEM_SELECTED:
					{
						// Cleared first so that a null wParam leaves the grid empty.
						PropertyGrid.SelectedObject = null;
						// When the sender is a UCCommand and wParam is a toolbar control, the grid
						// shows a new CuiToolBarControl wrapper holding its Control instead of the
						// control itself.
						if (wParam != null && lParam != null && lParam is UCCommand)
						{
							//工具条控件
							ZcUd.ToolbarControl tbControl = wParam as ZcUd.ToolbarControl;
							if (tbControl != null)
							{
								ZcUd.CuiToolBarControl cuiToolBarControl = new ZcUd.CuiToolBarControl(null);
								cuiToolBarControl.Control = tbControl.Control;
								PropertyGrid.SelectedObject = cuiToolBarControl;
								return;
							}
							PropertyGrid.SelectedObject = wParam;
						}
						else
						{
							PropertyGrid.SelectedObject = wParam;
						}
						break;
					}
			}
		}
	}
}
