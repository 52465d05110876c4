/*
 * Builds delegates that snap a position onto a figure. Circles project radially and lines project
 * along the perpendicular. Arcs, segments and rays reuse the unbounded version, then replace a
 * result that falls outside the figure with an endpoint.
 */
using EvklidFunctions;
using UnityEngine;
using Ray = EvklidFunctions.Ray;

// промежуточный класс между AttachPointMode и EvklidFunctions
public static class MoveFuncGetter
{
    public static MoveDelegat Attach(Circle c)
    {
        //возврат проекции на окружность
        return (x) =>
        {
            // The ray from the center through x meets the circle at the radial projection of x.
            Ray ray = new Ray(c.Center, x);
            return Intersector.Intersect(c, ray)[0];
        };
    }

    public static MoveDelegat Attach(Arc a)
    {
        MoveDelegat AttachToCircle = Attach(a as Circle);
        return (x) =>
        {
            Vector y = AttachToCircle(x);
            if (Container.Contain(a, y)) // если попали в дугу
                return y;
            //иначе выбирается ближайший конец дуги
            Ray ray = new Ray(a.Center, x);
            Vector v = Intersector.Intersect(a, ray)[0];
            // The endpoint is chosen by its distance to the ray hit v, not to x.
            if ((v - a.point1).Size() < (v - a.point2).Size())
                return a.point1;
            return a.point2;
        };
    }
    
    public static MoveDelegat Attach(Line l)
    {
        //возврат проекции на линию
        return (x) =>
        {
            // This is the foot of the perpendicular from x to l.
            return Intersector.Intersect(l, l.GetPerpendicular(x))[0];
        };
    }
    
    public static MoveDelegat Attach(Section s)
    {
        MoveDelegat AttachToLine = Attach(s as Line);
        return (x) =>
        {
            Vector p = AttachToLine(x);
            if (Container.Contain(s, p))
                return p;
            // A projection that falls past either end snaps to the closer endpoint.
            if ((p - s.start).Size() < (p - s.finish).Size())
                return s.start;
            return s.finish;
        };
    }

    public static MoveDelegat Attach(Ray r)
    {
        MoveDelegat AttachToLine = Attach(r as Line);
        return (x) =>
        {
            Vector p = AttachToLine(x);
            if (Container.Contain(r, p))
                return p;
            // A projection that falls behind the start snaps to start.
            return r.start;
        };
    }
}
