// Stand-in for ArcGIS's ArcObjects (ESRI.ArcGIS.*): only what the library, its tests and example call.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.esriSystem
{
    public class UID
    {
    }
}

namespace ESRI.ArcGIS.Geometry
{
    public enum esriGeometryType
    {
        esriGeometryPoint, esriGeometryPolyline, esriGeometryPolygon
    }

    public interface ISpatialReference
    {
    }

    public class UnknownCoordinateSystemClass : ISpatialReference
    {
    }
}

namespace ESRI.ArcGIS.Geodatabase
{
    public enum esriFieldType
    {
        esriFieldTypeString, esriFieldTypeGeometry, esriFieldTypeOID
    }

    public enum esriFeatureType
    {
        esriFTSimple
    }

    public interface IField
    {
        string Name { get; }
        esriFieldType Type { get; }
        IGeometryDef GeometryDef { get; }
    }

    public interface IFieldEdit : IField
    {
        string Name_2 { set; }
        esriFieldType Type_2 { set; }
        int Length_2 { set; }
        int Precision_2 { set; }
        int Scale_2 { set; }
        bool Editable_2 { set; }
        IGeometryDef GeometryDef_2 { set; }
    }

    public class FieldClass : IFieldEdit
    {
        public string Name { get; private set; }
        public esriFieldType Type { get; private set; }
        public IGeometryDef GeometryDef { get; private set; }
        public string Name_2 { set => Name = value; }
        public esriFieldType Type_2 { set => Type = value; }
        public IGeometryDef GeometryDef_2 { set => GeometryDef = value; }
        public int Length_2 { private get; set; }
        public int Precision_2 { private get; set; }
        public int Scale_2 { private get; set; }
        public bool Editable_2 { private get; set; }
    }

    public class Field : FieldClass
    {
    }

    public interface IFields
    {
        int FieldCount { get; }
        IField get_Field(int index);
    }

    public interface IFieldsEdit : IFields
    {
        void AddField(IField field);
    }

    public class Fields : IFieldsEdit
    {
        private readonly List<IField> fields = new();
        public int FieldCount => fields.Count;
        public IField get_Field(int index) => fields[index];
        public void AddField(IField field) => fields.Add(field);
    }

    public interface IGeometryDef
    {
        esriGeometryType GeometryType { get; }
        ISpatialReference SpatialReference { get; }
    }

    public interface IGeometryDefEdit : IGeometryDef
    {
        esriGeometryType GeometryType_2 { set; }
        ISpatialReference SpatialReference_2 { set; }
    }

    public class GeometryDef : IGeometryDefEdit
    {
        public esriGeometryType GeometryType { get; private set; }
        public ISpatialReference SpatialReference { get; private set; }
        public esriGeometryType GeometryType_2 { set => GeometryType = value; }
        public ISpatialReference SpatialReference_2 { set => SpatialReference = value; }
    }

    public interface IFeatureClass
    {
        IFields Fields { get; }
        int FindField(string name);
        void AddField(IField field);
    }

    internal class FeatureClass(IFields fields) : IFeatureClass
    {
        public IFields Fields => fields;
        public int FindField(string name) => Enumerable.Range(0, fields.FieldCount).FirstOrDefault(i => fields.get_Field(i).Name == name, -1);
        public void AddField(IField field) => ((IFieldsEdit)fields).AddField(field);
    }

    public interface IRasterDataset
    {
        string CompleteName { get; }
    }

    internal record RasterDataset(string CompleteName) : IRasterDataset;

    public interface IWorkspace
    {
    }

    public interface IFeatureWorkspace
    {
        IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid, esriFeatureType featureType, string shapeFieldName, string configKeyword);
        IFeatureClass OpenFeatureClass(string name);
    }

    public interface IRasterWorkspaceEx
    {
        IRasterDataset OpenRasterDataset(string name);
    }

    // A file geodatabase on a folder: feature classes in memory, the folder's files as raster datasets.
    public class FileGDBWorkspace(string path) : IWorkspace, IFeatureWorkspace, IRasterWorkspaceEx
    {
        private readonly Dictionary<string, IFeatureClass> featureClasses = new();

        /// <summary>
        /// Every argument except name and fields is ignored here, and the feature class exists only
        /// in memory, unlike ArcObjects, which creates it in the geodatabase. A name already used
        /// makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid, esriFeatureType featureType, string shapeFieldName, string configKeyword)
        {
            IFeatureClass featureClass = new FeatureClass(fields);
            featureClasses.Add(name, featureClass);
            return featureClass;
        }

        public IFeatureClass OpenFeatureClass(string name) => featureClasses.TryGetValue(name, out IFeatureClass featureClass) ? featureClass : throw new COMException("No feature class " + name);

        public IRasterDataset OpenRasterDataset(string name)
        {
            string file = Path.Combine(path, name);
            // Any existing file in the folder counts as a raster, even an empty one, with no
            // format check, unlike ArcObjects, which has to read the data as a raster to open it.
            return File.Exists(file) ? new RasterDataset(file) : throw new COMException("No raster dataset " + name);
        }
    }
}
