// Runs the library's jobs on the ArcObjects stand-in: FOLDER FEATURECLASS FIELD [RASTER ...]
#:project ../src/Envision_Tools_2015/Envision_Tools_2015/Envision_Tools_2015.csproj
using EnvisionTools.Shared;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

FileGDBWorkspace workspace = new FileGDBWorkspace(args[0]);
IFeatureClass created = Utilities.CreateFileGDBFeatureClass(workspace, args[1], esriGeometryType.esriGeometryPolyline, new UnknownCoordinateSystemClass());
Utilities.AddFieldToFeatureClass(created, args[2], esriFieldType.esriFieldTypeString, 50, 0, 0);
IFields fields = Utilities.GetFeatureClass(workspace, args[1]).Fields;
for (int i = 0; i < fields.FieldCount; i++)
{
    IField field = fields.get_Field(i);
    Console.WriteLine(field.Name + " " + field.Type);
}
// A name that was never created prints "null" instead of throwing. The cast to object lets ?? mix
// a feature class with a string.
Console.WriteLine("NeverCreated: " + (Utilities.GetFeatureClass(workspace, "NeverCreated") ?? (object)"null"));

DateTime startTime = DateTime.Now;
// Arguments after the first three are raster names, so count runs from 1 to totalCount and
// args[count + 2] is the current one. With four arguments, totalCount is 1 and only args[3] is
// read.
int totalCount = args.Length - 3;
for (int count = 1; count <= totalCount; count++)
{
    object dataset = Utilities.GetGDBRasterDataset(workspace, args[count + 2]);
    Console.WriteLine(((IRasterDataset)dataset).CompleteName);
    Console.WriteLine(Utilities.GetTimeRemainingString(startTime, count, totalCount));
    // The variable is passed by ref so this loop's own reference is set to null, which the next
    // line prints.
    Utilities.ReleaseComObject(ref dataset);
    Console.WriteLine("Cleared: " + (dataset == null));
}
