/*
 * Provides fixed lists of 2D positions keyed by an integer id, built lazily on the first lookup.
 * GetStarPositions checks a flag and, on the first call, runs InitializeStarPositions. That method
 * fills one static dictionary with lists for ids 1 through 9 and for the two negative ids held in
 * ID_10_1 and ID_10_0, then sets the flag.
 */
using Selbenix.Framework;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.Framework
{
	public class PieceConst
	{
		/// <summary>
		/// Shared by every caller, and the lists handed out are these same instances, so changing
		/// one changes what later lookups return.
		/// </summary>
		private static Dictionary<int, List<Vector2>> s_starPositions = new Dictionary<int, List<Vector2>>();
		private static bool s_isInitialized = false;

		/// <summary>
		/// Writable statics that serve as dictionary keys when the table is built, so a change made
		/// after the first lookup leaves the table keyed by the old values.
		/// </summary>
		public static int ID_10_1 = -1;
		public static int ID_10_0 = -2;

		public static List<Vector2> GetStarPositions(int id)
		{
			if (!s_isInitialized)
			{
				InitializeStarPositions();
			}

			// An id with no entry, such as 0 or 10, makes the dictionary indexer throw
			// KeyNotFoundException. Example: the first call with 3 builds the table and returns
			// (-50,-25), (10,50), (50,-25).
			return s_starPositions[id];
		}

		private static void InitializeStarPositions()
		{
			// For ids 1 to 9 the list length equals the id, and the two negative ids hold four and
			// six points.
			List<Vector2> pos1 = new List<Vector2>()
			{
				Vector2.zero
			};
			s_starPositions.Add(1, pos1);

			List<Vector2> pos2 = new List<Vector2>()
			{
				new Vector2(-50,-25),
				new Vector2(50,25)
			};
			s_starPositions.Add(2, pos2);

			List<Vector2> pos3 = new List<Vector2>()
			{
				new Vector2(-50,-25),
				new Vector2(10,50),
				new Vector2(50, -25)
			};
			s_starPositions.Add(3, pos3);

			List<Vector2> pos4 = new List<Vector2>()
			{
				new Vector2(0.0f,60.0f),
				new Vector2(-60.0f,0.0f),
				new Vector2(60.0f,0.0f),
				new Vector2(0.0f,-60.0f)
			};
			s_starPositions.Add(4, pos4);

			List<Vector2> pos5 = new List<Vector2>()
			{
				new Vector2(0.0f,0.0f),
				new Vector2(-60.0f,60.0f),
				new Vector2(60.0f,60.0f),
				new Vector2(60.0f,-60.0f),
				new Vector2(-60.0f,-60.0f)
			};
			s_starPositions.Add(5, pos5);

			List<Vector2> pos6 = new List<Vector2>()
			{
				new Vector2(-20.0f,85.0f),
				new Vector2(65.0f,100.0f),
				new Vector2(115.0f,35.0f),
				new Vector2(75.0f,-50.0f),
				new Vector2(-10.0f,-65.0f),
				new Vector2(-60.0f,-5.0f)
			};
			s_starPositions.Add(6, pos6);


			List<Vector2> pos7 = new List<Vector2>()
			{
				new Vector2(-80.0f,110.0f),
				new Vector2(10.0f,110.0f),
				new Vector2(110.0f,110.0f),
				new Vector2(90.0f,50.0f),
				new Vector2(45.0f,-20.0f),
				new Vector2(10.0f,-85.0f),
				new Vector2(0.0f,-160.0f)
			};
			s_starPositions.Add(7, pos7);

			List<Vector2> pos8 = new List<Vector2>()
			{
				new Vector2(-60.0f,0.0f),
				new Vector2(-75.0f,80.0f),
				new Vector2(0.0f,145.0f),
				new Vector2(55.0f,80.0f),
				new Vector2(35.0f,0.0f),
				new Vector2(75.0f,-85.0f),
				new Vector2(-15.0f,-165.0f),
				new Vector2(-120.0f,-75.0f)
			};
			s_starPositions.Add(8, pos8);

			List<Vector2> pos9 = new List<Vector2>()
			{
				new Vector2(0.0f,-10.0f),
				new Vector2(-65.0f,60.0f),
				new Vector2(-45.0f,145.0f),
				new Vector2(45.0f,160.0f),
				new Vector2(130.0f,120.0f),
				new Vector2(110.0f,40.0f),
				new Vector2(90.0f,-25.0f),
				new Vector2(35.0f,-85.0f),
				new Vector2(-5.0f,-140.0f)
			};
			s_starPositions.Add(9, pos9);

			List<Vector2> pos10_1 = new List<Vector2>()
			{
				new Vector2(-60f, 40f),
				new Vector2(40f, 120f),
				new Vector2(40f, 0f),
				new Vector2(40f, -120f),
			};
			s_starPositions.Add(ID_10_1, pos10_1);

			List<Vector2> pos10_0 = new List<Vector2>()
			{
				new Vector2(0f, 120f),
				new Vector2(100f, 50f),
				new Vector2(-100f, 60f),
				new Vector2(100f, -60f),
				new Vector2(-100f, -60f),
				new Vector2(0f, -120f),
			};
			s_starPositions.Add(ID_10_0, pos10_0);

			// Set only after every Add has succeeded, and running the method a second time would
			// throw on the duplicate key 1, which the flag check prevents.
			s_isInitialized = true;
		}
	}
}
