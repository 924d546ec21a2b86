/*
 * Static helpers for ArcGIS geodatabase work: opening raster datasets and feature classes, adding
 * a field, creating a feature class that has only a shape field and an ObjectID field, estimating
 * the time left in a loop, and releasing COM objects. The class has no fields, so the methods
 * share no state and can be called in any order. Callers pass in the workspace and feature class
 * objects they already hold.
 */
using System;
using System.Linq;
using System.Text;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace EnvisionTools.Shared
{   
    public class Utilities
    {
        /// <summary>
        /// Get a file geodatabase raster dataset
        /// </summary>
        /// <param name="rasterWorkspaceEx"></param>
        /// <param name="datasetName"></param>
        /// <returns></returns>
        public static IRasterDataset GetGDBRasterDataset(IRasterWorkspaceEx rasterWorkspaceEx, string datasetName)
        {
            
            // Any exception from OpenRasterDataset reaches the caller unchanged, unlike
            // GetFeatureClass, which catches it and returns null.
            return rasterWorkspaceEx.OpenRasterDataset(datasetName);

        }

        /// <summary>
        /// Get the time remaining for a certain operation until the whole process will be completed. 
        /// Note this is only an estimation based on the current speed of execution.
        /// </summary>
        /// <param name="startTime">The moment the process has started</param>
        /// <param name="count">Iterator counter</param>
        /// <param name="totalCount">Total number of iterations</param>
        public static string GetTimeRemainingString(DateTime startTime, int count, int totalCount)
        {
            TimeSpan timeSpan = DateTime.Now.Subtract(startTime);
            // Remaining time is elapsed divided by the fraction done, minus elapsed; with 30 s
            // elapsed and count 25 of 100, the fraction is 0.25, the total estimate is 120 s and
            // 90 s remain. Math.Max(count, 1) keeps a count of 0 from giving a zero fraction to
            // divide by.
            TimeSpan timeRemaining = new TimeSpan(Convert.ToInt64((timeSpan.Ticks / ((double)Math.Max(count, 1)/totalCount)) - timeSpan.Ticks));

            StringBuilder sb = new StringBuilder();

            // Only the largest unit is shown, plus the next unit when the largest is exactly 1: 1
            // day 5 hours gives "1 day,5 hours remaining", while 3 days 5 hours gives "3 days
            // remaining".
            if(timeRemaining.Days > 1)
            {
                sb.Append(timeRemaining.Days.ToString() + " days ");
            }
            else if(timeRemaining.Days == 1)
            {
                sb.Append(timeRemaining.Days.ToString() + " day," + timeRemaining.Hours + " hours ");

            }
            else if(timeRemaining.Hours > 1)
            {
                sb.Append(timeRemaining.Hours.ToString() + " hours ");
            }
            else if(timeRemaining.Hours == 1 )
            {
                sb.Append(timeRemaining.Hours.ToString() + " hour," + timeRemaining.Minutes + " minutes ");
            }
            else if (timeRemaining.Minutes > 1)
            {
                sb.Append(timeRemaining.Minutes.ToString() + " minutes ");
            }
            else if (timeRemaining.Minutes == 1)
            {
                sb.Append(timeRemaining.Minutes.ToString() + " minute," + timeRemaining.Seconds + " seconds ");
            }
            else
            {
                // Any span under one minute ends up here and shows whole seconds only.
                sb.Append(timeRemaining.Seconds.ToString() + " seconds ");
            }

            sb.Append("remaining");
            return sb.ToString();

        }

        /// <summary>
        /// Builds an editable field from the given settings. The field is added only when FindField
        /// returns -1, so if a field with that name already exists it is left as it is and no error
        /// is raised.
        /// </summary>
        public static void AddFieldToFeatureClass(IFeatureClass inputFeatureClass, string fieldName, esriFieldType fieldType, int fieldLength, int fieldPrecision, int fieldScale)
        {

            IField inField = null;
            IFieldEdit inFieldEdit = null;
       
            inField = new FieldClass();
            inFieldEdit = (IFieldEdit)inField;

            //Add the field
            inFieldEdit.Length_2 = fieldLength;
            inFieldEdit.Name_2 = fieldName;
            inFieldEdit.Precision_2 = fieldPrecision;
            inFieldEdit.Scale_2 = fieldScale;
            inFieldEdit.Type_2 = fieldType;
            inFieldEdit.Editable_2 = true;

            //Check if field exists before adding it
            if (inputFeatureClass.FindField(fieldName) == -1)
                //Add the field to the feature class
                inputFeatureClass.AddField(inField);

        }




        /// <summary>
        /// The new feature class gets exactly two fields, a geometry field named "Shape" and an
        /// ObjectID field. The geometry type and spatial reference are set only on the Shape
        /// field's geometry definition.
        /// </summary>
        public static IFeatureClass CreateFileGDBFeatureClass(IFeatureWorkspace featureWorkspace, string featureClassName,
            esriGeometryType geometryType, ISpatialReference spatialReference)
        {

            // Set up a simple fields collection.
            ESRI.ArcGIS.Geodatabase.IFields fields = new ESRI.ArcGIS.Geodatabase.Fields();
            ESRI.ArcGIS.Geodatabase.IFieldsEdit fieldsEdit = (ESRI.ArcGIS.Geodatabase.IFieldsEdit)fields;

            // Make the shape field with the requested geometry type and spatial reference.
            ESRI.ArcGIS.Geodatabase.IField field = new ESRI.ArcGIS.Geodatabase.Field();
            ESRI.ArcGIS.Geodatabase.IFieldEdit fieldEdit = (ESRI.ArcGIS.Geodatabase.IFieldEdit)field;
            fieldEdit.Name_2 = "Shape";
            fieldEdit.Type_2 = ESRI.ArcGIS.Geodatabase.esriFieldType.esriFieldTypeGeometry;

            ESRI.ArcGIS.Geodatabase.IGeometryDef geomDef = new ESRI.ArcGIS.Geodatabase.GeometryDef();
            ESRI.ArcGIS.Geodatabase.IGeometryDefEdit geomDefEdit = (ESRI.ArcGIS.Geodatabase.IGeometryDefEdit)geomDef;
            geomDefEdit.GeometryType_2 = geometryType;
            // The geometry definition has to be attached to the field (next steps) before the
            // field is added to the collection, so the shape field carries its type and spatial
            // reference.
            geomDefEdit.SpatialReference_2 = spatialReference;

            fieldEdit.GeometryDef_2 = geomDef;
            fieldsEdit.AddField(field);
            // Create the ObjectID field.
            field = new ESRI.ArcGIS.Geodatabase.Field();
            fieldEdit = (ESRI.ArcGIS.Geodatabase.IFieldEdit)field;
            fieldEdit.Name_2 = "ObjectID";
            fieldEdit.Type_2 = ESRI.ArcGIS.Geodatabase.esriFieldType.esriFieldTypeOID;
            fieldsEdit.AddField(field);

            // The shape field name passed here must match the "Shape" name given to the geometry
            // field above.
            return featureWorkspace.CreateFeatureClass(featureClassName, fields, null, null, esriFeatureType.esriFTSimple,
                "Shape", "");

        }

        /// <summary>
        /// Returns null instead of throwing when the workspace is not an IFeatureWorkspace or the
        /// class cannot be opened, so callers must check for null.
        /// </summary>
        public static IFeatureClass GetFeatureClass(IWorkspace workspace, string featureClassName)
        {
            try
            {
                IFeatureWorkspace featureWorkspace = (IFeatureWorkspace)workspace;
                return featureWorkspace.OpenFeatureClass(featureClassName);
            }
            catch (Exception)
            {

                return null;
            }
           
            
        }

        public static void ReleaseComObject(ref object comObject)
        {
            if (comObject == null)
                return;

            if (comObject.GetType().IsCOMObject)
            {
                // For a COM wrapper, FinalReleaseComObject drops every reference the wrapper holds
                // at once. The caller's variable is not set to null in this branch, so it must not
                // be used afterward.
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(comObject);
            }
            else if (comObject is IDisposable)
            {
                
                ((IDisposable)comObject).Dispose();
                // For ordinary disposable objects, Dispose is called and the ref variable is
                // cleared, so the caller sees null.
                comObject = null;
            }
            else
            {
                // Other objects are only detached from the caller's variable and left to the
                // garbage collector.
                comObject = null;
            }
        }

    }



}
