/*
 * Exercises the quick-properties customization helpers through xUnit facts. The default-answer
 * dialog is answered by a handler on its Shown event. The quick-properties flag is read and
 * written by name. An object type's on, off or indeterminate state is checked against its
 * subtypes, and a quick-properties root is read into a list of CUIObjectType, edited and written
 * back. The last fact builds a small RXClass hierarchy and fills class properties by hand, so the
 * helpers that query the host run on that data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SollaTro;
using SollaTro.CUIMainForm;
using Xunit;
using ZcUd;
using ZwSoft.ZwCAD.Internal.PropertyInspector;
using ZwSoft.ZwCAD.Runtime;

namespace CuiEditor.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Shows the dialog modally and answers it from inside. Once the form is shown, the handler
        /// sets its one CheckBox and clicks either the accept or the cancel button, so ShowDialog
        /// returns the result of that click with no user input. Single throws if the form has zero
        /// or several direct CheckBox children.
        /// </summary>
        private static DialogResult Answer(bool bDontAskAgain, bool bOK)
        {
            using (ZwFrmQPDefault dlg = new ZwFrmQPDefault(false))
            {
                dlg.Shown += (s, e) =>
                {
                    dlg.Controls.OfType<CheckBox>().Single().Checked = bDontAskAgain;
                    (bOK ? dlg.AcceptButton : dlg.CancelButton).PerformClick();
                };
                // The using block disposes the form after ShowDialog returns, because a form shown
                // modally is hidden, not disposed, when it closes.
                return dlg.ShowDialog();
            }
        }

        [Fact]
        public void QPDefaultAnswersYesOkOrCancel()
        {
            // Accept with the box ticked gives Yes and accept without it gives OK, so callers can
            // tell "don't ask again" apart from a plain OK. Cancel with the box ticked still gives
            // Cancel.
            Assert.Equal(DialogResult.Yes, Answer(true, true));
            Assert.Equal(DialogResult.OK, Answer(false, true));
            Assert.Equal(DialogResult.Cancel, Answer(true, false));
        }

        [Fact]
        public void QPSysVarIsOnUntilTurnedOff()
        {
            // Nothing in this fact sets the name before the first read, which is expected to be
            // true. After SetQPSysVar with false, the same name reads false.
            Assert.True(CUIQPHelp.GetQPSysVar("_ZW_TEST_SHOWQPDLG"));
            CUIQPHelp.SetQPSysVar("_ZW_TEST_SHOWQPDLG", false);
            Assert.False(CUIQPHelp.GetQPSysVar("_ZW_TEST_SHOWQPDLG"));
        }

        [Fact]
        public void TypeStateFollowsItsSubtypes()
        {
            CUIObjectType solid = new CUIObjectType(null, "AcDb3dSolid", "3D Solid");
            solid.SubtypeList.Add(new CUISubtype(null, "AcDb3dSolid", "Box", "G1", solid));
            solid.SubtypeList.Add(new CUISubtype(null, "AcDb3dSolid", "Sphere", "G2", solid));
            // Setting the parent's state pushes it down to every subtype. Changing one subtype
            // then recomputes the parent: one Off and one On gives Indeterminate, and both Off
            // gives Off.
            solid.State = CuiState.CuiState_On;
            Assert.Equal(CuiState.CuiState_On, solid.SubtypeList[1].State);
            solid.SubtypeList[0].State = CuiState.CuiState_Off;
            Assert.Equal(CuiState.CuiState_Indeterminate, solid.State);
            solid.SubtypeList[1].State = CuiState.CuiState_Off;
            Assert.Equal(CuiState.CuiState_Off, solid.State);
        }

        [Fact]
        public void AppliedEditsKeepTheCheckedTypesWithTheirProperties()
        {
            ZcUd.Database db = new ZcUd.Database(null, true);
            foreach (string name in new[] { "Line", "Circle" })
            {
                // Each type starts with only Color shown. TypeName.AbcText carries the name shown
                // to the user.
                QuickObjectType data = new QuickObjectType(null) { QuickClassName = "AcDb" + name, Properties = "Color" };
                data.TypeName.AbcText = name;
                db.QuickPropertiesRoot.AddSubElement(data);
            }
            List<CUIObjectType> list = new List<CUIObjectType>();
            CUIQPHelp.ReadObjectTypes(db.QuickPropertiesRoot, list);
            Assert.All(list, t => Assert.Equal(CuiState.CuiState_On, t.State));

            // Circle is switched Off and Line gains Layer. After WriteObjectTypes the root holds
            // only the Line entry, with its shown properties joined by semicolons in order
            // ("Color;Layer"), and the database is flagged modified.
            CUIQPHelp.FindWithName("AcDbCircle", list).State = CuiState.CuiState_Off;
            CUIQPHelp.FindWithName("AcDbLine", list).SetPropertyShown("Layer", true);
            CUIQPHelp.WriteObjectTypes(db.QuickPropertiesRoot, list);

            QuickObjectType kept = db.QuickPropertiesRoot.SubElements.OfType<QuickObjectType>().Single();
            Assert.Equal("AcDbLine", kept.QuickClassName);
            Assert.Equal("Color;Layer", kept.Properties);
            Assert.True(db.Modified);
            // RemoveUnselected prunes the in-memory list to match, leaving only AcDbLine.
            CUIQPHelp.RemoveUnselected(list);
            Assert.Equal(new[] { "AcDbLine" }, list.Select(t => t.QuickObjectType.QuickClassName));
        }

        [Fact]
        public void PickedTypeComesFromTheHostWithTheGeneralSettings()
        {
            // The filter class is attached to AcDbEntity with AddX, and AcDbArc derives from
            // AcDbEntity. IsObjectType therefore accepts the arc through its parent and rejects
            // the filter class itself.
            RXClass filter = new RXClass("ZcDbPropertyFilterCustomizationPE", null, null);
            RXClass entityClass = new RXClass("AcDbEntity", "ENTITY", null);
            RXClass arcClass = new RXClass("AcDbArc", "ARC", entityClass);
            entityClass.AddX(filter, new object());
            // Properties are registered per class name. GetProperties on the arc is expected to
            // gather the inherited AcDbEntity entries before its own, giving Color, Layer, Radius
            // in that order.
            ObjectPropertyManagerProperties.ClassProperties["AcDbEntity"] = new List<KeyValuePair<string, string>>
                { new KeyValuePair<string, string>("General", "Color"), new KeyValuePair<string, string>("General", "Layer") };
            ObjectPropertyManagerProperties.ClassProperties["AcDbArc"] = new List<KeyValuePair<string, string>>
                { new KeyValuePair<string, string>("Geometry", "Radius") };
            Assert.True(CUIQPHelp.IsObjectType(arcClass, filter));
            Assert.False(CUIQPHelp.IsObjectType(filter, filter));

            ZwSoft.ZwCAD.DatabaseServices.Entity entity = null;
            ZwSoft.ZwCAD.DatabaseServices.ObjectId id = CUIQPHelp.CreateEntity(arcClass, new ZwSoft.ZwCAD.DatabaseServices.Database(), ref entity);
            // The display name comes back as ARC, the second RXClass constructor argument, and the
            // new type stores it as its type name.
            CUIObjectType arc = new CUIObjectType(null, "AcDbArc", CUIQPHelp.GetDisplayName(arcClass, id, entity));
            QuickPropertyObjectInfo info = new QuickPropertyObjectInfo();
            Assert.True(ObjectPropertyManagerProperties.GetProperties(id, info));
            arc.CategoryList = CUIQPHelp.GetCategoryList(null, info);
            Assert.Equal("ARC", arc.QuickObjectType.TypeName.AbcText);
            Assert.Equal(new[] { "Color", "Layer", "Radius" }, arc.CategoryList.Select(p => p.Value));

            List<CUIObjectType> list = new List<CUIObjectType>();
            // Both listed types carry Color and Layer as categories. One shows both properties and
            // the other shows only Color. After the reset, the arc shows Color and hides Layer,
            // matching the properties that every listed type shows.
            foreach (string shown in new[] { "Color;Layer", "Color" })
            {
                CUIObjectType type = new CUIObjectType(null, "AcDbLine" + shown, shown);
                type.CategoryList = arc.CategoryList.Take(2).ToList();
                type.QuickObjectType.Properties = shown;
                list.Add(type);
            }
            CUIQPHelp.ResetToGeneralSettings(arc, list);
            Assert.True(arc.IsPropertyShown("Color"));
            Assert.False(arc.IsPropertyShown("Layer"));
        }
    }
}
