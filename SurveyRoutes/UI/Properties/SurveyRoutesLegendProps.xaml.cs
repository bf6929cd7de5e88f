/*
 * Edits the properties of selected survey-route legend nodes, which are scene objects whose
 * ItemCode equals SurveyRoutesLegend.CodeValue. Initialize collects those nodes from the scene
 * selection and loads the controls from the first one: title and item fonts, title text, column
 * count, text length, scale and border visibility. Save then writes every control that holds a
 * value back to each collected node and redraws its legend. Initialize must run before Save,
 * because Save only walks the list that Initialize filled. A companion text module returns English
 * or Russian strings by Guid, and an empty string for any other id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Templates.Node;

namespace SurveyRoutes.UI.Properties
{
    /// <summary>
    /// Логика взаимодействия для SurveyRoutesLegendProps.xaml
    /// </summary>
    public partial class SurveyRoutesLegendProps : UserControl
        , IVisualObjectPropertiesSection
    {
        /// <summary>
        /// Filled by Initialize and read by Save, so Save edits the nodes captured at load time
        /// even if the selection changes in between.
        /// </summary>
        private readonly List<INode> _editNodes = new List<INode>();

        public SurveyRoutesLegendProps()
        {
            InitializeComponent();
        }

        #region IVisualObjectPropertiesSection

        public Guid Id
        {
            get { return new Guid("ae80ae8e-293d-4740-858f-6855d2911554"); }
        }

        public double OrderIndex
        {
            get { return 1d; }
        }

        public string DisplayName
        {
            // The section and its tab both use the shared common text id, so they show the same
            // caption.
            get { return IoC.Language.Text(CommonUITextModule.CommonId); }
        }

        public Guid TabId
        {
            get { return new Guid("409c242f-a256-4a23-875d-f8d742bfb552"); }
        }

        public string TabDisplayName
        {
            get { return IoC.Language.Text(CommonUITextModule.CommonId); }
        }

        public double TabOrderIndex
        {
            get { return 1d; }
        }

        public FrameworkElement UI
        {
            get { return this; }
        }

        public bool PanelIsVisible { get; set; }

        public bool IsResizable
        {
            get { return false; }
        }

        /// <summary>
        /// The visualObject argument is ignored and the whole scene selection is read instead. Only
        /// the first legend fills the controls, yet Save writes the shown values to all captured
        /// nodes. With no legend selected the list is emptied and the controls keep whatever they
        /// showed before.
        /// </summary>
        public void Initialize(IVisualObject visualObject)
        {
            _editNodes.Clear();
            _editNodes.AddRange(SelectedLegends);

            var firstNode = _editNodes.FirstOrDefault();

            if (firstNode == null)
                return;

            _fppTitle.TextFontFamily = firstNode.SurveyRoutesLegendTitleFontFamily();
            // Sizes go through FromPixelToMm here and FromMmToPixel in Save, so the two must stay
            // inverse to each other, or each save would shift the size.
            _fppTitle.TextFontSize = Conversions.FromPixelToMm(firstNode.SurveyRoutesLegendTitleFontSize());
            _fppTitle.TextIsBold = firstNode.SurveyRoutesLegendTitleFontIsBold();
            _fppTitle.TextIsItalic = firstNode.SurveyRoutesLegendTitleFontIsItalic();
            _fppTitle.TextColor = firstNode.SurveyRoutesLegendTitleFontColor();

            _fppItem.TextFontFamily = firstNode.SurveyRoutesLegendItemFontFamily();
            _fppItem.TextFontSize = Conversions.FromPixelToMm(firstNode.SurveyRoutesLegendItemFontSize());
            _fppItem.TextIsBold = firstNode.SurveyRoutesLegendItemFontIsBold();
            _fppItem.TextIsItalic = firstNode.SurveyRoutesLegendItemFontIsItalic();
            _fppItem.TextColor = firstNode.SurveyRoutesLegendItemFontColor();

            _titleText.Text = firstNode.SurveyRoutesLegendTitleText();

            // These selectors are loaded through SelectedValue but read back in Save through
            // ReadSelectedValueFromText, so typed text is what gets saved.
            _itemColumnCount.SelectedValue = firstNode.SurveyRoutesLegendColumnCount();
            _itemTextMaxLength.SelectedValue = firstNode.SurveyRoutesLegendTextMaxLength();
            _itemScale.SelectedValue = firstNode.SurveyRoutesLegendScale();

            _borderIsVisible.IsChecked = firstNode.SurveyRoutesLegendBorderIsVisible();
        }

        /// <summary>
        /// Re-evaluated on every read. The Cast cannot fail, because IsApplicable only passes
        /// objects that are INode.
        /// </summary>
        private IEnumerable<INode> SelectedLegends
        {
            get { return IoC.Scene.SelectedObjects.Where(IsApplicable).Cast<INode>(); }
        }

        /// <summary>
        /// A null or non-node object gives false, since the as-cast yields null.
        /// </summary>
        public bool IsApplicable(IVisualObject visualObject)
        {
            var node = visualObject as INode;
            return node != null && node.ItemCode == SurveyRoutesLegend.CodeValue;
        }

        public void RegisterEventHandlers()
        {
        }

        /// <summary>
        /// Each field is written only when its control has a value. An empty font family or title,
        /// a null size, style or colour, unreadable selector text, or an indeterminate checkbox
        /// leaves that node's current setting unchanged. Blank fields therefore keep per-node
        /// differences. Null is returned, so no scene command is produced.
        /// </summary>
        public ISceneCommand Save()
        {
            foreach (var selectedNode in _editNodes)
            {
                // Nodes whose template is not a SurveyRoutesLegend get no setters and no redraw.
                var legendTemplate = selectedNode.Template as SurveyRoutesLegend;
                if (legendTemplate == null)
                    continue;

                if (!string.IsNullOrEmpty(_fppTitle.TextFontFamily))
                    selectedNode.SetSurveyRoutesLegendTitleFontFamily(_fppTitle.TextFontFamily);

                if (_fppTitle.TextFontSize.HasValue)
                    selectedNode.SetSurveyRoutesLegendTitleFontSize(Conversions.FromMmToPixel(_fppTitle.TextFontSize.Value));

                if (_fppTitle.TextIsBold.HasValue)
                    selectedNode.SetSurveyRoutesLegendTitleFontIsBold(_fppTitle.TextIsBold.Value);

                if (_fppTitle.TextIsItalic.HasValue)
                    selectedNode.SetSurveyRoutesLegendTitleFontIsItalic(_fppTitle.TextIsItalic.Value);

                if (_fppTitle.TextColor != null)
                    selectedNode.SetSurveyRoutesLegendTitleFontColor(_fppTitle.TextColor);


                if (!string.IsNullOrEmpty(_fppItem.TextFontFamily))
                    selectedNode.SetSurveyRoutesLegendItemFontFamily(_fppItem.TextFontFamily);

                if (_fppItem.TextFontSize.HasValue)
                    selectedNode.SetSurveyRoutesLegendItemFontSize(Conversions.FromMmToPixel(_fppItem.TextFontSize.Value));

                if (_fppItem.TextIsBold.HasValue)
                    selectedNode.SetSurveyRoutesLegendItemFontIsBold(_fppItem.TextIsBold.Value);

                if (_fppItem.TextIsItalic.HasValue)
                    selectedNode.SetSurveyRoutesLegendItemFontIsItalic(_fppItem.TextIsItalic.Value);

                if (_fppItem.TextColor != null)
                    selectedNode.SetSurveyRoutesLegendItemFontColor(_fppItem.TextColor);


                // Clearing the box does not clear the title; the old text stays.
                if (!string.IsNullOrEmpty(_titleText.Text))
                    selectedNode.SetSurveyRoutesLegendTitleText(_titleText.Text);

                // ReadSelectedValueFromText is called once to test and again to take the value, so
                // the text is parsed twice; the int cast narrows the result for the column setter.
                if (_itemColumnCount.ReadSelectedValueFromText() != null)
                    selectedNode.SetSurveyRoutesLegendColumnCount((int)_itemColumnCount.ReadSelectedValueFromText().Value);

                if (_itemTextMaxLength.ReadSelectedValueFromText() != null)
                    selectedNode.SetSurveyRoutesLegendTextMaxLength(_itemTextMaxLength.ReadSelectedValueFromText().Value);

                if (_itemScale.ReadSelectedValueFromText() != null)
                    selectedNode.SetSurveyRoutesLegendScale(_itemScale.ReadSelectedValueFromText().Value);

                // IsChecked is null only in the three-state indeterminate state, which is read as
                // "leave as is".
                if (_borderIsVisible.IsChecked != null)
                    selectedNode.SetSurveyRoutesLegendBorderIsVisible(_borderIsVisible.IsChecked.Value);

                // Redraws once, after all the setters, so the legend reflects the whole set of new
                // values.
                legendTemplate.RefreshDrawing();
            }

            return null;
        }

        #endregion
    }

    #region SurveyRoutesLegendPropsText

    /// <summary>
    /// Supplies the captions used by the legend and its property panel, in English or Russian.
    /// </summary>
    class SurveyRoutesLegendPropsText : IUITextModule
    {
        /// <summary>
        /// Enumerates the ids this module serves. A new text needs its field, an entry here and a
        /// branch in Text, or it will be missing from one of them.
        /// </summary>
        public IEnumerable<Guid> TextIds
        {
            get
            {
                yield return LegendNameId;
                yield return LegendDescriptionId;
                yield return DefaultTitleTextId;
                yield return HeaderId;
                yield return ObjectCaptionsId;
                yield return ColumnsId;
                yield return ScaleId;
                yield return TextMaxLengthId;
                yield return BordersId;
                yield return HeaderTextId;

                yield return MmId;
            }
        }

        public string Text(Guid textId, Guid languageId)
        {
            // Any language other than English falls through to the Russian strings.
            bool isEnglish = languageId == EnglishUILanguage.IdValue;

            if (textId == LegendNameId)
                return isEnglish ? "List of survey routes" : "Список маршрутов обследования";

            if (textId == LegendDescriptionId)
                return isEnglish
                    ? "The legend contains the names and symbols of all the survey routes that have been added to the diagram. To add a legend, click in the place where its upper-left corner will be located."
                    : "Легенда содержит названия и условные обозначения всех маршрутов обследования, которые были добавлены на схему. Для добавления легенды щелкните в том месте, где будет находится ее левый верхний угол.";

            if (textId == DefaultTitleTextId)
                return isEnglish ? "Survey routes" : "Маршруты обследования";

            if (textId == HeaderId)
                return isEnglish ? "Header" : "Заголовок";

            if (textId == ObjectCaptionsId)
                return isEnglish ? "Object Captions" : "Подписи к объектам";

            if (textId == ColumnsId)
                return isEnglish ? "Columns:" : "Колонки:";

            if (textId == ScaleId)
                return isEnglish ? "Scale:" : "Масштаб:";

            if (textId == TextMaxLengthId)
                return isEnglish ? "Max. text length:" : "Макс. длина текста:";

            if (textId == BordersId)
                return isEnglish ? "Borders:" : "Границы:";

            if (textId == HeaderTextId)
                return isEnglish ? "Text:" : "Текст:";

            if (textId == MmId)
                return isEnglish ? "mm" : "мм";

            // Ids this module does not know return an empty string instead of throwing.
            return "";
        }

        /// <summary>
        /// Fixed Guids act as the lookup keys in both TextIds and Text, so changing one changes
        /// which text a caller receives.
        /// </summary>
        public static readonly Guid LegendNameId = new Guid("126d6539-46a1-42af-9b8d-964e0e2100e8");
        public static readonly Guid LegendDescriptionId = new Guid("6318ae4f-d203-4a74-ae39-9b36b28f1bd9");
        public static readonly Guid DefaultTitleTextId = new Guid("3c384439-3719-4bde-9b95-b7ec22e7251c");
        public static readonly Guid HeaderId = new Guid("54d6f6bc-1365-4990-900f-206a9b022c81");
        public static readonly Guid ObjectCaptionsId = new Guid("86464124-48bb-4340-83d0-028d7de0c4f2");
        public static readonly Guid ColumnsId = new Guid("a8b75a73-b5f1-4990-83f9-03b9dc017d8a");
        public static readonly Guid ScaleId = new Guid("559d0cba-9359-45d7-911a-b26ac27c4cec");
        public static readonly Guid TextMaxLengthId = new Guid("12779642-06e4-41a7-a595-72098ef4a3b7");
        public static readonly Guid BordersId = new Guid("2ae86195-f18d-44c2-867d-6ef413d17f95");
        public static readonly Guid HeaderTextId = new Guid("427334e5-7a19-42cb-ba5a-ddab47f714e9");

        public static readonly Guid MmId = new Guid("a4a4b99c-7e65-43cf-8b8f-b1830ec07591");
    }
    #endregion
}
