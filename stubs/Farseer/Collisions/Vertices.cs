// Stands in for FarseerGames.FarseerPhysics.Collisions.Vertices of Farseer Physics 2: a polygon
// as a list of points, with the outline tracing of texture data, edge subdivision and centroid
// that the game uses to build the bike frame and level platforms.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Collisions
{
    public class Vertices : List<Vector2>
    {
        static readonly int[] dx = { -1, -1, 0, 1, 1, 1, 0, -1 }; // W, NW, N, NE, E, SE, S, SW
        static readonly int[] dy = { 0, -1, -1, -1, 0, 1, 1, 1 };

        public Vertices()
        {
        }

        internal Vertices(IEnumerable<Vector2> points)
            : base(points)
        {
        }

        // Traces the outer outline of the first non-transparent shape (top-left first) in
        // GetData<uint> pixels, in pixel coordinates. Returns an empty list for a clear texture.
        public static Vertices CreatePolygon(uint[] data, int width, int height)
        {
            Func<int, int, bool> solid = (x, y) => x >= 0 && y >= 0 && x < width && y < height && (data[y * width + x] >> 24) != 0;
            Vertices outline = new Vertices();
            int start = Array.FindIndex(data, p => (p >> 24) != 0);
            if (start < 0 || start >= width * height)
                return outline;
            int sx = start % width, sy = start / width;
            int cx = sx, cy = sy, bx = sx - 1, by = sy; // current pixel, and the clear pixel we came from
            int firstX = 0, firstY = 0;
            bool first = true;
            for (int guard = 4 * width * height; guard > 0; guard--)
            {
                int k = 0;
                for (int i = 0; i < 8; i++)
                    if (cx + dx[i] == bx && cy + dy[i] == by)
                        k = i;
                int found = -1;
                for (int i = 1; i <= 8 && found < 0; i++)
                    if (solid(cx + dx[(k + i) % 8], cy + dy[(k + i) % 8]))
                        found = (k + i) % 8;
                if (found < 0)
                {
                    outline.Add(new Vector2(cx, cy)); // a single pixel
                    break;
                }
                int nx = cx + dx[found], ny = cy + dy[found];
                if (cx == sx && cy == sy)
                {
                    if (!first && nx == firstX && ny == firstY)
                        break;
                    if (first)
                    {
                        firstX = nx;
                        firstY = ny;
                        first = false;
                    }
                }
                outline.Add(new Vector2(cx, cy));
                bx = cx + dx[(found + 7) % 8];
                by = cy + dy[(found + 7) % 8];
                cx = nx;
                cy = ny;
            }
            return Simplify(outline, 1f);
        }

        // Douglas-Peucker on the closed outline: drops points closer than tolerance to the line
        // through their neighbours that are kept.
        static Vertices Simplify(Vertices points, float tolerance)
        {
            if (points.Count < 4)
                return points;
            int far = 0;
            for (int i = 1; i < points.Count; i++)
                if ((points[i] - points[0]).LengthSquared() > (points[far] - points[0]).LengthSquared())
                    far = i;
            bool[] keep = new bool[points.Count + 1];
            keep[0] = keep[far] = keep[points.Count] = true;
            Reduce(points, 0, far, tolerance, keep);
            Reduce(points, far, points.Count, tolerance, keep);
            Vertices result = new Vertices();
            for (int i = 0; i < points.Count; i++)
                if (keep[i])
                    result.Add(points[i]);
            return result;
        }

        static void Reduce(Vertices points, int from, int to, float tolerance, bool[] keep)
        {
            Vector2 a = points[from], b = points[to % points.Count];
            int worst = -1;
            float worstDistance = tolerance;
            for (int i = from + 1; i < to; i++)
            {
                float d = DistanceToSegment(points[i], a, b);
                if (d > worstDistance)
                {
                    worst = i;
                    worstDistance = d;
                }
            }
            if (worst < 0)
                return;
            keep[worst] = true;
            Reduce(points, from, worst, tolerance, keep);
            Reduce(points, worst, to, tolerance, keep);
        }

        internal static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 e = b - a;
            float t = e.LengthSquared() > 0 ? MathHelper.Clamp(Vector2.Dot(p - a, e) / e.LengthSquared(), 0, 1) : 0;
            return (p - (a + e * t)).Length();
        }

        // Adds points along every edge longer than maxEdgeLength, evenly spaced.
        public void SubDivideEdges(float maxEdgeLength)
        {
            List<Vector2> result = new List<Vector2>();
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count];
                int parts = (int)Math.Ceiling((b - a).Length() / maxEdgeLength);
                result.Add(a);
                for (int j = 1; j < parts; j++)
                    result.Add(a + (b - a) * j / parts);
            }
            Clear();
            AddRange(result);
        }

        // Twice the signed area (shoelace); positive for counter-clockwise in x-right, y-up terms.
        internal float GetSignedArea2()
        {
            float area = 0;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count];
                area += a.X * b.Y - b.X * a.Y;
            }
            return area;
        }

        // Centre of the polygon's area (the mean of the points for a polygon without area).
        public Vector2 GetCentroid()
        {
            float area = GetSignedArea2();
            Vector2 c = Vector2.Zero;
            if (Math.Abs(area) < 1e-6f)
            {
                foreach (Vector2 p in this)
                    c += p;
                return Count > 0 ? c / Count : c;
            }
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count];
                c += (a + b) * (a.X * b.Y - b.X * a.Y);
            }
            return c / (3 * area);
        }

        // Moment of inertia of the polygon as a uniform plate of the given mass, about its centroid.
        internal float GetMomentOfInertia(float mass)
        {
            Vector2 c = GetCentroid();
            float num = 0, den = 0;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i] - c, b = this[(i + 1) % Count] - c;
                float cross = a.X * b.Y - b.X * a.Y;
                num += cross * (Vector2.Dot(a, a) + Vector2.Dot(a, b) + Vector2.Dot(b, b));
                den += cross;
            }
            return den != 0 ? mass * num / (6 * den) : mass;
        }
    }
}
