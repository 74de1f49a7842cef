// Stand-in for the BG Curve package: a curve of points (BGCurve) and a cursor that runs along it
// (BGCcCursorChangeLinear). While not stopped the cursor moves at Speed, waits Delay at each
// point, goes round a closed curve and back and forth along an open one, carries the objects the
// scene gives it, and reports each point index it reaches to PointReached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BansheeGz.BGSpline.Curve
{
    public class BGCurvePoint
    {
        internal BGCurve curve;
        public Vector3 PositionLocal;
        public Vector3 PositionWorld => curve.transform.position + PositionLocal;
    }

    public class BGCurve : MonoBehaviour
    {
        public bool Closed;
        public List<Vector3> pointPositions = new List<Vector3>();

        public BGCurvePoint[] Points => pointPositions.Select(p => new BGCurvePoint { curve = this, PositionLocal = p }).ToArray();
        public int PointsCount => pointPositions.Count;
        public BGCurvePoint this[int index] => new BGCurvePoint { curve = this, PositionLocal = pointPositions[index] };

        /// <summary>Distance along the curve of each point; the last entry is the whole length.</summary>
        internal float[] Distances()
        {
            int segments = Closed ? PointsCount : PointsCount - 1;
            float[] d = new float[segments + 1];
            for (int i = 1; i <= segments; i++)
                d[i] = d[i - 1] + Vector3.Distance(pointPositions[i - 1], pointPositions[i % PointsCount]);
            return d;
        }

        internal Vector3 PositionAt(float distance)
        {
            float[] d = Distances();
            for (int i = 1; i < d.Length; i++)
                if (distance <= d[i] || i == d.Length - 1)
                {
                    float t = d[i] > d[i - 1] ? (distance - d[i - 1]) / (d[i] - d[i - 1]) : 0;
                    return transform.position + Vector3.Lerp(pointPositions[i - 1], pointPositions[i % PointsCount], t);
                }
            return this[0].PositionWorld;
        }
    }
}

namespace BansheeGz.BGSpline.Components
{
    using BansheeGz.BGSpline.Curve;

    public class BGCcCursor
    {
        public float Distance;
    }

    public class BGCcCursorChangeLinear : MonoBehaviour
    {
        public float Speed = 5f;
        public bool Stopped;
        public float Delay;
        public BGCcCursor Cursor = new BGCcCursor();
        public List<Transform> carried = new List<Transform>();
        public Action<int> PointReached;
        bool forward = true;
        float waiting;

        void Update()
        {
            BGCurve curve = GetComponent<BGCurve>();
            float[] d = curve.Distances();
            float length = d[d.Length - 1];
            if (!Stopped && length > 0)
            {
                if (waiting > 0) waiting -= Time.deltaTime;
                else Advance(curve, d, length, Speed * Time.deltaTime);
            }
            foreach (Transform t in carried) if (t) t.position = curve.PositionAt(Cursor.Distance);
        }

        void Advance(BGCurve curve, float[] d, float length, float step)
        {
            if (!curve.Closed && Cursor.Distance <= 0) forward = true;
            while (step > 0)
            {
                float distance = Cursor.Distance;
                int next = forward ? Array.FindIndex(d, x => x > distance + 1e-4f) : Array.FindLastIndex(d, x => x < distance - 1e-4f);
                if (next < 0) next = forward ? d.Length - 1 : 0;
                float gap = Math.Abs(d[next] - distance);
                if (step < gap) { Cursor.Distance += forward ? step : -step; return; }
                step -= gap;
                Cursor.Distance = d[next];
                int point = next;
                if (curve.Closed && next == d.Length - 1) { point = 0; Cursor.Distance = 0; }
                else if (!curve.Closed && (next == d.Length - 1 || next == 0)) forward = !forward;
                PointReached?.Invoke(point);
                if (Delay > 0) { waiting = Delay; return; }
            }
        }
    }
}
