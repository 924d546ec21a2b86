/*
 * Tests the Utilities helpers with xUnit against a FileGDBWorkspace on the temp folder. They cover
 * creating a feature class and reading back its two built-in fields, opening feature classes and
 * raster files by name, adding a field only once, formatting the time-remaining text, and
 * releasing objects. xUnit makes a new UtilitiesTests instance for each test, so each test gets an
 * empty workspace and can call CreateRoads to make "Roads" again without the name clashing.
 */
using System;
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace EnvisionTools.Shared.Tests;

public class UtilitiesTests
{
    private readonly FileGDBWorkspace workspace = new FileGDBWorkspace(Path.GetTempPath());

    private IFeatureClass CreateRoads(ISpatialReference spatialReference = null)
    {
        return Utilities.CreateFileGDBFeatureClass(workspace, "Roads", esriGeometryType.esriGeometryPolyline, spatialReference);
    }

    [Fact]
    public void CreateFileGDBFeatureClassMakesShapeAndObjectIDFields()
    {
        ISpatialReference spatialReference = new UnknownCoordinateSystemClass();
        IFields fields = CreateRoads(spatialReference).Fields;
        IField shape = fields.get_Field(0);
        IField objectID = fields.get_Field(1);

        Assert.Equal(2, fields.FieldCount);
        Assert.Equal(("Shape", esriFieldType.esriFieldTypeGeometry), (shape.Name, shape.Type));
        Assert.Equal(esriGeometryType.esriGeometryPolyline, shape.GeometryDef.GeometryType);
        // Assert.Same checks that the geometry definition keeps the very spatial reference object
        // that was passed in.
        Assert.Same(spatialReference, shape.GeometryDef.SpatialReference);
        Assert.Equal(("ObjectID", esriFieldType.esriFieldTypeOID), (objectID.Name, objectID.Type));
    }

    [Fact]
    public void GetFeatureClassOpensByNameAndGivesNullForAMissingName()
    {
        IFeatureClass roads = CreateRoads();

        Assert.Same(roads, Utilities.GetFeatureClass(workspace, "Roads"));
        // The workspace throws for an unknown name, so this null shows GetFeatureClass turns that
        // failure into a null result.
        Assert.Null(Utilities.GetFeatureClass(workspace, "Rivers"));
    }

    [Fact]
    public void AddFieldToFeatureClassAddsAFieldOnlyOnce()
    {
        IFeatureClass roads = CreateRoads();

        Utilities.AddFieldToFeatureClass(roads, "NAME", esriFieldType.esriFieldTypeString, 50, 0, 0);
        // The second call asks for an OID type under the same name. A count of 3 (Shape, ObjectID,
        // NAME) and the String type show the call was skipped rather than adding a second field or
        // replacing the first.
        Utilities.AddFieldToFeatureClass(roads, "NAME", esriFieldType.esriFieldTypeOID, 0, 0, 0);

        Assert.Equal(3, roads.Fields.FieldCount);
        Assert.Equal(esriFieldType.esriFieldTypeString, roads.Fields.get_Field(roads.FindField("NAME")).Type);
    }

    [Fact]
    public void GetGDBRasterDatasetOpensAFileOfTheFolder()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // An empty file is enough, because the workspace checks only that the file exists.
        File.WriteAllText(Path.Combine(folder, "a.tif"), "");

        IRasterDataset dataset = Utilities.GetGDBRasterDataset(new FileGDBWorkspace(folder), "a.tif");

        Assert.Equal(Path.Combine(folder, "a.tif"), dataset.CompleteName);
        Directory.Delete(folder, true);
    }

    /// <summary>
    /// The rows agree with an estimate of elapsed / count × (totalCount − count), truncated. For
    /// example, 151200 s for 1 of 3 gives 302400 s, 3.5 days, shown as just "3 days", while 106200
    /// s for 1 of 2 is about 1.23 days and shows "1 day,5 hours". So a leading unit of 1 brings in
    /// the next unit. The last row, with no items done, still expects "30 seconds".
    /// </summary>
    [Theory]
    [InlineData(151200, 1, 3, "3 days remaining")]
    [InlineData(106200, 1, 2, "1 day,5 hours remaining")]
    [InlineData(12600, 3, 6, "3 hours remaining")]
    [InlineData(4830, 1, 2, "1 hour,20 minutes remaining")]
    [InlineData(110, 1, 4, "5 minutes remaining")]
    [InlineData(80.5, 1, 2, "1 minute,20 seconds remaining")]
    [InlineData(30.5, 1, 2, "30 seconds remaining")]
    [InlineData(30.5, 0, 2, "30 seconds remaining")]
    public void GetTimeRemainingStringNamesTheLargestUnitLeft(double secondsElapsed, int count, int totalCount, string expected)
    {
        // The start time is set back so the helper measures about secondsElapsed, plus the few
        // milliseconds the call takes, which the truncation absorbs.
        DateTime startTime = DateTime.Now.AddSeconds(-secondsElapsed);

        Assert.Equal(expected, Utilities.GetTimeRemainingString(startTime, count, totalCount));
    }

    [Fact]
    public void ReleaseComObjectDisposesAndClearsTheReference()
    {
        MemoryStream stream = new MemoryStream();
        object disposable = stream;
        object other = "other";

        // A MemoryStream is disposable but not a COM object, so it shows the helper disposes what
        // it can. The string shows the reference is cleared either way.
        Utilities.ReleaseComObject(ref disposable);
        Utilities.ReleaseComObject(ref other);

        Assert.False(stream.CanRead);
        Assert.Null(disposable);
        Assert.Null(other);
    }
}
