// Stand-in for the host viewer's interop: a reference frame (origin and axes kept in world coordinates).
using System;

namespace Actify.XView3D.Interop
{
    public class ReferenceFrame : SF_ReferenceFrame
    {
        private readonly XView owner;
        private string userID;
        private bool active;
        private double[] origin = { 0, 0, 0 };
        private double[] xAxis = { 1, 0, 0 };
        private double[] yAxis = { 0, 1, 0 };
        private double[] zAxis = { 0, 0, 1 };

        public ReferenceFrame(XView owner, int id, string userID)
        {
            this.owner = owner;
            this.id = id;
            this.userID = userID;
        }

        public int id { get; private set; }
        public bool Visible { get; set; }
        public string ChangerName { get; private set; }
        public string CreatorName { get; private set; }

        public string UserID
        {
            get { return userID; }
            set
            {
                userID = value;
                RaiseChanged();
            }
        }

        /// <summary>
        /// Activating a frame of the list deactivates the one before and raises ActiveFrameChanged;
        /// deactivating the active frame leaves none active.
        /// </summary>
        public bool Active
        {
            get { return active; }
            set
            {
                if (value == active)
                {
                    return;
                }
                if (!value || owner.ReferenceFrames.GetFromID(id) != this)
                {
                    active = value;
                    owner.RaiseSceneChanged();
                    return;
                }
                ReferenceFrame old = (ReferenceFrame)owner.ReferenceFrames.GetActive();
                if (old != null)
                {
                    old.active = false;
                }
                active = true;
                owner.RaiseActiveFrameChanged(id, old != null ? old.id : -1);
            }
        }

        public void SetOrigin(SF_Point origin, SF_ReferenceFrame inFrame)
        {
            ReferenceFrame frame = (ReferenceFrame)inFrame;
            this.origin = frame.ToWorld(origin.x, origin.y, origin.z);
            for (int i = 0; i < 3; i++)
            {
                this.origin[i] += frame.origin[i];
            }
            RaiseChanged();
        }

        public void SetZAxis(SF_Vector z, SF_ReferenceFrame inFrame)
        {
            // X: the old X made orthogonal to the new Z, any perpendicular when parallel; Y = Z x X.
            double[] newZ = Normalize(((ReferenceFrame)inFrame).ToWorld(z.x, z.y, z.z));
            double along = Dot(xAxis, newZ);
            double[] newX = { xAxis[0] - along * newZ[0], xAxis[1] - along * newZ[1], xAxis[2] - along * newZ[2] };
            if (Dot(newX, newX) < 1e-18)
            {
                newX = Cross(Math.Abs(newZ[0]) < 0.9 ? new double[] { 1, 0, 0 } : new double[] { 0, 1, 0 }, newZ);
            }
            zAxis = newZ;
            xAxis = Normalize(newX);
            yAxis = Cross(zAxis, xAxis);
            RaiseChanged();
        }

        public void SetChangerName(string name)
        {
            ChangerName = name;
        }

        public void SetCreatorName(string name)
        {
            CreatorName = name;
        }

        public SF_Vector GetXAxis(SF_ReferenceFrame inFrame)
        {
            return ((ReferenceFrame)inFrame).FromWorld(xAxis);
        }

        public SF_Vector GetYAxis(SF_ReferenceFrame inFrame)
        {
            return ((ReferenceFrame)inFrame).FromWorld(yAxis);
        }

        public SF_Vector GetZAxis(SF_ReferenceFrame inFrame)
        {
            return ((ReferenceFrame)inFrame).FromWorld(zAxis);
        }

        private double[] ToWorld(double x, double y, double z)
        {
            return new double[] { x * xAxis[0] + y * yAxis[0] + z * zAxis[0], x * xAxis[1] + y * yAxis[1] + z * zAxis[1], x * xAxis[2] + y * yAxis[2] + z * zAxis[2] };
        }

        private SF_Vector FromWorld(double[] v)
        {
            SF_Vector result = new SF_VectorClass();
            result.x = Dot(v, xAxis);
            result.y = Dot(v, yAxis);
            result.z = Dot(v, zAxis);
            return result;
        }

        private void RaiseChanged()
        {
            if (owner.ReferenceFrames.GetFromID(id) == this)
            {
                owner.RaiseReferenceFrameChanged(id);
            }
        }

        private static double Dot(double[] a, double[] b)
        {
            return a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
        }

        internal static double[] Cross(double[] a, double[] b)
        {
            return new double[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        }

        internal static double[] Normalize(double[] v)
        {
            double length = Math.Sqrt(Dot(v, v));
            return new double[] { v[0] / length, v[1] / length, v[2] / length };
        }
    }
}
