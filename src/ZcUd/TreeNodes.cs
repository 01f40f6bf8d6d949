using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace ZcUd
{
    #region Tree nodes
    /// <summary>A node of the CUI tree.</summary>
    public interface ICuiTreeNode
    {
        List<ICuiTreeNode> SubNodeList { get; }

        int SubNodeCount { get; }

        bool HasSubNode { get; }

        bool PropertyGridVisible { get; }
    }

    /// <summary>The root of the workspace-contents tree.</summary>
    public interface ICuiWorkspaceContentRoot : ICuiTreeNode
    {
    }

    /// <summary>A node that belongs to a workspace's contents.</summary>
    public interface ICuiWSTreeNode
    {
    }

    /// <summary>A node the information pane describes.</summary>
    public interface ICuiInformation
    {
    }

    /// <summary>A node shown in the ribbon panel preview.</summary>
    public interface ICuiPanelPreview
    {
    }

    /// <summary>A node shown in the toolbar preview.</summary>
    public interface ICuiToolBarPreview
    {
    }

    public enum CuiRootNodeType
    {
        eMainRoot = 0,
        eRibbonRoot,
        ePatrialRoot,
    }

    /// <summary>How an insert treats what it inserts.</summary>
    public enum CuiMenuCmdOp
    {
        kNPasteOp = 0,
        CopyFromOther,
        CopyFromOtherMenuGroup,
        CuiMenuNoRename,
        CuiMenuNoRenameCheckRef,
    }

    /// <summary>The top node of a file in the tree: the kinds of customization it holds, then the partial files.</summary>
    public class CUIRootNode : CuiObject, ICuiTreeNode, ICuiInformation
    {
        private readonly List<ICuiTreeNode> mNodes = new List<ICuiTreeNode>();

        public CUIRootNode(Database db, bool bExpanded, CuiRootNodeType type = CuiRootNodeType.eMainRoot)
            : base(db)
        {
            IsExpanded = bExpanded;
            RootType = type;
            if (db == null)
                return;
            mNodes.Add(db.WorkspaceRoot);
            mNodes.Add(db.QuickAccessToolbarRoot);
            mNodes.Add(db.RibbonRoot);
            mNodes.Add(db.ToolbarRoot);
            mNodes.Add(db.PopMenuRoot);
            mNodes.Add(db.QuickPropertiesRoot);
            mNodes.Add(db.RolloverTooltipRoot);
            mNodes.Add(new AccessKeyRoot(db));
            mNodes.Add(db.DoubleClickRoot);
            mNodes.Add(db.MouseButtonRoot);
            mNodes.Add(db.LSPFiles);
        }

        [XmlIgnore]
        public bool IsExpanded { get; private set; }

        [XmlIgnore]
        public CuiRootNodeType RootType { get; private set; }

        public void AddPatrilCuiNode(CUIPartialNode node)
        {
            if (node != null)
                mNodes.Add(node);
        }

        public override List<ICuiTreeNode> SubNodeList => new List<ICuiTreeNode>(mNodes);

        /// <summary>Shows the information pane, not the property grid.</summary>
        public override bool PropertyGridVisible => false;

        /// <summary>The node shows the menu group name; renaming it renames the group.</summary>
        public override object getData()
        {
            return Database != null ? Database.MenuGroupName : null;
        }

        public override void setData(object data)
        {
            string name = data as string;
            if (Database == null || string.IsNullOrEmpty(name))
                return;
            Database.MenuGroup.MenuGroupName = name;
            Database.Modified = true;
        }

        public override bool IsSupportRenameCmd => true;

        /// <summary>Stays shown when a workspace is customized: its items can be ticked in or out.</summary>
        public override bool IsSupportWSCustom => true;
    }

    /// <summary>The "Partial Customization Files" node: one root node per loaded partial file.</summary>
    public class CUIPartialNode : CuiObject, ICuiTreeNode
    {
        private readonly List<ICuiTreeNode> mNodes = new List<ICuiTreeNode>();

        public CUIPartialNode(Database db) : base(db) { }

        public void AddSubNode(ICuiTreeNode node)
        {
            if (node != null && !mNodes.Contains(node))
                mNodes.Add(node);
        }

        public void RemoveSubNode(ICuiTreeNode node)
        {
            mNodes.Remove(node);
        }

        public override List<ICuiTreeNode> SubNodeList => new List<ICuiTreeNode>(mNodes);

        public override object getData()
        {
            return DbResourceUtil.GetString("ZcUd_PartialCuixFiles");
        }

        /// <summary>Stays shown when a workspace is customized: its items can be ticked in or out.</summary>
        public override bool IsSupportWSCustom => true;
    }
    #endregion

    #region Context commands of the data
    /// <summary>A command of a node's context menu that the data itself offers.</summary>
    public class CuiObjectMenuCommand
    {
        public string Header { get; set; }

        public bool IsDisable { get; set; }

        public virtual bool CanExecute(object parameter)
        {
            return !IsDisable;
        }

        public virtual bool Execute(object parameter)
        {
            return false;
        }
    }

    /// <summary>Adds a new object made by create to the end of owner (a new toolbar, menu, tab, panel, row, separator...).</summary>
    public class NewCuiObjectMenuCmd : CuiObjectMenuCommand
    {
        private readonly CuiObject mOwner;
        private readonly Func<CuiObject> mCreate;

        public NewCuiObjectMenuCmd(CuiObject owner, string captionId, Func<CuiObject> create)
        {
            mOwner = owner;
            mCreate = create;
            Header = DbResourceUtil.GetString(captionId) ?? captionId;
        }

        public override bool Execute(object parameter)
        {
            CuiObject obj = mCreate();
            return obj != null && mOwner.insertCuiObject(null, obj, false, false, CuiMenuCmdOp.CuiMenuNoRename);
        }
    }

    /// <summary>Takes an object out of its parent, and out of every file of the set the entries that point at it.</summary>
    public class DeleteCuiObjectMenuCmd : CuiObjectMenuCommand
    {
        private readonly CuiObject mObj;

        public DeleteCuiObjectMenuCmd(CuiObject obj)
        {
            mObj = obj;
            Header = DbResourceUtil.GetString("ID_CUI3424");
        }

        public override bool Execute(object parameter)
        {
            Database db = mObj.Database;
            List<CuiObject> entries = (db.DatabaseSetContext != null ? db.DatabaseSetContext.Databases : new[] { db }).SelectMany(d => d.EntriesOf(mObj)).ToList();
            if (!mObj.Parent.removeCuiObject(mObj))
                return false;
            foreach (CuiObject entry in entries)
            {
                entry.ChangeModifiedRev(true);
                entry.Parent.RemoveSubElement(entry);
            }
            return true;
        }
    }

    /// <summary>Adds a sub-panel (a row panel with one row) to a row, or in a new row to a panel.</summary>
    public class NewSubPanelMenuCmd : NewCuiObjectMenuCmd
    {
        public NewSubPanelMenuCmd(CuiObject owner)
            : base(owner, "ZcUd_Cmd_NewSubPanel", () => InRow(owner, new RibbonRowPanel(null)))
        {
        }

        /// <summary>The new sub-panel with one row, itself in a new row when it goes to a panel.</summary>
        internal static CuiObject InRow(CuiObject owner, CuiObject panel)
        {
            panel.AddSubElement(new RibbonRow(null));
            if (!(owner is RibbonPanelSource))
                return panel;
            RibbonRow row = new RibbonRow(null);
            row.AddSubElement(panel);
            return row;
        }
    }

    /// <summary>Adds a fold panel (with one row) to a row, or in a new row to a panel.</summary>
    public class NewFoldPanelMenuCmd : NewCuiObjectMenuCmd
    {
        public NewFoldPanelMenuCmd(CuiObject owner)
            : base(owner, "ZcUd_Cmd_NewFoldPanel", () => NewSubPanelMenuCmd.InRow(owner, new RibbonFoldPanel(null) { DefaultSize = "Large", MinSize = "Small", MaxSize = "Large" }))
        {
        }
    }
    #endregion

    #region Helpers
    public static class CuixNameRefParse
    {
        /// <summary>The text a name shows: the access-key marks (&amp;) taken out, "&amp;&amp;" kept as one &amp;.</summary>
        public static string ParseNameRef(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == '&')
                {
                    if (i + 1 < name.Length && name[i + 1] == '&')
                        sb.Append('&');
                    else
                        continue;
                    i++;
                    continue;
                }
                sb.Append(name[i]);
            }
            return sb.ToString();
        }

        /// <summary>"group.uid" -> "uid".</summary>
        internal static string StripGroup(string id)
        {
            if (string.IsNullOrEmpty(id))
                return id;
            int pos = id.LastIndexOf('.');
            return pos >= 0 ? id.Substring(pos + 1) : id;
        }
    }

    public static class CuiRandom
    {
        private static readonly Random sRandom = new Random();

        /// <summary>A random string of length characters: hexadecimal digits, upper case when bUpper.</summary>
        public static string GetRandom(int length, bool bUpper)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < length; i++)
                sb.Append(sRandom.Next(16).ToString(bUpper ? "X" : "x"));
            return sb.ToString();
        }
    }
    #endregion
}
