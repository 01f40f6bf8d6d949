/*
 * Dialog that lets the user choose which drawing object types, and which 3D solid subtypes, appear
 * in a quick-property list. CreateAllObjectType builds the candidate list from the runtime class
 * dictionary, creating a temporary entity for each class in a scratch database to read its display
 * name, then adds an external-reference entry. Entries already in the quick property's list are
 * reused and switched on, so the check boxes start from the current setting. OnOK reconciles that
 * list with the check states by removing, adding and, for 3D solids, syncing subtypes by GUID. It
 * then sorts the list, refreshes the owner, broadcasts WM_QUICKPROPERTY if anything changed and
 * closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Policy;
using System.Linq;
using System.Text;

using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Customization;
using ZwSoft.ZwCAD.Customization.Conversion;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Colors;

using ZwRibbonBase;
using ZwRibbonControlsLibrary;
using ZwRibbonControls;

namespace SollaTro
{
    public partial class UCEditObjectTypeListWnd : Window
    {
        /// <summary>
        /// Standard Win32 window-style bits for the minimize and maximize title-bar boxes.
        /// </summary>
        public const int WS_MINIMIZEBOX = 0x00020000;
        public const int WS_MAXIMIZEBOX = 0x00010000;

        public UCEditObjectTypeListWnd(UCQuickProperty quickProperty)
        {
            InitializeComponent();
            this.SourceInitialized += this.OnSourceInitialized;

            m_QuickProperty = quickProperty;

            // m_ObjectTypeList is the list OnOK edits; the rollover flag is later passed to
            // ClassIsVetoed.
            m_ObjectTypeList = quickProperty.ObjectTypeList;
            m_bIsRolloverToolTip = quickProperty.IsRolloverToolTip;

            m_AllObjectTypeList = new List<CUIObjectType>();
            // m_Database stays null unless the root node is a ZcUd.CuiObject, and it is handed to
            // every CUIObjectType and CUISubtype created here.
            ZcUd.CuiObject cuiObj = quickProperty.DbRootNode as ZcUd.CuiObject;
            if (cuiObj != null)
            {
                m_Database = cuiObj.Database;
            }

            this.Title = CuiResourceUtil.GetString("ID_CUI4020");
            MenuItemCheckAll.Header = CuiResourceUtil.GetString("ID_CUI4018");
            MenuItemUncheckAll.Header = CuiResourceUtil.GetString("ID_CUI4019");
            OkBtn.Content = CuiResourceUtil.GetString("ID_CUI4021");
            CancelBtn.Content = CuiResourceUtil.GetString("ID_CUI4022");
        }

        public List<CUIObjectType> AllObjectTypeList
        {
            get
            {
                return m_AllObjectTypeList;
            }
            set
            {
                // A null assignment is ignored, so the enumeration in the handlers never meets a
                // null list through this setter.
                if (value != null)
                {
                    m_AllObjectTypeList = value;
                }
            }
        }

        /// <summary>
        /// The native window handle exists only once SourceInitialized fires, which is why the
        /// style change cannot be made in the constructor.
        /// </summary>
        public void OnSourceInitialized(object sender, EventArgs e)
        {
            IntPtr hWnd = new WindowInteropHelper(this).Handle;
            Win32Util.ModifyStyle(hWnd, WS_MAXIMIZEBOX | WS_MINIMIZEBOX, 0);
        }

        /// <summary>
        /// Sets only top-level entries; null slots are skipped.
        /// </summary>
        public void OnCheckAll(object sender, RoutedEventArgs e)
        {
            foreach (CUIObjectType objType in m_AllObjectTypeList)
            {
                if (objType != null)
                {
                    objType.State = CuiState.CuiState_On;
                }
            }
        }

        public void OnUncheckAll(object sender, RoutedEventArgs e)
        {
            foreach (CUIObjectType objType in m_AllObjectTypeList)
            {
                if (objType != null)
                {
                    objType.State = CuiState.CuiState_Off;
                }
            }
        }

        /// <summary>
        /// Walks every candidate and applies its check state to m_ObjectTypeList. For example, if
        /// the list holds Line and Circle and the user unchecks Circle and checks Arc, Circle is
        /// removed, Arc is added, the change flag is set and Arc becomes the entry selected
        /// afterwards.
        /// </summary>
        public void OnOK(object sender, RoutedEventArgs e)
        {
            try
            {
                // Becomes true once any entry or subtype is added or removed; it decides whether
                // WM_QUICKPROPERTY is broadcast.
                bool b = false;
                // Keeps only the first entry added in this pass and stays null if nothing was
                // added.
                CUIObjectType lastAddedObjType = null;

                using Database localDb = new Database();

                // The scratch database above exists only to host temporary entities and is
                // disposed when the handler ends.
                foreach (CUIObjectType objType in m_AllObjectTypeList)
                {
                    if (objType != null && objType.QuickObjectType != null)
                    {
                        // Matches by class name, so a candidate reused from m_ObjectTypeList by
                        // CreateAllObjectType finds itself here.
                        CUIObjectType curObjType = CUIQPHelp.FindWithName(objType.QuickObjectType.QuickClassName, m_ObjectTypeList);
                        // An unchecked type is removed only if it is present; otherwise nothing
                        // happens.
                        if (objType.State == CuiState.CuiState_Off)
                        {
                            if (curObjType != null)
                            {
                                m_ObjectTypeList.Remove(curObjType);
                                if (!b)
                                {
                                    b = true;
                                }
                            }
                        }
                        else if (String.Compare("AcDb3dSolid", objType.QuickObjectType.QuickClassName) == 0)
                        {
                            // A 3D solid not yet in the list gets a new entry containing only its
                            // checked subtypes.
                            if (curObjType == null)
                            {
                                //for 3dSolid, we can't create an entity using ZdObjectCreationManager.create() so we have to create one object type ourselves
                                curObjType = new CUIObjectType(m_Database, objType.QuickObjectType.QuickClassName, objType.QuickObjectType.TypeName.AbcText);
                                for (int i = 0; i < objType.SubtypeList.Count; i++)
                                {
                                    if (CuiState.CuiState_On == objType.SubtypeList[i].State)
                                    {
                                        CUISubtype newSubType = new CUISubtype(m_Database,
                                            objType.SubtypeList[i].QuickObjectType.QuickClassName,
                                            objType.SubtypeList[i].QuickObjectType.TypeName.AbcText,
                                            objType.SubtypeList[i].QuickObjectType.SubtypeGUID,
                                            curObjType);

                                        // The category list is requested with the subtype's
                                        // position i in the candidate list.
                                        newSubType.CategoryList = CUIQPHelp.GetSubCategoryList(m_Database, i);

                                        //to keep the general setting inheritance right, reset the calculated general settings for the new adding objtype
                                        CUIQPHelp.ResetToGeneralSettings(newSubType, m_ObjectTypeList);
                                        newSubType.State = CuiState.CuiState_On;
                                        // Each new subtype is switched on and given general
                                        // settings before it is attached to the new parent.
                                        curObjType.SubtypeList.Add(newSubType);
                                    }
                                }

                                m_ObjectTypeList.Add(curObjType);
                                if (lastAddedObjType == null)
                                {
                                    // The first subtype, not the solid itself, becomes the
                                    // selection target.
                                    lastAddedObjType = curObjType.SubtypeList[0];
                                }
                                if (!b)
                                {
                                    b = true;
                                }
                            }
                            else
                            {
                                // An existing 3D solid entry is a different object from the
                                // candidate built by CreateAllObjectType, so its subtypes are
                                // synced one by one by GUID.
                                for (int i = 0; i < objType.SubtypeList.Count; i++)
                                {
                                    // An unchecked subtype is removed at its first GUID match; the
                                    // break stops the scan after the removal.
                                    if (objType.SubtypeList[i].State == CuiState.CuiState_Off)
                                    {
                                        for (int j = 0; j < curObjType.SubtypeList.Count; j++)
                                        {
                                            if (String.Compare(objType.SubtypeList[i].QuickObjectType.SubtypeGUID, curObjType.SubtypeList[j].QuickObjectType.SubtypeGUID) == 0)
                                            {
                                                curObjType.SubtypeList.Remove(curObjType.SubtypeList[j]);
                                                if (!b)
                                                {
                                                    b = true;

                                                }
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A checked subtype is added only when no existing subtype
                                        // has the same GUID, so repeated OK clicks do not
                                        // duplicate it.
                                        bool hasSubtype = false;
                                        for (int j = 0; j < curObjType.SubtypeList.Count; j++)
                                        {
                                            if (String.Compare(objType.SubtypeList[i].QuickObjectType.SubtypeGUID, curObjType.SubtypeList[j].QuickObjectType.SubtypeGUID) == 0)
                                            {
                                                hasSubtype = true;
                                                break;
                                            }
                                        }

                                        if (!hasSubtype)
                                        {
                                            CUISubtype newSubType = new CUISubtype(m_Database,
                                            objType.SubtypeList[i].QuickObjectType.QuickClassName,
                                            objType.SubtypeList[i].QuickObjectType.TypeName.AbcText,
                                            objType.SubtypeList[i].QuickObjectType.SubtypeGUID,
                                            curObjType);

                                            newSubType.CategoryList = CUIQPHelp.GetSubCategoryList(m_Database, i);

                                            //to keep the general setting inheritance right, reset the calculated general settings for the new adding objtype
                                            CUIQPHelp.ResetToGeneralSettings(newSubType, m_ObjectTypeList);
                                            newSubType.State = CuiState.CuiState_On;
                                            curObjType.SubtypeList.Add(newSubType);

                                            if (lastAddedObjType == null)
                                            {
                                                lastAddedObjType = newSubType;
                                            }
                                            if (!b)
                                            {
                                                b = true;
                                            }
                                        }

                                      
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For other classes, a checked type that is already listed needs no
                            // change; only missing ones are created.
                            if (curObjType == null)
                            {
                                ZwSoft.ZwCAD.Runtime.RXClass rxClass = null;
                                // External references have no class of their own here, so they are
                                // built from the block-reference class.
                                if (String.Compare(objType.QuickObjectType.QuickClassName, "AcDbExternalReference") == 0)
                                {
                                    //an external reference is created as a block reference and marked as xref afterwards
                                    rxClass = ZwSoft.ZwCAD.Runtime.SystemObjects.ClassDictionary.At("AcDbBlockReference") as ZwSoft.ZwCAD.Runtime.RXClass;
                                }
                                else
                                {
                                     rxClass = ZwSoft.ZwCAD.Runtime.SystemObjects.ClassDictionary.At(objType.QuickObjectType.QuickClassName) as ZwSoft.ZwCAD.Runtime.RXClass;
                                }

                                if (null != rxClass)
                                {
                                    Entity tempEntity = null;
                                    // The temporary entity gives GetProperties a real object to
                                    // read categories from; if that call fails, the candidate
                                    // keeps its current CategoryList.
                                    ObjectId objId = CUIQPHelp.CreateEntity(rxClass, localDb, ref tempEntity);
                                                                                                    
                                    if (String.Compare(objType.QuickObjectType.QuickClassName, "AcDbExternalReference") == 0)
                                    {
                                        //mark the block reference as an external reference
                                        ZwSoft.ZwCAD.Internal.PropertyInspector.ObjectPropertyManagerPropertyUtility.SetBlkRefToXref(objId);
                                    }

                                    ZwSoft.ZwCAD.Internal.PropertyInspector.QuickPropertyObjectInfo quickInfo = new ZwSoft.ZwCAD.Internal.PropertyInspector.QuickPropertyObjectInfo();
                                    if (ZwSoft.ZwCAD.Internal.PropertyInspector.ObjectPropertyManagerProperties.GetProperties(objId, quickInfo))
                                    {
                                        objType.CategoryList = CUIQPHelp.GetCategoryList(m_Database, quickInfo);
                                    }

                                    //to keep the general setting inheritance right, reset the calculated general settings for the new adding objtype
                                    CUIQPHelp.ResetToGeneralSettings(objType, m_ObjectTypeList);

                                    // The candidate object itself joins the list, so later check
                                    // changes on it affect the listed entry.
                                    m_ObjectTypeList.Add(objType);
                                    if (lastAddedObjType == null)
                                    {
                                        lastAddedObjType = objType;
                                    }
                                    if (!b)
                                    {
                                        b = true;
                                    }
                                }
                            }
                        }
                    }
                }
                
                // Sorting happens on every OK, even when nothing changed.
                CUIQPHelp.SortByDisplayName(m_ObjectTypeList);

                m_QuickProperty.UpdateObjectTypesView();

                // Other subscribers are told only when the flag shows a real change; the owner's
                // view is refreshed either way.
                if (b)
                {
                    ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.WM_QUICKPROPERTY, null, null);
                }
                // Called with null when nothing was added.
                m_QuickProperty.SetCurrentObjectTypeAsSelection(lastAddedObjType);

                this.Close();
            }
            catch (System.Exception)
            {

            }
        }

        public void OnCancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The clicked check box's DataContext must be a CUISubtype with a parent for anything to
        /// happen; top-level boxes are ignored.
        /// </summary>
        public void OnCheckBoxClicked(object sender, RoutedEventArgs e)
        {
             CUISubtype objType = (sender as CheckBox).DataContext as CUISubtype;
             if (objType != null && objType.ParentObjectType != null)
             {
                 //refresh the parent node
                 objType.ParentObjectType.OnPropertyChanged("State");
             }
        }

        /// <summary>
        /// Rebuilds the candidate list from scratch. A class is skipped if it fails IsObjectType
        /// against the property-filter class, is already listed, is vetoed or has no display name.
        /// If the property-filter class itself is missing, the method returns with the list empty.
        /// Any exception ends the method, leaving the entries added so far.
        /// </summary>
        public void CreateAllObjectType()
        {
            // Clearing first makes HasObjectType check only the classes added in this run.
            m_AllObjectTypeList.Clear();
            try
            {
                using Database localDb = new Database();
                // Temporary entities are created inside this transaction in the scratch database,
                // which MakeXref reuses after the transaction ends.
                using (Transaction trans = localDb.TransactionManager.StartTransaction())
                {
                    ZwSoft.ZwCAD.Runtime.Dictionary objDict = ZwSoft.ZwCAD.Runtime.SystemObjects.ClassDictionary;
                    // This class is the reference that IsObjectType tests each dictionary class
                    // against.
                    ZwSoft.ZwCAD.Runtime.RXClass rxClass = ZwSoft.ZwCAD.Runtime.SystemObjects.ClassDictionary.At("ZcDbPropertyFilterCustomizationPE") as ZwSoft.ZwCAD.Runtime.RXClass;

                    if (null == rxClass)
                    {
                        return;
                    }
                    // The loop visits indices 1 through Count; for a Count of 3 it visits 1, 2 and
                    // 3.
                    int count = objDict.Count + 1;
                    for (int i = 1; i < count; i++)
                    {
                        ZwSoft.ZwCAD.Runtime.RXClass objClass = objDict.At(i) as ZwSoft.ZwCAD.Runtime.RXClass;
                        if (null == objClass)
                            continue;
                        string sClassName = objClass.Name;

                        if (false == CUIQPHelp.IsObjectType(objClass, rxClass))
                        {
                            continue;
                        }

                        // Keeps a class name from being listed twice if the dictionary yields it
                        // more than once.
                        if (HasObjectType(sClassName))
                        {
                            continue;
                        }

                        if (ZwSoft.ZwCAD.Internal.PropertyInspector.ObjectPropertyManagerProperties.ClassIsVetoed(objClass, m_bIsRolloverToolTip))
                        {
                            continue;
                        }

                        Entity entity = null;
                        // A display name is read from a real entity; classes that yield an empty
                        // name are dropped.
                        ObjectId objId = CUIQPHelp.CreateEntity(objClass, localDb, ref entity);
                        string name = CUIQPHelp.GetDisplayName(objClass, objId, entity);

                        if (String.IsNullOrEmpty(name))
                        {
                            continue;
                        }

                        // Reusing the listed entry and switching it on makes the dialog open with
                        // the current selection checked.
                        CUIObjectType objType = CUIQPHelp.FindWithName(sClassName, m_ObjectTypeList);
                        if (objType == null)
                        {
                            objType = new CUIObjectType(m_Database, sClassName, name);
                        }
                        else
                        {
                            objType.State = CuiState.CuiState_On;
                        }
                        
                        //special process for 3dsolid
                        if (String.Compare(sClassName, "AcDb3dSolid") == 0)
                        {
                            // The solid gets a fresh entry, so OnOK finds a different existing
                            // object by name and syncs subtypes instead of treating the entry as
                            // already present. Existing subtypes are copied over and re-parented.
                            List<CUISubtype> subTypeList = new List<CUISubtype>(objType.SubtypeList);
                            objType = new CUIObjectType(m_Database, sClassName, name); 
                            foreach (CUISubtype subtype in subTypeList)
                            {
                                objType.SubtypeList.Add(subtype);
                                subtype.ParentObjectType = objType;
                            }

                            //add already registered subobject types:solid,region,body for 3dsolid
                            StringCollection tStrCollectionSubtypeClasses = new StringCollection();
                            StringCollection tStrCollectionSubtypeTypeName = new StringCollection();
                            // Subtype class IDs and names come back as two parallel collections
                            // and are paired by position; the loop stops when either runs out.
                            if (ZwSoft.ZwCAD.Internal.PropertyInspector.ObjectPropertyManagerProperties.GetSubtypes(objClass, tStrCollectionSubtypeClasses, tStrCollectionSubtypeTypeName))
                            {

                                StringEnumerator SubclassesEnumerator = tStrCollectionSubtypeClasses.GetEnumerator();
                                StringEnumerator TypeNameEnumerator = tStrCollectionSubtypeTypeName.GetEnumerator();

                                while (SubclassesEnumerator.MoveNext() && TypeNameEnumerator.MoveNext())
                                {
                                    string sSubtypeId = SubclassesEnumerator.Current;
                                    string sSubtypeName = TypeNameEnumerator.Current;

                                    if ((false == String.IsNullOrEmpty(sSubtypeId)) && (false == String.IsNullOrEmpty(sSubtypeName)))
                                    {
                                        //if this SubtypeGUID/subtype has been added to objType.SubtypeList before, just skip the creating
                                        //for 3dsolid, it also contains AcDbBrEntity and AcDbBO(AcDbBrBody), we have to skip here
                                        bool bHasSubtype = false;
                                        // A GUID already present is skipped, so registered
                                        // subtypes are added only once.
                                        foreach (CUISubtype subtype in objType.SubtypeList)
                                        {
                                            if (subtype != null && subtype.QuickObjectType != null && subtype.QuickObjectType.SubtypeGUID != null)
                                            {
                                                if (String.Compare(subtype.QuickObjectType.SubtypeGUID, sSubtypeId) == 0)
                                                {
                                                    bHasSubtype = true;
                                                    break;
                                                }
                                            }
                                            
                                        }

                                        // New subtypes are created without setting State and are
                                        // added after the reused ones.
                                        if (!bHasSubtype)
                                        {
                                            CUISubtype subtype = new CUISubtype(m_Database, sClassName, sSubtypeName, sSubtypeId, objType);
                                            objType.SubtypeList.Add(subtype);
                                        }
                                    }
                                }
                            }
                        }
                        // Every class that passed the filters is added, whether new or reused.
                        m_AllObjectTypeList.Add(objType);

                    } 
                }
                
                // Runs after the dictionary scan so the xref entry is added only if no dictionary
                // class already supplied that name.
                MakeXref(localDb);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Linear scan using a case-sensitive comparison; entries or names that are null never
        /// match.
        /// </summary>
        private bool HasObjectType(string sClassName)
        {
            foreach (CUIObjectType objType in m_AllObjectTypeList)
            {
                if (objType != null && objType.QuickObjectType != null && objType.QuickObjectType.QuickClassName != null && sClassName != null)
                {
                    if (String.Compare(objType.QuickObjectType.QuickClassName, sClassName) == 0)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds an external-reference entry built from a block reference marked as xref.
        /// </summary>
        private void MakeXref(Database db)
        {
            string sClassName = "AcDbExternalReference";
            if (HasObjectType(sClassName))
            {
                return;
            }

            //need to get the display name for Xref Ourselves
            string strName = "";

            Entity entity = null;
            RXClass rxClass = ZwSoft.ZwCAD.Runtime.SystemObjects.ClassDictionary.At("AcDbBlockReference") as ZwSoft.ZwCAD.Runtime.RXClass;
            // The block reference is marked as xref before its display name is read, so the name
            // is the xref one.
            ObjectId objId = CUIQPHelp.CreateEntity(rxClass, db, ref entity);
            if (!objId.IsNull)
            {
                ZwSoft.ZwCAD.Internal.PropertyInspector.ObjectPropertyManagerPropertyUtility.SetBlkRefToXref(objId);
                strName = ZwSoft.ZwCAD.Internal.PropertyInspector.ObjectPropertyManagerProperties.GetDisplayName(objId);
            }

            // If the entity gave no name, the block-reference class's DXF name is used instead; if
            // that is empty too, no entry is added.
            if (String.IsNullOrEmpty(strName))
            {
                strName = rxClass.DxfName;
                if (String.IsNullOrEmpty(strName))
                {
                    return;
                }
            }
            
            // As in CreateAllObjectType, an existing entry is reused and switched on.
            CUIObjectType objType = CUIQPHelp.FindWithName(sClassName, m_ObjectTypeList);
            if (objType == null)
            {
                objType = new CUIObjectType(m_Database, sClassName, strName);
            }
            else
            {
                objType.State = CuiState.CuiState_On;
            }

            // MakeXref's own check makes this the single external-reference entry.
            m_AllObjectTypeList.Add(objType);
        }

        #region private data member
        /// <summary>
        /// Owner dialog; OnOK refreshes its view and sets its selection.
        /// </summary>
        private UCQuickProperty m_QuickProperty;
        //the object type list from the cui file，用于恢复时存储
        private List<CUIObjectType> m_ObjectTypeList;
        /// <summary>
        /// Copied from the owner at construction; it selects which classes ClassIsVetoed excludes.
        /// </summary>
        private bool m_bIsRolloverToolTip;
        //用来存储所有object type class的列表，不管cui
        private List<CUIObjectType> m_AllObjectTypeList;
        /// <summary>
        /// May be null; see the constructor.
        /// </summary>
        private ZcUd.Database m_Database;
        #endregion
    }
}
