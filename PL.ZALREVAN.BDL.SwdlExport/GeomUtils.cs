/*
 * Converts shapefile polygon shapes into GML exterior and interior rings. GetMultiParts cuts each
 * ring part out of the shape's shared vertex arrays, after IsOuterPolygonPart has checked whether
 * any ring counts as outer. Ring orientation comes from IsCCW, which rests on the AreaSign cross
 * product. PointInPolygon and InteriorInPoly are an even-odd test for whether a point, or an
 * interior ring's first vertex, lies inside a polygon.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using PL.ZALREVAN.BDL.ShapeLib;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry;

namespace PL.ZALREVAN.BDL.SwdlExport
{
    public class GeomUtils
    {

        public static List<object> GetMultiParts(SHPObject shpObject)
        {
            List<object> list = new List<object>();

            int startVert;
            int endVert;
            bool outer;

            bool bWineCW = IsOuterPolygonPart(shpObject);

            for (int partI = 0; partI < shpObject.NParts; partI++)
            {
                PartTypes part = (PartTypes)shpObject.PanPartType[partI];

                if (part == PartTypes.SHPP_RING)
                {
                    // A part spans from its start index to the next part's start, or to NVertices
                    // for the last part; with PanPartStart {0,5} and NVertices 9, part 0 gets
                    // vertices 0 to 4 and part 1 gets 5 to 8.
                    startVert = shpObject.PanPartStart[partI];

                    if (shpObject.NParts > partI + 1)
                    {
                        endVert = shpObject.PanPartStart[partI + 1]; ;
                    }
                    else
                    {
                        endVert = shpObject.NVertices; ;
                    }

                    LinearRing tempRing = new LinearRing();
                    

                    for (int vertI = startVert; vertI < endVert; vertI++)
                    {
                        GmlPos tempPos = new GmlPos();
                        tempPos.X = shpObject.PadfX[vertI];
                        tempPos.Y = shpObject.PadfY[vertI];
                        tempRing.ListOfGmlPos.Add(tempPos);
                    }

                    // If no ring counted as outer, every ring becomes an exterior. Otherwise a
                    // multi-part shape takes clockwise rings as exteriors and counter-clockwise
                    // ones as interiors, the usual shapefile convention. Rings under four points
                    // also count as exteriors.
                    if (!bWineCW)
                    {
                        outer = true;
                    }
                    else
                    {
                        outer = shpObject.NParts > 1 ? !IsCCW(tempRing.ListOfGmlPos) : true;
                    }

                    
                    if (outer)
                    {
                        GmlExterior gmlExt = new GmlExterior();
                        gmlExt.LinearRing = tempRing;
                        list.Add(gmlExt);
                    }
                    else
                    {
                        GmlInterior gmlInt = new GmlInterior();
                        gmlInt.LinearRing = tempRing;
                        list.Add(gmlInt);
                    }

                }

            }

            return list;
        }


        /// <summary>
        /// Returns true once any ring counts as outer: any ring of a single-part shape, or a ring
        /// that is not counter-clockwise in a multi-part shape. Returns false when there are no
        /// ring parts.
        /// </summary>
        public static bool IsOuterPolygonPart(SHPObject shpObject)
        {
            bool bRet = false;

            int startVert;
            int endVert;

            List<GmlPos> tempPoly = new List<GmlPos>();

            for (int partI = 0; partI < shpObject.NParts; partI++)
            {
                tempPoly.Clear();

                PartTypes part = (PartTypes)shpObject.PanPartType[partI];

                if (part == PartTypes.SHPP_RING)
                {
                    startVert = shpObject.PanPartStart[partI];

                    if (shpObject.NParts > partI + 1)
                    {
                        endVert = shpObject.PanPartStart[partI + 1]; ;
                    }
                    else
                    {
                        endVert = shpObject.NVertices; ;
                    }

                    for (int vertI = startVert; vertI < endVert; vertI++)
                    {
                        GmlPos tempPos = new GmlPos();
                        tempPos.X = shpObject.PadfX[vertI];
                        tempPos.Y = shpObject.PadfY[vertI];
                        tempPoly.Add(tempPos);
                    }
                                       
                    bool bOut = shpObject.NParts > 1 ? !IsCCW(tempPoly) : true;

                    if (bOut)
                    {
                        bRet = true;
                        break;
                    }

                }

            }

            tempPoly.Clear();

            return bRet;
        }

        public static bool InteriorInPoly(GmlInterior gmlInterior, List<GmlPos> poly)
        {
            bool bRet = false;

            bRet = PointInPolygon(gmlInterior.LinearRing.ListOfGmlPos[0], poly);

            return bRet;
        }

        public static bool PointInPolygon(GmlPos p, List<GmlPos> poly)
        {
            GmlPos p1, p2;
            bool inside = false;

            if (poly.Count < 3)
            {
                return inside;
            }

            GmlPos oldPoint = poly[poly.Count - 1];

            for (int i = 0; i < poly.Count; i++)
            {
                GmlPos newPoint = poly[i];
                if (newPoint.X > oldPoint.X)
                {
                    p1 = oldPoint;
                    p2 = newPoint;
                }
                else
                {
                    p1 = newPoint;
                    p2 = oldPoint;
                }
                // The first test passes when p.X lies in the edge's half-open x-span, so vertical
                // edges never count. With p1 left of p2, the second test passes when p lies below
                // the edge, so each edge above p flips inside. For the square
                // (0,0),(10,0),(10,10),(0,10) and p=(5,5) only the top edge qualifies, giving one
                // flip and true.
                if ((newPoint.X < p.X) == (p.X <= oldPoint.X)
                    && ((long)p.Y - (long)p1.Y) * (long)(p2.X - p1.X)
                     < ((long)p2.Y - (long)p1.Y) * (long)(p.X - p1.X))
                {
                    inside = !inside;
                }
                oldPoint = newPoint;
            }

            return inside;
        }

        public static bool IsCCW(List<GmlPos> listOfPoints)
        {
            if (listOfPoints.Count < 4)
            {
                return false;
            }
            
            int hi = 0;            
            // The vertex with the greatest Y. Ties keep the earliest such vertex.
            GmlPos topPoint = listOfPoints[0];

            for (int i = 1; i < listOfPoints.Count; i++)
            {
                GmlPos pi = listOfPoints[i];
                if (pi.Y > topPoint.Y)
                {
                    topPoint = pi;
                    hi = i;
                }
            }

            // The wrap treats the last point as a repeat of the first, so index 0 looks back to
            // Count-2 and the last index looks forward to 1; this is also why fewer than four
            // points returns false.
            int prev = hi - 1;

            if (prev < 0)
            {
                prev = listOfPoints.Count - 2;
            }

            int next = ((hi + 1) >= listOfPoints.Count) ? 1 : (hi + 1);

            GmlPos before = listOfPoints[prev];
            GmlPos after = listOfPoints[next];
            
            GmlPos A = new GmlPos();
            GmlPos B = new GmlPos();
            GmlPos C = new GmlPos();
            A.X = before.X;
            A.Y = before.Y;
            B.X = topPoint.X;
            B.Y = topPoint.Y;
            C.X = after.X;
            C.Y = after.Y;
            
            // For (0,0),(10,0),(10,10),(0,10),(0,0) the top vertex is index 2, because index 3
            // only ties. That gives A=(10,0), B=(10,10), C=(0,10), and AreaSign yields 0*10 -
            // (-10)*10 = 100 > 0, so the ring is counter-clockwise.
            int rv = GeomUtils.AreaSign(A, B, C);
                    
            //Return true if polygon has CCW winding
            if (rv == 0)
            {
                // When the neighbours are collinear with the top vertex, before lying to the right
                // of after counts as counter-clockwise.
                return before.X > after.X;
            }
            else
            {
                return rv > 0;
            }

        }

        public static int AreaSign(GmlPos a, GmlPos b, GmlPos c)
        {
            // area2 is twice the signed area of triangle a,b,c; for a=(0,0), b=(1,0), c=(0,1) it
            // is 1*1 - 0*0 = 1, a counter-clockwise turn.
            double area2 = (b.X - a.X) * (double)(c.Y - a.Y) - (c.X - a.X) * (double)(b.Y - a.Y);

            /*
    	      -1  : Clockwise
    	      0   : Collinear
    	      1   : Counter-clockwise
    	    */

            if (area2 > 0)
            {
                return 1;
            }
            else if (area2 < -0d)
            {
                return -1;
            }

            return 0;
        }
    }


}
