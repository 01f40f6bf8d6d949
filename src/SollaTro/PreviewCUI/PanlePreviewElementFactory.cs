/*
 * Turns ribbon customization data objects into WPF preview elements for a panel preview.
 * createElement reads each object's Name and, for RibbonControl and RibbonGalleryControl objects,
 * also its Id, then hands the object to one creator method. The helpers getControlInfo,
 * MinWidthText, GetCuiFileNameByObj and the two GetElementCommand overloads supply the UID, width
 * and image names those creators need. Most creators build a plain WPF visual and place it in a
 * CUICustomToggleButton, with the visual as objControl and the source object as objData, and
 * subscribe cBtn_IsCheckedChangeEvent, which forwards that object through the shared message
 * center. The Mtext, slider, crop-state and contextual command-button creators instead return
 * ribbon library element wrappers directly, and most of them return null while
 * UiCreator.sRibbonRootCtrl is unset. The only instance state is a RibbonMenuControlFactory that
 * is created in the constructor and used for command and image lookups.
 */
using System;
using System.IO;
using ZwRibbonBase;
using ZcUd;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using ZwRibbonControls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.TextFormatting;
using Size = System.Drawing.Size;
using ZcRi = ZwRibbonControls;

namespace SollaTro
{
    /// <summary>
    /// Implements IRibbonElementFactory. createElement is the entry point: it takes a CUI object
    /// and the element that will contain it, and returns the preview element or null. Every other
    /// member is a creator or helper reached from that dispatch, or a nested wrapper base class.
    /// </summary>
    class PanlePreviewElementFactory : IRibbonElementFactory
    {
        /// <summary>
        /// Resolves ICommand objects from an Id, a CUI object or a menu macro Id, and loads command
        /// images. The toggle-button, Mtext spinner and contextual command-button creators use it.
        /// It is assigned once in the constructor and never replaced, so every creator call on one
        /// factory shares the same instance.
        /// </summary>
        ZcUd.RibbonMenuControlFactory m_ribbonMenuControlFactory;

        /// <summary>
        /// Builds the command factory up front, so every creator can use m_ribbonMenuControlFactory
        /// without a null check.
        /// </summary>
        public PanlePreviewElementFactory()
        {
            m_ribbonMenuControlFactory = new ZcUd.RibbonMenuControlFactory();
        }

        /// <summary>
        /// Dispatches on the object's Name. A Name missing from the outer switch matches no case,
        /// so wpfElement stays null and the method returns null. For RibbonControl and
        /// RibbonGalleryControl an inner switch on the control Id picks the creator, and an Id that
        /// matches nothing there gets a generic combo box with no text.
        /// </summary>
        public IWPFElement createElement(object cuiObj, IWPFElement parentElm)
        {
            // A null input gives a null element before any cast or lookup is attempted.
            if (cuiObj == null)
            {
                return null;
            }
            // The cast uses as, and cuiData.Name is then read unconditionally, so callers are
            // expected to pass CuiObject instances.
            CuiObject cuiData = cuiObj as CuiObject;

            // Stays null for every path that does not assign it, including unknown names and the
            // row-aligner Ids.
            IWPFElement wpfElement = null;

            switch (cuiData.Name)
            {
                // RibbonButton objects are split again by Id inside createRibbonButton: some
                // become contextual command buttons and the rest become toggle buttons.
                case "RibbonButton":
                    wpfElement = createRibbonButton(cuiData, parentElm);
                    break;
                case "RibbonCommandButton":
                    wpfElement = createRibbonCommandButton(cuiData, parentElm);
                    break;
                // A data-bound drop-down is previewed exactly like a split button, through the
                // same creator.
                case "RibbonDataBoundDropDown":
                    wpfElement = createRibbonDataBoundDropDown(cuiData, parentElm);
                    break;
                case "RibbonSeparator":
                    wpfElement = createRibbonSeparator(cuiData, parentElm);
                    break;
                case "RibbonSplitButton":
                    wpfElement = createRibbonSplitButton(cuiData, parentElm);
                    break;
                case "RibbonToggleButton":
                    wpfElement = createRibbonToggleButton(cuiData, parentElm);
                    break;
                // Dialog box launchers and panel breaks get no preview element, because both
                // creators return null.
                case "DialogBoxLauncher":
                    wpfElement = createDialogboxLauncher(cuiData, parentElm);
                    break;
                case "RibbonPanelBreak":
                    wpfElement = createRibbonPanelBreak(cuiData, parentElm);
                    break;
                case "RibbonControl":
                case "RibbonGalleryControl":
                    // The Id comes from whichever of the two control types the object is. If it is
                    // neither type, stId stays empty and the default case below builds a generic
                    // combo box.
                    string stId = string.Empty;
                    RibbonControl ctrl = cuiObj as RibbonControl;
                    if (ctrl != null)
                    {
                        stId = ctrl.Id;
                    }
                    // Both casts are tried in turn. If both succeeded, the gallery Id would be
                    // used, because it is assigned last.
                    RibbonGalleryControl gallery = cuiObj as RibbonGalleryControl;
                    if (gallery != null)
                    {
                        stId = gallery.Id;
                    }
                    switch (stId)
                    {
                        // Most Ids below are listed in both their Ac- and Zw-prefixed forms, so
                        // either spelling reaches the same creator. LayerControl has only one
                        // form.
                        case "LayerControl":
                            wpfElement = createLayerControl(cuiData, parentElm);
                            break;
                        case "AcObjectColorCombo":
                        case "ZwObjectColorCombo":
                            wpfElement = createAcObjectColorCombo(cuiData, parentElm);
                            break;
                        case "AcLineWeightCombo":
                        case "ZwLineWeightCombo":
                            wpfElement = createAcLineWeightCombo(cuiData, parentElm);
                            break;
                        case "AcLinetypeCombo":
                        case "ZwLinetypeCombo":
                            wpfElement = createAcLinetypeCombo(cuiData, parentElm);
                            break;
                        case "AcTextStyleCombo":
                        case "ZwTextStyleCombo":
                            wpfElement = createAcTextStyleCombo(cuiData, parentElm);
                            break;
                        case "AcRibbonFindTextControl":
                        case "ZwRibbonFindTextControl":
                            wpfElement = createAcRibbonFindTextControl(cuiData, parentElm);
                            break;
                        case "AcTFontSizeCombo":
                        case "ZwTFontSizeCombo":
                            wpfElement = createAcTFontSizeCombo(cuiData, parentElm);
                            break;
                        case "AcDimensionStyleCombo":
                        case "ZwDimensionStyleCombo":
                            wpfElement = createAcDimensionStyleCombo(cuiData, parentElm);
                            break;
                        case "AcMultiLeaderStyleCombo":
                        case "ZwMultiLeaderStyleCombo":
                            wpfElement = createAcMultiLeaderStyleCombo(cuiData, parentElm);
                            break;
                        case "AcTableStyleCombo":
                        case "ZwTableStyleCombo":
                            wpfElement = createAcTableStyleCombo(cuiData, parentElm);
                            break;
                        case "AcNamedUcsCombo":
                        case "ZwNamedUcsCombo":
                            wpfElement = createAcNamedUcsCombo(cuiData, parentElm);
                            break;
                        case "AcTransCombo":
                        case "ZwTransCombo":
                            wpfElement = createTransStyleCombo(cuiData, parentElm);
                            break;
                        case "AcVisualStyleGalleryControl":
                        case "ZwVisualStyleGalleryControl":
                            wpfElement = createAcVisualStyleGalleryControl(cuiData, parentElm);
                            break;
                        case "AcArcCircleSmoothingSpinner":
                        case "ZwArcCircleSmoothingSpinner":
                            wpfElement = createAcArcCircleSmoothingSpinner(cuiData, parentElm);
                            break;
                        case "AcTransparencySpinner":
                        case "ZwTransparencySpinner":
                            wpfElement = createTransparencySpinner(cuiData, parentElm);
                            break;
                        case "AcNamedViewControl":
                        case "ZwNamedViewControl":
                            wpfElement = createAcNamedViewControl(cuiData, parentElm);
                            break;
                        case "AcViewPortList":
                        case "ZwViewPortList":
                            wpfElement = createAcViewPortList(cuiData, parentElm);
                            break;
                        case "AcNumericSpinnerControl":
                        // The generic spinner accepts AcNumericSpinnerControl and the unprefixed
                        // NumericSpinnerControl Id, rather than a Zw-prefixed one.
                        case "NumericSpinnerControl":
                            wpfElement = createAcNumericSpinnerControl(cuiData, parentElm);
                            break;
                        case "AcPlotStyleCombo":
                        case "ZwPlotStyleCombo":
                            wpfElement = createAcPlotStyleCombo(cuiData, parentElm);
                            break;
                        case "AcLayerStateCombo":
                        case "ZwLayerStateCombo":
                            wpfElement = createAcLayerStateCombo(cuiData, parentElm);
                            break;
                        case "AcBlockVisibilitiesCombo":
                        case "ZwBlockVisibilitiesCombo":
                            wpfElement = createAcBlockVisibilitiesCombo(cuiData, parentElm);
                            break;
                        case "AcPdfUnderlayContrastSlider":
                        case "ZwPdfUnderlayContrastSlider":
                        case "AcDwfUnderlayContrastSlider":
                        case "ZwDwfUnderlayContrastSlider":
                        case "AcDgnUnderlayContrastSlider":
                        case "ZwDgnUnderlayContrastSlider":
                            // All six contrast-slider Ids share one creator with the six
                            // fade-slider Ids below. The two groups differ only in the label text,
                            // which is a resource string looked up here and passed in.
                            wpfElement = createPdfDwfDgnUnderlaySlider(cuiData, parentElm, UiCreatorResUtil.GetString("ID_RB4414"));
                            break;
                        case "AcPdfUnderlayFadeSlider":
                        case "ZwPdfUnderlayFadeSlider":
                        case "AcDwfUnderlayFadeSlider":
                        case "ZwDwfUnderlayFadeSlider":
                        case "AcDgnUnderlayFadeSlider":
                        case "ZwDgnUnderlayFadeSlider":
                            wpfElement = createPdfDwfDgnUnderlaySlider(cuiData, parentElm, UiCreatorResUtil.GetString("ID_RB4415"));
                            break;
                        // The Mtext, point cloud and section controls from here on match only
                        // their Zw-prefixed Ids.
                        case "ZwMtextStyleGallery":
                            wpfElement = createMtextStyleGallery(cuiData, parentElm);
                            break;
                        case "ZwMtextFontStyleCombo":
                            wpfElement = createMtextFontStyleCombo(cuiData, parentElm);
                            break;
                        case "ZwMtextFontColorCombo":
                            wpfElement = createMtextObjectColorCombo(cuiData, parentElm);
                            break;
                        case "ZwMtextFontSizeCombo":
                            wpfElement = createMtextFontSizeCombo(cuiData, parentElm);
                            break;
                        case "ZwMtextObliqueScaleSpinner":
                            wpfElement = createMtextObliqueAngleSpinner(cuiData, parentElm);
                            break;
                        case "ZwMtextTrackingSpinner":
                            wpfElement = createMtextTrackingSpinner(cuiData, parentElm);
                            break;
                        case "ZwMtextWidthRatioSpinner":
                            wpfElement = createMtextXScaleSpinner(cuiData, parentElm);
                            break;
                        case "ZwMtextCaseCombo":
                            wpfElement = createMtextCaseCombo(cuiData, parentElm);
                            break;
                        case "ZwMtextHeightModeCombo":
                            wpfElement = createMtextHeightModeCombo(cuiData, parentElm);
                            break;
                        case "ZwMtextColumnSpinner":
                            wpfElement = createMtextColumnSpinner(cuiData, parentElm);
                            break;
                        case "ZwMtextTransparencyCombo":
                            wpfElement = createMtextTransparencyCombo(cuiData, parentElm);
                            break;
                        case "ZwPointCloudLODSlider":
                            wpfElement = createPointCloudLODSlider(cuiData, parentElm);
                            break;
                        case "ZwPointCloudPointSizeSlider":
                            wpfElement = createPointCloudPointSizeSlider(cuiData, parentElm);
                            break;
                        case "ZwPointCloudTransparencySlider":
                            wpfElement = createPointCloudTransparencySlider(cuiData, parentElm);
                            break;
                        case "ZwPointCloudCropStateCombo":
                            wpfElement = createPointCloudCropStateCombo(cuiData, parentElm);
                            break;
                        case "ZwSectionElevationSpinner":
                            wpfElement = createSectionElevationSpinner(cuiData, parentElm);
                            break;
                        case "ZwSectionSliceThicknessSpinner":
                            wpfElement = createSectionSliceThicknessSpinner(cuiData, parentElm);
                            break;
                        case "ZwPointCloudColorSchemeCombo":
                            wpfElement = createPointCloudColorSchemeCombo(cuiData, parentElm);
                            break;
                        // Row aligners produce nothing: wpfElement stays null and null is returned
                        // for them.
                        case "AcRibbonEmptyRowAligner":
                        case "ZwRibbonEmptyRowAligner":
                            break;
                        // Any other control Id, including an empty one, gets a generic combo box
                        // with no display text.
                        default:
                            wpfElement = createCommonCombox(cuiData, parentElm, null);
                            break;
                    }
                    break;
            }
            return wpfElement;
        }

        /// <summary>
        /// Splits RibbonButton objects by Id. The listed Mtext contextual-tab Ids and
        /// ZwSectionRotate90 become command buttons through
        /// createRibbonCommandButtonForMtextContextualTab, and every other Id goes to
        /// createRibbonToggleButton.
        /// </summary>
        protected IWPFElement createRibbonButton(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }
            RibbonButton ctrl = data as RibbonButton;
            // These comparisons are exact and case-sensitive, unlike the case-insensitive block
            // visibility checks in createRibbonCommandButton, so an Id that differs only in letter
            // case takes the toggle-button path.
            if((ctrl.Id == "ZwMtextBackgroundMaskButton") || (ctrl.Id == "ZwMtextMergeParagraphButton") ||
                (ctrl.Id == "ZwMtextRestartNumberingButton") || (ctrl.Id == "ZwMtextContinueNumberingButton") ||
                (ctrl.Id == "ZwMtextInsertColumnBreakButton") || (ctrl.Id == "ZwMtextEditDictionaryButton") ||
                (ctrl.Id == "ZwMtextUndoTextButton") || (ctrl.Id == "ZwMtextRedoTextButton") ||
                (ctrl.Id == "ZwMtextInsertFieldButton") || (ctrl.Id == "ZwMtextInsertTextButton") ||
                (ctrl.Id == "ZwMtextFindAndReplaceButton") || (ctrl.Id == "ZwMtextCopyTextButton") ||
                (ctrl.Id == "ZwMtextCutTextButton") || (ctrl.Id == "ZwMtextTextOKButton") ||
                (ctrl.Id == "ZwMtextDecreaseIndentButton") || (ctrl.Id == "ZwMtextIncreaseIndentButton") ||
                "ZwSectionRotate90" == ctrl.Id)
            {//Mtext contextual tab command button

                return createRibbonCommandButtonForMtextContextualTab(data, parentElm);
            }
            else
            {//button

                // createRibbonToggleButton casts to RibbonToggleButton and returns null for any
                // object that is not of that type, so the result here depends on the object's
                // runtime type.
                return createRibbonToggleButton(data, parentElm);
            }
            
        }

        /// <summary>
        /// Builds a ribbon-library RibbonButton inside a CUICustomToggleButton for a
        /// RibbonCommandButton, and returns null for any other type. The image name comes directly
        /// from the object's PropSmallImage or PropLargeImage, with no macro lookup, and is loaded
        /// through UiCreatorResUtil.GetImageFromFile. The label appears only for the two with-text
        /// styles.
        /// </summary>
        protected IWPFElement createRibbonCommandButton(CuiObject data, IWPFElement parentElm)
        {
            RibbonToggleButtonWpfElement ctrl = null;
            RibbonCommandButton btn = data as RibbonCommandButton;
            if (btn == null)
            {
                return ctrl;
            }

            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            ZWSoft.Controls.ZwRibbon.RibbonButton rBtn = new ZWSoft.Controls.ZwRibbon.RibbonButton();
            // The wrapper element is constructed before the button is filled in. It receives cBtn,
            // whose objControl and objData are assigned further down, so the returned element
            // wraps the finished button.
            ctrl = new RibbonToggleButtonWpfElement(btn.UID, EnumControlType.CT_TOGGLEBUTTON, parentElm, cBtn);

            // When Text is null or empty the label falls back to PropName. For example, an empty
            // Text with PropName "Line" shows "Line" in a with-text style.
            string strText = btn.Text;
            if (string.IsNullOrEmpty(strText))
            {
                strText = btn.PropName;
            }
            string strImage = btn.PropSmallImage;
            string strLargeImage = btn.PropLargeImage;
            string strButtonStyle = btn.ButtonStyle;
            string strMenuMacroId = btn.MenuMacroID;
            // The style string is converted once to EnumCmdButtonStyle. For a style outside the
            // four values tested below, no image is loaded and no label is set.
            EnumCmdButtonStyle cbs = ZwWpfHelp.String2ButtonStyle(strButtonStyle);
            if (cbs == EnumCmdButtonStyle.ZCUI_CBR_SMALLWITHOUTTEXT_STYLE 
                || cbs == EnumCmdButtonStyle.ZCUI_CBR_SMALLWITHTEXT_STYLE)
            {
                // The small styles, with or without text, load the image named by PropSmallImage
                // at 16 by 16 from the database's CUIX file.
                rBtn.SmallImageSource = UiCreatorResUtil.GetImageFromFile(data.Database, data.Database.CuixFilePathName, strImage, new Size(16, 16));
            }
            else if (cbs == EnumCmdButtonStyle.ZCUI_CBR_LARGEWITHTEXT_STYLE
                || cbs == EnumCmdButtonStyle.ZCUI_CBR_LARGEWITHOUTTEXT_STYLE)
            {
                // The large styles load the image named by PropLargeImage. The requested size
                // passed here is also 16 by 16.
                rBtn.LargeImageSource = UiCreatorResUtil.GetImageFromFile(data.Database, data.Database.CuixFilePathName, strLargeImage, new Size(16, 16));
            }
            
            // Only LARGEWITHTEXT and SMALLWITHTEXT show a label, so the without-text styles leave
            // Label unset even when text exists.
            if (cbs == EnumCmdButtonStyle.ZCUI_CBR_LARGEWITHTEXT_STYLE
                || cbs == EnumCmdButtonStyle.ZCUI_CBR_SMALLWITHTEXT_STYLE)
            {
                rBtn.Label = strText;
            }
            cBtn.objControl = rBtn;
            cBtn.objData = data;
            // Uses the same handler as every wrapper in this factory, which forwards objData as a
            // preview message.
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            //don't enable comboBlockVisibilityHide, comboBlockVisibilityShow, comboBlockVisibilityState, BlockVisibilityMode
            if (string.Compare(btn.Id, "ZwBlockVisibilityHideButton", true) == 0
                || string.Compare(btn.Id, "AcBlockVisibilityHideButton", true) == 0
                || string.Compare(btn.Id, "ZwBlockVisibilityShowButton", true) == 0
                || string.Compare(btn.Id, "AcBlockVisibilityShowButton", true) == 0
                || string.Compare(btn.Id, "ZwBlockVisibilityModeButton", true) == 0
                || string.Compare(btn.Id, "AcBlockVisibilityModeButton", true) == 0
                || string.Compare(btn.Id, "ZwBlockVisibilityStatesButton", true) == 0
                || string.Compare(btn.Id, "AcBlockVisibilityStatesButton", true) == 0)
            {
                // String.Compare with ignoreCase true matches these eight Ids regardless of letter
                // case. Matching buttons still appear in the preview but are disabled.
                rBtn.IsEnabled = false;
            }
            
            return ctrl;
        }

        /// <summary>
        /// Returns null unless the object is a RibbonSplitButton, because createRibbonSplitButton
        /// checks the type itself.
        /// </summary>
        protected IWPFElement createRibbonDataBoundDropDown(CuiObject data, IWPFElement parentElm)
        {
            return createRibbonSplitButton(data, parentElm);
        }

        /// <summary>
        /// Draws the separator as a 1 by 20 rectangle with a fixed opaque fill colour, vertically
        /// centred with a 2-unit margin, and wraps it like the other previews.
        /// </summary>
        protected IWPFElement createRibbonSeparator(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            System.Windows.Shapes.Rectangle rec = new System.Windows.Shapes.Rectangle();

            rec.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 185, 201, 218));
            rec.Width = 1;
            rec.Height = 20;

            rec.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            rec.Margin = new System.Windows.Thickness(2);
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = rec;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);
            // Unlike the other wrappers, the UID here is the literal "RibbonSeparator" rather than
            // the object's UID, so every separator preview carries the same UID.
            return new RibbonToggleButtonWpfElement("RibbonSeparator", EnumControlType.CT_TOGGLEBUTTON, parentElm, cBtn);
        }

        /// <summary>
        /// Looks up the menu macro Id in the MacroGroups of the database's menu group. It returns
        /// true only when the first group that knows the macro gives it a small or large image
        /// entry, and any image name the macro lacks stays empty. When no group knows the Id, both
        /// names stay empty and the method returns false, so callers skip loading an image.
        /// </summary>
        protected bool GetElementCommand(Database db, string sMenuMacroID, out string strSmallImageName, out string strLargeImageName)
        {
            bool ret = false;    
            // Both out names start empty so that callers can test for an empty string after any
            // return path.
            strSmallImageName = string.Empty;
            strLargeImageName = string.Empty;

            // Entries that are not MacroGroup are skipped by the type test, so other CuiObject
            // kinds in the collection are ignored.
            foreach (CuiObject cObj in db.MenuGroup.MacroGroups)
            {
                if (cObj is MacroGroup)
                {
                    MenuMacro menuMacro = (cObj as MacroGroup).GetMenuMacroById(sMenuMacroID);
                    // A macro that is found but has a null Macro is treated as not found, and the
                    // search continues with the next group.
                    if (menuMacro != null && menuMacro.Macro != null)
                    {
                        if (menuMacro.Macro.SmallImage != null)
                        {
                            strSmallImageName = menuMacro.Macro.SmallImage.SmallImageName;
                            ret = true;
                        }
                        if (menuMacro.Macro.LargeImage != null)
                        {
                            strLargeImageName = menuMacro.Macro.LargeImage.LargeImageName;
                            ret = true;
                        }
                        // The loop breaks on the first match even when that macro had no image, so
                        // a later group holding the same Id is never consulted.
                        break;
                    }
                }
            }
          
            return ret;
        }

        /// <summary>
        /// Maps fixed Ids to image resource names, always giving the small and large outputs the
        /// same name. Any Id not in the table gets ZWRC_TB_SMILEY, so this overload always returns
        /// true and always yields a non-empty name. Callers therefore always load some image on
        /// this path.
        /// </summary>
        protected bool GetElementCommand(string strId, out string strSmallImageName, out string strLargeImageName)
        {              
            strSmallImageName = string.Empty;
            strLargeImageName = string.Empty;
            // This first test is a separate if, not part of the else-if chain that follows. The
            // chain still runs afterwards, but none of its tests match the properties Ids, so the
            // names set here survive.
            if (strId == "AcPropertiesCommandToggleButton"
                || strId == "ZwPropertiesToggleButton")
            {
                strSmallImageName = "ZWRC_MODIFY";
                strLargeImageName = "ZWRC_MODIFY";
            }
            if (strId == "AcSheetSetManagerCommandToggleButton"
                || strId == "ZwSheetSetManagerToggleButton")
            {
                strSmallImageName = "ZWRC_SHEETSET_MANAGER_PALETTE";
                strLargeImageName = "ZWRC_SHEETSET_MANAGER_PALETTE";
            }
            else if (strId == "AcToolPaletteCommandToggleButton"
                || strId == "ZwToolPalettesToggleButton")
            {
                strSmallImageName = "ZWRC_TPALETTE";
                strLargeImageName = "ZWRC_TPALETTE";
            }
            else if (strId == "AcCommandLineCommandToggleButton"
                || strId == "ZwCommandLineToggleButton")
            {
                strSmallImageName = "ZWRC_COMMANDLINE";
                strLargeImageName = "ZWRC_COMMANDLINE";
            }
            else if (strId == "AcQuickCalcCommandToggleButton"
                || strId == "ZwQuickCalcToggleButton")
            {
                strSmallImageName = "ZWRC_QUICKCALC";
                strLargeImageName = "ZWRC_QUICKCALC";
            }
            else if (strId == "AcDesignCenterCommandToggleButton"
                || strId == "ZwDesignCenterToggleButton")
            {
                strSmallImageName = "ZWRC_ADCENTER";
                strLargeImageName = "ZWRC_ADCENTER";
            }
            else if (strId == "AcExternalReferencesCommandToggleButton"
                || strId == "ZwExternalReferencesToggleButton")
            {
                strSmallImageName = "ZWRC_XREATT";
                strLargeImageName = "ZWRC_XREATT";
            }
            else if (strId == "AcAuthorPaletteCommandToggleButton"
                || strId == "ZwAuthorPaletteToggleButton")
            {
                strSmallImageName = "ZWRC_BEDIT_BAUTHORPALETTE";
                strLargeImageName = "ZWRC_BEDIT_BAUTHORPALETTE";
            }
            else if (strId == "AcLayerManagerToggleButton"
                || strId == "ZwLayerManagerToggleButton")
            {
                strSmallImageName = "ZWRC_LAYERS";
                strLargeImageName = "ZWRC_LAYERS";
            }
            else if (strId == "ZwFielddisplayToggleButton")
            {
                strSmallImageName = "ZWRC_FIELDDISPLAY";
                strLargeImageName = "ZWRC_FIELDDISPLAY";
            }
            else if (strId == "AcQATNew"
                || strId == "ID_QTNew")
            {
                strSmallImageName = "ZWRC_NEW";
                strLargeImageName = "ZWRC_NEW";
            }
            else if (strId == "AcQATOpen"
                || strId == "ID_QTOpen")
            {
                strSmallImageName = "ZWRC_OPEN";
                strLargeImageName = "ZWRC_OPEN";
            }
            else if (strId == "AcQATSave"
                || strId == "ID_QTSave")
            {
                strSmallImageName = "ZWRC_SAVE";
                strLargeImageName = "ZWRC_SAVE";
            }
            else if (strId == "AcQATSaveAs"
                || strId == "ID_QTSaveAs")
            {
                strSmallImageName = "ZWRC_SAVEAS";
                strLargeImageName = "ZWRC_SAVEAS";
            }
            else if (strId == "AcQATPlot"
                || strId == "ID_QTPrint")
            {
                strSmallImageName = "ZWRC_PRINT";
                strLargeImageName = "ZWRC_PRINT";
            }
            else if (strId == "AcQATUndo"
                || strId == "ID_QTUndo")
            {
                strSmallImageName = "ZWRC_UNDO";
                strLargeImageName = "ZWRC_UNDO";
            }
            else if (strId == "AcQATRedo"
                || strId == "ID_QTRedo")
            {
                strSmallImageName = "ZWRC_REDO";
                strLargeImageName = "ZWRC_REDO";
            }
            else if (strId == "AcQATPlotPrev"
                || strId == "ID_PltPrev")
            {
                strSmallImageName = "ZWRC_PREVIEW";
                strLargeImageName = "ZWRC_PREVIEW";
            }
            else if (strId == "ID_QTHelp")
            {
                strSmallImageName = "ZWRC_HELP";
                strLargeImageName = "ZWRC_HELP";
            }
            else if ("AcDgnUnderlayMonochromeToggleButton" == strId
                || "ZwDgnUnderlayMonochromeToggleButton" == strId
                || "AcPdfUnderlayMonochromeToggleButton" == strId
                || "ZwPdfUnderlayMonochromeToggleButton" == strId
                || "AcDwfUnderlayMonochromeToggleButton" == strId
                || "ZwDwfUnderlayMonochromeToggleButton" == strId)
            {
                strSmallImageName = "ZWRC_MONOCHROME";
                strLargeImageName = "ZWRC_MONOCHROME";
            }
            
            // Both names are still empty only when no branch matched, which is the fallback case
            // described above.
            if (strSmallImageName == string.Empty && strLargeImageName == string.Empty)
            {
                strSmallImageName = "ZWRC_TB_SMILEY";
                strLargeImageName = "ZWRC_TB_SMILEY";
            }
            return true;
        }


        // a control's MinWidth as the creators read it: none unless it is a width a control can take
        private static string MinWidthText(int minWidth)
        {
            return minWidth > 0 ? minWidth.ToString() : null;
        }

        /// <summary>
        /// Returns the CUIX file name without its directory or extension. For example, a path
        /// ending in Main.cuix gives "Main". It returns null when the object, its database or the
        /// path is missing, or when no file exists at that path, and each call checks the disk
        /// through File.Exists.
        /// </summary>
        protected string GetCuiFileNameByObj(CuiObject cuiObj)
        {
            if (cuiObj == null || cuiObj.Database == null)
            {
                return null;
            }
            string filePath = cuiObj.Database.CuixFilePathName;
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return null;
            }
            return Path.GetFileNameWithoutExtension(filePath);
        }

        /// <summary>
        /// Builds a ribbon-library split button for a RibbonSplitButton and returns null for any
        /// other type. The icon comes from the first child when that child is a
        /// RibbonCommandButton. A child with no MenuMacroID is resolved by its Id through the fixed
        /// table, and any other child is resolved by its macro Id in the database.
        /// </summary>
        protected IWPFElement createRibbonSplitButton(CuiObject data, IWPFElement parentElm)
        {
            RibbonSplitButtonWpfElement ctrl = null;
            RibbonSplitButton data_rbSplitBtn = data as RibbonSplitButton;
            if (data_rbSplitBtn == null)
            {
                return ctrl;
            }

            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            ZWSoft.Controls.ZwRibbon.RibbonSplitButton ribbonSplitButton = new ZWSoft.Controls.ZwRibbon.RibbonSplitButton();
            ctrl = new RibbonSplitButtonWpfElement(data_rbSplitBtn.UID, EnumControlType.CT_SPLITBUTTON, parentElm, cBtn);

            CuiObjectContainer firstLevelSubBtnContainer = null;
            // The sub-element collection is null-checked and then cast with as, so a missing
            // collection or one of another type leaves the container null and the button without
            // an image.
            if (data_rbSplitBtn.RibboSplitButtonSubElements != null)
            {
                firstLevelSubBtnContainer = data_rbSplitBtn.RibboSplitButtonSubElements as CuiObjectContainer;
            }
            string strBtnUID = data_rbSplitBtn.UID;
            string strText = data_rbSplitBtn.Text;
            string strButtonStyle = data_rbSplitBtn.ButtonStyle;
            EnumCmdButtonStyle cbs = ZwWpfHelp.String2ButtonStyle(strButtonStyle);
            string strCuiFileName = GetCuiFileNameByObj(data_rbSplitBtn);
            // Only the first child is inspected. An empty container or a first child of another
            // type leaves the split button without an image.
            if (firstLevelSubBtnContainer != null && firstLevelSubBtnContainer.ChildCount > 0)
            {
                RibbonCommandButton ribbonCmdBtn = firstLevelSubBtnContainer[0] as RibbonCommandButton;
                if (ribbonCmdBtn != null)
                {
                    string strMenuMacroId = ribbonCmdBtn.MenuMacroID;
                    bool bResult = false;
                    string strSmallImageName = string.Empty;
                    string strLargeImageName = string.Empty;
                    if (string.IsNullOrEmpty(strMenuMacroId))
                    {
                        // The Id path always reports success and always supplies a name, falling
                        // back to ZWRC_TB_SMILEY.
                        bResult = GetElementCommand(ribbonCmdBtn.Id, out strSmallImageName, out strLargeImageName);
                    }
                    else
                    {
                        // The macro path reports success only when the macro has a small or large
                        // image entry in some macro group.
                        bResult = GetElementCommand(data_rbSplitBtn.Database, strMenuMacroId, out strSmallImageName, out strLargeImageName);
                    }
                    if (bResult)
                    {
                        // Both the small and the large image are requested at 16 by 16, as in the
                        // other button creators.
                        Size iconSize = new Size(16, 16);
                        if (cbs == EnumCmdButtonStyle.ZCUI_CBR_SMALLWITHOUTTEXT_STYLE
                            || cbs == EnumCmdButtonStyle.ZCUI_CBR_SMALLWITHTEXT_STYLE)
                        {
                            ribbonSplitButton.SmallImageSource = UiCreatorResUtil.GetImageFromFile(data.Database, data.Database.CuixFilePathName, strSmallImageName, iconSize);
                        }
                        else if (cbs == EnumCmdButtonStyle.ZCUI_CBR_LARGEWITHTEXT_STYLE
                            || cbs == EnumCmdButtonStyle.ZCUI_CBR_LARGEWITHOUTTEXT_STYLE)
                        {
                            // A large style uses the large image name, which may be empty when the
                            // macro had only a small image entry.
                            ribbonSplitButton.LargeImageSource = UiCreatorResUtil.GetImageFromFile(data.Database, data.Database.CuixFilePathName, strLargeImageName, iconSize);
                        }
                    }
                }
            }

            // The split button's own Text is used as its label, not the first child's text, and
            // only for the two with-text styles.
            if (cbs == EnumCmdButtonStyle.ZCUI_CBR_LARGEWITHTEXT_STYLE
                || cbs == EnumCmdButtonStyle.ZCUI_CBR_SMALLWITHTEXT_STYLE)
            {
                ribbonSplitButton.Label = strText;
            }
            
            // The split button becomes objControl, and the original data becomes objData for the
            // preview message.
            cBtn.objControl = ribbonSplitButton;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return ctrl;
        }

        /// <summary>
        /// Builds a ribbon-library RibbonButton preview for a RibbonToggleButton and returns null
        /// for other types. Images are first resolved through GetElementCommand. Only when both
        /// image names come back empty does it create a ZwRibbonToggleButton, give it a command
        /// from m_ribbonMenuControlFactory, and copy that command's image onto rBtn. The returned
        /// element is ctrl in every case.
        /// </summary>
        protected IWPFElement createRibbonToggleButton(CuiObject data, IWPFElement parentElm)
        {
            RibbonToggleButtonWpfElement ctrl = null;
            RibbonToggleButton rbToggleBtn = data as RibbonToggleButton;
            if (rbToggleBtn == null)
            {
                return ctrl;
            }

            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            ZWSoft.Controls.ZwRibbon.RibbonButton rBtn = new ZWSoft.Controls.ZwRibbon.RibbonButton();
            ctrl = new RibbonToggleButtonWpfElement(rbToggleBtn.UID, EnumControlType.CT_TOGGLEBUTTON, parentElm, cBtn);
            string strText = rbToggleBtn.Text;

            string strButtonStyle = rbToggleBtn.ButtonStyle;
            EnumCmdButtonStyle cbs = ZwWpfHelp.String2ButtonStyle(strButtonStyle);
    
            bool bResult = false;
            string strSmallImageName = string.Empty;
            string strLargeImageName = string.Empty;
            // Without a menu macro Id the fixed Id table is used, which always succeeds. With a
            // macro Id the database lookup runs, and it can leave both names empty.
            if (string.IsNullOrEmpty(rbToggleBtn.MenuMacroID))
            {
                bResult = GetElementCommand(rbToggleBtn.Id, out strSmallImageName, out strLargeImageName);
            }
            else
            {
                // The macro lookup searches this button's own database, so the same macro Id can
                // give different images in different CUIX files.
                bResult = GetElementCommand(rbToggleBtn.Database, rbToggleBtn.MenuMacroID, out strSmallImageName, out strLargeImageName);
            }

            if (bResult)
            {
                if (cbs == EnumCmdButtonStyle.ZCUI_CBR_SMALLWITHOUTTEXT_STYLE
                    || cbs == EnumCmdButtonStyle.ZCUI_CBR_SMALLWITHTEXT_STYLE)
                {
                    // With a small style the small name is loaded. The other name is still used
                    // later, by the emptiness test below.
                    rBtn.SmallImageSource = UiCreatorResUtil.GetImageFromFile(data.Database, data.Database.CuixFilePathName, strSmallImageName, new Size(16, 16));
                }
                else if (cbs == EnumCmdButtonStyle.ZCUI_CBR_LARGEWITHTEXT_STYLE
                    || cbs == EnumCmdButtonStyle.ZCUI_CBR_LARGEWITHOUTTEXT_STYLE)
                {
                    rBtn.LargeImageSource = UiCreatorResUtil.GetImageFromFile(data.Database, data.Database.CuixFilePathName, strLargeImageName, new Size(16, 16));
                }
            }


            // Both names are empty only when the macro lookup found no image, since the Id table
            // always fills them. That is the only case in which the command factory below is asked
            // for an image.
            if (strSmallImageName == "" && strLargeImageName == "")//create the new command button
            {
                string strID = rbToggleBtn.UID;
                string strCuiFileName = GetCuiFileNameByObj(rbToggleBtn);
                // This wrapper is built around a separate ribbon-library toggle button. It holds
                // Data and Command for the lookups below, while the images are copied onto rBtn.
                ZcRi.ZwRibbonToggleButton ribbonCommandToggleButton = new ZcRi.ZwRibbonToggleButton(strID, EnumControlType.CT_TOGGLEBUTTON, parentElm, new ZWSoft.Controls.ZwRibbon.RibbonToggleButton());
                ribbonCommandToggleButton.Data = data;
                // The wrapper stores itself in its own Tag, so code that holds only the framework
                // element can get back to the wrapper.
                ribbonCommandToggleButton.Tag = ribbonCommandToggleButton;
                // The command comes from one of three sources. With no macro Id, it comes from the
                // Id and database when CommandHandler is null, or from the object itself
                // otherwise. With a macro Id, it comes from the database and macro Id.
                if (string.IsNullOrEmpty(rbToggleBtn.MenuMacroID))
                {
                    if (rbToggleBtn.CommandHandler == null)
                    {//由esh发送的消息
                        ribbonCommandToggleButton.Command = m_ribbonMenuControlFactory.GetElementCommand(rbToggleBtn.Id, rbToggleBtn.Database);
                    }
                    else
                    {//cui中定义的消息
                        ribbonCommandToggleButton.Command = m_ribbonMenuControlFactory.GetElementCommand(rbToggleBtn);
                    }
                }
                else
                {
                    ribbonCommandToggleButton.Command = m_ribbonMenuControlFactory.GetElementCommand(rbToggleBtn.Database, rbToggleBtn.MenuMacroID);
                }
                // Draw-order toggle buttons get no image in the block below, because both image
                // branches test this flag first.
                bool bIsDrawOderButton = rbToggleBtn.Id == "ZwDrawOrderRibbonToggleButton"
                    || rbToggleBtn.Id == "AcDrawOrderRibbonToggleButton";

                // Images are taken only when a command was found and ShowImage is set. The style
                // string is matched literally here, not through EnumCmdButtonStyle, so
                // LargeWithHorizontalText also counts as large.
                if (ribbonCommandToggleButton.Command != null && rbToggleBtn.ShowImage)
                {
                    switch (rbToggleBtn.ButtonStyle)
                    {
                        case "LargeWithText":
                        case "LargeWithoutText":
                        case "LargeWithHorizontalText":
                            {
                                // An explicit LargeImageEx on the object takes precedence. Only
                                // when it is null is the command's large image loaded from the
                                // CUIX file.
                                if (bIsDrawOderButton == false && rbToggleBtn.LargeImageEx == null)
                                {
                                    rBtn.LargeImageSource = m_ribbonMenuControlFactory.GetImageSource(data.Database, strCuiFileName, 
                                        ribbonCommandToggleButton.Command.LargeCommandImage, true);
                                }
                                else if (bIsDrawOderButton == false)
                                {
                                    rBtn.LargeImageSource = rbToggleBtn.LargeImageEx;
                                }
                            }
                            break;
                        case "SmallWithText":
                        case "SmallWithoutText":
                            {
                                // The small styles follow the same rule: ImageEx wins when it is
                                // set, and otherwise the command's small image is loaded with the
                                // large flag false.
                                if (bIsDrawOderButton == false && rbToggleBtn.ImageEx == null)
                                {
                                    rBtn.SmallImageSource = m_ribbonMenuControlFactory.GetImageSource(rbToggleBtn.Database, strCuiFileName, 
                                        ribbonCommandToggleButton.Command.SmallCommandImage, false);
                                }
                                else if (bIsDrawOderButton == false)
                                {
                                    rBtn.SmallImageSource = rbToggleBtn.ImageEx;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }


            // The label rule matches the other button creators: Text is shown only for
            // LARGEWITHTEXT and SMALLWITHTEXT.
            if (cbs == EnumCmdButtonStyle.ZCUI_CBR_LARGEWITHTEXT_STYLE
                || cbs == EnumCmdButtonStyle.ZCUI_CBR_SMALLWITHTEXT_STYLE)
            {
                rBtn.Label = strText;
            }

            cBtn.objControl = rBtn;
            // objData is the cast object rather than data, but both refer to the same instance, so
            // the preview message carries the same object either way.
            cBtn.objData = rbToggleBtn;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return ctrl;
        }

        /// <summary>
        /// Produces no preview element for a dialog box launcher, so createElement returns null for
        /// it.
        /// </summary>
        protected IWPFElement createDialogboxLauncher(CuiObject data, IWPFElement parentElm)
        {
            return null;
        }

        /// <summary>
        /// Produces no preview element for a panel break, so createElement returns null for it.
        /// </summary>
        protected IWPFElement createRibbonPanelBreak(CuiObject data, IWPFElement parentElm)
        {

            return null;
        }
        /// <summary>
        /// Fills the name, Id, UID and a min-width string for RibbonControl and
        /// RibbonGalleryControl objects and returns true. For null data or any other Name it
        /// returns false, with every output null except strName when the data was non-null. The
        /// callers in this class ignore the return value, so another type simply yields a null UID
        /// and the default width.
        /// </summary>
        private bool getControlInfo(CuiObject data, out string strName, out string strId, out string strUID, out string strMinWidth)
        {
            strName = null;
            strId = null;
            strUID = null;
            strMinWidth = null;

            if (data == null)
            {
                return false;
            }

            strName = data.Name;
            // The type is chosen by Name, and the cast result is used without a null check, so the
            // object's Name and its runtime type are expected to agree.
            if (strName == "RibbonControl")
            {
                RibbonControl item = data as RibbonControl;
                strUID = item.UID;
                strId = item.Id;
                // MinWidthText turns a non-positive MinWidth into null, which every width
                // expression below reads as "use the default".
                strMinWidth = MinWidthText(item.MinWidth);
            }
            else if (strName == "RibbonGalleryControl")
            {
                RibbonGalleryControl item = data as RibbonGalleryControl;
                strUID = item.UID;
                strId = item.Id;
                strMinWidth = MinWidthText(item.MinWidth);
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Shows a plain 60 by 40 WPF Button as a placeholder preview, wrapped in a
        /// CUICustomToggleButton like the other previews, with the object's UID when getControlInfo
        /// supplies one.
        /// </summary>
        protected IWPFElement createDefaultPreviewCtrl(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            Button btn = new Button();
            btn.Width = 60;
            btn.Height = 40;
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = btn;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_TOGGLEBUTTON, parentElm, cBtn);
        }

        /// <summary>
        /// Generic combo preview used by the default case and several named Ids. The width is
        /// MinWidth when it is positive and 150 otherwise. A non-null strDisplayText becomes the
        /// single, selected item, and null leaves the combo empty. An empty string still counts as
        /// text, so createPointCloudColorSchemeCombo gets one blank selected item.
        /// </summary>
        protected IWPFElement createCommonCombox(CuiObject data, IWPFElement parentElm, string strDisplayText)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            CUIPreviewComboBox comboBox = new CUIPreviewComboBox();

            if (comboBox != null)
            {
                // Convert.ToInt32 succeeds here because MinWidthText yields only the digits of a
                // positive int, or null. For example, MinWidth 90 gives "90" and then width 90.
                comboBox.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);
                if (strDisplayText != null)
                {
                    // Adding the text and selecting index 0 makes the closed combo display that
                    // text in the preview.
                    comboBox.Items.Add(strDisplayText);
                    comboBox.SelectedIndex = 0;
                }
            }
          
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = comboBox;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            // CT_COMBOBOX marks the wrapper as a combo box, where the buttons and the placeholder
            // use CT_TOGGLEBUTTON and the spinners use CT_COMBOBUTTON.
            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }

        //create layercontrol
        protected IWPFElement createLayerControl(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            // Only the UID and min-width outputs are used by this creator and the similar ones
            // below. The name and Id are filled but not read.
            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            CUIPreviewComboBoxLayer ly = new CUIPreviewComboBoxLayer();

            if (ly != null)
            {
                LayerInfo ly0 = new LayerInfo();
                ly0.IsFrozen = false;
                ly0.IsSwitchOn = false;
                ly0.IsLocked = false;
                ly0.IsLayFrozen = false;
                ly0.LayerColor = Colors.White;
                ly0.LayerName = "0";
                ly0.IsModified = false;

                ly.Items.Add(ly0);
                ly.SelectedIndex = 0;
                ly.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);
            }

            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = ly;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }


        /// <summary>
        /// Puts a 16 by 16 ZWRC_COLORS icon in an auto-width first grid column and the colour combo
        /// in the second column. The combo holds one selected LayerMetaInfo whose ColorName is a
        /// resource string, and the grid, not the combo, becomes objControl.
        /// </summary>
        protected IWPFElement createAcObjectColorCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            CUIPreviewComboBoxColor cb = new CUIPreviewComboBoxColor();

            LayerMetaInfo firstItem = new LayerMetaInfo();
            firstItem.ColorName = CuiResourceUtil.GetString("ID_CUI4011");
            cb.Items.Add(firstItem);
            cb.SelectedIndex = 0;
            // The MinWidth-based width applies to the combo only. The grid grows by the icon's
            // width plus its 2-unit side margins.
            cb.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);

            Grid grid = new Grid();
            grid.Margin = new Thickness(1);
            ColumnDefinition cl0 = new ColumnDefinition();
            cl0.Width = GridLength.Auto;
            grid.ColumnDefinitions.Add(cl0);
            // A ColumnDefinition with no width set is star-sized, so the combo column takes
            // whatever space the grid has left after the auto-sized icon column.
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            Image image = new Image();

            image.Margin = new Thickness(2.0, 0, 2.0, 0);
            image.SetValue(Grid.ColumnProperty, 0);
            // The icon is loaded from the same database's CUIX file at 16 by 16, by the fixed
            // resource name ZWRC_COLORS.
            image.Source = UiCreatorResUtil.GetImageFromFile(data.Database, data.Database.CuixFilePathName, 
                "ZWRC_COLORS", new Size(16, 16));
            grid.Children.Add(image);

            cb.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(cb);

            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            // The grid is wrapped as a whole, so the icon and the combo are previewed as one
            // control.
            cBtn.objControl = grid;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }


        /// <summary>
        /// Same icon-plus-combo layout as the colour combo, with a ZWRC_LINEWEIGHT icon and one
        /// selected LineWeightInfo whose LWName is the same resource string used for the colour
        /// entry.
        /// </summary>
        protected IWPFElement createAcLineWeightCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            CUIPreviewComboBoxLineWeight cb = new CUIPreviewComboBoxLineWeight();

            LineWeightInfo firstItem = new LineWeightInfo();
            firstItem.LWName = CuiResourceUtil.GetString("ID_CUI4011");
            cb.Items.Add(firstItem);
            cb.SelectedIndex = 0;
            cb.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);

            Grid grid = new Grid();
            grid.Margin = new Thickness(1);
            ColumnDefinition cl0 = new ColumnDefinition();
            cl0.Width = GridLength.Auto;
            grid.ColumnDefinitions.Add(cl0);
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            Image image = new Image();

            image.Margin = new Thickness(2.0, 0, 2.0, 0);
            image.SetValue(Grid.ColumnProperty, 0);
            image.Source = UiCreatorResUtil.GetImageFromFile(data.Database, data.Database.CuixFilePathName,
                "ZWRC_LINEWEIGHT", new Size(16, 16));
            grid.Children.Add(image);

            cb.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(cb);

            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = grid;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }

        /// <summary>
        /// Same icon-plus-combo layout, with a ZWRC_LINESTYLE icon and one selected LineTypeInfo
        /// whose LtypeName is the same resource string as the colour and lineweight entries.
        /// </summary>
        protected IWPFElement createAcLinetypeCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            CUIPreviewComboBoxLineType cb = new CUIPreviewComboBoxLineType();

            LineTypeInfo firstItem = new LineTypeInfo();
            firstItem.LtypeName = CuiResourceUtil.GetString("ID_CUI4011");
            cb.Items.Add(firstItem);
            cb.SelectedIndex = 0;
            cb.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);

            Grid grid = new Grid();
            grid.Margin = new Thickness(1);
            ColumnDefinition cl0 = new ColumnDefinition();
            cl0.Width = GridLength.Auto;
            grid.ColumnDefinitions.Add(cl0);
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            Image image = new Image();

            image.Margin = new Thickness(2.0, 0, 2.0, 0);
            image.SetValue(Grid.ColumnProperty, 0);
            image.Source = UiCreatorResUtil.GetImageFromFile(data.Database, data.Database.CuixFilePathName,
               "ZWRC_LINESTYLE", new Size(16, 16));
            grid.Children.Add(image);

            cb.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(cb);

            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = grid;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }

        /// <summary>
        /// The text style preview has no icon: the combo itself is objControl and holds one
        /// selected FontMetaInfo named Standard.
        /// </summary>
        protected IWPFElement createAcTextStyleCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            CUIPreviewComboBoxTextStyle cb = new CUIPreviewComboBoxTextStyle();

            if (cb != null)
            {
                FontMetaInfo firstItem = new FontMetaInfo();
                firstItem.sName = "Standard";            
                cb.Items.Add(firstItem);
                cb.SelectedIndex = 0;
                cb.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);
            }
       
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = cb;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }

        /// <summary>
        /// The find-text preview adds no items. It writes a resource prompt string into the combo's
        /// TxtFind text box and sets the width from MinWidth or 150.
        /// </summary>
        protected IWPFElement createAcRibbonFindTextControl(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            CUIPreviewComboBoxFindText cb = new CUIPreviewComboBoxFindText();

            if (cb != null)
            {
                cb.TxtFind.Text = CuiResourceUtil.GetString("ID_CUI4010");      
                cb.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);
            }
     
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = cb;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }


        /// <summary>
        /// The font size preview is a generic combo showing the literal text 0.2000 as its single
        /// selected item.
        /// </summary>
        protected IWPFElement createAcTFontSizeCombo(CuiObject data, IWPFElement parentElm)
        {
            return createCommonCombox(data, parentElm, "0.2000");
        }

        /// <summary>
        /// Dimension, multileader and table style previews are each a generic combo showing
        /// Standard as their single selected item.
        /// </summary>
        protected IWPFElement createAcDimensionStyleCombo(CuiObject data, IWPFElement parentElm)
        {
            return createCommonCombox(data, parentElm, "Standard");
        }

        protected IWPFElement createAcMultiLeaderStyleCombo(CuiObject data, IWPFElement parentElm)
        {
            return createCommonCombox(data, parentElm, "Standard");
        }

        protected IWPFElement createAcTableStyleCombo(CuiObject data, IWPFElement parentElm)
        {
            return createCommonCombox(data, parentElm, "Standard");
        }

        /// <summary>
        /// The named UCS preview holds one UCSInfo whose name is a resource string, selected, with
        /// the width from MinWidth or 150.
        /// </summary>
        protected IWPFElement createAcNamedUcsCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            CUIPreviewComboBoxNamedUcs cb = new CUIPreviewComboBoxNamedUcs();

            if (cb != null)
            {
                UCSInfo firstItem = new UCSInfo();
                firstItem.szUcsName = CuiResourceUtil.GetString("IDS_CUI_PREVIEW_WORLD");
                cb.Items.Add(firstItem);
                cb.SelectedIndex = 0;
                cb.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);
            }
           
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = cb;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }

        /// <summary>
        /// The transparency combo reuses the named UCS combo type, holding one UCSInfo named
        /// ByLayer as its selected item.
        /// </summary>
        protected IWPFElement createTransStyleCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            CUIPreviewComboBoxNamedUcs cb = new CUIPreviewComboBoxNamedUcs();

            if (cb != null)
            {
                UCSInfo firstItem = new UCSInfo();
                firstItem.szUcsName = "ByLayer";
                cb.Items.Add(firstItem);
                cb.SelectedIndex = 0;
                cb.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);
            }
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = cb;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }

        /// <summary>
        /// The visual style preview holds one VisualStyleInfo whose name is a resource string,
        /// selected, with the width from MinWidth or 150.
        /// </summary>
        protected IWPFElement createAcVisualStyleGalleryControl(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            CUIPreviewComboBoxVisualStyle cb = new CUIPreviewComboBoxVisualStyle();
            if (cb != null)
            {
                VisualStyleInfo firstItem = new VisualStyleInfo();
                firstItem.sName = CuiResourceUtil.GetString("ID_CUI4012"); 
                cb.Items.Add(firstItem);
                cb.SelectedIndex = 0;
                cb.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);
            }
           
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = cb;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }

        /// <summary>
        /// Arc/circle smoothing reuses the generic numeric spinner preview unchanged, including its
        /// ZWRC_SMOOTH icon, its 0 to 20000 range and its start value of 1000.
        /// </summary>
        protected IWPFElement createAcArcCircleSmoothingSpinner(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            return createAcNumericSpinnerControl(data, parentElm);
        }

        /// <summary>
        /// Transparency spinner: a spinner from 0 to 90 that starts at 0, placed in column 1 of a
        /// two-column grid. Column 0 stays empty because no icon is added, and the grid background
        /// takes the RGB of ZwWpfHelp.mRibbonMenuSelectedBkgColor.
        /// </summary>
        protected IWPFElement createTransparencySpinner(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);
            NumericSpinnerControl numSpin = new NumericSpinnerControl();
            Grid grid = new Grid();
            grid.Margin = new Thickness(1);
            ColumnDefinition cl0 = new ColumnDefinition();
            cl0.Width = GridLength.Auto;
            grid.ColumnDefinitions.Add(cl0);
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            numSpin.Height = 20;
            numSpin.Margin = new System.Windows.Thickness(4);
            numSpin.Maximum = 90;
            numSpin.Minimum = 0;
            numSpin.Value = 0;
            numSpin.Precision = 0;
            numSpin.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(numSpin);
            // The spinner, not the grid, gets the MinWidth-based width or 150, and the grid adds
            // its 1-unit margin around it.
            numSpin.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);

            SolidColorBrush solidBrush = new SolidColorBrush();
            // Color.FromRgb builds an opaque colour, so any alpha in the shared colour is dropped
            // and only its R, G and B values are kept.
            Color c = Color.FromRgb(ZwWpfHelp.mRibbonMenuSelectedBkgColor.R,
                ZwWpfHelp.mRibbonMenuSelectedBkgColor.G,
                ZwWpfHelp.mRibbonMenuSelectedBkgColor.B);

            solidBrush.Color = c;

            grid.Background = solidBrush;

            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = grid;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            // CT_COMBOBUTTON is the element type every spinner preview in this class uses.
            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBUTTON, parentElm, cBtn);
        }

        /// <summary>
        /// The named view preview is a list box with three view entries whose names come from
        /// resource strings. The first entry is selected, and the width comes from MinWidth or 150.
        /// </summary>
        protected IWPFElement createAcNamedViewControl(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            CUIPreviewListBoxVisual lb = new CUIPreviewListBoxVisual();

            if (lb != null)
            {
                ZwViewListInfo firstItem = new ZwViewListInfo();
                firstItem.ViewName = CuiResourceUtil.GetString("IDS_CUI_PREVIEW_TOP_VIEW");
                ZwViewListInfo secondItem = new ZwViewListInfo();
                secondItem.ViewName = CuiResourceUtil.GetString("IDS_CUI_PREVIEW_BOTTOM_VIEW");
                ZwViewListInfo thirdItem = new ZwViewListInfo();
                thirdItem.ViewName = CuiResourceUtil.GetString("IDS_CUI_PREVIEW_LEFT_VIEW");

                lb.Items.Add(firstItem);
                lb.Items.Add(secondItem);
                lb.Items.Add(thirdItem);
                lb.SelectedIndex = 0;
                lb.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);
            }
            
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = lb;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }

        /// <summary>
        /// The viewport list combo receives its width before its items. It then gets three
        /// VisualStyleInfo entries named by ribbon resource strings, and no SelectedIndex is set in
        /// this method.
        /// </summary>
        protected IWPFElement createAcViewPortList(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            CUIPreviewComboBoxViewportList cb = new CUIPreviewComboBoxViewportList();

            if (cb != null)
            {
                cb.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);
            }

            ZwRibbonBase.VisualStyleInfo firstItem = new ZwRibbonBase.VisualStyleInfo();
            firstItem.sName = RibbonControlResUtil.GetString("ID_RB2120");
            ZwRibbonBase.VisualStyleInfo nextItem = new ZwRibbonBase.VisualStyleInfo();
            nextItem.sName = RibbonControlResUtil.GetString("ID_RB2121");
            ZwRibbonBase.VisualStyleInfo lastItem = new ZwRibbonBase.VisualStyleInfo();
            lastItem.sName = RibbonControlResUtil.GetString("ID_RB2122");

            cb.Items.Add(firstItem);
            cb.Items.Add(nextItem);
            cb.Items.Add(lastItem);
            
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = cb;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }

        /// <summary>
        /// Plot style and layer state previews are both generic combos with a null display text, so
        /// they show no item.
        /// </summary>
        protected IWPFElement createAcPlotStyleCombo(CuiObject data, IWPFElement parentElm)
        {
            return createCommonCombox(data, parentElm, null);
        }

        protected IWPFElement createAcLayerStateCombo(CuiObject data, IWPFElement parentElm)
        {
            return createCommonCombox(data, parentElm, null);
        }

        /// <summary>
        /// Follows the same steps as createCommonCombox with a resource display text, but disables
        /// the combo afterwards, in line with the disabled block visibility buttons in
        /// createRibbonCommandButton.
        /// </summary>
        protected IWPFElement createAcBlockVisibilitiesCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;
            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);

            string strDisplayText = CuiResourceUtil.GetString("IDS_CUI_PREVIEW_VISIBILITYSTATE");
            CUIPreviewComboBox comboBox = new CUIPreviewComboBox();

            if (comboBox != null)
            {
                comboBox.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);
                if (strDisplayText != null)
                {
                    comboBox.Items.Add(strDisplayText);
                    comboBox.SelectedIndex = 0;
                }

                // Disabling comes after the item and selection are set, so the disabled combo
                // still shows its display text.
                comboBox.IsEnabled = false;
            }

            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = comboBox;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBOX, parentElm, cBtn);
        }

        /// <summary>
        /// Generic numeric spinner preview: a ZWRC_SMOOTH icon in column 0 and a spinner in column
        /// 1 with range 0 to 20000 and start value 1000. The width comes from MinWidth or 150, and
        /// the grid background takes the shared menu colour's RGB.
        /// </summary>
        protected IWPFElement createAcNumericSpinnerControl(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;

            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);
            NumericSpinnerControl numSpin = new NumericSpinnerControl();
            Grid grid = new Grid();
            grid.Margin = new Thickness(1);
            ColumnDefinition cl0 = new ColumnDefinition();
            cl0.Width = GridLength.Auto;
            grid.ColumnDefinitions.Add(cl0);
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            Image img = new Image();
            img.Margin = new Thickness(2.0, 0, 2.0, 0);
            img.SetValue(Grid.ColumnProperty, 0);
            img.Source = UiCreatorResUtil.GetImageFromFile(data.Database, data.Database.CuixFilePathName, "ZWRC_SMOOTH", new Size(16, 16));
            grid.Children.Add(img);

            numSpin.Height = 20;
            numSpin.Margin = new System.Windows.Thickness(4);
            numSpin.Maximum = 20000;
            numSpin.Minimum = 0;
            numSpin.Value = 1000;
            numSpin.Precision = 0;

            numSpin.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(numSpin);
            numSpin.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);

            SolidColorBrush solidBrush = new SolidColorBrush();
            Color c = Color.FromRgb(ZwWpfHelp.mRibbonMenuSelectedBkgColor.R, ZwWpfHelp.mRibbonMenuSelectedBkgColor.G, ZwWpfHelp.mRibbonMenuSelectedBkgColor.B);
            solidBrush.Color = c;

            grid.Background = solidBrush;

            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = grid;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBUTTON, parentElm, cBtn);
        }

       /// <summary>
       /// Builds the slider through createSlider, then sets its range to 0..100, its label to text,
       /// and the wrapper width to 165 in place of the 180 set by createSlider. It returns null
       /// when createSlider does, which includes the case where UiCreator.sRibbonRootCtrl is unset.
       /// </summary>
       protected IWPFElement createPdfDwfDgnUnderlaySlider(CuiObject data, IWPFElement parentElm, string text)
        {
            if (data == null)
            {
                return null;
            }
            IWPFElement ctrl = null;
            ctrl = createSlider(data, parentElm);
            if (ctrl == null)
            {
                return null;
            }
            // The cast relies on createSlider having built the wrapper around a ZwSliderControl.
            // The range and text set next act on that inner control.
            ZwRibbonControls.ZwSliderControl sliderControl = ctrl.FrameworkElm as ZwRibbonControls.ZwSliderControl;
            (ctrl as ZcRi.ZwRibbonSlider).Width = 165;
            sliderControl.m_slider.Minimum = 0;
            sliderControl.m_slider.Maximum = 100;
            sliderControl.Text = text;
            return ctrl;
       }
        /// <summary>
        /// Wraps a new ZwSliderControl in a ZwRibbonSlider of 180 by 22 and stores the data on the
        /// wrapper. The UID is read only for RibbonControl objects, so a RibbonGalleryControl gets
        /// a null UID. Returns null for null data or while UiCreator.sRibbonRootCtrl is null.
        /// </summary>
        private IWPFElement createSlider(CuiObject data, IWPFElement parentElm)
        {            
            if (data == null)
            {
                return null;
            }

            string strName = data.Name;
            string strId = null;
            string strUID = null;

            // No slider is built while the static ribbon root control is unset. Every slider
            // creator inherits this null result through its own null check.
            if (UiCreator.sRibbonRootCtrl == null)
            {
                return null;
            }

            if (strName == "RibbonControl")
            {
                RibbonControl ctrl = data as RibbonControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
            }

            ZwRibbonControls.ZwSliderControl slider = new ZwRibbonControls.ZwSliderControl();
            
            ZcRi.ZwRibbonSlider ctrl4Slider = new ZcRi.ZwRibbonSlider(strUID, parentElm, slider);
            //in order to get slider data in event
            slider.Tag = ctrl4Slider;
            ctrl4Slider.Data = data;
            // These are the default sizes. The underlay slider overrides the wrapper width, while
            // the point cloud sliders set the inner control's width instead.
            ctrl4Slider.Width = 180;
            ctrl4Slider.Height = 22;
            return ctrl4Slider;
        }

        /// <summary>
        /// Builds an Mtext style list-box gallery 75 high, with the width from MinWidth or 150, and
        /// fills it with the current database's text styles through updateMtextStyleGallery. It
        /// returns null for null data or while UiCreator.sRibbonRootCtrl is unset.
        /// </summary>
        protected IWPFElement createMtextStyleGallery(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }        
            string strName = data.Name;
            string strId = null;
            string strUID = null;
            string strMinWidth = null;

            if (UiCreator.sRibbonRootCtrl == null)
            {
                return null;
            }

            if (strName == "RibbonControl")
            {
                RibbonControl ctrl = data as RibbonControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
                strMinWidth = MinWidthText(ctrl.MinWidth);
            }
            else if (strName == "RibbonGalleryControl")
            {
                RibbonGalleryControl ctrl = data as RibbonGalleryControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
                strMinWidth = MinWidthText(ctrl.MinWidth);
            }

            ZwRibbonControls.ZwListBox4MtextStyleGallery m_listBox = new ZwRibbonControls.ZwListBox4MtextStyleGallery();  
            
            ZcRi.ZwRibbonListBoxBase ctrl4ListBox = new ZcRi.ZwRibbonListBoxBase(strUID,parentElm, m_listBox);
            ctrl4ListBox.Data = data;
            // If converting or assigning the width throws, the gallery falls back to a width of
            // 150 instead of failing the whole preview.
            try
            {
                ctrl4ListBox.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);
            }
            catch (Exception)
            {
                ctrl4ListBox.Width = 150;
            }
            ctrl4ListBox.Height = 75;
            ctrl4ListBox.Margin = new Thickness(0);
  
            // The list is filled after the wrapper is built and sized, and the wrapper itself is
            // returned.
            updateMtextStyleGallery(m_listBox);
            return ctrl4ListBox;
        }

        /// <summary>
        /// Clears the list, loads all text styles from the current database, refreshes the shared
        /// text size manager, and selects the style whose name matches the current Mtext style
        /// name, ignoring case. If nothing matches, curStyleIndex stays -1 and nothing is selected.
        /// If the style list is null or empty, the cleared list stays empty and the selection is
        /// not touched.
        /// </summary>
        private void updateMtextStyleGallery(ZwRibbonControls.ZwListBox4MtextStyleGallery listBox)
        {
            listBox.Items.Clear();
            ZwRibbonSupport.ZwTextStyleNet textStyleNet = new ZwRibbonSupport.ZwTextStyleNet();
            System.Collections.Generic.List<ZwRibbonBase.FontMetaInfo> listTextStyle = textStyleNet.GetAllTextStylesFromDb();
            // The shared text size manager is refreshed from the current database on every call,
            // even when the style list turns out to be empty.
            ZwRibbonSupport.ZwTextStyleNet.textSizeManger.updateFromCurrentDb();
            if (listTextStyle != null && listTextStyle.Count > 0)
            {
                int curStyleIndex = -1;
                string strCurName = ZwRibbonControls.CuiRibbon.MtextNet.getStyleName();
                bool bFind = false;
                foreach (ZwRibbonBase.FontMetaInfo tStyle in listTextStyle)
                {
                    if (tStyle != null)
                    {
                        int idx = listBox.Items.Add(tStyle);
                        // Only the first case-insensitive match is kept. Later duplicates are
                        // still added but not selected. For example, with styles Standard and
                        // Notes and a current name of "notes", index 1 is selected.
                        if (!bFind && !string.IsNullOrEmpty(strCurName) && string.Compare(strCurName, tStyle.sName, true) == 0)
                        {
                            curStyleIndex = idx;
                            bFind = true;
                        }
                    }
                }
                // NeedSetValue is false only while SelectedIndex is assigned, so code that checks
                // this shared flag can tell this programmatic selection apart from a user choice.
                // It is set back to true straight afterwards.
                ZwRibbonControls.CuiRibbon.MtextNet.NeedSetValue = false;
                listBox.SelectedIndex = curStyleIndex;
                ZwRibbonControls.CuiRibbon.MtextNet.NeedSetValue = true;
            }
        }

        /// <summary>
        /// The Mtext font style combo holds one blank item, selected, with the control Id in Tag.
        /// The width comes from MinWidth or 120, the height is 24 and the margin is 1. It returns
        /// null while UiCreator.sRibbonRootCtrl is unset.
        /// </summary>
        protected IWPFElement createMtextFontStyleCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }      
            string strName = data.Name;
            string strId = null;
            string strUID = null;
            string strMinWidth = null;
            if (UiCreator.sRibbonRootCtrl == null)
            {
                return null;
            }
            if (strName == "RibbonControl")
            {
                RibbonControl ctrl = data as RibbonControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
                strMinWidth = MinWidthText(ctrl.MinWidth);
            }
            else if (strName == "RibbonGalleryControl")
            {
                RibbonGalleryControl ctrl = data as RibbonGalleryControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
                strMinWidth = MinWidthText(ctrl.MinWidth);
            }
            ZwRibbonControls.ZwComboBox4MtextFontStyle m_comboBox = new ZwRibbonControls.ZwComboBox4MtextFontStyle();
         
            m_comboBox.Items.Add(" ");
            m_comboBox.SelectedIndex = 0;
            ZcRi.ZwRibbonComboBoxBase ctrl4cbBox = new ZcRi.ZwRibbonComboBoxBase(strUID, parentElm, m_comboBox);
            ctrl4cbBox.Data = data;
            //tag save id
            ctrl4cbBox.Tag = strId;
            ctrl4cbBox.Width = string.IsNullOrEmpty(strMinWidth) ? 120 : Convert.ToInt32(strMinWidth);
            ctrl4cbBox.Height = 24;
            ctrl4cbBox.Margin = new Thickness(1);
      
            return ctrl4cbBox;
        }

        /// <summary>
        /// Fills a colour combo from ZwColorNet.GetInitColorInfoList, selects the first entry,
        /// hides the gallery image and sets a resource button label. It returns the gallery's
        /// ZwGrid rather than the gallery wrapper itself, with the width from MinWidth or 120.
        /// </summary>
        private IWPFElement createMtextObjectColorCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }          
            string strName = data.Name;
            string strId = null;
            string strMinWidth = null;
            string strUID = null;
            if (UiCreator.sRibbonRootCtrl == null)
            {
                return null;
            }
            if (strName == "RibbonControl")
            {
                RibbonControl ctrl = data as RibbonControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
                strMinWidth = MinWidthText(ctrl.MinWidth);
            }
            else if (strName == "RibbonGalleryControl")
            {
                RibbonGalleryControl ctrl = data as RibbonGalleryControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
                strMinWidth = MinWidthText(ctrl.MinWidth);
            }
            ZwRibbonControls.ZwComboBox4Color m_comboBox = new ZwRibbonControls.ZwComboBox4Color();
            ZcRi.ZwRibbonGalleryControl ctrlGallery = new ZcRi.ZwRibbonGalleryControl(strUID, parentElm, m_comboBox);
    
            ZwRibbonSupport.ZwColorNet colorNet = new ZwRibbonSupport.ZwColorNet();
            // Each entry from the colour list is added as it is, and the combo's first entry
            // becomes the selected one.
            foreach (LayerMetaInfo tColorInfo in colorNet.GetInitColorInfoList())
            {
                m_comboBox.Items.Add(tColorInfo);
            }
            m_comboBox.SelectedIndex = 0;
            ctrlGallery.Data = data;
            ctrlGallery.Width = string.IsNullOrEmpty(strMinWidth) ? 120 : Convert.ToInt32(strMinWidth);
            ctrlGallery.Height = 24;
            ctrlGallery.hiddenImage();
            ctrlGallery.BtnName = UiCreatorResUtil.GetString("ID_RB2105");


            // The caller receives the ZwGrid element, so the sizes and label set on ctrlGallery
            // above reach the preview only through that grid.
            return ctrlGallery.ZwGrid;
        }

        /// <summary>
        /// Shows the current Mtext text size as the combo's single selected item, turned into text
        /// by Convert.ToString. The width comes from MinWidth or 120, the height is 24, and it
        /// returns null while UiCreator.sRibbonRootCtrl is unset.
        /// </summary>
        protected IWPFElement createMtextFontSizeCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName = data.Name;
            string strId = null;
            string strUID = null;
            string strMinWidth = null;
            if (UiCreator.sRibbonRootCtrl == null)
            {
                return null;
            }
            if (strName == "RibbonControl")
            {
                RibbonControl ctrl = data as RibbonControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
                strMinWidth = MinWidthText(ctrl.MinWidth);
            }
            else if (strName == "RibbonGalleryControl")
            {
                RibbonGalleryControl ctrl = data as RibbonGalleryControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
                strMinWidth = MinWidthText(ctrl.MinWidth);
            }
            ZwRibbonControls.ZwComboBox4MtextFontSize m_comboBox = new ZwRibbonControls.ZwComboBox4MtextFontSize();
     
            m_comboBox.Items.Add(Convert.ToString(ZwRibbonControls.CuiRibbon.MtextNet.textSize()));
            m_comboBox.SelectedIndex = 0;
            ZcRi.ZwRibbonComboBoxBase ctrl4cbBox = new ZcRi.ZwRibbonComboBoxBase( strUID, parentElm, m_comboBox);
            ctrl4cbBox.Data = data;
            ctrl4cbBox.Width = string.IsNullOrEmpty(strMinWidth) ? 120 : Convert.ToInt32(strMinWidth);
            ctrl4cbBox.Height = 24;
            ctrl4cbBox.Margin = new Thickness(1);
           
            return ctrl4cbBox;
        }


        /// <summary>
        /// Oblique angle spinner: the icon comes from the command resolved for this Id, the range
        /// is -85 to 85 with a step of 1, and the start value is the current Mtext oblique angle.
        /// The width is a fixed 70 that ignores MinWidth.
        /// </summary>
        protected IWPFElement createMtextObliqueAngleSpinner(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;
            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);
            // The command is looked up by Id in the object's database, and its SmallCommandImage
            // is read below without a null check, so this Id has to resolve to a command.
            ZwRibbonBase.ICommand cmd = m_ribbonMenuControlFactory.GetElementCommand(strId, data.Database);
            string strCuiFileName = GetCuiFileNameByObj(data);
            NumericSpinnerControl numUpDown = new NumericSpinnerControl();
            Grid grid = new Grid();
            grid.Margin = new Thickness(0);
            ColumnDefinition cl0 = new ColumnDefinition();
            cl0.Width = GridLength.Auto;
            grid.ColumnDefinitions.Add(cl0);
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            Image image = new Image();
            image.Margin = new Thickness(2.0, 0, 2.0, 0);
            image.SetValue(Grid.ColumnProperty, 0);
            // The icon is the command's small image, loaded through the command factory using the
            // CUIX file name, with the large flag false.
            image.Source = m_ribbonMenuControlFactory.GetImageSource(data.Database, strCuiFileName, cmd.SmallCommandImage, false);
            grid.Children.Add(image);
            numUpDown.Height = 22;
            numUpDown.Margin = new System.Windows.Thickness(0);
            numUpDown.Maximum = 85;
            numUpDown.Minimum = -85;
            numUpDown.IncrementValue = 1;
            // The start value is read from the current Mtext state when the preview is built, not
            // from the CUI data.
            numUpDown.Value = ZwRibbonControls.CuiRibbon.MtextNet.obliqueAngle();
            numUpDown.Precision = 4;
            numUpDown.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(numUpDown);
            numUpDown.Width = 70;
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = grid;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBUTTON, parentElm, cBtn);
        }


        /// <summary>
        /// Tracking spinner with the same icon-and-spinner layout as the oblique angle spinner:
        /// range 0.75 to 4, step 0.05, and start value taken from the current Mtext tracking
        /// percentage.
        /// </summary>
        protected IWPFElement createMtextTrackingSpinner(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;
            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);
            ZwRibbonBase.ICommand cmd = m_ribbonMenuControlFactory.GetElementCommand(strId, data.Database);
            string strCuiFileName = GetCuiFileNameByObj(data);
            NumericSpinnerControl numUpDown = new NumericSpinnerControl();
            Grid grid = new Grid();
            grid.Margin = new Thickness(0);
            ColumnDefinition cl0 = new ColumnDefinition();
            cl0.Width = GridLength.Auto;
            grid.ColumnDefinitions.Add(cl0);
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            Image image = new Image();
            image.Margin = new Thickness(2.0, 0, 2.0, 0);
            image.SetValue(Grid.ColumnProperty, 0);
            image.Source = m_ribbonMenuControlFactory.GetImageSource(data.Database, strCuiFileName, cmd.SmallCommandImage, false);
            grid.Children.Add(image);
           
            numUpDown.Height = 22;
            numUpDown.Margin = new System.Windows.Thickness(0);
            numUpDown.Maximum = 4;
            numUpDown.Minimum = 0.75;
            numUpDown.IncrementValue = 0.05;
            numUpDown.Value = ZwRibbonControls.CuiRibbon.MtextNet.trackingPercent();
            numUpDown.Precision = 4;
            numUpDown.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(numUpDown);
            numUpDown.Width = 70;
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = grid;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBUTTON, parentElm, cBtn);
        }

        /// <summary>
        /// Width ratio spinner with the same layout: range 0.1 to 10, step 0.1, and start value
        /// taken from the current Mtext x scale.
        /// </summary>
        protected IWPFElement createMtextXScaleSpinner(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;
            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);
            ZwRibbonBase.ICommand cmd = m_ribbonMenuControlFactory.GetElementCommand(strId, data.Database);
            string strCuiFileName = GetCuiFileNameByObj(data);
            NumericSpinnerControl numUpDown = new NumericSpinnerControl();
            Grid grid = new Grid();
            grid.Margin = new Thickness(0);
            ColumnDefinition cl0 = new ColumnDefinition();
            cl0.Width = GridLength.Auto;
            grid.ColumnDefinitions.Add(cl0);
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            Image image = new Image();
            image.Margin = new Thickness(2.0, 0, 2.0, 0);
            image.SetValue(Grid.ColumnProperty, 0);
            image.Source = m_ribbonMenuControlFactory.GetImageSource(data.Database, strCuiFileName, cmd.SmallCommandImage, false);
            grid.Children.Add(image);
           
            numUpDown.Height = 22;
            numUpDown.Margin = new System.Windows.Thickness(0);
            numUpDown.Maximum = 10;
            numUpDown.Minimum = 0.1;
            numUpDown.IncrementValue = 0.1;
            numUpDown.Value = ZwRibbonControls.CuiRibbon.MtextNet.xScale();
            numUpDown.Precision = 4;
            numUpDown.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(numUpDown);
            numUpDown.Width = 70;
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = grid;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBUTTON, parentElm, cBtn);
        }

        /// <summary>
        /// Mtext case combo with two resource-string items, the first selected, in a combo wrapper
        /// 100 wide and 22 high. It reuses the ZwComboBox4MtextAutoHeight control type and returns
        /// null while UiCreator.sRibbonRootCtrl is unset.
        /// </summary>
        protected IWPFElement createMtextCaseCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName = data.Name;
            string strId = null;
            string strUID = null;
         
            if (UiCreator.sRibbonRootCtrl == null)
            {
                return null;
            }

            if (strName == "RibbonControl")
            {
                RibbonControl ctrl = data as RibbonControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;          
            }
            else if (strName == "RibbonGalleryControl")
            {
                RibbonGalleryControl ctrl = data as RibbonGalleryControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;               
            }

            ZwRibbonControls.ZwComboBox4MtextAutoHeight comboBox = new ZwRibbonControls.ZwComboBox4MtextAutoHeight();
            // The items are cleared before the two entries are added, so the combo ends with
            // exactly two items.
            comboBox.Items.Clear();
            comboBox.Items.Add(ZcUd.UiCreatorResUtil.GetString("ID_RB4422"));
            comboBox.Items.Add(ZcUd.UiCreatorResUtil.GetString("ID_RB4423"));
            comboBox.SelectedIndex = 0;

            ZcRi.ZwRibbonComboBoxBase ctrl4cbBox = new ZcRi.ZwRibbonComboBoxBase(strUID, parentElm, comboBox);
            ctrl4cbBox.Data = data;
            ctrl4cbBox.Width = 100;
            ctrl4cbBox.Height = 22;
            ctrl4cbBox.Margin = new Thickness(1);
            return ctrl4cbBox;
        }

        /// <summary>
        /// Mtext height mode combo: two resource-string items, the first selected, inside a
        /// ZwRibbonGalleryCtrlBase wrapper 80 wide and 22 high rather than a combo wrapper.
        /// </summary>
        protected IWPFElement createMtextHeightModeCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName = data.Name;
            string strId = null;
            string strUID = null;

            if (UiCreator.sRibbonRootCtrl == null)
            {
                return null;
            }

            if (strName == "RibbonControl")
            {
                RibbonControl ctrl = data as RibbonControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
            }
            else if (strName == "RibbonGalleryControl")
            {
                RibbonGalleryControl ctrl = data as RibbonGalleryControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
            }

            ZwRibbonControls.ZwComboBox4MtextAutoHeight comboBox = new ZwRibbonControls.ZwComboBox4MtextAutoHeight();
            comboBox.Items.Add(ZcUd.UiCreatorResUtil.GetString("ID_RB4424"));
            comboBox.Items.Add(ZcUd.UiCreatorResUtil.GetString("ID_RB4425"));
            comboBox.SelectedIndex = 0;
             
            ZcRi.ZwRibbonGalleryCtrlBase ctrl4Gallery = new ZcRi.ZwRibbonGalleryCtrlBase(strUID, parentElm, comboBox);
            ctrl4Gallery.Data = data;
            ctrl4Gallery.Width = 80;
            ctrl4Gallery.Height = 22;
            ctrl4Gallery.Margin = new Thickness(1);
            return ctrl4Gallery;
        }

        /// <summary>
        /// Column spinner with the icon-and-spinner layout: range 2 to 100 and start value 2 rather
        /// than a value read from the Mtext state. The height is 24 and the width a fixed 70.
        /// </summary>
        protected IWPFElement createMtextColumnSpinner(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;
            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);
            ZwRibbonBase.ICommand cmd = m_ribbonMenuControlFactory.GetElementCommand(strId, data.Database);
            string strCuiFileName = GetCuiFileNameByObj(data);
            NumericSpinnerControl numUpDown = new NumericSpinnerControl();
            Grid grid = new Grid();
            grid.Margin = new Thickness(0);
            ColumnDefinition cl0 = new ColumnDefinition();
            cl0.Width = GridLength.Auto;
            grid.ColumnDefinitions.Add(cl0);
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            Image image = new Image();
            image.Margin = new Thickness(2.0, 0, 2.0, 0);
            image.SetValue(Grid.ColumnProperty, 0);
            image.Source = m_ribbonMenuControlFactory.GetImageSource(data.Database, strCuiFileName, cmd.SmallCommandImage, false);
            grid.Children.Add(image);
        
            numUpDown.Height = 24;
            numUpDown.Margin = new System.Windows.Thickness(0);
            numUpDown.Maximum = 100;
            numUpDown.Minimum = 2;
            numUpDown.Value = 2;
            numUpDown.Precision = 0;          
            numUpDown.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(numUpDown);
            numUpDown.Width = 70;
            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = grid;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBUTTON, parentElm, cBtn);
        }

        /// <summary>
        /// Mtext transparency combo with three resource-string items, the first selected, in a
        /// combo wrapper 80 wide and 22 high. It returns null while UiCreator.sRibbonRootCtrl is
        /// unset.
        /// </summary>
        protected IWPFElement createMtextTransparencyCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName = data.Name;
            string strId = null;
            string strUID = null;

            if (UiCreator.sRibbonRootCtrl == null)
            {
                return null;
            }

            if (strName == "RibbonControl")
            {
                RibbonControl ctrl = data as RibbonControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
            }
            else if (strName == "RibbonGalleryControl")
            {
                RibbonGalleryControl ctrl = data as RibbonGalleryControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
            }

            ZwRibbonControls.ZwComboBox4MtextAutoHeight comboBox = new ZwRibbonControls.ZwComboBox4MtextAutoHeight();
            comboBox.Items.Add(ZcUd.UiCreatorResUtil.GetString("ID_RB4426"));
            comboBox.Items.Add(ZcUd.UiCreatorResUtil.GetString("ID_RB4427"));
            comboBox.Items.Add(ZcUd.UiCreatorResUtil.GetString("ID_RB4428"));
            comboBox.SelectedIndex = 0;

            ZcRi.ZwRibbonComboBoxBase ctrl4cbBox = new ZcRi.ZwRibbonComboBoxBase(strUID, parentElm, comboBox);
            ctrl4cbBox.Data = data;
            ctrl4cbBox.Width = 80;
            ctrl4cbBox.Height = 22;
            ctrl4cbBox.Margin = new Thickness(1);
            return ctrl4cbBox;
        }

        /// <summary>
        /// Point cloud level-of-detail slider with range 0 to 10 and a resource label. It sets the
        /// inner slider control's width to 150, while the wrapper keeps the 180 from createSlider.
        /// </summary>
        protected IWPFElement createPointCloudLODSlider(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }
            IWPFElement ctrl = null;
            ctrl = createSlider(data, parentElm);
            if (ctrl == null)
            {
                return null;
            }
            ZwRibbonControls.ZwSliderControl sliderControl = ctrl.FrameworkElm as ZwRibbonControls.ZwSliderControl;
            sliderControl.Width = 150;
            sliderControl.m_slider.Minimum = 0;
            sliderControl.m_slider.Maximum = 10;
            sliderControl.Text = ZcUd.UiCreatorResUtil.GetString("ID_RB4408");
            return ctrl;
        }

        /// <summary>
        /// Point cloud point size slider with range 1 to 10, an inner width of 150 and a resource
        /// label.
        /// </summary>
        protected IWPFElement createPointCloudPointSizeSlider(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }
            IWPFElement ctrl = null;
            ctrl = createSlider(data, parentElm);
            if (ctrl == null)
            {
                return null;
            }
            ZwRibbonControls.ZwSliderControl sliderControl = ctrl.FrameworkElm as ZwRibbonControls.ZwSliderControl;
            sliderControl.Width = 150;
            sliderControl.m_slider.Minimum = 1;
            sliderControl.m_slider.Maximum = 10;
            sliderControl.Text = ZcUd.UiCreatorResUtil.GetString("ID_RB4409");
            return ctrl;
        }

        /// <summary>
        /// Point cloud transparency slider with range 0 to 90, an inner width of 150 and a resource
        /// label.
        /// </summary>
        protected IWPFElement createPointCloudTransparencySlider(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }
            IWPFElement ctrl = null;
            ctrl = createSlider(data, parentElm);
            if (ctrl == null)
            {
                return null;
            }
            ZwRibbonControls.ZwSliderControl sliderControl = ctrl.FrameworkElm as ZwRibbonControls.ZwSliderControl;
            sliderControl.Width = 150;
            sliderControl.m_slider.Minimum = 0;
            sliderControl.m_slider.Maximum = 90;
            sliderControl.Text = ZcUd.UiCreatorResUtil.GetString("ID_RB4410");
            return ctrl;
        }


        /// <summary>
        /// Crop-state combo in a gallery wrapper 21 high, with the width from MinWidth or 150. It
        /// holds a single item named Crop State 0 and two button names taken from resources. The
        /// first item is selected while PointCloudExNet.NeedSetValue is cleared, and the combo gets
        /// a white background.
        /// </summary>
        protected IWPFElement createPointCloudCropStateCombo(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }

            string strName = data.Name;
            string strId = null;
            string strUID = null;
            string strMinWidth = null;


            if (UiCreator.sRibbonRootCtrl == null)
            {
                return null;
            }

            if (strName == "RibbonControl")
            {
                RibbonControl ctrl = data as RibbonControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
                strMinWidth = MinWidthText(ctrl.MinWidth);
            }
            else if (strName == "RibbonGalleryControl")
            {
                RibbonGalleryControl ctrl = data as RibbonGalleryControl;
                strUID = ctrl.UID;
                strId = ctrl.Id;
                strMinWidth = MinWidthText(ctrl.MinWidth);
            }

            ZwRibbonControls.ZwComboBox4PointCloudExCropState m_comboBox = new ZwRibbonControls.ZwComboBox4PointCloudExCropState();
            ZcRi.ZwRibbonGalleryCtrlBase ctrl4Gallery = new ZcRi.ZwRibbonGalleryCtrlBase(strUID, parentElm, m_comboBox);
            ctrl4Gallery.Data = data;
            ctrl4Gallery.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);
            ctrl4Gallery.Height = 21;
            ctrl4Gallery.Margin = new Thickness(1);
            m_comboBox.PointCloudCropStateBtnName1 = UiCreatorResUtil.GetString("ID_RB4406");
            m_comboBox.PointCloudCropStateBtnName2 = UiCreatorResUtil.GetString("ID_RB4407");
            ZwRibbonBase.ZwPointCloudExCropInfo defaultCropState = new ZwRibbonBase.ZwPointCloudExCropInfo();
            // The single default entry uses a fixed English name rather than a resource string.
            defaultCropState.CropName = "Crop State 0";
            m_comboBox.Items.Add(defaultCropState);
            // Follows the same flag pattern as the text style gallery: the shared flag is false
            // only during the selection and set back to true afterwards.
            CuiRibbon.PointCloudExNet.NeedSetValue = false;
            m_comboBox.SelectedIndex = 0;
            CuiRibbon.PointCloudExNet.NeedSetValue = true;
            m_comboBox.Background = new SolidColorBrush(Colors.White);
            return ctrl4Gallery;
        }

        /// <summary>
        /// Builds a ZwRibbonCommandButton only when the parent is a ZwStackPanel. Under any other
        /// parent, or for data that is not a RibbonButton, it returns null. The command is resolved
        /// by Id, images follow the ShowImage and ButtonStyle rules, and an empty label falls back
        /// to the command name.
        /// </summary>
        protected IWPFElement createRibbonCommandButtonForMtextContextualTab(CuiObject data, IWPFElement parentElm)
        {
            if (data == null)
            {
                return null;
            }
            ZcRi.ZwRibbonCommandButton ctrl = null;
            if (!(data is RibbonButton))
            {
                return ctrl;
            }
            string strBtnUID = string.Empty;
            string strID = string.Empty;
            RibbonButton btn = data as RibbonButton;
            if (btn != null)
            {
                strBtnUID = btn.UID;
                strID = btn.Id;
            }

            string strCuiFileName = GetCuiFileNameByObj(data);

            // The parent type decides whether anything is built, so the same button data gives no
            // element when placed in a parent of any other type.
            if (parentElm is ZcRi.ZwStackPanel)
            {
                ZWSoft.Controls.ZwRibbon.RibbonButton rBtn = new ZWSoft.Controls.ZwRibbon.RibbonButton();
                ctrl = new ZcRi.ZwRibbonCommandButton(strBtnUID, EnumControlType.CT_TOGGLEBUTTON, parentElm, rBtn);
                ctrl.Data = data;
                // As in the toggle-button path, the wrapper stores itself in Tag, so code holding
                // only the ribbon button can reach the wrapper.
                ctrl.Tag = ctrl;
                ctrl.Command = m_ribbonMenuControlFactory.GetElementCommand(strID, btn.Database);
                // No image is set when the command cannot be resolved or ShowImage is false.
                // Explicit LargeImageEx or ImageEx on the button takes precedence over the
                // command's image.
                if (ctrl.Command != null && btn.ShowImage)
                {
                    switch (btn.ButtonStyle)
                    {
                        case "LargeWithText":
                        case "LargeWithoutText":
                        case "LargeWithHorizontalText":
                            {
                                if (btn.LargeImageEx == null)
                                {
                                    ctrl.LargeImageSource = m_ribbonMenuControlFactory.GetImageSource(data.Database, strCuiFileName, ctrl.Command.LargeCommandImage, true);
                                }
                                else
                                {
                                    ctrl.LargeImageSource = btn.LargeImageEx;
                                }
                            }
                            break;
                        case "SmallWithText":
                        case "SmallWithoutText":
                            {
                                if (btn.ImageEx == null)
                                {
                                    ctrl.SmallImageSource = m_ribbonMenuControlFactory.GetImageSource(btn.Database, strCuiFileName
                                        , ctrl.Command.SmallCommandImage, false);
                                }
                                else
                                {
                                    ctrl.SmallImageSource = btn.ImageEx;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                // LargeWithoutText and SmallWithoutText get no label. When Text is empty and a
                // command exists, CommandName is used instead.
                if (btn.ButtonStyle == "LargeWithText"
                    || btn.ButtonStyle == "SmallWithText"
                    || btn.ButtonStyle == "LargeWithHorizontalText")
                {
                    ctrl.Label = btn.Text;
                    if (string.IsNullOrEmpty(ctrl.Label) && ctrl.Command != null)
                    {
                        ctrl.Label = ctrl.Command.CommandName;
                    }
                }
            }

            return ctrl;
        }



        /// <summary>
        /// Shared by the elevation and slice thickness spinners, which differ only in the icon
        /// resource name. No range or value is set here, so the spinner keeps its own defaults. The
        /// width comes from MinWidth or 150, and the background takes the shared menu colour's RGB.
        /// </summary>
        protected IWPFElement createSectionNumericSpinnerControl(CuiObject data, IWPFElement parentElm, string strImage)
        {
            if (data == null)
            {
                return null;
            }

            string strName;
            string strId;
            string strUID;
            string strMinWidth;
            getControlInfo(data, out strName, out strId, out strUID, out strMinWidth);
            NumericSpinnerControl numSpin = new NumericSpinnerControl();
            Grid grid = new Grid();
            grid.Margin = new Thickness(1);
            ColumnDefinition cl0 = new ColumnDefinition();
            cl0.Width = GridLength.Auto;
            grid.ColumnDefinitions.Add(cl0);
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            Image img = new Image();
            img.Margin = new Thickness(2.0, 0, 2.0, 0);
            img.SetValue(Grid.ColumnProperty, 0);           
            // The icon name passed by the caller is loaded from the CUIX file at 16 by 16.
            img.Source = ZcUd.UiCreatorResUtil.GetImageFromFile(data.Database, data.Database.CuixFilePathName, strImage, new Size(16, 16));
            grid.Children.Add(img);

            numSpin.Height = 20;
            numSpin.Margin = new System.Windows.Thickness(4);
            numSpin.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(numSpin);

            numSpin.Width = string.IsNullOrEmpty(strMinWidth) ? 150 : Convert.ToInt32(strMinWidth);

            SolidColorBrush solidBrush = new SolidColorBrush();
            Color c = Color.FromRgb(ZwWpfHelp.mRibbonMenuSelectedBkgColor.R, ZwWpfHelp.mRibbonMenuSelectedBkgColor.G, ZwWpfHelp.mRibbonMenuSelectedBkgColor.B);
            solidBrush.Color = c;

            grid.Background = solidBrush;

            ZwRibbonControls.CUIControls.CUICustomToggleButton cBtn = new ZwRibbonControls.CUIControls.CUICustomToggleButton();
            cBtn.objControl = grid;
            cBtn.objData = data;
            cBtn.IsCheckedChangeEvent += new ZwRibbonControls.CUIControls.CUICustomToggleButton.IsCheckedChangeHandle(cBtn_IsCheckedChangeEvent);

            return new RibbonToggleButtonWpfElement(strUID, EnumControlType.CT_COMBOBUTTON, parentElm, cBtn);
        }

        protected IWPFElement createSectionElevationSpinner(CuiObject data, IWPFElement parentElm)
        {
            return createSectionNumericSpinnerControl(data, parentElm, "ZWRC_SECTION_OFFSET");
        }

        protected IWPFElement createSectionSliceThicknessSpinner(CuiObject data, IWPFElement parentElm)
        {
            return createSectionNumericSpinnerControl(data, parentElm, "ZWRC_SECTION_SLICETHICKNESS");
        }

        /// <summary>
        /// The colour scheme combo passes an empty string rather than null, so it gets one blank
        /// selected item instead of an empty list.
        /// </summary>
        protected IWPFElement createPointCloudColorSchemeCombo(CuiObject data, IWPFElement parentElm)
        {
            return createCommonCombox(data, parentElm, "");
        }

        /// <summary>
        /// Handles IsCheckedChangeEvent from every wrapper built in this class. It ignores senders
        /// that are not CUICustomToggleButton, and otherwise sends Preview_CuiDataInit through
        /// ZwWpfHelp.m_MsgCenter with the wrapper's objData, which is the CUI object the preview
        /// was built from.
        /// </summary>
        private void cBtn_IsCheckedChangeEvent(object sender, ZwWpfEventArgs e)
        {
            ZwRibbonControls.CUIControls.CUICustomToggleButton ctrl = null;
            if (sender is ZwRibbonControls.CUIControls.CUICustomToggleButton)
            {
                ctrl = sender as ZwRibbonControls.CUIControls.CUICustomToggleButton;
            }
            if (ctrl == null)
            {
                return;
            }
            // The sender itself is passed as the message source, and the CUI object travels as the
            // message data.
            ZwWpfHelp.m_MsgCenter.SendMessage(sender, null, MsgType.Preview_CuiDataInit, ctrl.objData, null);
        }



        #region 控件实现



        #region 基类

        /// <summary>
        /// An element wrapper that forwards Width, Height, Margin, ToolTip, Tag and SetValue to the
        /// wrapped FrameworkElm. Only the ToolTip setter checks FrameworkElm for null; the other
        /// members read or write it directly. ToolTip has a setter only, and SetValue is declared
        /// with new, so it forwards only when called through this type.
        /// </summary>
        public class WindowsControlWPFElementBase : ZcRi.ZwWpfElement        
        {
            public WindowsControlWPFElementBase(string uid, EnumControlType ctrlType, IWPFElement parentElm, System.Windows.FrameworkElement frameworkElm)
                : base(uid, ctrlType, parentElm, frameworkElm)
            {
            }     
            public double Width
            {
                set
                {                
                    FrameworkElm.Width = value;               
                }
                get
                {
                    return FrameworkElm.Width;
                }
            }
            public double Height
            {
                set
                {                   
                    FrameworkElm.Height = value;               
                }
                get
                {
                    return FrameworkElm.Height;
                }
            }
            public Thickness Margin
            {
                set
                {            
                    FrameworkElm.Margin = value;               
                }
                get
                {
                    return FrameworkElm.Margin;
                }
            }
            public object ToolTip
            {
                set
                {
                    if (FrameworkElm != null)
                    {
                        FrameworkElm.ToolTip = value;
                    }
                }
            }
            public object Tag
            {
                get
                {
                    return FrameworkElm.Tag;
                }
                set
                {
                    FrameworkElm.Tag = value;
                }
            }
            public new void SetValue(System.Windows.DependencyProperty dp, object value)
            {
                FrameworkElm.SetValue(dp, value);
            }
        }

        /// <summary>
        /// Declares the same forwarding members as WindowsControlWPFElementBase, separately on its
        /// own ZwWpfElement subclass. Only the ToolTip setter checks FrameworkElm for null, and
        /// SetValue uses new, so the base version runs when it is called through a base-typed
        /// reference.
        /// </summary>
        public class CustomControlWPFElementBase : ZcRi.ZwWpfElement        
        {
            public CustomControlWPFElementBase(string uid, EnumControlType ctrlType, IWPFElement parentElm, System.Windows.FrameworkElement frameworkElm)
                : base(uid, ctrlType, parentElm, frameworkElm)
            {
            }     
            public double Width
            {
                set
                {                
                    FrameworkElm.Width = value;               
                }
                get
                {
                    return FrameworkElm.Width;
                }
            }
            public double Height
            {
                set
                {                   
                    FrameworkElm.Height = value;               
                }
                get
                {
                    return FrameworkElm.Height;
                }
            }
            public Thickness Margin
            {
                set
                {            
                    FrameworkElm.Margin = value;               
                }
                get
                {
                    return FrameworkElm.Margin;
                }
            }
            public object ToolTip
            {
                set
                {
                    if (FrameworkElm != null)
                    {
                        FrameworkElm.ToolTip = value;
                    }
                }
            }
            public object Tag
            {
                get
                {
                    return FrameworkElm.Tag;
                }
                set
                {
                    FrameworkElm.Tag = value;
                }
            }
            public new void SetValue(System.Windows.DependencyProperty dp, object value)
            {
                FrameworkElm.SetValue(dp, value);
            }
        }

        #endregion
        #endregion
    }
}
