/*
 * Converts customization data objects (the ZcUd types) into ribbon UI elements: tabs, panel
 * sources, panels, and the buttons, separators, custom controls and row layouts placed in them.
 * createRibbonElement handles one panel entry. It sends rows and row panels to the layout builders
 * and everything else to createSubElement, which picks a factory by the source object's Name
 * string. Each factory first returns any RibbonItem already stored in the source object's tag.
 * Otherwise it builds a new element, copies the shared properties through copyFromItem or
 * copyFromCmdItem, then the kind-specific ones. Results are appended to the Items of the
 * RibbonPanelSource or RibbonRowPanel passed down, and null results are skipped, so kinds that
 * convert to null leave no trace in the layout.
 */
using System;
using System.Runtime.CompilerServices;
using ZwSoft.Internal.Windows;
using ZwSoft.Windows;
using ZwSoft.ZwCAD.Ribbon;
using ZcUd;
using RibbonItem = ZwSoft.Windows.RibbonItem;

namespace  SollaTro
{

    /// <summary>
    /// 数据转换器
    /// </summary>
    public static class InternalDataConvertor
    {

        /// <summary>
        /// 读取Ribbon各个控件标签中的cuiObject对象
        /// </summary>
        /// <param name="cuiTag">当前控件标签对象</param>
        /// <returns>缓存对象</returns>
        private static RibbonItem getCuiObjectTag(object cuiTag)
        {
            // A null tag means no element is stored for this source. Any tag that is not a
            // RibbonItem is also turned into null by the cast below, so the caller builds a fresh
            // element.
            if (cuiTag == null)
            {
                return null;
            }
            return cuiTag as RibbonItem;
        }

        /// <summary>
        /// 创建RibbonTab
        /// </summary>
        /// <param name="menueGroup">菜单组</param>
        /// <param name="relData">原始数据</param>
        /// <returns>Ribbontab</returns>
        public static ZwSoft.Windows.RibbonTab createRibbonTab(string menueGroup, RibbonTabSource relData)
        {
            if (relData == null)
            {
                return null;
            }
            // The Id joins the menu group and the tab's UID with a dot, e.g. group "Main" and UID
            // "Tab1" give "Main.Tab1". A null group yields ".Tab1" because string concatenation
            // treats null as empty.
            ZwSoft.Windows.RibbonTab _tabElm = new ZwSoft.Windows.RibbonTab
            {
                Id = menueGroup + "." + relData.UID,
                Title = relData.Text,
                KeyTip = relData.KeyTip,
                Description = relData.DescriptionEx,
                Name = relData.NameEx,
                IsVisible = relData.IsVisible,
                IsMergedContextualTab = relData.IsMergedContextualTab,
                IsContextualTab = relData.IsContextualTab,
                IsEnabled = relData.IsEnabled,
                IsPanelEnabled = relData.IsPanelEnabled,
                IsActive = relData.IsActive,
                Tag = relData.TagEx
            };
            return _tabElm;
        }

        /// <summary>
        /// 创建RibbonPanelSource
        /// </summary>
        /// <param name="realData">原始数据</param>
        /// <returns></returns>
        public static ZwSoft.Windows.RibbonPanelSource createRibbonPanelSource(ZcUd.RibbonPanelSource realData)
        {
            if (realData == null)
            {
                return null;
            }
            // Only identity, caption, launcher and tag data are copied here. The panel's items are
            // filled later by createRibbonElement, which appends into this object.
            ZwSoft.Windows.RibbonPanelSource _panelSource = new ZwSoft.Windows.RibbonPanelSource();
            _panelSource.Id = realData.UID;
            _panelSource.Title = realData.Text;
            _panelSource.KeyTip = realData.KeyTip;
            _panelSource.Description = realData.DescriptionEx;
            _panelSource.DialogLauncher = realData.DialogLauncherExternal as ZwSoft.Windows.RibbonCommandItem;
            _panelSource.Name = realData.NameEx;
            _panelSource.Tag = realData.TagEx;
            object dialog = realData.DialogLauncherExternal;
            // The same cast is applied again only when the external launcher is not a ZwCAD
            // DialogLauncher. Launchers built from DialogBoxLauncher entries reach a panel source
            // through createDialogBoxLauncher instead.
            if (!(dialog is ZwSoft.ZwCAD.Ribbon.DialogLauncher))
            {
                _panelSource.DialogLauncher = dialog as ZwSoft.Windows.RibbonCommandItem;
            }
            return _panelSource;
        }

        /// <summary>
        /// 创建RibbonPanel
        /// </summary>
        /// <param name="realData">原始数据</param>
        /// <returns></returns>
        public static ZwSoft.Windows.RibbonPanel createRibbonPanel(ZcUd.RibbonPanelSource realData)
        {
            if (realData == null)
            {
                return null;
            }
            // Only visibility, enabled state and UID go on the panel itself. Title, key tip and
            // items belong to the RibbonPanelSource that createRibbonPanelSource builds from the
            // same data.
            ZwSoft.Windows.RibbonPanel _panel = new ZwSoft.Windows.RibbonPanel();
            _panel.IsVisible = realData.IsVisible;
            _panel.IsEnabled = realData.IsEnabled;
            _panel.UID = realData.UID;
            return _panel;
        }

        /// <summary>
        /// RibbonItem的拷贝构造
        /// </summary>
        /// <param name="cuiObject">原始数据</param>
        /// <param name="itemElm">Element对象</param>
        /// <returns></returns>
        private static bool copyFromItem(ItemCuiObject cuiObject, RibbonItem itemElm)
        {
            // Returns false on a null source or target, which every calling factory treats as
            // failure and answers with null.
            if (cuiObject == null || itemElm == null)
            {
                return false;
            }
            itemElm.Id = cuiObject.UID;
            itemElm.ShowImage = cuiObject.ShowImage;
            itemElm.ShowText = cuiObject.ShowText;
            // Size is a plain number: 0 maps to Small and any other value, e.g. 1 or 2, maps to
            // Large. Button factories may override this afterwards through analyseButtonStyle.
            itemElm.Size = (cuiObject.Size == 0 ? RibbonItemSize.Small : RibbonItemSize.Large);
            itemElm.Description = cuiObject.DescriptionEx;
            itemElm.GroupName = cuiObject.GroupNameEx;
            itemElm.Image = cuiObject.ImageEx;
            itemElm.LargeImage = cuiObject.LargeImageEx;
            itemElm.IsEnabled = cuiObject.IsEnabled;
            itemElm.IsVisible = cuiObject.IsVisible;
            itemElm.KeyTip = cuiObject.KeyTip;
            itemElm.Tag = cuiObject.TagEx;
            itemElm.Name = cuiObject.NameEx;
            itemElm.Text = cuiObject.Text;
            itemElm.IsToolTipEnabled = cuiObject.IsToolTipEnabled;
            // Runs after all properties are set. createSubElement has already set IsInitialized on
            // the source to true, so elements built through it pass true here.
            RibbonControlManager.IsInitialized(itemElm, cuiObject.IsInitialized);
            return true;
        }

        /// <summary>
        /// RibbonCommandItem拷贝构造
        /// </summary>
        /// <param name="cmdObj">原始数据</param>
        /// <param name="elm">Element对象</param>
        /// <returns>成功状态</returns>
        private static bool copyFromCmdItem(CommandItemCuiObject cmdObj, RibbonItem elm)
        {
            if (cmdObj == null || elm == null)
            {
                return false;
            }

            // Command properties exist only on RibbonCommandItem, so a target of any other type
            // fails the conversion instead of being partly filled.
            ZwSoft.Windows.RibbonCommandItem itemElm = elm as ZwSoft.Windows.RibbonCommandItem;
            if (itemElm == null)
            {
                return false;
            }
            // Shared item properties are copied before the command-specific ones, so a failure
            // there leaves the command fields untouched.
            if (!copyFromItem(cmdObj, itemElm))
            {
                return false;
            }
            itemElm.IsCheckable = cmdObj.IsCheckable;
            itemElm.IsChecked = cmdObj.IsChecked;
            itemElm.IsActive = cmdObj.IsActive;
            itemElm.CommandHandler = cmdObj.CommandHandler;
            itemElm.CommandParameter = cmdObj.CommandParameter;
            return true;
        }
        /// <summary>
		/// 创建Item
		/// </summary>
		/// <param name="cuiObj">原始数据</param>
		/// <returns>RibbonItem</returns>
		[Obsolete]
        public static RibbonItem createRibbonItem(object cuiObj)
        {
            // Always returns null, so a "RibbonItem" entry routed here by createSubElement is left
            // out of the panel.
            return null;
        }

        /// <summary>
        /// 创建RibbonCommandItem
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonItem</returns>
        [Obsolete]
        public static RibbonItem createRibbonCommandItem(object cuiObj)
        {
            // Always returns null, so "RibbonCommandItem" entries never produce an element.
            return null;
        }

        /// <summary>
        /// 创建RibbonButton
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonItem</returns>
        [Obsolete]
        public static RibbonItem createRibbonButton(object cuiObj)
        {
            // Always returns null, so entries named "RibbonButton" are skipped by every caller
            // that checks for null before adding.
            return null;
        }

        /// <summary>
        /// 创建快速访问工具栏中RibbonButton
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonItem</returns>
        public static RibbonItem createQuickAccessRibbonButton(object cuiObj)
        {
            // Null input, or input that is not a quick access entry, yields null rather than an
            // exception.
            if (cuiObj == null)
            {
                return null;
            }
            // The element gets just Id and UID from the quick access entry; none of the shared
            // item properties are copied.
            QuickAccessToolbarStandardItem _qaItem = cuiObj as QuickAccessToolbarStandardItem;
            if (_qaItem == null)
            {
                return null;
            }
            // An element already stored in the source's tag is returned as-is, and none of the
            // setup below runs for it.
            RibbonItem _itemElm = getCuiObjectTag(_qaItem.getTag());
            if (_itemElm != null)
            {
                return _itemElm;
            }
            ZwSoft.Windows.RibbonButton btnElm = new ZwSoft.Windows.RibbonButton();
            btnElm.Id = _qaItem.Id;
            btnElm.UID = _qaItem.UID;
            return btnElm;
        }

        /// <summary>
        /// 分析按钮样式
        /// </summary>
        /// <param name="buttonStyle">按钮样式</param>
        /// <param name="itemElm">Element对象</param>
        private static void analyseButtonStyle(string buttonStyle, RibbonItem itemElm)
        {
            // A null or empty style keeps the ShowText, ShowImage and Size already copied by
            // copyFromItem.
            if (string.IsNullOrEmpty(buttonStyle))
            {
                return;
            }
            // Matching is exact and case-sensitive. Any non-empty string not listed falls to the
            // default, a small image without text. Both large text styles set the same three
            // values here.
            switch (buttonStyle)
            {
                case "LargeWithText"://大图文
                    {
                        itemElm.ShowText = true;
                        itemElm.ShowImage = true;
                        itemElm.Size = RibbonItemSize.Large;
                        break;
                    }
                case "LargeWithHorizontalText"://水平大图文
                    {
                        itemElm.ShowText = true;
                        itemElm.ShowImage = true;
                        itemElm.Size = RibbonItemSize.Large;
                        break;
                    }
                case "LargeWithoutText"://大图
                    {
                        itemElm.ShowText = false;
                        itemElm.ShowImage = true;
                        itemElm.Size = RibbonItemSize.Large;
                        break;
                    }
                case "SmallWithText"://小图文
                    {
                        itemElm.ShowText = true;
                        itemElm.ShowImage = true;
                        itemElm.Size = RibbonItemSize.Small;
                        break;
                    }
                default://小图
                    {
                        itemElm.ShowText = false;
                        itemElm.ShowImage = true;
                        itemElm.Size = RibbonItemSize.Small;
                        break;
                    }
            }
        }

        /// <summary>
        /// 创建RibbonCommandButton
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonItem</returns>
        public static RibbonItem createRibbonCommandButton(object cuiObj)
        {
            if (cuiObj == null)
            {
                return null;
            }
            // The as-cast rejects any other kind by returning null, so this factory can be handed
            // any object.
            ZcUd.RibbonCommandButton _cuiObj = cuiObj as ZcUd.RibbonCommandButton;
            if (_cuiObj == null)
            {
                return null;
            }
            // A stored element short-circuits the build, so the style, orientation and macro
            // values below apply only when the tag holds no element.
            RibbonItem _itemElm = getCuiObjectTag(_cuiObj.getTag());
            if (_itemElm != null)
            {
                return _itemElm;
            }
            ZwSoft.ZwCAD.Ribbon.RibbonCommandButton _btnElm = new ZwSoft.ZwCAD.Ribbon.RibbonCommandButton();
            // The ZwCAD command button is filled through the RibbonCommandItem path. A false
            // result, e.g. when that cast fails, returns null and nothing is added.
            if (!copyFromCmdItem(_cuiObj, _btnElm))
            {
                return null;
            }
            // Called after copyFromCmdItem so that a non-empty ButtonStyle overrides the numeric
            // Size and show flags copied from the same source.
            analyseButtonStyle(_cuiObj.ButtonStyle, _btnElm);
            // Orientation 0 gives Horizontal; any other value, e.g. 1, gives Vertical.
            _btnElm.Orientation = (_cuiObj.Orientation == 0 ? System.Windows.Controls.Orientation.Horizontal : System.Windows.Controls.Orientation.Vertical);
            _btnElm.CheckState = _cuiObj.CheckState;
            _btnElm.Macro = _cuiObj.Macro;
            _btnElm.MenuMacroId = _cuiObj.MenuMacroID;
            // UID is taken from the source's Id here, while copyFromItem earlier set the element's
            // Id from the source's UID.
            _btnElm.UID = _cuiObj.Id;
            return _btnElm;
        }

        /// <summary>
        /// 创建RibbonToggleButton
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonItem</returns>
        public static RibbonItem createRibbonToggleButton(object cuiObj)
        {
            if (cuiObj == null)
            {
                return null;
            }
            ZcUd.RibbonToggleButton _cuiObj = cuiObj as ZcUd.RibbonToggleButton;
            if (_cuiObj == null)
            {
                return null;
            }
            RibbonItem _itemElm = getCuiObjectTag(_cuiObj.getTag());
            if (_itemElm != null)
            {
                return _itemElm;
            }
            // Built like the command button, except that three-state support is copied and no
            // macro fields are set on the element directly.
            ZwSoft.Windows.RibbonToggleButton _btnElm = new ZwSoft.Windows.RibbonToggleButton();
            if (!copyFromCmdItem(_cuiObj, _btnElm))
            {
                return null;
            }
            analyseButtonStyle(_cuiObj.ButtonStyle, _btnElm);
            _btnElm.Orientation = (_cuiObj.Orientation == 0 ? System.Windows.Controls.Orientation.Horizontal : System.Windows.Controls.Orientation.Vertical);
            _btnElm.CheckState = _cuiObj.CheckState;
            _btnElm.IsThreeState = _cuiObj.IsThreeState;
            _btnElm.UID = _cuiObj.Id;
            // Called last, so the manager receives the element with all its properties already
            // set, together with the menu macro ID.
            RibbonControlManager.UpdateRibbonToggleButton(_btnElm, _cuiObj.MenuMacroID);
            return _btnElm;
        }

        /// <summary>
        /// 创建RibbonSplitButton
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonItem</returns>
        public static RibbonItem createRibbonSplitButton(object cuiObj)
        {
            if (cuiObj == null)
            {
                return null;
            }
            // Any object that is not a ZcUd split button returns null here, before any element is
            // created.
            ZcUd.RibbonSplitButton _cuiObj = cuiObj as ZcUd.RibbonSplitButton;
            if (_cuiObj == null)
            {
                return null;
            }
            RibbonItem _itemElm = getCuiObjectTag(_cuiObj.getTag());
            if (_itemElm != null)
            {
                return _itemElm;
            }
            ZwSoft.Windows.RibbonSplitButton _btnElm = new ZwSoft.Windows.RibbonSplitButton();
            if (!copyFromCmdItem(_cuiObj, _btnElm))
            {
                return null;
            }
            analyseButtonStyle(_cuiObj.ButtonStyle, _btnElm);
            _btnElm.Orientation = (_cuiObj.Orientation == 0 ? System.Windows.Controls.Orientation.Horizontal : System.Windows.Controls.Orientation.Vertical);
            _btnElm.UID = _cuiObj.Id;
            _btnElm.AllowOrientation = _cuiObj.AllowOrientation;
            // Current is converted recursively through createSubElement without a panel source. A
            // current entry of a kind that converts to null, or a dialog launcher, leaves Current
            // null.
            _btnElm.Current = createSubElement(_cuiObj.Current);
            _btnElm.IsGrouping = _cuiObj.IsGrouping;
            _btnElm.IsSplit = _cuiObj.IsSplit;
            // The numeric option is cast first; the Behavior check below may then replace it.
            _btnElm.SynchronizeOption = (ZwSoft.Windows.RibbonListButton.RibbonListButtonSynchronizeOption)_cuiObj.SynchronizeOption;
            _btnElm.ListStyle = (ZwSoft.Windows.RibbonSplitButtonListStyle)_cuiObj.ListStyleEx;
            _btnElm.ListImageSize = (ZwSoft.Windows.RibbonImageSize)_cuiObj.ListImageSize;
            // Because Behavior is checked after the cast, "SplitFollowStaticText" forces Text and
            // "SplitFollow" forces ImageText whatever SynchronizeOption held. "SplitNoFollow"
            // keeps the cast option but stops following the current item. Other values change
            // nothing.
            if (_cuiObj.Behavior == "SplitFollowStaticText")
            {
                _btnElm.SynchronizeOption = ZwSoft.Windows.RibbonListButton.RibbonListButtonSynchronizeOption.Text;
            }
            else if (_cuiObj.Behavior == "SplitNoFollow")
            {
                _btnElm.IsSynchronizedWithCurrentItem = false;
            }
            else if (_cuiObj.Behavior == "SplitFollow")
            {
                _btnElm.SynchronizeOption = ZwSoft.Windows.RibbonListButton.RibbonListButtonSynchronizeOption.ImageText;
            }
            //RibbonSplitButtonSubElements
            CuiObjectContainer _subElements = _cuiObj.RibboSplitButtonSubElements;
            // Each child goes through createSubElement, which also marks it initialized. Children
            // that convert to null are skipped, so Items can end up shorter than ChildCount.
            if (_subElements != null && _subElements.ChildCount > 0)
            {
                foreach (CuiObject item in _subElements)
                {
                    // Children keep their source order in Items.
                    RibbonItem _item = createSubElement(item);
                    if (_item != null)
                        _btnElm.Items.Add(_item);
                }
            }
            return _btnElm;
        }

        /// <summary>
        /// 创建快速访问工具栏中ZwSoft.Windows.RibbonSplitButton
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonItem</returns>
        public static RibbonItem createQuickAccessRibbonSplitButton(object cuiObj)
        {
            if (cuiObj == null)
            {
                return null;
            }
            // As with the quick access button, only Id and UID are set and no sub items are built.
            QuickAccessToolbarStandardItem _qaItem = cuiObj as QuickAccessToolbarStandardItem;
            if (_qaItem == null)
            {
                return null;
            }
            RibbonItem _itemElm = getCuiObjectTag(_qaItem.getTag());
            if (_itemElm != null)
            {
                return _itemElm;
            }
            ZwSoft.Windows.RibbonSplitButton _btnElm = new ZwSoft.Windows.RibbonSplitButton();
            _btnElm.Id = _qaItem.Id;
            _btnElm.UID = _qaItem.UID;
            return _btnElm;
        }

        /// <summary>
        /// 创建RibbonSeparator
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonItem</returns>
        public static RibbonItem createRibbonSeparator(object cuiObj)
        {
            if (cuiObj == null)
            {
                return null;
            }
            // Only ZcUd separators are converted; anything else returns null.
            ZcUd.RibbonSeparator _cuiObj = cuiObj as ZcUd.RibbonSeparator;
            if (_cuiObj == null)
            {
                return null;
            }
            RibbonItem _itemElm = getCuiObjectTag(_cuiObj.getTag());
            if (_itemElm != null)
            {
                return _itemElm;
            }
            // Separators take only the shared item properties plus a style.
            ZwSoft.Windows.RibbonSeparator _btnElm = new ZwSoft.Windows.RibbonSeparator();
            if (!copyFromItem(_cuiObj, _btnElm))
            {
                return null;
            }
            // Matching is case-sensitive. Any other value, including null, leaves the element's
            // default separator style.
            switch (_cuiObj.SeparatorStyle)
            {
                case "Line":
                    _btnElm.SeparatorStyle = RibbonSeparatorStyle.Line;
                    break;
                case "Spacer":
                    _btnElm.SeparatorStyle = RibbonSeparatorStyle.Spacer;
                    break;
                case "Invisible":
                    _btnElm.SeparatorStyle = RibbonSeparatorStyle.Invisible;
                    break;
            }
            return _btnElm;
        }

        /// <summary>
        /// 创建RibbonBataBoundDropDown（无对应API）
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonItem</returns>
        public static RibbonItem createRibbonDataBoundDropDown(object cuiObj)
        {
            // Always returns null, so data-bound drop-downs never appear in the built ribbon.
            return null;
        }

        /// <summary>
        /// 创建Custom项（不包含Control和 GalleryControl对象)
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonItem</returns>
        public static RibbonItem createRibbonCustomItem(object cuiObj)
        {
            if (cuiObj == null)
            {
                return null;
            }
            // Any ItemCuiObject is accepted; the specific control type is chosen afterwards from
            // Name.
            ItemCuiObject _cuiObj = cuiObj as ItemCuiObject;
            if (_cuiObj == null)
            {
                return null;
            }
            RibbonItem _itemElm = getCuiObjectTag(_cuiObj.getTag());
            if (_itemElm != null)
            {
                return _itemElm;
            }
            RibbonCustomItem custItm = new RibbonCustomItem();
            if (!copyFromItem(_cuiObj, custItm))
            {
                return null;
            }
            // The name "RibbonControl" selects the control branch, and every other name tries the
            // gallery branch. If the matching cast fails, the item is still returned with only the
            // shared properties and its default Type.
            if (_cuiObj.Name == "RibbonControl")
            {
                ZcUd.RibbonControl _itmCtrl = cuiObj as ZcUd.RibbonControl;
                if (_itmCtrl != null)
                {
                    custItm.Type = RibbonCustomItemType.Control;
                    custItm.PerMinWidth = _itmCtrl.MinWidth;
                    custItm.PerMaxWidth = _itmCtrl.MaxWidth;
                    custItm.SmallImageId = _itmCtrl.SmallImage;
                    custItm.LargeImageId = _itmCtrl.LargeImage;
                    // Id and UID overwrite the values copyFromItem set, taking them from the
                    // control's own Id and UID.
                    custItm.Id = _itmCtrl.Id;
                    custItm.UID = _itmCtrl.UID;
                }
            }
            else
            {
                ZcUd.RibbonGalleryControl _galCtrl = cuiObj as ZcUd.RibbonGalleryControl;
                if (_galCtrl != null)
                {
                    custItm.Type = RibbonCustomItemType.GalleryControl;
                    custItm.PerMinWidth = _galCtrl.MinWidth;
                    custItm.PerMaxWidth = _galCtrl.MaxWidth;
                    custItm.SmallImageId = _galCtrl.SmallImage;
                    custItm.LargeImageId = _galCtrl.LargeImage;
                    custItm.Id = _galCtrl.Id;
                    custItm.UID = _galCtrl.UID;
                    // DisplayMode is copied only in the gallery branch.
                    custItm.DisplayMode = _galCtrl.DisplayMode;
                }
            }
            return custItm;
        }

        /// <summary>
        /// 创建RibbonDialogLauncher
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <param name="panelSource">源</param>
        /// <returns>RibbonItem</returns>
        public static RibbonItem createDialogBoxLauncher(object cuiObj, ZwSoft.Windows.RibbonPanelSource panelSource)
        {
            // Without a panel source there is nowhere to attach the launcher. Rows and nested
            // elements call createSubElement without one, so they drop dialog launchers.
            if (cuiObj == null || panelSource == null)
            {
                return null;
            }
            DialogBoxLauncher _cuiObj = cuiObj as DialogBoxLauncher;
            if (_cuiObj == null)
            {
                return null;
            }
            // When the tag already holds an element, that element is returned, and the caller adds
            // it to Items like any other item.
            RibbonItem _itemElm = getCuiObjectTag(_cuiObj.getTag());
            if (_itemElm != null)
            {
                return _itemElm;
            }
            ZwSoft.ZwCAD.Ribbon.DialogLauncher dialLauncher = new ZwSoft.ZwCAD.Ribbon.DialogLauncher();
            dialLauncher.CommandType = _cuiObj.CommandType;
            dialLauncher.CommandID = _cuiObj.CommandID;
            dialLauncher.Id = _cuiObj.UID;
            // The launcher is attached to the panel source rather than returned, and returning
            // null keeps callers from also adding it to Items. A later launcher for the same panel
            // replaces an earlier one.
            panelSource.DialogLauncher = dialLauncher;
            return null;
        }

        /// <summary>
        /// 创建RibbonCombo
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonItem</returns>
        [Obsolete]
        public static RibbonItem createRibbonCombo(object cuiObj)
        {
            return null;
        }

        /// <summary>
        /// 创建快速访问工具栏Combo
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonItem</returns>
        public static RibbonItem createQuickAccessRibbonCombo(object cuiObj)
        {
            if (cuiObj == null)
            {
                return null;
            }
            // Only Id and UID are set, as for the other quick access items.
            QuickAccessToolbarStandardItem _qaItem = cuiObj as QuickAccessToolbarStandardItem;
            if (_qaItem == null)
            {
                return null;
            }
            RibbonItem _itemElm = getCuiObjectTag(_qaItem.getTag());
            if (_itemElm != null)
            {
                return _itemElm;
            }
            ZwSoft.Windows.RibbonCombo _btnElm = new ZwSoft.Windows.RibbonCombo();
            _btnElm.Id = _qaItem.Id;
            _btnElm.UID = _qaItem.UID;
            return _btnElm;
        }

        /// <summary>
        /// 创建子对象递归
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <param name="panelSource">源</param>
        /// <returns>RibbonItem</returns>
        public static RibbonItem createSubElement(object cuiObj, ZwSoft.Windows.RibbonPanelSource panelSource = null)
        {
            if (cuiObj == null)
            {
                return null;
            }
            (cuiObj as CuiObject).IsInitialized = true;
            CuiObject cui = cuiObj as CuiObject;
            RibbonItem itemElm = null;
            // The Name string selects the factory, and an unlisted name leaves itemElm null.
            // RibbonPanelBreak is created directly, with no data copied and no tag lookup.
            switch (cui.Name)
            {
                case "RibbonButton":
                    itemElm = createRibbonButton(cuiObj);
                    break;
                case "RibbonCommandButton":
                    itemElm = createRibbonCommandButton(cuiObj);
                    break;
                case "RibbonDataBoundDropDown":
                    itemElm = createRibbonDataBoundDropDown(cuiObj);
                    break;
                case "RibbonSeparator":
                    itemElm = createRibbonSeparator(cuiObj);
                    break;
                case "RibbonSplitButton":
                    itemElm = createRibbonSplitButton(cuiObj);
                    break;
                case "RibbonToggleButton":
                    itemElm = createRibbonToggleButton(cuiObj);
                    break;
                case "RibbonPanelBreak":
                    itemElm = new ZwSoft.Windows.RibbonPanelBreak();
                    break;
                case "RibbonControl":
                case "RibbonGalleryControl":
                    itemElm = createRibbonCustomItem(cuiObj);
                    break;
                case "RibbonItem":
                    itemElm = createRibbonItem(cuiObj);
                    break;
                case "RibbonCommandItem":
                    itemElm = createRibbonCommandItem(cuiObj);
                    break;
                case "RibbonCombo":
                    itemElm = createRibbonCombo(cuiObj);
                    break;
                // Only this branch uses panelSource. It always yields null because the launcher is
                // stored on the panel source.
                case "DialogBoxLauncher":
                    itemElm = createDialogBoxLauncher(cuiObj, panelSource);
                    break;
            }
            return itemElm;
        }

        /// <summary>
        /// 创建ribbon元素
        /// </summary>
        /// <param name="data">原始数据</param>
        /// <param name="panelSource">源</param>
        public static void createRibbonElement(CuiObject data, ZwSoft.Windows.RibbonPanelSource panelSource)
        {
            // data must not be null, as Name is read directly. Rows and row panels add their own
            // items, so only single elements are added in the default branch.
            string _name = data.Name;
            switch (_name)
            {
                case "RibbonRow":
                    createRibbonRow(data, panelSource);
                    break;
                case "RibbonRowPanel":
                    createRibbonRowPanel(data, panelSource);
                    break;
                default:
                    // panelSource is passed on so a top-level DialogBoxLauncher can attach itself.
                    RibbonItem _item = createSubElement(data, panelSource);
                    if (_item != null)
                        panelSource.Items.Add(_item);
                    break;
            }
        }

        /// <summary>
        /// 创建ribbonRow
        /// </summary>
        /// <param name="data">原始数据</param>
        /// <param name="panelSource">源</param>
        public static void createRibbonRow(CuiObject data, ZwSoft.Windows.RibbonPanelSource panelSource)
        {
            // Handles RibbonRow and RibbonFoldPanel by name; any other name does nothing.
            string _name = data.Name;
            if (_name == "RibbonRow")
            {
                if ((data as ZcUd.RibbonRow).RibbonRowSubElements != null)
                {
                    foreach (CuiObject itm in (data as ZcUd.RibbonRow).RibbonRowSubElements)
                    {
                        // Nested rows and fold panels are flattened into the same panelSource, so
                        // their items follow this row's earlier items in one list.
                        if (itm is ZcUd.RibbonRow || itm is ZcUd.RibbonFoldPanel)
                        {
                            createRibbonRow(itm, panelSource);
                        }
                        else if (itm is ZcUd.RibbonRowPanel)
                        {
                            createRibbonRowPanel(itm, panelSource);
                        }
                        else
                        {
                            // No panel source is passed, so a dialog launcher inside a row yields
                            // null and is dropped.
                            RibbonItem _item = createSubElement(itm);
                            if (_item != null)
                                panelSource.Items.Add(_item);
                        }
                    }
                    // A break follows every row that has a sub-element list, even an empty one,
                    // after any breaks added by nested rows. For example, a row holding a and b
                    // gives a, b, break.
                    panelSource.Items.Add(new RibbonRowBreak());
                }
            }
            else if (_name == "RibbonFoldPanel")
            {
                // Fold panel children all go through createSubElement, whose switch has no
                // RibbonRow or RibbonRowPanel case, so such children are dropped. No break is
                // added after a fold panel.
                if ((data as ZcUd.RibbonFoldPanel).RibboFoldPanelSubElements != null)
                {
                    foreach (object subItm in (data as ZcUd.RibbonFoldPanel).RibboFoldPanelSubElements)
                    {
                        RibbonItem _item = createSubElement(subItm as CuiObject);
                        if (_item != null)
                            panelSource.Items.Add(_item);
                    }
                }
            }
        }

        /// <summary>
        /// 创建RibbonSubPanelSource
        /// </summary>
        /// <param name="cuiObj">原始数据</param>
        /// <returns>RibbonSubPanelSource</returns>
        private static ZwSoft.Windows.RibbonSubPanelSource createRibbonSubPanelSource(ZcUd.RibbonSubPanelSource cuiObj)
        {
            // Always returns null, so every row panel built in this class gets a null Source.
            return null;
        }

        /// <summary>
        /// 创建RibbonRowPanel
        /// </summary>
        /// <param name="cuiObject">原始数据</param>
        /// <param name="itemElm">Element对象</param>
        /// <returns>成功状态</returns>
        private static bool copyFromRibbonRowPanel(ZcUd.RibbonRowPanel cuiObject, RibbonItem itemElm)
        {
            if (cuiObject == null || itemElm == null)
            {
                return false;
            }
            // Row panel properties exist only on RibbonRowPanel targets, so any other target
            // returns false.
            ZwSoft.Windows.RibbonRowPanel _panelElm = itemElm as ZwSoft.Windows.RibbonRowPanel;
            if (_panelElm == null)
            {
                return false;
            }
            if (!copyFromItem(cuiObject, _panelElm))
            {
                return false;
            }
            // Convert.ToInt32 turns null into 0 and throws on a value it cannot parse or convert.
            _panelElm.ResizePriority = Convert.ToInt32(cuiObject.ResizePriority);
            // Only the exact lowercase text "true" enables top justification; "True" or null give
            // false.
            _panelElm.IsTopJustified = (cuiObject.TopJustify == "true" ? true : false);
            // Unlisted styles leave SubPanelResizeStyle at its default.
            switch (cuiObject.ResizeStyle)
            {
                case "None":
                    _panelElm.SubPanelResizeStyle = RibbonRowPanelResizeStyle.None;
                    break;
                case "NeverHideText":
                    _panelElm.SubPanelResizeStyle = RibbonRowPanelResizeStyle.NeverHideText;
                    break;
                case "NeverShrink":
                    _panelElm.SubPanelResizeStyle = RibbonRowPanelResizeStyle.NeverShrink;
                    break;
                case "NeverWrap":
                    _panelElm.SubPanelResizeStyle = RibbonRowPanelResizeStyle.NeverWrap;
                    break;
                case "NoResize":
                    _panelElm.SubPanelResizeStyle = RibbonRowPanelResizeStyle.NoResize;
                    break;
            }
            _panelElm.Source = createRibbonSubPanelSource(cuiObject.Source);
            return true;
        }

        /// <summary>
        /// 创建ribbonRowPanel
        /// </summary>
        /// <param name="data">原始数据</param>
        /// <param name="panelSource">源</param>
        public static void createRibbonRowPanel(CuiObject data, ZwSoft.Windows.RibbonPanelSource panelSource)
        {
            if (data.Name == "RibbonRowPanel")
            {
                // A row panel without a rows list is skipped entirely and adds nothing to the
                // panel source.
                if ((data as ZcUd.RibbonRowPanel).RibbonRows != null)
                {
                    ZwSoft.Windows.RibbonRowPanel _panel = new ZwSoft.Windows.RibbonRowPanel();
                    // The result is ignored. If copying fails, the panel keeps its default
                    // properties and still receives items.
                    copyFromRibbonRowPanel(data as ZcUd.RibbonRowPanel, _panel);
                    foreach (CuiObject subItm in (data as ZcUd.RibbonRowPanel).RibbonRows)
                    {
                        // Rows are expanded inline: their items go into the row panel followed by
                        // a RibbonRowBreak, so rows [a, b] and [c] give a, b, break, c, break.
                        // Rows nested one level deeper go through createSubElement and are
                        // dropped.
                        if (subItm is ZcUd.RibbonRow)
                        {
                            if ((subItm as ZcUd.RibbonRow).RibbonRowSubElements != null)
                            {
                                foreach (object ritm in (subItm as ZcUd.RibbonRow).RibbonRowSubElements)
                                {
                                    RibbonItem _item = createSubElement(ritm);
                                    if (_item != null)
                                        _panel.Items.Add(_item);
                                }
                                _panel.Items.Add(new RibbonRowBreak());
                            }
                        }
                        else
                        {
                            // Non-row entries are converted directly and stay in list order
                            // between the rows' items.
                            RibbonItem _item = createSubElement(subItm);
                            if (_item != null)
                                _panel.Items.Add(_item);
                        }
                    }
                    // Only a panel holding at least one item, breaks included, is added to the
                    // panel source.
                    if (_panel != null && _panel.Items.Count > 0)
                        panelSource.Items.Add(_panel);
                }
            }
        }
    }
}
