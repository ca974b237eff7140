/*
 * Per-mirror component that holds the mirror's material, its drawn VectorLine, a line width tied
 * to screen height and a reflecting flag that other scripts set and read.
 */
using UnityEngine;
using Vectrosity;

namespace AssemblyCSharp
{
	public class MirrorParams : MonoBehaviour
	{
		[SerializeField]
		private					Material				material;
		
		private static readonly float 					MIRROR_FRACTION_HEIGHT = 0.0075f;
	
		private					int						width;
		
		private					VectorLine				vectorLine;
		
		private					bool					reflecting;
		
		public VectorLine Line 
		{ 	
			get
			{
				return vectorLine;
			}
			set
			{
				vectorLine	= value;
			} 
		}
		
		public	Material	Material
		{
			get
			{
				return material;
			}
		}
		
		/// <summary>
		/// Computed on first read from the current screen height and then cached; for example, 1080
		/// px gives ceil(8.1) = 9.
		/// </summary>
		public	int			Width
		{
			get
			{
				if(width == 0)
				{
					width	= Mathf.CeilToInt(MIRROR_FRACTION_HEIGHT*Screen.height);
				}
				
				return width;
			}
		}
		
		public bool Reflecting 
		{ 	
			get
			{
				return reflecting;
			}
			
			set
			{
				reflecting = value;
			} 
		}
	}
}
