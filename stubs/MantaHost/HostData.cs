// Stand-in for the host analysis application's data objects (assay results, versions, protocol,
// template and plate layouts, well types, transforms, plate data, matrix settings, GLP). The host
// is not rebuilt: these objects implement its COM declarations and load an assay results file in
// a plain XML format of this stand-in's own, described in the README. The file holds one version
// of results, which every version property hands out. Members that the plug-in reaches through
// dynamic are public.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GLPLib;
using MANTAENUMSLib;
using MASSDATALib;
using MATRIXDATALib;
using MCOMMONLib;
using TEMPLATESLib;
using TRANSFORMSLib;

namespace MantaHost
{
    public class AssayResults : MASSDATALib.AssayResults, IDazFilePersist
    {
        public AssayResultVersion CurrentVersion { get; private set; }
        public object NextUncalculatedVersion { get { return CurrentVersion; } }
        public object LatestCalculatedVersion { get { return CurrentVersion; } }
        public bool LoadedOK { get; private set; }
        public string ShortFileName { get; private set; }

        /// <summary>Reads the file; a file that can't be read leaves LoadedOK false.</summary>
        public void FileLoad(string fileName)
        {
            LoadedOK = false;
            ShortFileName = Path.GetFileName(fileName);
            try
            {
                CurrentVersion = new AssayResultVersion(XElement.Load(fileName), ShortFileName);
                LoadedOK = true;
            }
            catch (Exception)
            {
                CurrentVersion = null;
            }
        }
    }

    public class AssayResultVersion : MASSDATALib.AssayResultVersion
    {
        public AssayResultVersion(XElement file, string shortFileName)
        {
            var template = new Template(file);
            RawData = new PlatesData(file, "Raw", 0);
            CalculatedData = new PlatesData(file, "Calculated", RawData.NumMatrices);
            GLPData = new GLPData(file.Elements("GLPData").Elements("Value").Select(v => v.Value));
            AssayProtocol = new AssayProtocol(file, template, shortFileName);
        }

        public PlatesData RawData { get; private set; }
        public PlatesData CalculatedData { get; private set; }
        public GLPData GLPData { get; private set; }
        public AssayProtocol AssayProtocol { get; private set; }
        object MASSDATALib.AssayResultVersion.RawData { get { return RawData; } }
        object MASSDATALib.AssayResultVersion.CalculatedData { get { return CalculatedData; } }
        object MASSDATALib.AssayResultVersion.GLPData { get { return GLPData; } }
        MASSDATALib.AssayProtocol MASSDATALib.AssayResultVersion.AssayProtocol { get { return AssayProtocol; } }
    }

    public class AssayProtocol : MASSDATALib.AssayProtocol, IDazFilePersist
    {
        public AssayProtocol(XElement file, Template template, string shortFileName)
        {
            Name = (string)file.Attribute("Protocol");
            UseGLP = (bool?)file.Attribute("UseGLP") ?? false;
            ShortFileName = shortFileName;
            TransformManager = new TransformManager(file, template);
            MatrixSettings = file.Elements("Plate").Take(1).Elements("Raw")
                .Concat(file.Elements("Plate").Take(1).Elements("Calculated"))
                .Select(m => new MatrixSetting((int?)m.Attribute("Decimals") ?? 2)).ToList();
            GLP = new GLP(file.Elements("GLP").Elements("Field").Select(f => (string)f.Attribute("ShortName")));
        }

        public string Name { get; set; }
        public object TransformManager { get; private set; }
        /// <summary>One entry per matrix, raw matrices first.</summary>
        public object MatrixSettings { get; private set; }
        public object GLP { get; set; }
        public bool UseGLP { get; set; }
        public bool LoadedOK { get { return true; } }
        public string ShortFileName { get; private set; }
        public void FileLoad(string fileName) { throw new NotSupportedException(); }
    }

    public class GLP
    {
        public GLP(IEnumerable<string> shortNames)
        {
            GLPFields = shortNames.Select(name => (IGLPField)new GLPField { ShortName = name }).ToList();
        }

        public List<IGLPField> GLPFields { get; private set; }
    }

    public class GLPField : IGLPField
    {
        public string ShortName { get; set; }
    }

    public class GLPData
    {
        public GLPData(IEnumerable<string> values)
        {
            Data = values.Select((value, i) => new { value, i }).ToDictionary(x => x.i + 1, x => x.value);
        }

        public int NumFields { get { return Data.Count; } }
        /// <summary>Values indexed from 1.</summary>
        public Dictionary<int, string> Data { get; private set; }
    }

    public class Template : TEMPLATESLib.Template
    {
        private readonly Dictionary<Tuple<int, int>, string> sampleIds;

        public Template(XElement file)
        {
            Width = (int)file.Attribute("Width");
            var wellTypes = file.Elements("WellTypes").Elements("WellType").Select(t => new WellType(t)).ToList();
            SelectedWellTypes = wellTypes.Select(t => (object)t.Index).ToArray();
            WellTypesManager = new WellTypesManager(wellTypes);
            sampleIds = file.Elements("SampleIds").Elements("SampleId").ToDictionary(
                s => Tuple.Create((int)s.Attribute("Type"), (int)s.Attribute("Group")), s => s.Value);
            var layouts = file.Elements("Plate").Select(p => (string)p.Attribute("Layout")).ToList();
            PlateLayouts = new PlateLayouts(layouts.Select(l => new PlateLayout(this, l, true)));
            PlateLayoutsToRead = new PlateLayouts(layouts.Select(l => new PlateLayout(this, l, false)));
        }

        public int Width { get; set; }
        /// <summary>Boxed well type indexes.</summary>
        public object SelectedWellTypes { get; set; }
        /// <summary>Layouts numbering groups within their plate.</summary>
        public PlateLayouts PlateLayouts { get; private set; }
        TEMPLATESLib.PlateLayouts ITemplate.PlateLayouts { get { return PlateLayouts; } }
        /// <summary>Layouts numbering groups across all plates.</summary>
        public object PlateLayoutsToRead { get; private set; }
        public object WellTypesManager { get; set; }

        public string this[int type, int group]
        {
            get
            {
                string id;
                return sampleIds.TryGetValue(Tuple.Create(type, group), out id) ? id : "";
            }
        }
    }

    /// <summary>
    /// The host's collections: counted, enumerable, and their items numbered from 1.
    /// </summary>
    public class Collection<T>
    {
        protected readonly List<T> Items;

        public Collection(IEnumerable<T> items)
        {
            Items = items.ToList();
        }

        public int Count { get { return Items.Count; } }
        public object Item(object index) { return Items[Convert.ToInt32(index) - 1]; }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class PlateLayouts : Collection<PlateLayout>, TEMPLATESLib.PlateLayouts
    {
        public PlateLayouts(IEnumerable<PlateLayout> layouts) : base(layouts)
        {
        }
    }

    /// <summary>
    /// A layout string holds one "type:group" entry per position, or "-" for an empty one, with
    /// group numbers counted across all plates. A layout with local numbering counts each type's
    /// groups from 1 on its own plate.
    /// </summary>
    public class PlateLayout : TEMPLATESLib.PlateLayout
    {
        private readonly WellTypeGroup[] wells;
        private readonly List<Tuple<int, int>> groups;

        public PlateLayout(Template template, string layout, bool localNumbering)
        {
            Template = template;
            wells = layout.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(entry => entry == "-"
                ? new WellTypeGroup()
                : new WellTypeGroup { WellType = int.Parse(entry.Split(':')[0]), WellGroup = int.Parse(entry.Split(':')[1]) }).ToArray();
            if (localNumbering)
            {
                var lowest = wells.Where(w => w.WellType > 0).GroupBy(w => w.WellType).ToDictionary(g => g.Key, g => g.Min(w => w.WellGroup));
                foreach (var well in wells.Where(w => w.WellType > 0))
                {
                    well.WellGroup -= lowest[well.WellType] - 1;
                }
            }
            groups = wells.Where(w => w.WellType > 0).Select(w => Tuple.Create(w.WellType, w.WellGroup))
                .Distinct().OrderBy(g => g.Item1).ThenBy(g => g.Item2).ToList();
        }

        public int Count { get { return wells.Length; } }
        public object Template { get; private set; }
        public int DetailNumGroups { get { return groups.Count; } }
        public IWellTypeGroup Item(int position) { return wells[position - 1]; }

        int TEMPLATESLib.PlateLayout.this[int type, int group]
        {
            get { return PositionsOf(type, group).Count(); }
        }

        public int get_DetailGroupsOfWellType(int type) { return groups.Count(g => g.Item1 == type); }

        public int get_DetailWellIndex(int type, int group, int index)
        {
            return PositionsOf(type, group).ElementAt(index - 1);
        }

        /// <summary>The 1-based positions of a group's wells.</summary>
        public IEnumerable<int> PositionsOf(int type, int group)
        {
            return Enumerable.Range(1, wells.Length).Where(p => wells[p - 1].WellType == type && wells[p - 1].WellGroup == group);
        }

        public int get_DetailWellGroup(int position) { return wells[position - 1].WellGroup; }
        public int get_DetailWellType(int position) { return wells[position - 1].WellType; }
        public int get_DetailGroupType(int index) { return groups[index - 1].Item1; }
        public int get_DetailGroupNumber(int index) { return groups[index - 1].Item2; }

        public int get_DetailLowestGroupNumOfType(int type)
        {
            return groups.Where(g => g.Item1 == type).Select(g => g.Item2).DefaultIfEmpty(0).Min();
        }
    }

    public class WellTypeGroup : IWellTypeGroup
    {
        public int WellType { get; set; }
        public int WellGroup { get; set; }
    }

    public class WellTypesManager : TEMPLATESLib.WellTypesManager
    {
        public WellTypesManager(List<WellType> wellTypes)
        {
            WellTypes = new WellTypes(wellTypes);
        }

        public dynamic WellTypes { get; private set; }
    }

    public class WellTypes
    {
        private readonly List<WellType> wellTypes;

        public WellTypes(List<WellType> wellTypes)
        {
            this.wellTypes = wellTypes;
        }

        public object GetByIndex(int index) { return wellTypes.FirstOrDefault(t => t.Index == index); }
    }

    public class WellType : TEMPLATESLib.WellType
    {
        public WellType(XElement type)
        {
            Index = (int)type.Attribute("Index");
            Name = (string)type.Attribute("Name");
            InherentWellType = (DAZ_IWELLTYPE)Enum.Parse(typeof(DAZ_IWELLTYPE), "DAZ_IWELLTYPE_" + (string)type.Attribute("Inherent"));
        }

        public int Index { get; private set; }
        public string Name { get; private set; }
        public DAZ_IWELLTYPE InherentWellType { get; private set; }
    }

    public class TransformManager : TRANSFORMSLib.TransformManager
    {
        public TransformManager(XElement file, Template template)
        {
            Template = template;
            Configured = new TransformCollection(file.Elements("Transform").Select(t => new Transform(t)));
        }

        public TransformCollection Configured { get; private set; }
        public TEMPLATESLib.Template Template { get; private set; }
        TRANSFORMSLib.TransformCollection TRANSFORMSLib.TransformManager.Configured { get { return Configured; } }
    }

    public class TransformCollection : Collection<Transform>, TRANSFORMSLib.TransformCollection
    {
        public TransformCollection(IEnumerable<Transform> transforms) : base(transforms)
        {
        }
    }

    /// <summary>
    /// TableData holds, per plate and column, one row per group of the plate, in the plate
    /// layout's group order.
    /// </summary>
    public class Transform : ITransform
    {
        private readonly XElement transform;

        public Transform(XElement transform)
        {
            this.transform = transform;
            Results = (string)transform.Element("Results");
        }

        public string Name { get { return (string)transform.Attribute("Name"); } }
        public string Results { get; set; }
        public int TableColumnsNum { get { return transform.Elements("TableData").Select(t => (int)t.Attribute("Column")).DefaultIfEmpty(0).Max(); } }

        [System.Runtime.CompilerServices.IndexerName("TableData")]
        public string this[int plateNum, int colNum, int rowNum]
        {
            get
            {
                return transform.Elements("TableData").Single(t => (int)t.Attribute("Plate") == plateNum && (int)t.Attribute("Column") == colNum)
                    .Elements("Row").ElementAt(rowNum - 1).Value;
            }
        }
    }

    public class PlatesData : MATRIXDATALib.PlatesData
    {
        private readonly List<MatrixDataCollection> plates;

        /// <summary>Matrices of the given kind; firstMatrix is how many matrices come before them.</summary>
        public PlatesData(XElement file, string kind, int firstMatrix)
        {
            plates = file.Elements("Plate").Select(p => new MatrixDataCollection(p.Elements(kind))).ToList();
            NumMatrices = plates.Count == 0 ? 0 : plates[0].Count;
            FirstMatrix = firstMatrix;
        }

        public int NumMatrices { get; private set; }
        public int FirstMatrix { get; private set; }
        public object Plates { get { return plates; } }
    }

    public class MatrixDataCollection : Collection<CommonMatrixData>, MATRIXDATALib.MatrixDataCollection
    {
        public MatrixDataCollection(IEnumerable<XElement> matrices) : base(matrices.Select(m => new CommonMatrixData(m)))
        {
        }
    }

    public class CommonMatrixData : ICommonMatrixData
    {
        public CommonMatrixData(XElement matrix)
        {
            Name = (string)matrix.Attribute("Name");
            Type = (READINGTYPE)Enum.Parse(typeof(READINGTYPE), "READINGTYPE_" + ((string)matrix.Attribute("Type") ?? "ENDPOINT"));
            WellData = matrix.Elements("Well").Select(w => Type == READINGTYPE.READINGTYPE_KINETICS ? (WellData)new KineticWellData(w) : new EndpointWellData(w)).ToArray();
        }

        public READINGTYPE Type { get; set; }
        public string Name { get; set; }
        /// <summary>One well per position.</summary>
        public WellData[] WellData { get; private set; }
        public object Wells { get { return WellData; } }
    }

    /// <summary>
    /// Statuses are the attributes Read, Calculated, User and AutoFlag, each the part of the
    /// status's name after its prefix; they default to OK, OK, NOTFLAGGED and NO.
    /// </summary>
    public class WellData : IStatusesBase
    {
        public WellData(XElement well)
        {
            ReadStatus = Status<READSTATUS>(well, "Read", "OK");
            CalculatedStatus = Status<CALCULATEDSTATUS>(well, "Calculated", "OK");
            UserStatus = Status<USERSTATUS>(well, "User", "NOTFLAGGED");
            AutoFlagStatus = Status<AUTOFLAGSTATUS>(well, "AutoFlag", "NO");
        }

        private static T Status<T>(XElement well, string name, string defaultValue)
        {
            return (T)Enum.Parse(typeof(T), typeof(T).Name + "_" + ((string)well.Attribute(name) ?? defaultValue));
        }

        public READSTATUS ReadStatus { get; set; }
        public CALCULATEDSTATUS CalculatedStatus { get; set; }
        public USERSTATUS UserStatus { get; set; }
        public AUTOFLAGSTATUS AutoFlagStatus { get; set; }

        /// <summary>Why the well is left out of calculations, or empty when nothing says so.</summary>
        public string Reason
        {
            get
            {
                if (ReadStatus == READSTATUS.READSTATUS_NOTREAD) return "[Not read]";
                if (ReadStatus != READSTATUS.READSTATUS_OK) return Describe(ReadStatus);
                if (UserStatus == USERSTATUS.USERSTATUS_USERFLAGGED) return "[Flagged]";
                if (UserStatus != USERSTATUS.USERSTATUS_NOTFLAGGED && UserStatus != USERSTATUS.USERSTATUS_HIGHLIGHTED) return Describe(UserStatus);
                if (AutoFlagStatus == AUTOFLAGSTATUS.AUTOFLAGSTATUS_YES) return "[Auto-flagged]";
                if (CalculatedStatus != CALCULATEDSTATUS.CALCULATEDSTATUS_OK && CalculatedStatus != CALCULATEDSTATUS.CALCULATEDSTATUS_NOTYET) return Describe(CalculatedStatus);
                return "";
            }
        }

        private static string Describe(Enum status)
        {
            var name = status.ToString();
            return "[" + name.Substring(name.IndexOf('_') + 1) + "]";
        }
    }

    public class EndpointWellData : WellData, IEndpointWellData
    {
        public EndpointWellData(XElement well) : base(well)
        {
            Reading = double.Parse((string)well.Attribute("Reading") ?? "0", CultureInfo.InvariantCulture);
        }

        public double Reading { get; set; }
    }

    public class KineticWellData : WellData, IKineticWellData
    {
        public KineticWellData(XElement well) : base(well)
        {
            Cycles = ((string)well.Attribute("Cycles") ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .Select(c => double.Parse(c, CultureInfo.InvariantCulture)).ToArray();
        }

        public object Cycles { get; private set; }
    }

    /// <summary>
    /// The settings of one matrix: its number format, and the reasons its wells and groups are
    /// left out, worked out from their statuses in the data handed to PrepareParser.
    /// </summary>
    public class MatrixSetting : INumFormat, IMatrixSettings, IMatrixFlaggedReason
    {
        private readonly int decimals;
        private Template template;
        private PlatesData raw;
        private PlatesData calc;

        public MatrixSetting(int decimals)
        {
            this.decimals = decimals;
        }

        public string Format(double d)
        {
            return d.ToString("F" + decimals, CultureInfo.InvariantCulture);
        }

        public void PrepareParser(object spTemplate, object spTransformManager, object dispPlatesDataRaw, object dispPlatesDataCalc, object dispGLPData)
        {
            template = (Template)spTemplate;
            raw = (PlatesData)dispPlatesDataRaw;
            calc = (PlatesData)dispPlatesDataCalc;
        }

        private WellData[] Wells(int zMatrix, int zPlate)
        {
            var data = zMatrix < raw.NumMatrices ? raw : calc;
            var plate = ((List<MatrixDataCollection>)data.Plates)[zPlate];
            return ((CommonMatrixData)plate.Item(zMatrix - data.FirstMatrix + 1)).WellData;
        }

        public string EvaluateReasonForWell(int lzWellNum, int lzMatrixNum, int lzPlateNum)
        {
            return Wells(lzMatrixNum, lzPlateNum)[lzWellNum].Reason;
        }

        /// <summary>The distinct reasons of the group's wells, the group numbered within its plate.</summary>
        public void EvaluateReason(int lGroupNum, int lGroupType, int lzMatrixNum, int lzPlateNum, ref string pReason)
        {
            var layout = (PlateLayout)template.PlateLayouts.Item(lzPlateNum + 1);
            var wells = Wells(lzMatrixNum, lzPlateNum);
            pReason = string.Join(" ", layout.PositionsOf(lGroupType, lGroupNum).Select(p => wells[p - 1].Reason).Where(r => r != "").Distinct());
        }
    }
}
