/*
 * Draws and updates Inventor client graphics in an assembly for the flux on a tower receiver, the
 * sun, its path, ground shadows and heliostat meshes. Each visual is a pair, a GraphicsDataSets
 * and a ClientGraphics, that share one fixed ClientId; FindData and FindGraphics locate the halves
 * and Delete removes both. Flux and heliostat meshes overwrite coordinates and colours in place
 * while their vertex count is unchanged, and are otherwise rebuilt. The sun sphere is built once
 * and afterwards only moved and recoloured. Coordinates are multiplied by 100 before being passed
 * to Inventor, and Light creates or reuses a lighting style to match the sun.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Inventor;
using Color = System.Drawing.Color;

namespace ralneDex.SolarField;

// Client graphics that Solar Field adds to an assembly: receiver flux,
// sun, sun path, shadows and heliostats, plus a lighting style of its own
// for the sun.
internal static class SolarScene
{
   // Client-graphics ids. Solar Field owns these nodes completely.
   const string FluxId   = "FX64_SolarField_Flux";
   const string SunId    = "FX64_SolarField_Sun";
   const string PathId   = "FX64_SolarField_SunPath";
   const string ShadowId = "FX64_SolarField_Shadows";
   const string MirrorId = "FX64_SolarField_Mirrors";
   const string PylonId  = "FX64_SolarField_Pylons";

   static string LightName => FX64_Utility.T("FX64 Sonne", Lang.Tr("FX64 Sun"));

   static Inventor.Application App => FX64_Utility.InvApp;

   // Radius of the dome the sun is drawn on: beyond the outermost
   // heliostat and well above the receiver.
   internal static double DomeRadius( FieldDefinition f )
   {
      // Uses the farthest heliostat from the origin, or a quarter of the larger field dimension
      // when the field is empty.
      double inner = f.Heliostats.Count > 0
         ? f.Heliostats.Max( h => Math.Sqrt( h.X*h.X + h.Y*h.Y ) )
         : Math.Max( f.Width, f.Length )/4.0;
      // E.g. a farthest heliostat at 500 and a receiver at 100 with length 10: max(650,
      // 1.7*105=178.5) gives 650.
      return Math.Max( 1.3*inner, 1.7*(f.ReceiverHeightAboveGround + f.ReceiverLength/2) );
   }

   internal static Vec3 SunPoint( FieldDefinition f, SunState sun )
   {
      return sun.Direction*DomeRadius( f );
   }

   // ---- receiver flux as heat-coloured facets ----
   internal static void ShowFlux( AssemblyDocument assembly, SolarResult r, double maximum )
   {
      var grid=r.Grid;
      // Two extra vertex rings at the receiver's top and bottom edges wrap the solved rows; e.g. 4
      // grid rows give 6 rings.
      int columns=grid.Columns, rows=grid.Rows+2;
      int vertices=columns*rows;

      // Vertex colours: the top and bottom rings take their nearest row,
      // so the irradiance decays to the rim instead of stopping at flat
      // caps.
      byte[] colors=new byte[vertices*3];
      for ( int k=0; k<rows; k++ )
      {
         // Ring k uses grid row k-1, clamped; with 4 rows, ring 0 uses row 0 and ring 5 uses row
         // 3.
         int row=Math.Max( 0, Math.Min( grid.Rows-1, k-1 ) );
         for ( int a=0; a<columns; a++ )
         {
            // Flux is normalised by the caller's maximum; a maximum of zero or below colours every
            // vertex as 0.
            Color colour=SolarPictures.Heat( maximum>0 ? r.Flux[ a,row ]/maximum : 0 );
            int i=3*(k*columns+a);
            colors[ i ]=colour.R; colors[ i+1 ]=colour.G; colors[ i+2 ]=colour.B;
         }
      }

      // Places the facets just outside the receiver radius, by at least 0.02; a radius of 10
      // becomes 10.04.
      double radius=grid.Radius+Math.Max( 0.02, grid.Radius*0.004 );
      double top=grid.CenterHeight+grid.Length/2;
      double[] points=new double[vertices*3];
      for ( int k=0; k<rows; k++ )
      {
         // Ring 0 sits at the top edge, the last ring at the bottom edge, and the rings between
         // them at their row altitudes.
         double height=k==0 ? top : k==rows-1 ? top-grid.Length : grid.RowAltitude( k-1 );
         for ( int a=0; a<columns; a++ )
         {
            int i=3*(k*columns+a);
            points[ i   ]=(grid.TowerX+radius*grid.NormalX[ a ])*100;
            points[ i+1 ]=(grid.TowerY+radius*grid.NormalY[ a ])*100;
            points[ i+2 ]=height*100;
         }
      }

      // While only the solution changed, keep the existing graphics nodes
      // and put the new values in without one visible blink of the tower.
      var existing=FindData( assembly, FluxId );
      // Fast path: colours and coordinates are replaced in place, so it is taken only while the
      // vertex count matches the colour set with id 2.
      if ( existing!=null && existing.get_ItemById( 2 ) is GraphicsColorSet cs
           && cs.Count==vertices && FindGraphics( assembly, FluxId )!=null
           && existing.get_ItemById( 1 ) is GraphicsCoordinateSet set )
      {
         set.PutCoordinates( ref points );
         cs.PutColors( ref colors );
         return;
      }

      // The rebuild path removes both old halves first, so the new data set and graphics are the
      // only ones carrying FluxId.
      Delete( assembly, FluxId );

      var facets=new int[(rows-1)*columns*6];
      int n=0;
      for ( int k=0; k<rows-1; k++ )
         for ( int a=0; a<columns; a++ )
         {
            // Index sets are 1-based; (a+1)%columns joins the last column back to the first and
            // closes the cylinder.
            int p=k*columns+a+1;
            int q=k*columns+(a+1)%columns+1;
            int s=p+columns;
            int t=q+columns;
            // Each quad between ring k and ring k+1 becomes two triangles, giving
            // (rows-1)*columns*2 in total.
            facets[ n++ ]=p; facets[ n++ ]=s; facets[ n++ ]=q;
            facets[ n++ ]=q; facets[ n++ ]=s; facets[ n++ ]=t;
         }

      var data=assembly.GraphicsDataSetsCollection.Add( FluxId );
      var coordinates=data.CreateCoordinateSet( 1 );
      coordinates.PutCoordinates( ref points );
      var palette=data.CreateColorSet( 2 );
      // One colour entry per vertex with the same 1-based id, so the shared index set below can
      // serve as both coordinate and colour index.
      for ( int a=0; a<vertices; a++ )
         palette.Add( a+1, colors[ 3*a ], colors[ 3*a+1 ], colors[ 3*a+2 ] );
      var shared=data.CreateIndexSet( 3 );
      shared.PutIndices( ref facets );

      var graphics=assembly.ComponentDefinition.ClientGraphicsCollection.Add( FluxId );
      var triangles=graphics.AddNode( 1 ).AddTriangleGraphics();
      triangles.CoordinateSet=coordinates;
      triangles.CoordinateIndexSet=shared;
      triangles.ColorSet=palette;
      triangles.ColorIndexSet=shared;
      triangles.ColorBinding=ColorBindingEnum.kPerVertexColors;
   }

   internal static void ClearFlux( AssemblyDocument assembly )
   {
      Delete( assembly, FluxId );
   }

   // ---- sun ----
   static Color SunColor( double elevation )
   {
      // Below the horizon clamps to RGB (255,130,30) and from 25 upward to (255,235,150).
      double u=Math.Max( 0, Math.Min( 1, elevation/25 ) );
      return Color.FromArgb( 255, (int)(130+105*u), (int)(30+120*u) );
   }

   internal static void ShowSun( AssemblyDocument assembly, FieldDefinition f, SunState sun )
   {
      ShowSun( assembly, DomeRadius( f ), sun );
   }

   internal static void ShowSun( AssemblyDocument assembly, double dome, SunState sun )
   {
      double size=dome*0.045;
      var graphics=FindGraphics( assembly, SunId );
      var data=FindData( assembly, SunId );
      if ( graphics==null || data==null )
      {
         // If only one half was found, both are removed before rebuilding, so the pair stays
         // consistent.
         Delete( assembly, SunId );        // stale half from an earlier run
         data=assembly.GraphicsDataSetsCollection.Add( SunId );
         graphics=assembly.ComponentDefinition.ClientGraphicsCollection.Add( SunId );
         // The sphere is built centred on the origin; its position comes only from the node
         // transformation set below.
         Sphere( data, graphics.AddNode( 1 ), size );
      }

      Color colour=SunColor( sun.Elevation );
      var at=sun.Direction*dome*100.0;      // graphics coordinates are in cm
      foreach ( GraphicsNode node in graphics )
      {
         var matrix=App.TransientGeometry.CreateMatrix();
         matrix.SetTranslation( App.TransientGeometry.CreateVector( at.X, at.Y, at.Z ), false );
         node.Transformation=matrix;
         // The node stays visible slightly below the horizon and is hidden below -0.5.
         node.Visible=sun.Elevation>-0.5;

         // Id 2 is the one-entry colour set created by Sphere; PutColors with three bytes replaces
         // that single overall colour.
         var palette=(GraphicsColorSet)data.get_ItemById( 2 );
         byte[] rgb={ colour.R, colour.G, colour.B };
         palette.PutColors( ref rgb );
      }
   }

   // A latitude/longitude sphere, cm coordinates, centred on the node.
   static void Sphere( GraphicsDataSets data, GraphicsNode node, double radius )
   {
      // Fifteen rings of 28 vertices (420 points) make 784 triangles; both pole rings collapse to
      // a single point.
      const int lat=14, lon=28;
      var coords=new List<double>();
      for ( int i=0; i<=lat; i++ )
      {
         double t=Math.PI*i/lat;
         for ( int j=0; j<lon; j++ )
         {
            double p=2*Math.PI*j/lon;
            coords.Add( radius*100*Math.Sin( t )*Math.Cos( p ) );
            coords.Add( radius*100*Math.Sin( t )*Math.Sin( p ) );
            coords.Add( radius*100*Math.Cos( t ) );
         }
      }
      var facets=new List<int>();
      for ( int i=0; i<lat; i++ )
         for ( int j=0; j<lon; j++ )
         {
            int a=i*lon+j+1, b=i*lon+(j+1)%lon+1, c=a+lon, d=b+lon;
            // Each cell between ring i and ring i+1 becomes two triangles, with the wrap handled
            // as in the flux facets.
            facets.AddRange( new[] { a, c, b, b, c, d } );
         }

      double[] points=coords.ToArray();
      int[] index=facets.ToArray();
      var coordinates=data.CreateCoordinateSet( 1 );
      coordinates.PutCoordinates( ref points );
      var palette=data.CreateColorSet( 2 );
      // A placeholder colour that ShowSun overwrites on every call.
      palette.Add( 1, 255, 230, 140 );
      var shared=data.CreateIndexSet( 3 );
      shared.PutIndices( ref index );

      var triangles=node.AddTriangleGraphics();
      triangles.CoordinateSet=coordinates;
      triangles.CoordinateIndexSet=shared;
      triangles.ColorSet=palette;
      triangles.ColorBinding=ColorBindingEnum.kOverallColor;
      node.Selectable=false;
   }

   // ---- sun path ----
   internal static void ShowSunPath( AssemblyDocument assembly, FieldDefinition f, IEnumerable<SunState> states )
   {
      ShowSunPath( assembly, DomeRadius( f ), states );
   }

   internal static void ShowSunPath( AssemblyDocument assembly, double dome, IEnumerable<SunState> states )
   {
      // The path is always rebuilt, so a call with too few points leaves no path at all.
      Delete( assembly, PathId );
      var coords=new List<double>();
      foreach ( var s in states.Where( s => s.Up ) )
      {
         Vec3 p=s.Direction*dome*100.0;
         coords.Add( p.X ); coords.Add( p.Y ); coords.Add( p.Z );
      }
      // A line strip needs at least two points above the horizon, i.e. six coordinates.
      if ( coords.Count<6 ) return;

      double[] points=coords.ToArray();
      var data=assembly.GraphicsDataSetsCollection.Add( PathId );
      var coordinates=data.CreateCoordinateSet( 1 );
      coordinates.PutCoordinates( ref points );
      var palette=data.CreateColorSet( 2 );
      palette.Add( 1, 255, 190, 60 );
      var graphics=assembly.ComponentDefinition.ClientGraphicsCollection.Add( PathId );
      var node=graphics.AddNode( 1 );
      var line=node.AddLineStripGraphics();
      line.CoordinateSet=coordinates;
      line.ColorSet=palette;
      line.LineWeight=2;
      node.Selectable=false;
   }

   // A day's sun positions in five-minute steps of local time at the
   // given UTC offset.
   internal static IEnumerable<SunState> DayPath( FieldDefinition f, DateTime date )
   {
      return DayPath( f.Latitude, f.Longitude, f.UtcOffset, date );
   }

   internal static IEnumerable<SunState> DayPath( double latitude, double longitude, double utcOffset, DateTime date )
   {
      const int stepMinutes=5;
      // 0 to 1440 minutes inclusive gives 289 states, from local midnight to the next midnight.
      for ( int m=0; m<=24*60; m+=stepMinutes )
         yield return SunPosition.At( date.Date.AddMinutes( m ).AddHours( -utcOffset ), latitude, longitude );
   }

   // Solar noon of every second day of a year: the figure eight.
   internal static IEnumerable<SunState> NoonPath( FieldDefinition f, int year )
   {
      return NoonPath( f.Latitude, f.Longitude, year );
   }

   internal static IEnumerable<SunState> NoonPath( double latitude, double longitude, int year )
   {
      DateTime day=new DateTime( year, 1, 1 );
      // Days 1, 3, 5 … give 183 noons in both normal and leap years, since the step to day 367
      // leaves the year.
      while ( day.Year==year )
      {
         yield return SunPosition.At( SunPosition.SolarNoon( day, longitude ), latitude, longitude );
         day=day.AddDays( 2 );
      }
   }

   // ---- heliostats ----
   // Mirrors and pylons of the field for the given sun.
   internal static void ShowHeliostats( AssemblyDocument assembly, FieldDefinition f, SunState sun )
   {
      Mesh( assembly, MirrorId, HeliostatMesh.Mirrors( f, sun ) );
      Mesh( assembly, PylonId,  HeliostatMesh.Pylons( f, sun ) );
   }

   static void Mesh( AssemblyDocument assembly, string id, HeliostatMesh mesh )
   {
      double[] points=mesh.Points;
      byte[] colors=mesh.Colors;

      // While the mesh keeps its size, only points and colours change;
      // keep its nodes.
      var existing=FindData( assembly, id );
      // Only the vertex count is checked before the points and colours are overwritten; index sets
      // keep their first topology.
      if ( existing!=null && FindGraphics( assembly, id )!=null
           && existing.get_ItemById( 1 ) is GraphicsCoordinateSet set
           && set.Count==points.Length/3 )
      {
         set.PutCoordinates( ref points );
         ((GraphicsColorSet)existing.get_ItemById( 3 )).PutColors( ref colors );
         return;
      }

      Delete( assembly, id );
      int[] index=mesh.Indices;
      var data=assembly.GraphicsDataSetsCollection.Add( id );
      var coordinates=data.CreateCoordinateSet( 1 );
      coordinates.PutCoordinates( ref points );
      var shared=data.CreateIndexSet( 2 );
      shared.PutIndices( ref index );
      var palette=data.CreateColorSet( 3 );
      palette.PutColors( ref colors );

      var graphics=assembly.ComponentDefinition.ClientGraphicsCollection.Add( id );
      var node=graphics.AddNode( 1 );
      var triangles=node.AddTriangleGraphics();
      triangles.CoordinateSet=coordinates;
      triangles.CoordinateIndexSet=shared;
      triangles.ColorSet=palette;
      triangles.ColorIndexSet=shared;
      triangles.ColorBinding=ColorBindingEnum.kPerVertexColors;
      node.Selectable=false;
   }

   // Sun lighting and the field's shadows for one sun position.
   internal static void SunLight( AssemblyDocument assembly, FieldDefinition f, SunState sun )
   {
      Light( assembly, sun );
      ShowShadows( assembly, f, sun );
   }

   internal static void Light( AssemblyDocument assembly, SunState sun )
   {
      LightingStyle style=null;
      foreach ( LightingStyle candidate in assembly.LightingStyles )
         if ( candidate.Name=="FX64 Sonne" || candidate.Name=="FX64 Sun" )
         {
            style=candidate;
            break;
         }
      if ( style==null ) style=assembly.LightingStyles.Add( LightName );

      var sunlight=SunLighting.At( sun );
      // The first two lights are sun and sky; every other light is
      // switched off so it does not wash out the shadows.
      var slots=new List<Light>();
      foreach ( Light l in style.Lights ) slots.Add( l );
      while ( slots.Count<2 ) slots.Add( style.Lights.Add( LightTypeEnum.kDirectionalLight ) );
      Set( slots[ 0 ], sunlight.ToSun, sunlight.SunColor, sunlight.SunIntensity );
      // The sky light shines straight down from above.
      Set( slots[ 1 ], new Vec3( 0, 0, 1 ), sunlight.SkyColor, sunlight.SkyIntensity );
      for ( int i=2; i<slots.Count; i++ ) slots[ i ].On=false;
      style.Ambience=sunlight.Ambience;
      style.Brightness=1.0;
      style.ShadowDirection=ShadowDirectionEnum.kShadowDirectionTowardLight;

      assembly.ActiveLightingStyle=style;
   }

   static void Set( Light light, Vec3 toSource, Color color, double intensity )
   {
      // A zero or negative intensity switches the light off, e.g. for a sun below the horizon.
      light.On=intensity>0;
      light.LightType=LightTypeEnum.kDirectionalLight;
      light.LightDefinitionType=LightDefinitionTypeEnum.kSimpleLight;
      // ToSun points at the source, while a light's direction points away from it, hence the
      // negation.
      light.Direction=App.TransientGeometry.CreateVector( -toSource.X, -toSource.Y, -toSource.Z );
      light.Color=App.TransientObjects.CreateColor( color.R, color.G, color.B, 1.0 );
      light.Intensity=Math.Max( 0, Math.Min( 1, intensity ) );
   }

   // Shadows of the aimed mirrors on the ground.
   static void ShowShadows( AssemblyDocument assembly, FieldDefinition f, SunState sun )
   {
      var solver=new FluxSolver( f );
      // Only X and Y are copied into fresh heliostats, which are aimed at this sun before the
      // shadows are cast.
      var mirrors=f.Heliostats.Select( h =>
         solver.Aim( new Heliostat { X=h.X, Y=h.Y }, sun ) ).ToList();
      var shadows=SunShadows.Compute( f, sun, mirrors );

      // Lift the polygons just above the ground.
      var lifted=shadows.Select( p => p.Select( v => new Vec3( v.X, v.Y, 0.02 ) ).ToList() ).ToList();
      ShowShadowPolygons( assembly, lifted, sun );
   }

   // Shadow polygons as flat facets, lighter the higher the sun.
   internal static void ShowShadowPolygons( AssemblyDocument assembly, List<List<Vec3>> shadows, SunState sun )
   {
      Delete( assembly, ShadowId );
      var points=new List<double>();
      var triangles=new List<int>();
      foreach ( var poly in shadows )
      {
         // 1-based index of this polygon's first vertex in the combined coordinate list.
         int first=points.Count/3+1;
         foreach ( var v in poly ) { points.Add( v.X*100 ); points.Add( v.Y*100 ); points.Add( v.Z*100 ); }
         // Fan triangulation, apex at the polygon's first vertex.
         for ( int i=1; i<poly.Count-1; i++ )
            triangles.AddRange( new[] { first, first+i, first+i+1 } );
      }
      // No triangles means no shadow node, and any earlier one has already been deleted.
      if ( triangles.Count==0 ) return;

      var data=assembly.GraphicsDataSetsCollection.Add( ShadowId );
      double[] coords=points.ToArray();
      int[] index=triangles.ToArray();
      var coordinates=data.CreateCoordinateSet( 1 );
      coordinates.PutCoordinates( ref coords );
      var palette=data.CreateColorSet( 2 );
      double weight=Math.Max( 0, Math.Min( 1, sun.Elevation/60 ) );
      // Elevation 0 gives RGB (11,12,15), 30 gives (18,20,24) and 60 or higher gives (26,28,33);
      // the byte casts truncate.
      palette.Add( 1, (byte)(11+15*weight), (byte)(12+16*weight), (byte)(15+18*weight) );
      var shared=data.CreateIndexSet( 3 );
      shared.PutIndices( ref index );

      var graphics=assembly.ComponentDefinition.ClientGraphicsCollection.Add( ShadowId );
      var node=graphics.AddNode( 1 );
      var rendered=node.AddTriangleGraphics();
      rendered.CoordinateSet=coordinates;
      rendered.CoordinateIndexSet=shared;
      rendered.ColorSet=palette;
      rendered.ColorBinding=ColorBindingEnum.kOverallColor;
      node.Selectable=false;
   }

   internal static void HideSun( AssemblyDocument assembly )
   {
      Delete( assembly, SunId );
      Delete( assembly, PathId );
   }

   internal static void ClearShadows( AssemblyDocument assembly )
   {
      Delete( assembly, ShadowId );
   }

   // ---- shared helpers ----
   internal static ClientGraphics FindGraphics( AssemblyDocument assembly, string id )
   {
      var all=assembly.ComponentDefinition.ClientGraphicsCollection;
      // Inventor collections are 1-based; the first node with a matching ClientId is returned.
      for ( int i=1; i<=all.Count; i++ )
         if ( all[ i ].ClientId==id ) return all[ i ];
      return null;
   }

   internal static GraphicsDataSets FindData( AssemblyDocument assembly, string id )
   {
      var all=assembly.GraphicsDataSetsCollection;
      for ( int i=1; i<=all.Count; i++ )
         if ( all[ i ].ClientId==id ) return all[ i ];
      return null;
   }

   internal static bool HasSun( AssemblyDocument assembly )
   {
      // Checks only the graphics half of the sun.
      return FindGraphics( assembly, SunId )!=null;
   }

   internal static void Delete( AssemblyDocument assembly, string id )
   {
      // Either half may be missing; ?. skips whichever one is absent.
      FindGraphics( assembly, id )?.Delete();
      FindData( assembly, id )?.Delete();
   }

   internal static void Clear( AssemblyDocument assembly )
   {
      // Removes all six visuals; the lighting style stays in the document.
      Delete( assembly, FluxId ); Delete( assembly, SunId ); Delete( assembly, PathId ); Delete( assembly, ShadowId ); Delete( assembly, MirrorId ); Delete( assembly, PylonId );
   }
}
