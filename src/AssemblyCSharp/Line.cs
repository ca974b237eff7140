/*
 * Holds a start point, end point and angle; the start point is set only by a constructor, while
 * the end point and angle stay writable through their properties.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class Line
	{
		private	Vector3	start;
		private	Vector3	end;
		
		private	float	angle;
		
		public Line(Vector3 start, Vector3 end, float angle)
		{
			this.start 	= start;
			this.end	= end;
			this.angle	= angle;
		}
		
		/// <summary>
		/// Angle stays 0 here.
		/// </summary>
		public Line(Vector3 start, Vector3 end)
		{
			this.start	= start;
			this.end	= end;
		}
		
		/// <summary>
		/// End stays Vector3.zero until it is set through End.
		/// </summary>
		public Line(Vector3 start, float angle)
		{
			this.start	= start;
			this.angle	= angle;
		}
		
		public Vector3 Start
		{
			get
			{
				return start;
			}
		}
		
		public Vector3 End
		{
			get
			{
				return end;
			}
			set
			{
				end = value;
			}
		}
		
		public float Angle
		{
			get
			{
				return angle;
			}
			
			set
			{
				angle = value;
			}
		}
	}
}
