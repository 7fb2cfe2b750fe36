/*
 * Stores two curve points, compares them by value and converts them to and from nested float
 * arrays.
 */
using UnityEngine;

[System.Serializable]
public class CurveData
{
	public Vector3 p1;
	public Vector3 p2;

	public CurveData()
	{

	}


	public override bool Equals(System.Object obj)
	{
		if (obj == null)
		{
			return false;
		}
		CurveData cd = (CurveData)obj;
		if (cd == null)
		{
			return false;
		}
		return (p1 == cd.p1) && (p2 == cd.p2);
	}
	public bool Equals(CurveData p)
	{
		if (p == null)
		{
			return false;
		}
		return (p1 == p.p1) && (p2 == p.p2);
	}
	public override int GetHashCode()
	{
		return p1.GetHashCode () ^ p2.GetHashCode (); 
	}

	public static bool operator == (CurveData a, CurveData b)
	{
		if (System.Object.ReferenceEquals (a, b))
		{
			return true;
		}
		// Casting to object keeps these null checks from calling this operator again.
		if (((object)a == null) || ((object)b == null))
		{
			return false;
		}
		return (a.p1 == b.p1)&&(a.p2 == b.p2);
	}

	public static bool operator != (CurveData a, CurveData b)
	{
		return !(a == b);
	}

	/// <summary>
	/// Both points are the zero vector, because Vector3 fields default to zero.
	/// </summary>
	public static readonly CurveData EmptyData = new CurveData();

	/// <summary>
	/// Row 0 holds p1 and row 1 holds p2, each as x, y, z.
	/// </summary>
	public float[][] GetSerializable()
	{
		float[][] retVal = new float[][]
		{
			new float[] {p1[0],p1[1],p1[2]},
			new float[] {p2[0],p2[1],p2[2]}
		};
		return retVal;
	}
	/// <summary>
	/// Expects the two-row, three-column layout that GetSerializable writes.
	/// </summary>
	public void SetFromSerializable(float[][] data)
	{
		p1 = new Vector3(data[0][0], data[0][1], data[0][2]);
		p2 = new Vector3(data[1][0], data[1][1], data[1][2]);
	}


}
