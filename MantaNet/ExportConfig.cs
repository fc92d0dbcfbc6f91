using System.Diagnostics;
using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class ExportConfig {
    
    private ExportConfigTransform[] transformsField;
    
    private System.DateTime createdField;

    private ExportConfigTable[] tableField;
    
    private bool autoLaunchField;

    private string outputFilePathField;

    private string outputFolderField;

    private string fileNameMacroField;

    private bool autoLaunchFieldSpecified;

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("Transform", IsNullable=false)]
    public ExportConfigTransform[] Transforms {
        get {
            return this.transformsField;
        }
        set {
            this.transformsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("Table", IsNullable=false)]
    public ExportConfigTable[] Table {
        get {
            return this.tableField;
        }
        set {
            this.tableField = value;
        }
    }

    /// <remarks/>
    public System.DateTime Created {
        get {
            return this.createdField;
        }
        set {
            this.createdField = value;
        }
    }

    /// <remarks/>
    public bool AutoLaunch {
        get {
            return this.autoLaunchField;
        }
        set {
            this.autoLaunchField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool AutoLaunchSpecified {
        get {
            return this.autoLaunchFieldSpecified;
        }
        set {
            this.autoLaunchFieldSpecified = value;
        }
    }

    /// <remarks/>
    public string OutputFilePath {
        get {
            return this.outputFilePathField;
        }
        set {
            this.outputFilePathField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string OutputFolder {
        get {
            return this.outputFolderField;
        }
        set {
            this.outputFolderField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string FileNameMacro {
        get {
            return this.fileNameMacroField;
        }
        set {
            this.fileNameMacroField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ExportConfigTransform {
    
    private object[] itemsField;

    private ItemsChoiceType2[] itemsElementNameField;

    private string nameField;

    private ExportConfigTransformType typeField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAnyElementAttribute()]
    [System.Xml.Serialization.XmlElementAttribute("AppliesTo", typeof(ExportConfigTransformAppliesTo))]
    [System.Xml.Serialization.XmlElementAttribute("Expression", typeof(string))]
    [System.Xml.Serialization.XmlElementAttribute("FunctionName", typeof(string))]
    [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
    public object[] Items {
        get {
            return this.itemsField;
        }
        set {
            this.itemsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
    public ItemsChoiceType2[] ItemsElementName
    {
        get
        {
            return this.itemsElementNameField;
        }
        set
        {
            this.itemsElementNameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public ExportConfigTransformType Type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ExportConfigTransformAppliesTo {

    private ExportConfigTransformAppliesToStepLevelPart[] stepLevelPartsField;

    /// <remarks/>
    public ExportConfigTransformAppliesToStepLevelPart[] StepLevelParts {
        get {
            return this.stepLevelPartsField;
        }
        set {
            this.stepLevelPartsField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ExportConfigTransformAppliesToStepLevelPart {
    
    private int stepNumField;

    private string stepLevelPartField;

    /// <remarks/>
    public string StepLevelPart {
        get {
            return this.stepLevelPartField;
        }
        set {
            this.stepLevelPartField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int StepNum {
        get {
            return this.stepNumField;
        }
        set {
            this.stepNumField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class ExportConfigTable {
    
    private ExportConfigTableEngineering engineeringField;
    
    private ExportConfigTableAllValues allValuesField;
    
    private ExportConfigTableFormat formatField;

    private ExportConfigTableOrder orderField = ExportConfigTableOrder.Plate;

    private string nameField;

    private string macroNameField;

    private string headerFormatField = "";

    private bool orderFieldSpecified;

    private bool nameFieldSpecified;

    private bool headerFormatFieldSpecified;

    private bool macroNameFieldSpecified;

    /// <remarks/>
    public ExportConfigTableEngineering Engineering {
        get {
            return this.engineeringField;
        }
        set {
            this.engineeringField = value;
        }
    }

    /// <remarks/>
    public ExportConfigTableAllValues AllValues {
        get {
            return this.allValuesField;
        }
        set {
            this.allValuesField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public ExportConfigTableFormat Format {
        get {
            return this.formatField;
        }
        set {
            this.formatField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public ExportConfigTableOrder Order {
        get {
            return this.orderField;
        }
        set {
            this.orderField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool OrderSpecified {
        get {
            return this.orderFieldSpecified;
        }
        set {
            this.orderFieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("")]
    public string Name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool NameSpecified {
        get {
            return this.nameFieldSpecified;
        }
        set {
            this.nameFieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("")]
    public string MacroName {
        get {
            return this.macroNameField;
        }
        set {
            this.macroNameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool MacroNameSpecified {
        get {
            return this.macroNameFieldSpecified;
        }
        set {
            this.macroNameFieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("")]
    public string HeaderFormat
    {
        get
        {
            return this.headerFormatField;
        }
        set
        {
            this.headerFormatField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool HeaderFormatSpecified
    {
        get
        {
            return this.headerFormatFieldSpecified;
        }
        set
        {
            this.headerFormatFieldSpecified = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ExportConfigTableEngineering {
    
    private ExportConfigTableCustomCurve customCurveField;

    private bool hasCustomCurveField;

    /// <remarks/>
    public ExportConfigTableCustomCurve CustomCurve {
        get {
            return this.customCurveField;
        }
        set {
            this.customCurveField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool HasCustomCurve {
        get {
            return this.hasCustomCurveField;
        }
        set {
            this.hasCustomCurveField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ExportConfigTableCustomCurve {
    
    private string replicatesField;

    private string swappedField;

    private string averageField;

    private string coefVarField;

    private string backfitField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
    public string Replicates {
        get {
            return this.replicatesField;
        }
        set {
            this.replicatesField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
    public string Swapped {
        get {
            return this.swappedField;
        }
        set {
            this.swappedField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
    public string Average {
        get {
            return this.averageField;
        }
        set {
            this.averageField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
    public string CoefVar {
        get {
            return this.coefVarField;
        }
        set {
            this.coefVarField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
    public string Backfit {
        get {
            return this.backfitField;
        }
        set {
            this.backfitField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ExportConfigTableAllValues {
    
    private ExportConfigTableAllValuesColumn[] columnField;

    private ExportConfigTableColumnSeparator columnSeparatorField = ExportConfigTableColumnSeparator.AutoSpacing;

    private string acceptanceCriteriaField;

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("Col", IsNullable=false)]
    public ExportConfigTableAllValuesColumn[] Column {
        get {
            return this.columnField;
        }
        set {
            this.columnField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public ExportConfigTableColumnSeparator ColumnSeparator {
        get {
            return this.columnSeparatorField;
        }
        set {
            this.columnSeparatorField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("")]
    public string AcceptanceCriteria {
        get {
            return this.acceptanceCriteriaField;
        }
        set {
            this.acceptanceCriteriaField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ExportConfigTableAllValuesColumn 
{
    
    private string valueField;

    private bool isWarning = false;

    private string replacementNameField;

    private bool replacementNameFieldSpecified;

    private string logicField;

    private bool logicFieldSpecified;

    private string acceptanceCriteriaField;
    /// <remarks/>
    [System.Xml.Serialization.XmlTextAttribute()]
    public string Value {
        get {
            return this.valueField;
        }
        set {
            this.valueField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool IsWarning {
        get {
            return this.isWarning;
        }
        set {
            this.isWarning = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("")]
    public string ReplacementName {
        get {
            return this.replacementNameField;
        }
        set {
            this.replacementNameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ReplacementNameSpecified
    {
        get
        {
            return this.replacementNameFieldSpecified;
        }
        set
        {
            this.replacementNameFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("")]
    public string Logic
    {
        get
        {
            return this.logicField;
        }
        set
        {
            this.logicField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LogicSpecified
    {
        get
        {
            return this.logicFieldSpecified;
        }
        set
        {
            this.logicFieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("")]
    public string AcceptanceCriteria
    {
        get
        {
            return this.acceptanceCriteriaField;
        }
        set
        {
            this.acceptanceCriteriaField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ExportConfigTransformExpressionWithArgsArg {
    
    private string replacementNameField;

    private string matrixPathField;

    private string descriptionField;

    private bool isSelectGroupField;

    private bool isSelectGroupFieldSpecified;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ReplacementName {
        get {
            return this.replacementNameField;
        }
        set {
            this.replacementNameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string MatrixPath {
        get {
            return this.matrixPathField;
        }
        set {
            this.matrixPathField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool IsSelectGroup
    {
        get
        {
            return this.isSelectGroupField;
        }
        set
        {
            this.isSelectGroupField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IsSelectGroupSpecified
    {
        get
        {
            return this.isSelectGroupFieldSpecified;
        }
        set
        {
            this.isSelectGroupFieldSpecified = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportConfigTableColumnSeparator {
    
    /// <remarks/>
    AutoSpacing,
    
    /// <remarks/>
    CSV,
    
    /// <remarks/>
    SSV,
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportConfigTableFormat {
    
    /// <remarks/>
    ReplicatesThenAverage,
    
    /// <remarks/>
    Replicates,
    
    /// <remarks/>
    Group,
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportConfigTableOrder {
    
    /// <remarks/>
    Group,
    
    /// <remarks/>
    Plate,
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportConfigTransformType {
    
    /// <remarks/>
    Expression,
}

// Members that ReportXmlBuilder reads, in the same generated form.

public partial class ExportConfig {

    private ExportConfigFields fieldsField;

    private ExportConfigTransform[] transformOutputsField;

    private string textField;

    /// <remarks/>
    public ExportConfigFields Fields {
        get {
            return this.fieldsField;
        }
        set {
            this.fieldsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("Transform", IsNullable=false)]
    public ExportConfigTransform[] TransformOutputs {
        get {
            return this.transformOutputsField;
        }
        set {
            this.transformOutputsField = value;
        }
    }

    /// <remarks/>
    public string Text {
        get {
            return this.textField;
        }
        set {
            this.textField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ExportConfigFields {

    private ExportConfigFieldsField[] fieldField;

    private string separatorField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Field")]
    public ExportConfigFieldsField[] Field {
        get {
            return this.fieldField;
        }
        set {
            this.fieldField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Separator {
        get {
            return this.separatorField;
        }
        set {
            this.separatorField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ExportConfigFieldsField {

    private string titleField;

    private string resultField;

    private int matrixField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Title {
        get {
            return this.titleField;
        }
        set {
            this.titleField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Result {
        get {
            return this.resultField;
        }
        set {
            this.resultField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Matrix {
        get {
            return this.matrixField;
        }
        set {
            this.matrixField = value;
        }
    }
}

public partial class ExportConfigTransform {

    private bool allField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool All {
        get {
            return this.allField;
        }
        set {
            this.allField = value;
        }
    }
}

public partial class ExportConfigTable {

    private string sampleTypesField;

    private ExportConfigTableColumn[] columnsField;

    private bool includeHeadingsField;

    private ExportConfigTableColumnSeparator columnSeparatorField;

    private bool columnSeparatorSpecifiedField;

    private bool includeFlaggedGroupsField;

    private bool includeFlaggedGroupsSpecifiedField;

    private ExportConfigTableTextSubstitute[] textSubstituteField;

    private bool includeSampleIDsColumnField;

    private bool includeSampleIDsColumnSpecifiedField;

    private bool includePositionIDsColumnField;

    private bool includePositionIDsColumnSpecifiedField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string SampleTypes {
        get {
            return this.sampleTypesField;
        }
        set {
            this.sampleTypesField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("Column", IsNullable=false)]
    public ExportConfigTableColumn[] Columns {
        get {
            return this.columnsField;
        }
        set {
            this.columnsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool IncludeHeadings {
        get {
            return this.includeHeadingsField;
        }
        set {
            this.includeHeadingsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public ExportConfigTableColumnSeparator ColumnSeparator {
        get {
            return this.columnSeparatorField;
        }
        set {
            this.columnSeparatorField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ColumnSeparatorSpecified {
        get {
            return this.columnSeparatorSpecifiedField;
        }
        set {
            this.columnSeparatorSpecifiedField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool IncludeFlaggedGroups {
        get {
            return this.includeFlaggedGroupsField;
        }
        set {
            this.includeFlaggedGroupsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IncludeFlaggedGroupsSpecified {
        get {
            return this.includeFlaggedGroupsSpecifiedField;
        }
        set {
            this.includeFlaggedGroupsSpecifiedField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("TextSubstitute")]
    public ExportConfigTableTextSubstitute[] TextSubstitute {
        get {
            return this.textSubstituteField;
        }
        set {
            this.textSubstituteField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool IncludeSampleIDsColumn {
        get {
            return this.includeSampleIDsColumnField;
        }
        set {
            this.includeSampleIDsColumnField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IncludeSampleIDsColumnSpecified {
        get {
            return this.includeSampleIDsColumnSpecifiedField;
        }
        set {
            this.includeSampleIDsColumnSpecifiedField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool IncludePositionIDsColumn {
        get {
            return this.includePositionIDsColumnField;
        }
        set {
            this.includePositionIDsColumnField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IncludePositionIDsColumnSpecified {
        get {
            return this.includePositionIDsColumnSpecifiedField;
        }
        set {
            this.includePositionIDsColumnSpecifiedField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ExportConfigTableColumn {

    private int matrixField;

    private bool matrixSpecifiedField;

    private int transformTableDataField;

    private bool transformTableDataSpecifiedField;

    private string textField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Matrix {
        get {
            return this.matrixField;
        }
        set {
            this.matrixField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool MatrixSpecified {
        get {
            return this.matrixSpecifiedField;
        }
        set {
            this.matrixSpecifiedField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int TransformTableData {
        get {
            return this.transformTableDataField;
        }
        set {
            this.transformTableDataField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TransformTableDataSpecified {
        get {
            return this.transformTableDataSpecifiedField;
        }
        set {
            this.transformTableDataSpecifiedField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Text {
        get {
            return this.textField;
        }
        set {
            this.textField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ExportConfigTableTextSubstitute {

    private string originalField;

    private string replaceWithField;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Original {
        get {
            return this.originalField;
        }
        set {
            this.originalField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ReplaceWith {
        get {
            return this.replaceWithField;
        }
        set {
            this.replaceWithField = value;
        }
    }
}

/// <remarks/>
[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
public enum ItemsChoiceType2 {
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("##any:")]
    Item,
    
    /// <remarks/>
    AppliesTo,
    
    /// <remarks/>
    Expression,
    
    /// <remarks/>
    FunctionName,
}
