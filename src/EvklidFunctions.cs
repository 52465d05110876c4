/*
 * Euclidean tools that the hyperbolic code builds on. A line is kept as the coefficients of a·x +
 * b·y + c = 0, a segment or ray adds its end points to that, and an arc adds two end points to a
 * circle. Intersector finds the common points of whole lines and circles (for a ray, only those on
 * the ray). Container decides whether a point already on a carrier lies within its part, and by
 * DrawerEvklid.IsSmall a point just past an end still counts as inside.
 */
using System;
using System.Linq;

// Евклидова плоскость: прямые, отрезки, лучи, окружности, дуги, их пересечения и принадлежность точек
namespace EvklidFunctions
{
    public class Line
    {   //a·x + b·y + c = 0; прямая через две точки направлена от первой ко второй, по (b, -a)
        public double a, b, c;

        public static Line Base => new Line(0, 1, 0); //абсолют y = 0

        public Line(double a, double b, double c)
        {
            this.a = a;
            this.b = b;
            this.c = c;
        }

        /// <summary>
        /// From (0, 0) to (1, 0) this gives a = 0, b = 1, c = 0: the line y = 0, running toward +x.
        /// </summary>
        protected Line(Vector start, Vector finish) : this(start.y - finish.y, finish.x - start.x, start.x * finish.y - finish.x * start.y)
        {
        }

        public static Line operator -(Line l)
        {
            return new Line(-l.a, -l.b, -l.c);
        }

        public Line GetPerpendicular(Vector p)
        {
            // The new line's normal is this line's direction (b, -a), and c puts p on it, so the
            // new line runs along (-a, -b).
            return new Line(b, -a, a * p.y - b * p.x);
        }

        public Line GetParalelLine(Vector p)
        {
            return new Line(a, b, -a * p.x - b * p.y);
        }
    }

    public class Section : Line
    {
        public Vector start, finish;

        public Section(Vector start, Vector finish) : base(start, finish)
        {
            this.start = start;
            this.finish = finish;
        }

        public Line GetMiddlePerpendicular()
        {
            return GetPerpendicular((start + finish) / 2);
        }
    }

    public class Ray : Line
    {
        public Vector start;

        public Ray(Vector start, Vector through) : base(start, through)
        {
            this.start = start;
        }
    }

    public class Circle
    {
        public Vector Center;
        public double r;
        public bool flag;

        public Circle(Vector center, Vector point)
        {
            Center = center;
            r = DrawerEvklid.GetRadius(center, point);
        }
    }

    public class Arc : Circle
    {   //идёт против часовой стрелки от point1 до point2; point2 ставится на окружность, как её рисует DrawerEvklid.DrawArc
        public Vector point1, point2;

        public Arc(Vector center, Vector point1, Vector point2) : base(center, point1)
        {
            this.point1 = point1;
            // Scales point2 along the ray from the center out to radius r: center (0, 0), r = 2
            // and point2 (0, 4) give (0, 2).
            this.point2 = center + (point2 - center) * (r / DrawerEvklid.GetRadius(center, point2));
        }
    }

    public static class Intersector
    {
        public static Vector[] Intersect(Line l1, Line l2)
        {
            double det = l1.a * l2.b - l2.a * l1.b; //у параллельных 0: точка не конечна, это проверяет IsNormal
            return new[] { new Vector((l1.b * l2.c - l2.b * l1.c) / det, (l2.a * l1.c - l1.a * l2.c) / det) };
        }

        public static Vector[] Intersect(Circle c, Line l)
        {
            Vector foot = Intersect(l, l.GetPerpendicular(c.Center))[0];
            // foot is the center's projection on l, and h2, with Size() used here as a squared
            // length, is the squared half chord. For the line y = 0 and the circle at (0, 0) with
            // r = 2: foot (0, 0), h2 = 4, and the points are (2, 0) then (-2, 0), the first lying
            // ahead along (b, -a).
            double h2 = c.r * c.r - (foot - c.Center).Size();
            if (h2 < 0)
            {
                return Array.Empty<Vector>();
            }
            Vector along = new Vector(l.b, -l.a) * Math.Sqrt(h2 / (l.a * l.a + l.b * l.b));
            return new[] { foot + along, foot - along };
        }

        public static Vector[] Intersect(Circle c, Ray r)
        {
            return Intersect(c, r as Line).Where(p => Container.Contain(r, p)).ToArray();
        }

        public static Vector[] Intersect(Circle c1, Circle c2)
        {
            Vector d = c2.Center - c1.Center;
            double dist = d.Size(true);
            if (DrawerEvklid.IsSmall(dist))
            {
                return Array.Empty<Vector>(); //концентрические
            }
            // along is the distance from c1's center to the common chord. Radii 5 and 5 with
            // centers (0, 0) and (6, 0) give along = 3 and h2 = 16, so the points are (3, 4) then
            // (3, -4).
            double along = (c1.r * c1.r - c2.r * c2.r + dist * dist) / (2 * dist);
            double h2 = c1.r * c1.r - along * along;
            if (h2 < 0)
            {
                return Array.Empty<Vector>();
            }
            Vector foot = c1.Center + d * (along / dist);
            Vector across = new Vector(-d.y, d.x) * (Math.Sqrt(h2) / dist);
            return new[] { foot + across, foot - across };
        }
    }

    public static class Container
    {   //лежит ли точка окружности или прямой на её части
        public static bool Contain(Arc a, Vector p)
        {
            double alpha = DrawerEvklid.GetRadian(a.Center, a.point1);
            double beta = DrawerEvklid.GetRadian(a.Center, a.point2);
            double gamma = DrawerEvklid.GetRadian(a.Center, p);
            // If beta ≤ alpha, the arc crosses the point where angles restart, so beta gains a
            // full turn; equal angles make the arc a whole circle.
            if (beta <= alpha)
            {
                beta += 2 * Math.PI;
            }
            if (gamma < alpha)
            {
                gamma += 2 * Math.PI;
            }
            // The tolerances accept points just past point2 and just before point1.
            return gamma <= beta || DrawerEvklid.IsSmall(gamma - beta) || DrawerEvklid.IsSmall(gamma - alpha - 2 * Math.PI);
        }

        public static bool Contain(Section s, Vector p)
        {
            // Only the projection along the segment is tested: the point must lie ahead of each
            // end, toward the other end.
            return Ahead(p - s.start, s.finish - s.start) && Ahead(p - s.finish, s.start - s.finish);
        }

        public static bool Contain(Ray r, Vector p)
        {
            return Ahead(p - r.start, new Vector(r.b, -r.a));
        }

        static bool Ahead(Vector v, Vector direction)
        {
            double dot = v.x * direction.x + v.y * direction.y;
            return dot > 0 || DrawerEvklid.IsSmall(dot);
        }
    }
}
