/*
 * Figures of the upper half-plane model, each carried by a Euclidean curve from EvklidFunctions. A
 * line is carried by a vertical line or by the arc of a circle centred on y = 0, and circles and
 * arcs keep a Euclidean circle. Segments, rays and arcs narrow their carrier by overriding
 * Contain. Intersector intersects the two carriers in Euclidean terms, drops non-finite points and
 * points off either part, and orders the rest along a line. Line also gives signed angles,
 * bisectors, perpendiculars and reflection, worked out from tangent directions and the carrier
 * circles.
 */
using System;
using System.Linq;

// Плоскость Лобачевского в верхней полуплоскости, абсолют y = 0: прямая - вертикальная полупрямая
// или полуокружность с центром на абсолюте, окружность - евклидова окружность
namespace LobachevskiyFunctions
{
    public abstract class Curve
    {   //евклидова кривая фигуры (EvklidFunctions.Line или EvklidFunctions.Circle) и её часть
        public abstract object Carrier();

        public virtual bool Contain(Vector p)
        {
            return true;
        }
    }

    public class Line : Curve
    {   //прямая через a и b, направленная от a к b
        public Vector a, b;
        public EvklidFunctions.Line line; //для вертикальной
        public EvklidFunctions.Arc arc; //для остальных: верхняя полуокружность

        public Line(Vector a, Vector b)
        {
            this.a = a;
            this.b = b;
            if (IsVertical())
            {
                line = new EvklidFunctions.Line(1, 0, -a.x);
            }
            else
            {
                arc = DrawerLobachevskiy.GetArcFromLine(a, b);
            }
        }

        public bool IsVertical()
        {
            return DrawerLobachevskiy.IsVertical(a, b);
        }

        public override object Carrier()
        {
            return IsVertical() ? line : arc;
        }

        public static Line operator -(Line l)
        {
            return new Line(l.b, l.a);
        }

        double Sense()
        {   //1, если прямая идёт от a к b вверх или против часовой стрелки вокруг своего центра
            // On an arc centred on y = 0, counterclockwise means moving left: a (1, 1) to b (-1,
            // 1) gives 1.
            return IsVertical() ? Math.Sign(b.y - a.y) : Math.Sign(a.x - b.x);
        }

        public double Along(Vector p)
        {   //положение точки прямой по её направлению
            // Multiplying by Sense makes a larger value lie further along the line's direction;
            // Intersector sorts its points by this value.
            return Sense() * (IsVertical() ? p.y : DrawerEvklid.GetRadian(arc.Center, p));
        }

        Vector Direction(Vector p)
        {   //касательная в точке p прямой, по её направлению
            // The counterclockwise tangent to a circle centred at (c, 0) is (-p.y, p.x - c). It is
            // not of unit length, which the atan2 calls that use it do not need.
            return IsVertical() ? new Vector(0, Sense()) : new Vector(-p.y, p.x - arc.Center.x) * Sense();
        }

        public double GetAngleFromGorizont(Vector p)
        {
            Vector d = Direction(p);
            return Math.Atan2(d.y, d.x);
        }

        public double GetAngleFromLine(Line l2)
        {   //со знаком, против часовой стрелки положительный, от -pi до pi
            Vector v = CommonPoint(l2);
            Vector d1 = Direction(v), d2 = l2.Direction(v);
            return Math.Atan2(d1.x * d2.y - d1.y * d2.x, d1.x * d2.x + d1.y * d2.y);
        }

        public Line[] GetBisectors(Line l2)
        {   //[0] повёрнут от этой прямой против часовой стрелки на половину угла до l2
            Vector v = CommonPoint(l2);
            double angle = GetAngleFromLine(l2);
            // The angle is taken into [0, 2π), so half of it always turns counterclockwise from
            // this line toward l2.
            if (angle < 0)
            {
                angle += 2 * Math.PI;
            }
            double alpha = GetAngleFromGorizont(v) + angle / 2;
            return new[] { Through(v, alpha), Through(v, alpha + Math.PI / 2) };
        }

        public Line GetPerpendicular(Vector p)
        {
            if (IsVertical())
            {
                return AroundCenter(a.x, p);
            }
            Vector c = arc.Center;
            if (DrawerLobachevskiy.IsVertical(p, c))
            {
                return AroundCenter(double.NaN, p);
            }
            // The perpendicular is the circle centred at (t, 0) through p that meets this one at
            // right angles: (t - c)² = r² + (p.x - t)² + p.y². With Size() as |p|², this solves to
            // the t passed here.
            return AroundCenter((arc.r * arc.r + p.Size() - c.x * c.x) / (2 * (p.x - c.x)), p);
        }

        public Vector Simmetry(Vector p)
        {
            if (IsVertical())
            {
                return new Vector(2 * a.x - p.x, p.y);
            }
            Vector d = p - arc.Center;
            // Inversion in the carrier circle: center (0, 0) and r = 2 map (0, 4) to (0, 1).
            return arc.Center + d * (arc.r * arc.r / d.Size());
        }

        Vector CommonPoint(Line l2)
        {
            Vector[] v = Intersector.Intersect(this, l2);
            if (v.Length == 0)
            {
                // Lines that do not meet make every angle and bisector method throw here.
                throw new NotFiniteNumberException("прямые не пересекаются");
            }
            return v[0];
        }

        static Line Through(Vector p, double alpha)
        {   //прямая из p под углом alpha к горизонту
            double dx = Math.Cos(alpha), dy = Math.Sin(alpha);
            // The geodesic touching the direction (dx, dy) at p has its center where the normal
            // through p meets y = 0, at p.x + p.y·dy/dx. A near-vertical direction gives a
            // vertical line instead.
            Line l = AroundCenter(Math.Abs(dx) < 1e-6 ? double.NaN : p.x + p.y * dy / dx, p);
            Vector d = l.Direction(p);
            // The line is reversed when its own direction at p points against (dx, dy).
            return d.x * dx + d.y * dy < 0 ? -l : l;
        }

        protected static Line AroundCenter(double center, Vector p)
        {   //прямая через p с центром (center, 0); вертикальная, если center не число
            if (double.IsNaN(center))
            {
                return new Line(p, new Vector(p.x, 2 * p.y));
            }
            Vector end = new Vector(center + DrawerEvklid.GetRadius(new Vector(center, 0), p), 0);
            return new Line(p, DrawerLobachevskiy.GetNewPointOnLine(end, p));
        }
    }

    public class Section : Line
    {
        public EvklidFunctions.Section section;
        public EvklidFunctions.Arc sectionArc;

        public Section(Vector a, Vector b) : base(a, b)
        {
            if (IsVertical())
            {
                section = new EvklidFunctions.Section(a, b);
            }
            else
            {
                // Arcs run counterclockwise, which over the upper half goes from right to left, so
                // the end with the larger x comes first: a (-1, 1) and b (1, 1) give Arc(center,
                // b, a).
                sectionArc = a.x < b.x ? new EvklidFunctions.Arc(arc.Center, b, a) : new EvklidFunctions.Arc(arc.Center, a, b);
            }
        }

        public override bool Contain(Vector p)
        {
            return IsVertical() ? EvklidFunctions.Container.Contain(section, p) : EvklidFunctions.Container.Contain(sectionArc, p);
        }

        public double Size()
        {
            // The distance is arccosh(1 + |a - b|² / (2·a.y·b.y)): a (0, 1) and b (0, 2) give
            // arccosh(1.25) = ln 2 ≈ 0.693.
            return Math.Acosh(1 + (a - b).Size() / (2 * a.y * b.y));
        }

        public Vector GetMiddle()
        {
            return Intersector.Intersect(this, GetMiddlePerpendicular())[0];
        }

        public Line GetMiddlePerpendicular()
        {   //точки p с |p - a|^2 / a.y = |p - b|^2 / b.y
            // Equal heights give the vertical line through the middle x; the test is relative to
            // a.y.
            if (Math.Abs(a.y - b.y) < 1e-9 * a.y)
            {
                return AroundCenter(double.NaN, new Vector((a.x + b.x) / 2, a.y));
            }
            // By the formula in Size, equal distance to a and b is the condition b.y·|p - a|² =
            // a.y·|p - b|². Expanding it gives a circle whose center lies on y = 0 at this x. For
            // a (0, 1) and b (0, 4): center 0 and r2 = 4, so the line passes through (0, 2).
            double center = (b.y * a.x - a.y * b.x) / (b.y - a.y);
            double r2 = center * center - (b.y * a.Size() - a.y * b.Size()) / (b.y - a.y);
            return AroundCenter(center, new Vector(center, Math.Sqrt(r2)));
        }

        public double GetAbsAngleFromLine(Line l)
        {
            return Math.Abs(GetAngleFromLine(l));
        }
    }

    public class Ray : Line
    {
        public EvklidFunctions.Ray ray;
        public EvklidFunctions.Arc rayArc;

        public Ray(Vector a, Vector b) : base(a, b)
        {
            if (IsVertical())
            {
                ray = new EvklidFunctions.Ray(a, b);
            }
            else
            {
                rayArc = a.x < b.x ? new EvklidFunctions.Arc(arc.Center, arc.point1, a) : new EvklidFunctions.Arc(arc.Center, a, arc.point2);
            }
        }

        public override bool Contain(Vector p)
        {
            return IsVertical() ? EvklidFunctions.Container.Contain(ray, p) : EvklidFunctions.Container.Contain(rayArc, p);
        }
    }

    public class Circle : Curve
    {
        public Vector center;
        public EvklidFunctions.Circle circle;

        public Circle(Vector center, Vector point)
        {
            this.center = center;
            circle = new EvklidFunctions.Circle(DrawerLobachevskiy.GetEvklidCenterOfCircle(center, point), point);
        }

        public Circle(Vector center, double r)
        {   //евклидова окружность радиуса r вокруг center: для подписи угла
            this.center = center;
            // For center (0, 1) and r = 3, the radius becomes 0.5.
            circle = new EvklidFunctions.Circle(center, center + new Vector(Math.Min(r, center.y / 2), 0)); //не ниже абсолюта
        }

        public override object Carrier()
        {
            return circle;
        }
    }

    public class Arc : Circle
    {
        public Vector point1, point2;
        public EvklidFunctions.Arc arc;

        public Arc(Vector center, Vector point1, Vector point2) : base(center, point1)
        {
            this.point1 = point1;
            this.point2 = point2;
            arc = new EvklidFunctions.Arc(circle.Center, point1, point2);
        }

        public override bool Contain(Vector p)
        {
            return EvklidFunctions.Container.Contain(arc, p);
        }
    }

    public static class Intersector
    {   //общие точки в верхней полуплоскости; если одна из фигур прямая, первой идёт точка, дальшая по её направлению
        public static Vector[] Intersect(Curve one, Curve two)
        {
            // Each figure is reduced to its carrier; two circles fall to the last case, which
            // casts both.
            object x = one.Carrier(), y = two.Carrier();
            Vector[] points = (x, y) switch
            {
                (EvklidFunctions.Line l1, EvklidFunctions.Line l2) => EvklidFunctions.Intersector.Intersect(l1, l2),
                (EvklidFunctions.Line l, EvklidFunctions.Circle c) => EvklidFunctions.Intersector.Intersect(c, l),
                (EvklidFunctions.Circle c, EvklidFunctions.Line l) => EvklidFunctions.Intersector.Intersect(c, l),
                _ => EvklidFunctions.Intersector.Intersect((EvklidFunctions.Circle)x, (EvklidFunctions.Circle)y)
            };
            // Only finite points that lie on the parts of both figures are kept.
            var result = points.Where(p => DrawerEvklid.IsNormal(p) && one.Contain(p) && two.Contain(p));
            Line line = one as Line ?? two as Line;
            if (line != null)
            {
                result = result.OrderByDescending(line.Along);
            }
            return result.ToArray();
        }
    }
}
